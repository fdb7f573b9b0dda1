using UnityEngine;

/// <summary>
/// The boss levels, the last level of chapters 1 and 2: "11" the witch, "23" the worm. Each is
/// Level.Build's level closed to an arena from x -200 to 1000 (centre 400, the screen's width),
/// with the boss objects and the fields their code reads.
/// </summary>
public static class Bosses
{
	public const string WitchLevel = "11", WormLevel = "23";
	public const float Center = 400, Left = -200, Right = 1000;

	public static void Register()
	{
		Host.RegisterScene(WitchLevel, () => BuildWitch(11));
		Host.RegisterScene(WormLevel, () => BuildWorm(23));
	}

	static Transform arena(int levelId)
	{
		GameObject root = Level.Build(levelId, (BackScnenNames)(levelId / 12 % 3));
		LevelData data = root.GetComponentInChildren<LevelData>();
		data.RestrictLeft.position = new Vector3(Left, 0, 0);
		data.RestrictRight.position = new Vector3(Right, 0, 0);
		Level.Platform(root.transform, "LedgeLeft", -100, 100, 150);
		return root.transform;
	}

	/// <summary>The witch floats in a box 80 wide and high with her hat's box inside its top, and
	/// sweeps between stop triggers just outside her portals; her magic is an obstacle.</summary>
	public static void BuildWitch(int levelId)
	{
		Transform rt = arena(levelId);
		GameObject go = Make.Obj("Witch", rt, Center, 300);
		go.tag = "Enemy";
		Make.Box(go, 80, 80);
		WitchBoss w = Make.Add<WitchBoss>(go);
		Make.Add<WitchHitObject>(go);
		Make.Add<WitchScene>(Make.Obj("WitchScene", rt)).MyWitchBoss = w;
		w.MaxLife = 1;
		w.MoveSpeed = 300;
		w.HatRotateSpeed = 360;
		w.HatJumpSpeed = 900;
		w.FloatingSpeed = 40;
		w.FloatingAcc = -80;
		w.DelayBetweenAttacks = 1;
		w.PortalWitchOffsetY = 30;
		w.FadeSpeed = 2;
		w.MaxFirstAttackY = 200;
		w.BlinkDuration = 0.1f;
		w.HurtBlinkValue = 0.3f;
		w.RevengeMagicDuration = 3;
		w.SecondAttackMagicDuration = 5;
		w.RevengeAttackDuration = 0.5f;
		w.SecondAttackDuration = 6;
		w.SecondAttackPortalOffsetY = 250;
		w.FirstAttackPortalOffset = new Vector2(500, 0);
		w.RevengePortalOffset = new Vector2(450, 300);
		w.MagicOffset = new Vector2(70, 0);
		w.WitchSpr = Make.Sprite<PackedSprite>(go, "Idle", 4, 8f, true, "Wand", 6, 12f, false);
		w.WandAnimIndex = 1;
		w.BroomSpr = Make.Sprite<PackedSprite>(Make.Obj("Broom", go.transform, 0, -30), "Broom", 1, 1f, true);
		GameObject hat = Make.Obj("Hat", go.transform, 0, 30);
		hat.tag = "Enemy";
		Make.Box(hat, 50, 20);
		w.HatSpr = Make.Sprite<PackedSprite>(hat, "Idle", 1, 1f, true, "IdleOpen", 2, 8f, true, "WandOpen", 6, 12f, false);
		Make.Add<WitchHitObject2>(hat).MyWitchBoss = w;
		w.CenterTr = Make.Obj("Center", rt, Center, 0).transform;
		w.WitchPortalParticleP1 = Make.Add<ParticleSystem>(Make.Obj("WitchPortal", rt));
		w.WitchPortalParticleP2 = Make.Add<ParticleSystem>(Make.Obj("WitchPortal2", w.WitchPortalParticleP1.transform));
		w.LeftStopTrigger = Make.Box(Make.Obj("LeftStop", rt, Center - 800, 200), 20, 600);
		w.RightStopTrigger = Make.Box(Make.Obj("RightStop", rt, Center + 800, 200), 20, 600);

		GameObject magic = Make.Obj("WitchMagic", rt);
		magic.tag = "Obstacle";
		Make.Box(magic, 30, 30, 40);
		Make.Add<ObstacleHitObject>(magic);
		w.MyWitchMagic = Make.Add<WitchMagic>(magic);
		w.MyWitchMagic.Speed = 300;
		w.MyWitchMagic.TurnSpeed = 4;
		magic.SetActiveRecursively(false);
	}

