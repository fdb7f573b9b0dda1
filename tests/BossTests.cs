using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The boss levels of example/Scenes/Bosses.cs: the witch ("11"), the worm ("23"), and
/// the emperor of the enemy level ("12"). The hero's box is off unless a test wants contacts.</summary>
public class BossTests
{
	static WitchBoss Witch { get { return WitchScene.Instance.MyWitchBoss; } }
	static WormBoss Worm { get { return WormScene.Instance.MyWormBoss; } }
	static MainCharacter Hero { get { return MainCharacter.Instance; } }
	static float Bar { get { return LevelGUI.Instance.BossBarFill.localScale.x; } }
	static bool Ended { get { return GameSceneManager.Instance.IsLevelEnded; } }
	static Transform Portal { get { return Witch.WitchPortalParticleP1.transform; } }
	static Transform Hat { get { return Witch.HatSpr.transform; } }
	static WormPartHitObject Head { get { return Worm.PartsArr[0]; } }
	static WormPartHitObject Tail { get { return Worm.PartsArr[5]; } }

	static void Load(string scene, int maxLife)
	{
		TestWorld.Scene(scene, Menu.Register, Level.Register, Bosses.Register);
		if (scene == Bosses.WitchLevel) Witch.MaxLife = maxLife;
		else Worm.MaxLife = maxLife;
		Hero.collider.enabled = false;
	}

