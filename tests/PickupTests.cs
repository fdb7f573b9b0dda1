/*
 * Loads the pickups scene and moves the hero by setting his position and running frames, then
 * checks pickups, elevators, the falling platform, the tutorial sign, particles and fish
 * placeholders. Outcomes are read from GameSceneManager counters, object active states and
 * particle state, and several tests check that ResetGame restores the scene. Find and Active scan
 * Host.Objects in order; Active skips inactive objects, so it finds the pooled pop-up or coin
 * currently in use.
 */
using UnityEngine;
using Xunit;

public class PickupTests
{
	static MainCharacter Hero { get { return MainCharacter.Instance; } }
	static GameSceneManager Gsm { get { return GameSceneManager.Instance; } }

	static void Load()
	{
		TestWorld.Scene(Pickups.Scene, Menu.Register, Pickups.Register);
		Host.Run(0.5f);
	}

	static GameObject Find(string name)
	{
		// Returns the first object with that name, or null; Get then fails with a null reference
		// if the name is missing.
		foreach (GameObject go in Host.Objects) if (go.name == name) return go;
		return null;
	}

	static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	/// <summary>The first active object with this component (a pooled pop-up or coin).</summary>
	static T Active<T>() where T : Component
	{
		foreach (GameObject go in Host.Objects) if (go.active && go.GetComponent<T>()) return go.GetComponent<T>();
		return null;
	}

	static bool Playing(string clip)
	{
		// Only sources under SoundManager are checked, matched by clip name, e.g. sfx plus the
		// pickup sound index.
		foreach (AudioSource a in SoundManager.Instance.GetComponentsInChildren<AudioSource>()) if (a.isPlaying && a.clip.name == clip) return true;
		return false;
	}

	static void Put(float x, float y, float seconds = 0.1f)
	{
		// The hero is placed directly without walking, and the run gives triggers time to react.
		Hero.transform.position = new Vector3(x, y, 0);
		Host.Run(seconds);
	}

