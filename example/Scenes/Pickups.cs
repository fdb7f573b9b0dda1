using UnityEngine;

/// <summary>
/// Level "13" (ice): Level.Build's level with its pickups and moving parts. From the start
/// rightwards: a tutorial sign (enabler x 150..350, board above it), diamonds (x 400, 470), a heart
/// (x 600), a puzzle piece over the ledge (x 800), a back-scene fish place holder (x 900, high), a
/// god mode star (x 1100), an elevator across the hole (x 1350 to 1750, top 60), a synced elevator
/// going up (x 2000, top 0 to 300), a falling platform (x 2400..2600, top 150), a share-scene fish
/// place holder (x 2800) and the flag (x 3900). Picked diamonds and puzzles fly to the GUI as coins.
/// </summary>
public static class Pickups
{
	public const string Scene = "13";
	static readonly Color Red = new Color(1f, 0.3f, 0.3f), Blue = new Color(0.3f, 0.6f, 1f);

	public static void Register()
	{
		Host.RegisterScene(Scene, () => Build(13));
	}

	public static void Build(int levelId)
	{
		Transform rt = Level.Build(levelId, BackScnenNames.Ice).transform;

		tutorial(rt, 250);

		for (int i = 0; i < 2; i++) AddDiamond(rt, "Diamond" + i, 400 + 70 * i, 40);
		GameObject h = pickup(rt, "Heart", 600, 40);
		Heart heart = Make.Add<Heart>(h);
		heart.Score = 50;
		heart.PickUpColor = Red;
		heart.MyParticle = particle(h);
		AddPuzzle(rt, "PuzzlePiece", 800, 200);
		GameObject s = pickup(rt, "Star", 1100, 40);
		GodMode star = Make.Add<GodMode>(s);
		star.PickUpColor = Color.white;
		star.MyParticle = particle(s);

		elevator(rt, "Lift", 1350, 50, 1750, 50, false);
		elevator(rt, "SyncLift", 2000, -10, 2000, 290, true);
		fallingPlatform(rt, 2500, 150);

		fish(rt, "BackFish", 900, 350, false, 0);
		fish(rt, "ShareFish", 2800, 350, true, 1);
		Level.Flag(rt, 3900);
	}

	public static void AddDiamond(Transform rt, string name, float x, float y)
	{
		GameObject d = pickup(rt, name, x, y);
		Diamond dia = Make.Add<Diamond>(d);
		dia.Score = 10;
		dia.PickUpColor = Blue;
		dia.MyParticle = particle(d);
	}

	public static void AddPuzzle(Transform rt, string name, float x, float y)
	{
		GameObject p = pickup(rt, name, x, y);
		PuzzlePiece piece = Make.Add<PuzzlePiece>(p);
		piece.Score = 100;
		piece.PickUpColor = Color.yellow;
		piece.MyParticle = particle(p);
	}

	static GameObject pickup(Transform rt, string name, float x, float y)
	{
		GameObject go = Make.Obj(name, rt, x, y);
		Make.Box(go, 40, 40);
		Make.Sprite<PackedSprite>(go, "Idle", 1, 1f, false);
		Make.Add<Effect>(go);
		return go;
	}

	static ParticleSystem particle(GameObject go)
	{
		return Make.Add<ParticleSystem>(Make.Obj(go.name + "Particle", go.transform.parent));
	}

	/// <summary>The sign (text) and its board wait above x; the enabler box around x on the
	/// ground brings them in while the hero is inside.</summary>
	static void tutorial(Transform rt, float x)
	{
		GameObject board = Make.Obj("TutorialBoard", rt, x, 320, 1);
		Make.Sprite<PackedSprite>(board, "Board", 1, 1f, false).SetSize(300, 120);
		GameObject sign = Make.Obj("TutorialSign", rt, x, 320);
		Make.Add<MeshRenderer>(sign);
		Make.Add<TextMesh>(sign).text = "JUMP!";
		GameObject go = Make.Obj("TutorialEnabler", rt, x, 60);
		Make.Box(go, 200, 160);
		TutorialEnabler te = Make.Add<TutorialEnabler>(go);
		te.TutorailTextMeshEffect = Make.Add<Effect>(sign);
		te.RelatedEffectsArr = new[] { Make.Add<Effect>(board) };
		te.FadeDuration = 0.5f;
	}

	/// <summary>An elevator 150 x 20 (ground: Platform tag, platform layer) from x0, y0 to x1, y1;
	/// its Enabler, 200 wide along the track, runs it while the far area is over it.</summary>
	static Elevator elevator(Transform rt, string name, float x0, float y0, float x1, float y1, bool sync)
	{
		GameObject go = Make.Obj(name, rt, x0, y0);
		go.tag = "Platform";
		go.layer = Level.PlatformLayer;
		Make.Box(go, 150, 20);
		Elevator e = Make.Add<Elevator>(go);
		e.MaxSpeed = 100;
		e.StopDuration = 1;
		e.Sync = sync;
		e.EndTransform = Make.Obj(name + "End", rt, x1, y1).transform;
		e.MyParticle = Make.Add<ParticleSystem>(Make.Obj(name + "Particle", go.transform, 0, -20));
		e.AnimatedParticleSpr = Make.Sprite<PackedSprite>(Make.Obj(name + "Flame", go.transform, 0, -20), "Flame", 4, 12f, true);
		GameObject en = Make.Obj(name + "Enabler", rt);
		e.EnablerBoxCollider = Make.Box(en, 200, 0);
		Enabler enabler = Make.Add<Enabler>(en);
		enabler.EnableTag = enabler.DisableTag = Tags.FarArea;
		enabler.IEnableTarget = go;
		return e;
	}

	/// <summary>A falling platform 200 x 40 with its top at y; its trigger reaches 20 above the top
	/// to sense the hero standing there; the surface carries the sprite that shakes.</summary>
	static void fallingPlatform(Transform rt, float x, float top)
	{
		GameObject go = Make.Obj("FallingPlatform", rt, x, top - 10);
		Make.Box(go, 200, 60);
		GameObject surface = Make.Obj("Surface", go.transform, 0, -10);
		surface.tag = "Platform";
		surface.layer = Level.PlatformLayer;
		Make.Box(surface, 200, 40);
		FallingPlatform fp = Make.Add<FallingPlatform>(go);
		fp.PlatformTransform = surface.transform;
		fp.SpriteTransform = Make.Obj("Sprite", surface.transform).transform;
		Make.Sprite<PackedSprite>(fp.SpriteTransform.gameObject, "Stone", 1, 1f, false).SetSize(200, 40);
		fp.ShakeDuration = 0.5f;
		fp.MaxShakeDelta = 4;
		fp.ShakeSpeed = 200;
		fp.AppearDelay = 2;
		fp.AppearDuration = 0.5f;
		fp.DisappearSpeed = 2;
	}

	/// <summary>A place holder of the back scene's (or share scene's) element type; its collider
	/// starts off and is switched on by the place holder after the first frame.</summary>
	static void fish(Transform rt, string name, float x, float y, bool share, int itemId)
	{
		GameObject go = Make.Obj(name, rt, x, y);
		Make.Box(go, 100, 100).enabled = false;
		FishPlaceHolder f = Make.Add<FishPlaceHolder>(go);
		f.IsShare = share;
		f.ItemId = itemId;
	}
}