	/// <summary>Steps frames until the condition holds (at most max seconds).</summary>
	static void Until(Func<bool> done, float max = 20)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < max * 60, "timed out");
			Host.Step();
		}
	}

	static void Near(float expected, float actual, float tolerance = 0.05f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	static int WitchAction() { return (int)typeof(WitchBoss).GetField("_lastActionId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Witch); }

	/// <summary>The hero drops onto the witch's head from just above it, as a stomp.</summary>
	static void StompWitch()
	{
		Hero.collider.enabled = true;
		Hero.transform.position = Witch.transform.position + new Vector3(20, 85, 0);
		Until(() => Hero.Speed.y > 0, 0.5f);
		Hero.collider.enabled = false;
	}

	[Fact]
	public void WitchSweepsFromTheHerosSideAndAStompKnocksHerHatOffThenCostsALife()
	{
		Load(Bosses.WitchLevel, 6);
		Until(() => Portal.position.x != 0);
		Assert.Equal(new Vector3(Bosses.Center - 500, 40, 0), Portal.position);
		Until(() => Witch.IsActive);
		Assert.Equal(1, Bar);
		Near(Bosses.Center - 500, Witch.transform.position.x, 6);
		Assert.Equal(1, Witch.WitchSpr.color.a);
		Host.Run(0.5f);
		Assert.True(Witch.Speed.x > 0 && Witch.transform.position.x > Bosses.Center - 400);

		StompWitch();
		Host.Run(0.2f);
		Assert.True(Hat.position.y > Witch.transform.position.y + 100);
		Assert.True(Witch.WitchSpr.color.a < 1);
		Assert.Equal(1, Bar);
		Assert.Equal(3, Hero.Hearts);

		// The next sweep comes from the hero's new side, bareheaded: a stomp costs a life and blinks.
		Hero.transform.position = new Vector3(800, 40, 0);
		Until(() => Witch.IsActive && Witch.Speed.x < 0);
		Assert.Equal(Bosses.Center + 500, Portal.position.x);
		StompWitch();
		Assert.Equal(5 / 6f, Bar, 3);
		Assert.False(Witch.IsActive);
		Assert.Equal(Witch.HurtBlinkValue, Witch.WitchSpr.color.a);
		Host.Run(Witch.BlinkDuration + 0.02f);
		Assert.Equal(1, Witch.WitchSpr.color.a);

		// A restart puts her back: full life, hidden, and attacking again after a while.
		GameSceneManager.Instance.ResetGame();
		Assert.Equal(1, Bar);
		Assert.Equal(0, Witch.WitchSpr.color.a);
		Until(() => Witch.IsActive, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(3, 1)]
	[InlineData(2, 4)]
	public void AfterTheRevengeAttackTheWitchSweepsAboveHalfLifeElseUsesHerWand(int maxLife, int next)
	{
		Load(Bosses.WitchLevel, maxLife);
		Until(() => Witch.IsActive);
		Assert.False(Witch.OnUpHit());
		Until(() => Witch.IsActive);
		Assert.False(Witch.OnUpHit());
		Until(() => WitchAction() == 3);
		Until(() => WitchAction() != 3);
		Assert.Equal(next, WitchAction());
		Near(Witch.MaxLife - 1, Bar * Witch.MaxLife, 0.01f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WandAttackMagicHurtsTheHeroAndKnocksTheOpenHatOffThenTheLevelEndsWhenLifeIsGone()
	{
		Load(Bosses.WitchLevel, 1);
		Until(() => Witch.IsActive);
		Witch.OnUpHit();
		Until(() => Witch.IsActive);
		Witch.OnUpHit();
		Assert.Equal(0, Bar);
		// The wand attack fires her magic when the wand's animation ends.
		Until(() => WitchAction() == 4 && Witch.WitchSpr.GetCurAnim().name == "Wand", 30);
		Until(() => Witch.WitchSpr.GetCurAnim().name == "Idle", 2);
		Assert.True(Witch.MyWitchMagic.gameObject.active);
		Assert.False(Ended);
		Assert.True(Witch.OnUpHit());  // a stomp on her open hat hurts the hero
		// Her magic flies at the hero and hurts him.
		Transform magic = Witch.MyWitchMagic.transform;
		Hero.collider.enabled = true;
		Until(() => Hero.Hearts < 3, 5);
		Hero.collider.enabled = false;
		// Led into her, it knocks her open hat off.
		Assert.True(Witch.MyWitchMagic.gameObject.active);
		Near(30, Hat.localPosition.y, 0.01f);
		magic.position = Hat.position;
		Host.Run(0.2f);
		Assert.True(Hat.position.y > Witch.transform.position.y + 60);
		// With no life left and the hero alive, the level ends when she leaves.
		Until(() => Ended, 10);
		Assert.Equal(2, Hero.Hearts);
		Assert.Empty(Host.Exceptions);
	}

	static string Clip(WormPartHitObject part)
	{
		foreach (string c in Bosses.Clips)
			if (part.MyAnimation.IsPlaying(c)) return c;
		return null;
	}

	/// <summary>Until the head starts a move (which puts its parent back at the move's start, from
	/// where the test puts it); returns the move's clip.</summary>
	static string NextMove(float max = 10)
	{
		Head.ParentTr.position = new Vector3(-5000, 0, 0);
		Until(() => Head.ParentTr.position.x > -1000, max);
		return Clip(Head);
	}

	[Fact]
	public void WormAttacksOnATimedChainWithItsPartsFollowingTheHead()
	{
		Load(Bosses.WormLevel, 5);
		// Stand-by: the camera shakes before the first attack.
		Until(() => Time.time > Worm.StartWaitDuration + 0.1f);
		float camX = CameraController.Instance.transform.position.x;
		Host.Step();
		Assert.NotEqual(camX, CameraController.Instance.transform.position.x);

		Assert.Equal("WormMove_a", NextMove());
		float start = Time.time;
		for (int i = 1; i < 6; i++)
		{
			Until(() => Clip(Worm.PartsArr[i]) != null);
			Near(i * Worm.PartsTimeOffset, Time.time - start, 0.02f);
			Assert.Equal(Worm.WormStartPosArr[1], Worm.PartsArr[i].ParentTr.position);
		}
		Assert.Equal("bite", Head.GetComponent<PackedSprite>().GetCurAnim().name);
		// After the clip and the tail's delay, a sweep toward the hero's side comes.
		string next = NextMove();
		Near(2.5f + 5 * Worm.PartsTimeOffset, Time.time - start);
		Assert.True(next == "WormMove_a" && Head.ParentTr.position.x == 950 || next == "WormMove_b" && Head.ParentTr.position.x == -150);
		Assert.False(GameSceneManager.Instance.StoneDustParticle.isPlaying);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>Asks the part about a hero falling onto it from above.</summary>
	static bool Land(WormPartHitObject part)
	{
		Hero.transform.position = new Vector3(0, 2000, 0);
		Host.Run(0.05f);
		Assert.True(Hero.Speed.y < 0);
		Vector3 pos = part.transform.position + new Vector3(0, 60, 0);
		return part.OnMainCharacterHit(pos, new Bounds(pos, new Vector3(50, 80, 10)), Hero.MinHorizontalOverlapToHit);
	}

	[Fact]
	public void OnlyTheWormsTailTakesAStomp()
	{
		Load(Bosses.WormLevel, 5);
		NextMove();
		for (int i = 0; i < 5; i++)
			Assert.True(Land(Worm.PartsArr[i]));
		Assert.False(Worm.IsHurt);
		Assert.Equal(1, Bar);
		Assert.False(Land(Tail));
		Assert.True(Worm.IsHurt);
		Near(0.8f, Bar, 0.001f);
		Assert.False(Head.IsActive || Tail.IsActive);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AHurtWormSlamsTwiceFromEachSideThenAttacksAgainAndResetsOnRestart()
	{
		Load(Bosses.WormLevel, 5);
		NextMove();
		Land(Tail);
		Assert.Equal("WormMove_c", NextMove());
		Assert.Equal("hurt", Head.GetComponent<PackedSprite>().GetCurAnim().name);
		Assert.False(Worm.IsHurt);
		Until(() => GameSceneManager.Instance.StoneDustParticle.isPlaying, 1);
		Assert.Equal(new Vector3(-100, Bosses.StartY - 50, GameSceneManager.Instance.ParticleLayerBack), GameSceneManager.Instance.StoneDustParticle.transform.position);
		Assert.Equal("WormMove_d", NextMove());
		Assert.Equal("WormMove_e", NextMove());
		Assert.Equal("WormMove_f", NextMove());
		Assert.Contains(NextMove(), new[] { "WormMove_a", "WormMove_b" });

		GameSceneManager.Instance.ResetGame();
		Assert.Equal(1, Bar);
		Assert.Equal(-1000, Head.ParentTr.position.x);
		Host.Run(Worm.StartWaitDuration + Worm.DelayBetweenAttacks - 0.1f);
		Assert.Null(Clip(Head));
		Assert.Equal("WormMove_a", NextMove(0.2f));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheWormDiesOnlyAtTheEndOfItsMove()
	{
		Load(Bosses.WormLevel, 1);
		NextMove();
		float start = Time.time;
		Assert.False(Land(Tail));
		Assert.Equal(0, Bar);
		Host.Run(2.5f + 5 * Worm.PartsTimeOffset - 0.2f - (Time.time - start));
		Assert.False(Ended);
		Until(() => Ended, 0.4f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheEmperorInTheEnemyLevelHurtsOnAnyContactAndIsInactiveWhileHurtOrDead()
	{
		TestWorld.Scene(Enemies.Scene, Menu.Register, Enemies.Register);
		Host.Run(0.5f);
		EmperorBoss boss = null;
		foreach (GameObject go in Host.Objects) boss = boss ?? go.GetComponent<EmperorBoss>();
		Hero.transform.position = boss.transform.position + new Vector3(0, 60, 0);
		Host.Run(0.1f);
		Assert.Equal(2, Hero.Hearts);
		EmperorHitObject hit = boss.GetComponent<EmperorHitObject>();
		Assert.True(hit.IsActive);
		boss.OnHit();
		Assert.True(boss.IsHurt && !hit.IsActive);
		Host.Run(1.1f);
		Assert.True(hit.IsActive);
		boss.OnHit();
		Host.Run(1.1f);
		Assert.True(boss.IsDead && !boss.IsHurt && !hit.IsActive);
		Assert.Empty(Host.Exceptions);
	}
}