	// The clips' paths (Unity keeps them in the clip assets): each part goes dx across and up and
	// down an arc of ArcHeight from its parent, which starts below the ground.
	public static readonly string[] Clips = { "WormMove_a", "WormMove_b", "WormMove_c", "WormMove_d", "WormMove_e",
		"WormMove_f", "WormMove_g", "WormMove_h", "WormMove_i", "WormMove_j", "WormMove_k", "WormMove_l", "WormMove_m", "WormMove_n" };
	static readonly float[] ClipDx = { -1100, 1100, 0, 800, 0, -800, 0, -500, 500, 0, 0, 500, -500, 0 };
	// Parent x at the start of each move, by WormBoss's action id (ids without a move hold 0).
	static readonly float[] StartX = { 0, 950, 0, 950, -150, 950, -150, -100, -100, 900, 900, 0,
		400, 0, 400, 400, -100, 900, 400, 0, 400, 400, 900, -100 };
	public const float ArcHeight = 300, StartY = -120;

	/// <summary>Six parts, head first: each a parent the worm moves, and under it the part with its
	/// sprite, box, clips (the long sweeps a and b 2.5 s, the others 1.2 s) and hit object.</summary>
	public static void BuildWorm(int levelId)
	{
		Transform rt = arena(levelId);
		WormBoss w = Make.Add<WormBoss>(Make.Obj("Worm", rt));
		Make.Add<WormScene>(Make.Obj("WormScene", rt)).MyWormBoss = w;
		w.MaxLife = 1;
		w.WormZ = 1;
		w.PartsTimeOffset = 0.15f;
		w.StartWaitDuration = 1;
		w.HorinoztalCenter = Center;
		w.DelayBetweenAttacks = 1;
		w.ShakeAmount = 10;
		w.HurtBlinkValue = 0.3f;
		w.BlinkDuration = 0.1f;
		w.PartsArr = new WormPartHitObject[6];
		w.AllSprArr = new PackedSprite[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject parent = Make.Obj("WormPart" + i, w.transform, -1000, 0);
			GameObject part = Make.Obj(i == 0 ? "Head" : i == 5 ? "Tail" : "Body", parent.transform);
			part.tag = "Enemy";
			Make.Box(part, 80, 80);
			w.AllSprArr[i] = i == 0 ? Make.Sprite<PackedSprite>(part, "bite", 4, 8f, false, "hurt", 4, 8f, false)
				: Make.Sprite<PackedSprite>(part, "Body", 1, 1f, true);
			w.AllSprArr[i].SetSize(100, 100);
			Animation anim = Make.Add<Animation>(part);
			for (int c = 0; c < Clips.Length; c++)
				anim.AddClip(Clips[c], c < 2 ? 2.5f : 1.2f);
			WormPartHitObject p = w.PartsArr[i] = Make.Add<WormPartHitObject>(part);
			p.MyAnimation = anim;
			p.ParentTr = parent.transform;
			Make.Add<WormClipPath>(part).MyAnimation = anim;
		}
		w.WormStartPosArr = new Vector3[StartX.Length];
		for (int i = 0; i < StartX.Length; i++) w.WormStartPosArr[i] = new Vector3(StartX[i], StartY, 0);
	}

	/// <summary>Where clip c puts its part at a share t (0 to 1) of the clip, from the parent.</summary>
	public static Vector3 ClipPoint(int c, float t)
	{
		return new Vector3(ClipDx[c] * t, ArcHeight * 4 * t * (1 - t), 0);
	}
}

/// <summary>
/// Stands in for the worm clips' curves: while a clip plays, the part is put on the clip's path at
/// the clip's time.
/// </summary>
public class WormClipPath : MonoBehaviour
{
	public Animation MyAnimation;

	void LateUpdate()
	{
		for (int c = 0; c < Bosses.Clips.Length; c++)
		{
			AnimationState s = MyAnimation[Bosses.Clips[c]];
			if (s.enabled)
				transform.localPosition = Bosses.ClipPoint(c, Mathf.Clamp01(s.time / s.length));
		}
	}
}