	static void Near(float expected, float actual, float tolerance = 3)
	{
		// The range is inclusive, so a tolerance of 0 asks for an exact match.
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	[Fact]
	public void PickupsPulseInViewAndAreTakenWithScorePopUpParticleAndCoin()
	{
		Load();
		Effect diamond = Get<Effect>("Diamond0");
		Assert.True(Get<ParticleSystem>("Diamond0Particle").isPlaying);
		Near(10, Get<ParticleSystem>("Diamond0Particle").transform.position.z, 0);
		float min = 2, max = 0;
		// Over 40 frames the diamond's size rate swings between about 0.9 and 1.1; far out of view
		// its particle stops and the rate settles at 1.
		for (int i = 0; i < 40; i++) { Host.Step(); min = Mathf.Min(min, diamond.SizeCurRate); max = Mathf.Max(max, diamond.SizeCurRate); }
		Assert.InRange(min, 0.85f, 0.95f);
		Assert.InRange(max, 1.05f, 1.15f);
		Put(3000, 40, 1.5f);
		Assert.False(Get<ParticleSystem>("Diamond0Particle").isPlaying);
		Assert.Equal(1f, diamond.SizeCurRate);

		// The diamond is taken with 10 points, a red pop-up above it, and the pickup particle in
		// the diamond's colour at z -10.
		Put(400, 40);
		Assert.False(diamond.gameObject.active);
		Assert.Equal(1, Gsm.DiamondCount);
		Assert.Equal(10, Gsm.Score);
		Assert.True(Playing("sfx" + SoundManager.Instance.DiamondPickedIndex));
		TextMesh pop = Active<ScorePopUp>().GetComponent<TextMesh>();
		Assert.Equal("10", pop.text);
		Assert.Equal(1f, pop.color.r);
		Assert.True(pop.transform.position.y > 40);
		Assert.True(Gsm.PickUpParticle.isPlaying);
		Assert.Equal(Gsm.PickUpParticle.startColor, Get<Diamond>("Diamond0").PickUpColor);
		Near(-10, Gsm.PickUpParticle.transform.position.z, 0);
		Transform coin = Active<GuiMovingCoin>().transform;
		Assert.Equal(Gsm.GameCameraTransform, coin.parent.parent);
		// After a second the pop-up and coin are gone, and the coin rests at the GUI diamond
		// offset under the game camera.
		Host.Run(1f);
		Assert.Null(Active<ScorePopUp>());
		Assert.Null(Active<GuiMovingCoin>());
		Assert.Equal(Gsm.GuiDiamondOffset, coin.localPosition);

		Put(800, 190);
		Assert.Equal(1, Gsm.PuzzleCount);
		// The puzzle piece adds 100, taking the score from 10 to 110, with a yellow pop-up.
		Assert.Equal(110, Gsm.Score);
		Assert.Equal(Color.yellow.b, Active<ScorePopUp>().GetComponent<TextMesh>().color.b);
		Assert.NotNull(Active<GuiMovingCoin>());
		Put(1100, 40);
		Assert.True(Hero.IsGodMode);
		Assert.False(Find("Star").active);

		// One frame after ResetGame, all three pickups are back, the score is 0 and god mode is
		// off.
		Gsm.ResetGame();
		Host.Step();
		foreach (string name in new[] { "Diamond0", "PuzzlePiece", "Star" }) Assert.True(Find(name).active);
		Assert.Equal(0, Gsm.Score);
		Assert.False(Hero.IsGodMode);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HeartHealsOrGivesScoreWhenHeartsAreFull()
	{
		Load();
		// A heart is taken first, so the pickup heals back to 3 without score; after ResetGame the
		// same heart gives 50 points.
		Hero.UpdateHeart(false, Vector3.zero);
		Put(600, 40);
		Assert.Equal(3, Hero.Hearts);
		Assert.Equal(0, Gsm.Score);
		Assert.True(Gsm.GotAnyHeart);
		Assert.False(Find("Heart").active);
		Gsm.ResetGame();
		Put(600, 40);
		Assert.Equal(3, Hero.Hearts);
		Assert.Equal(50, Gsm.Score);
		Assert.Equal("50", Active<ScorePopUp>().GetComponent<TextMesh>().text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PickedHeartFliesToTheHearts()
	{
		Load();
		Hero.UpdateHeart(false, Vector3.zero);
		Put(600, 40);
		Transform coin = Active<GuiMovingCoin>().transform;
		Host.Run(1f);
		Assert.Equal(new Vector3(-420, 280, 100), coin.localPosition);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>Lift y above its start for GameTime t: 8 s cycle of 300 up and down, 1 s ramps at the ends.</summary>
	static float SyncLiftY(float t)
	{
		// Worked values: t = 3 gives the top, 300; t = 7 gives the bottom, 0; t = 9 wraps to 1 and
		// gives 150.
		t %= 8;
		return t < 2 ? 50 + 100 * t : t < 4 ? 250 + 100 * (t - 2) - 50 * (t - 2) * (t - 2)
			: t < 6 ? 250 - 100 * (t - 4) : 50 - 100 * (t - 6) + 50 * (t - 6) * (t - 6);
	}

	static void WaitEnabled(Behaviour b)
	{
		// Waits up to 120 frames for the lift to switch on before asserting.
		for (int i = 0; i < 120 && !b.enabled; i++) Host.Step();
		Assert.True(b.enabled);
	}

	[Fact]
	public void ElevatorRunsWhileEnabledPausesWhenOffAndCarriesHero()
	{
		Load();
		Elevator lift = Get<Elevator>("Lift");
		Assert.False(lift.enabled);
		Put(1150, 40);
		WaitEnabled(lift);
		Assert.True(lift.MyParticle.isPlaying);
		Host.Run(0.5f);
		float x = lift.transform.position.x;
		// Placed on the lift, the hero stands near y 100 and is carried over 80 units along x
		// within a second.
		Put(x, 101, 1f);
		Assert.True(Hero.IsOnGround);
		Near(100, Hero.transform.position.y);
		Assert.True(lift.transform.position.x > x + 80);
		Near(lift.transform.position.x, Hero.transform.position.x);
		Put(-500, 40, 1.5f);
		Assert.False(lift.enabled);
		Assert.True(lift.MyParticle.isPaused);
		x = lift.transform.position.x;
		Host.Run(1f);
		Assert.Equal(x, lift.transform.position.x);
		// Back in range, the lift resumes from where it paused.
		Put(1150, 40, 0);
		WaitEnabled(lift);
		Near(x, lift.transform.position.x);
		// A restart sends it back to its track's start once switched on again.
		Gsm.ResetGame();
		Put(1150, 40, 0);
		WaitEnabled(lift);
		Near(1400, lift.transform.position.x);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SyncedElevatorTakesItsPhaseFromGameTime()
	{
		Load();
		Elevator lift = Get<Elevator>("SyncLift");
		// Two rounds with 1.3 s between them start at different phases, and each matches -10 plus
		// SyncLiftY of GameTime, not of the time since enabling.
		for (int k = 0; k < 2; k++)
		{
			Put(1800, 40);
			WaitEnabled(lift);
			Host.Run(0.5f);
			Near(-10 + SyncLiftY(Gsm.GameTime), lift.transform.position.y);
			Put(-500, 40, 1.5f);
			Assert.False(lift.enabled);
			Host.Run(1.3f);
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FallingPlatformFallsOnlyWhenStoodOnAndComesBack()
	{
		Load();
		FallingPlatform fp = Get<FallingPlatform>("FallingPlatform");
		Transform surface = fp.PlatformTransform, sprite = fp.SpriteTransform;
		// Jumping up through it from below does not start it.
		Put(2500, 40, 0.5f);
		// The jump from below passes up through the platform without starting it.
		Input.SetKey("Jump", true); Host.Step(); Input.SetKey("Jump", false);
		Host.Run(1f);
		Assert.True(Hero.IsOnGround);
		Assert.False(fp.enabled);

		// Standing on top starts it: the sprite shakes in x and the surface drops below 130.
		Put(2500, 200, 0.3f);
		Assert.True(fp.enabled);
		Assert.NotEqual(0f, sprite.localPosition.x);
		Host.Run(0.5f);
		Assert.True(surface.position.y < 130);
		Host.Run(1f);
		Assert.False(fp.gameObject.active);
		Near(40, Hero.transform.position.y);
		// It stays away for a while, then returns at 130 and fades back to full alpha.
		Host.Run(2.1f);
		Assert.True(fp.gameObject.active);
		Near(130, surface.position.y, 0);
		Host.Run(0.6f);
		Assert.Equal(1f, sprite.GetComponent<PackedSprite>().color.a);

		// ResetGame mid-fall brings it back at once, after one frame.
		Put(2500, 200, 0.7f);
		Gsm.ResetGame();
		Host.Step();
		Assert.True(fp.gameObject.active);
		Near(130, surface.position.y, 0);
		Assert.Equal(1f, sprite.GetComponent<PackedSprite>().color.a);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TutorialSignGrowsToItsBoardWhileHeroIsInside()
	{
		Load();
		Effect sign = Get<Effect>("TutorialSign"), board = Get<Effect>("TutorialBoard");
		Assert.Equal(0f, sign.SizeCurRate);
		Near(60, sign.transform.position.y, 0);
		// Inside the trigger, sign and board grow fully and the sign rises from y 60 to 320;
		// leaving undoes both.
		Put(250, 40, 0.6f);
		Assert.Equal(1f, sign.SizeCurRate);
		Assert.Equal(1f, board.SizeCurRate);
		Near(320, sign.transform.position.y, 0);
		Put(-300, 40, 0.6f);
		Assert.Equal(0f, sign.SizeCurRate);
		Near(60, sign.transform.position.y, 0);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ParticlesPlayOnTheirLayers()
	{
		Load();
		Gsm.PlayHitParticle(new Vector3(1, 2, 0));
		Gsm.PlayPortParticle(new Vector3(3, 4, 0));
		Gsm.PlayStoneDustParticle(new Vector3(5, 6, 0));
		// Hit and port particles play in front at z -10, stone dust behind at z 10.
		Assert.Equal(new Vector3(1, 2, -10), Gsm.HitParticle.transform.position);
		Assert.Equal(new Vector3(3, 4, -10), Gsm.PortParticle.transform.position);
		Assert.Equal(new Vector3(5, 6, 10), Gsm.StoneDustParticle.transform.position);
		Assert.True(Gsm.HitParticle.isPlaying && Gsm.PortParticle.isPlaying && Gsm.StoneDustParticle.isPlaying);
	}

	[Fact]
	public void FishPlaceHoldersTakeAFishNearTheViewAndGiveItBack()
	{
		Load();
		// Each placeholder takes a pooled fish while the hero is near and returns it once he is
		// far away.
		GameObject back = BackgroundScene.Instance.MyElementsPool.FishArr[0], share = ShareScene.Instance.MyElementsPool.FishArr[4];
		Assert.False(back.active);
		Put(700, 40, 1f);
		Assert.True(back.active);
		Assert.Equal(new Vector3(900, 350, 0), back.transform.position);
		Put(-500, 40, 1.5f);
		Assert.False(back.active);
		Put(2800, 40, 1.5f);
		Assert.True(share.active);
		Put(-500, 40, 1.5f);
		Assert.False(share.active);
		Assert.Empty(Host.Exceptions);
	}
}
