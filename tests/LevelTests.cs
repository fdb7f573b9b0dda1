/*
 * Plays levels of the game through input. Load opens a scene with the menu and level parts
 * registered. Hold, Tap and Put press keys, click on-screen buttons or move the hero, each
 * followed by enough frames for the scene to react. The tests then read the hero,
 * GameSceneManager, CoreManager's state, LevelGUI and the results saved by MainManager. Win runs a
 * level to its end at a set time and score, so the tests after it can check what a finished level
 * keeps and how the win menu's buttons behave.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	static MainCharacter Hero { get { return MainCharacter.Instance; } }
	static GameSceneManager Gsm { get { return GameSceneManager.Instance; } }
	static GameState State { get { return CoreManager.Instance.CurrentState; } }

	/// <summary>
	/// Turns the full version on before the scene loads, then runs 0.5 s so every object has
	/// started and the hero has settled.
	/// </summary>
	static void Load(string scene = "1")
	{
		PortalManager.IsFullVersion = true;
		TestWorld.Scene(scene, Menu.Register, Level.Register);
		Host.Run(0.5f);
	}

	static void Hold(string key, float seconds)
	{
		Input.SetKey(key, true);
		Host.Run(seconds);
		Input.SetKey(key, false);
		// The release gets its own step, so the key going up is seen after it was held.
		Host.Step();
	}

	/// <summary>The first move starts the game.</summary>
	static void StartRun()
	{
		Hold("Right", 0.05f);
		Assert.Equal(GameState.StartGame, State);
	}

	static void Put(float x, float y)
	{
		// Moves the hero straight to a spot, then runs 0.1 s so whatever is there acts on it.
		Hero.transform.position = new Vector3(x, y, 0);
		Host.Run(0.1f);
	}

	/// <summary>Whether an active button with these ids is on screen, and where.</summary>
	static bool OnScreen(int id, int secondId, out Vector3 p)
	{
		// Only an active button whose collider centre falls inside the screen counts; p is set to
		// zero when none does.
		foreach (GameObject go in Host.Objects)
		{
			UI_Button b = go.GetComponent<UI_Button>();
			if (!go.active || !b || b.Id != id || b.SecondId != secondId) continue;
			p = Camera.main.WorldToScreenPoint(b.collider.bounds.center);
			if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) return true;
		}
		p = Vector3.zero;
		return false;
	}

	/// <summary>A mouse tap on the button with these ids that is on screen.</summary>
	static void Tap(int id, int secondId)
	{
		Vector3 p;
		Assert.True(OnScreen(id, secondId, out p), "no button on screen " + id + "/" + secondId);
		// Press and release happen on separate steps, making a full click at the button's screen
		// point.
		Input.SetMousePosition(new Vector3(p.x, p.y));
		Input.SetKey("Mouse0", true);
		Host.Step();
		Input.SetKey("Mouse0", false);
		Host.Step();
	}

	static void Near(float expected, float actual, float tolerance = 2)
	{
		// Passes when actual lies within tolerance on either side of expected, 2 by default.
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	static bool Shown(GameObject buttons)
	{
		// A button group counts as shown when it is active, its first UI_Button is enabled and it
		// sits at local y 0.
		return buttons.active && buttons.GetComponentInChildren<UI_Button>().Enable && buttons.transform.localPosition.y == 0;
	}

	/// <summary>
	/// The digit a sprite shows is its animation frame. Index 0 is the lowest place: 1234 gives 4
	/// at index 0 and 1 at index 3.
	/// </summary>
	static int Digit(PackedSprite[] digits, int i) { return digits[i].GetCurAnim().GetCurPosition(); }

	[Fact]
	public void ControlsMoveJumpFallAndCameraFollows()
	{
		Load();
		Assert.Equal(GameState.LevelStarted, State);
		// Before the first move the level waits: PlayerStart is false and the hero stands on the
		// ground at y about 40.
		Assert.False(Gsm.PlayerStart);
		Assert.True(Hero.IsOnGround);
		Near(40, Hero.transform.position.y);
		// One second to the right starts the game and carries the hero 300 to 420 along x.
		Hold("Right", 1f);
		Assert.True(Gsm.PlayerStart);
		Assert.Equal(GameState.StartGame, State);
		float x = Hero.transform.position.x;
		Assert.InRange(x, 300, 420);
		Host.Run(1f);
		x = Hero.transform.position.x;
		// After a further second, the camera is within 2 of the hero's x.
		Near(x, CameraController.Instance.transform.position.x);
		Hold("Left", 0.5f);
		Assert.True(Hero.transform.position.x < x - 100);

		// The on-screen right button and the joystick axis move the hero too.
		x = Hero.transform.position.x;
		Vector3 p = Camera.main.WorldToScreenPoint(LevelGUI.Instance.ControlsTrArr[1].position);
		Input.SetMousePosition(new Vector3(p.x, p.y));
		Hold("Mouse0", 1f);
		Assert.True(Hero.transform.position.x > x + 200);
		x = Hero.transform.position.x;
		Input.SetAxis("JoystickHorizontal", -1);
		Host.Run(1f);
		Input.SetAxis("JoystickHorizontal", 0);
		Host.Run(0.2f);
		Assert.True(Hero.transform.position.x < x - 200);

		// A tap jump, then a held jump goes higher; both land back on the ground.
		float top = 0;
		Input.SetKey("Jump", true); Host.Step(); Input.SetKey("Jump", false);
		// 60 frames after a one-frame press cover the tap jump and its landing; its peak must be
		// 140 to 200.
		for (int i = 0; i < 60; i++) { Host.Step(); top = Mathf.Max(top, Hero.transform.position.y); }
		Assert.True(Hero.IsOnGround);
		float heldTop = 0;
		Input.SetKey("Jump", true);
		// Holding the key for 90 frames must top the tap jump by more than 50.
		for (int i = 0; i < 90; i++) { Host.Step(); heldTop = Mathf.Max(heldTop, Hero.transform.position.y); }
		Input.SetKey("Jump", false);
		Host.Run(1f);
		Assert.InRange(top, 140, 200);
		Assert.True(heldTop > top + 50);
		Assert.True(Hero.IsOnGround);

		// Standing on the ledge (top 150), the iCade stick moves the hero off it and it falls.
		Put(800, 300);
		Host.Run(0.5f);
		Assert.True(Hero.IsOnGround);
		Near(190, Hero.transform.position.y);
		iCadeBinding.state.JoystickRight = true;
		Host.Run(0.5f);
		iCadeBinding.state.JoystickRight = false;
		Host.Run(0.5f);
		Near(40, Hero.transform.position.y);

		// The camera stays inside the restrict transforms and shakes on demand.
		Put(-500, 40);
		Host.Run(2f);
		// At -500 the camera stops at -32, the bound it keeps to.
		Near(-600 + 568, CameraController.Instance.transform.position.x);
		CameraController.Instance.Shake(30, 1);
		Host.Step();
		// After one frame the shake has moved the camera off -32; 1.1 s later, past the 1 s shake,
		// it is back.
		Assert.NotEqual(-32f, CameraController.Instance.transform.position.x);
		Host.Run(1.1f);
		Near(-32, CameraController.Instance.transform.position.x);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ShootsOnlyWithGunAndAtMostBulletMaxCount()
	{
		Load();
		StartRun();
		// Without the gun a shot fires nothing. Once the gun is unlocked, seven shots leave five
		// bullets, the cap, each an active WallnutBullet.
		Hold("Shoot", 0.05f);
		Assert.Equal(0, Hero.BulletCount);
		PurchaseManager.Instance.GunUnlocked = true;
		for (int i = 0; i < 7; i++) Hold("Shoot", 0.05f);
		Assert.Equal(5, Hero.BulletCount);
		int flying = 0;
		foreach (GameObject go in Host.Objects) if (go.active && go.GetComponent<WallnutBullet>()) flying++;
		Assert.Equal(5, flying);
		// A reset clears the bullet count.
		Gsm.ResetGame();
		Host.Step();
		Assert.Equal(0, Hero.BulletCount);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PauseByButtonEscapeAndFocusResumesAfterMenu()
	{
		Load();
		StartRun();
		LevelGUI gui = LevelGUI.Instance;
		// 7/0 is the pause button: it pauses, hides the play buttons and turns the hero off.
		Tap(7, 0);
		Host.Run(0.5f);
		Assert.Equal(GameState.PauseGame, State);
		Assert.False(Shown(gui.PlayButtons));
		Assert.False(Hero.enabled);
		// 6/1 turns effects off, dropping SFX_SENVolume to 0 and showing EffectsCross; 6/3 resumes
		// and brings back the play buttons and the hero.
		Tap(6, 1);
		Assert.Equal(0, SoundManager.Instance.SFX_SENVolume);
		Assert.True(gui.EffectsCross.active);
		Tap(6, 3);
		Host.Run(0.5f);
		Assert.Equal(GameState.StartGame, State);
		Assert.True(Shown(gui.PlayButtons));
		Assert.True(Hero.enabled);

		// Escape and losing focus both pause; 6/4 leaves for MainMenu, and the GameSceneManager
		// goes with the level.
		Input.SetKey("Escape", true); Host.Step(); Input.SetKey("Escape", false);
		Assert.Equal(GameState.PauseGame, State);
		Host.Run(0.5f);
		Tap(6, 3);
		Host.Run(0.5f);
		Host.SendToAll("OnApplicationFocus", false);
		Assert.Equal(GameState.PauseGame, State);
		Host.Run(0.5f);
		Tap(6, 4);
		Host.Run(1f);
		Assert.Equal("MainMenu", Host.LoadedLevelName);
		Assert.Null(GameSceneManager.Instance);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HurtCostsHeartsDeathEndsAndRetryRestarts()
	{
		Load();
		StartRun();
		// Score is added so the retry below can show it reset to 0.
		Gsm.AddInGameScore(300);
		Host.Run(1f);
		// The spot 2560,40 hurts: a heart goes, the hero is thrown in a hurt jump and the third
		// heart icon hides.
		Put(2560, 40);
		Assert.Equal(2, Hero.Hearts);
		Assert.True(Hero.IsHurtJump);
		Assert.False(LevelGUI.Instance.HeartsArr[2].active);
		Host.Run(1f);
		Assert.True(Hero.IsOnGround);
		// One second later the same spot costs nothing. Two more seconds on, it costs the next
		// heart, and a hit with one heart left kills the hero and closes the game.
		Put(2560, 40);
		Assert.Equal(2, Hero.Hearts);
		Host.Run(2f);
		Put(2560, 40);
		Assert.Equal(1, Hero.Hearts);
		Host.Run(3f);
		Put(2560, 40);
		Assert.True(Hero.IsDead);
		Assert.Equal(GameState.CloseGame, State);
		Host.Run(1.5f);
		// 6/5 retries: the level starts again with the hero back at 0,40, three hearts, score and
		// time at 0, and no run started.
		Tap(6, 5);
		Host.Run(0.5f);
		Assert.Equal(GameState.LevelStarted, State);
		Assert.Equal(new Vector3(0, 40, 0), Hero.transform.position);
		Assert.Equal(3, Hero.Hearts);
		Assert.False(Hero.IsDead);
		Assert.Equal(0, Gsm.Score);
		Assert.Equal(0, Gsm.LevelTime);
		Assert.False(Gsm.PlayerStart);
		StartRun();
		Assert.True(Hero.enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void GodModeIsNotHurtAndLastsAWhile()
	{
		Load();
		StartRun();
		// In god mode the hurting spot takes no heart; 8.5 s later the mode is over.
		Hero.StartGodMode();
		Put(2560, 40);
		Host.Run(0.5f);
		Assert.Equal(3, Hero.Hearts);
		Assert.True(Hero.IsGodMode);
		Host.Run(8f);
		Assert.False(Hero.IsGodMode);
		// The hero is moved away first, so the next Put is a fresh arrival at 2560, which now
		// costs a heart.
		Put(2200 - 300, 40);
		Put(2560, 40);
		Assert.Equal(2, Hero.Hearts);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HoleTakesAHeartAndPutsTheHeroAtItsSafePoint()
	{
		Load();
		StartRun();
		// The hole at 1500 takes a heart and sets the hero down on the ground near 1300.
		Put(1500, 60);
		Host.Run(0.5f);
		Assert.Equal(2, Hero.Hearts);
		Near(1300, Hero.transform.position.x);
		Assert.True(Hero.IsOnGround);
		Near(40, Hero.transform.position.y);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PortalSendsToTheOtherPortalOnceNotBack()
	{
		Load();
		StartRun();
		// The portal at 2200 sends the hero near 3200 (within 40), and a second spent on the
		// receiving portal does not send it back.
		Put(2200, 40);
		Host.Run(1f);
		Near(3200, Hero.transform.position.x, 40);
		Assert.True(Hero.IsOnGround);
		// Walking out of the receiving portal and back in sends the hero back.
		Put(3400, 40);
		Put(3200, 40);
		Near(2200, Hero.transform.position.x);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WaitsWorkAgainAfterLeavingALevelPausedWithAWaitPending()
	{
		PortalManager.IsFullVersion = true;
		TestWorld.Scene(Pickups.Scene, Menu.Register, Pickups.Register);
		Host.Run(0.5f);
		StartRun();
		// The level is left from the pause menu (7/0, then 6/4) right after the hero is put at
		// 2500,200, then loaded again through MainManager.
		Put(2500, 200);
		Tap(7, 0);
		Host.Run(0.5f);
		Tap(6, 4);
		Host.Run(1f);
		MainManager.Instance.LoadScene(Pickups.Scene);
		Host.Run(1f);
		StartRun();
		FallingPlatform fp = null;
		foreach (GameObject go in Host.Objects) fp = fp ?? go.GetComponent<FallingPlatform>();
		Put(2500, 200);
		// Standing at the same spot again, the FallingPlatform has gone inactive after 1.5 s.
		Host.Run(1.5f);
		Assert.False(fp.gameObject.active);
		Assert.Empty(Host.Exceptions);
	}

	static void Win(float time, int score, bool puzzle = false)
	{
		StartRun();
		Gsm.AddInGameScore(score);
		if (puzzle) Gsm.GotPuzzle(true, Vector3.zero);
		// Running for time minus LevelTime tops LevelTime up to time, so the saved time lands just
		// above it (20 to 20.2 below); 3880,40 is the level's end.
		Host.Run(time - Gsm.LevelTime);
		Put(3880, 40);
		Assert.True(Gsm.IsLevelEnded);
		Assert.Equal(GameState.CloseGame, State);
	}

	[Fact]
	public void WinningKeepsResultsAndCountsUpOnTheWinMenu()
	{
		Load("3");
		Win(20, 1500, true);
		MainManager main = MainManager.Instance;
		// Level 3's score, time, trophy 0 and trophy 4 (the puzzle was taken) are saved; level 4
		// opens and the main menu will focus on it.
		Assert.Equal(1500, main.GetLevelScore(3));
		Assert.InRange(main.GetLevelTime(3), 20, 20.2f);
		Assert.True(main.GetLevelTrophyState(3, 0));
		Assert.True(main.GetLevelTrophyState(3, 4));
		Assert.True(main.IsLevelUnlocked(4));
		Assert.Equal(4, main.MainMenuFocusLevel);
		Assert.True(main.IsComeFromGameScene);
		LevelGUI gui = LevelGUI.Instance;
		Host.Run(0.4f);
		// 0.4 s into the win menu the digits are still counting up. 6/9 skips to the end: 1500
		// shows 5 at index 2, and time 20 shows 2 at index 1.
		Assert.True(gui.IsCounting);
		Tap(6, 9);
		Assert.False(gui.IsCounting);
		Assert.Equal(5, Digit(gui.WinScoreDigitsArr, 2));
		Assert.Equal(2, Digit(gui.WinTimeDigitsArr, 1));
		Host.Run(0.2f);
		Assert.Equal("3", Host.LoadedLevelName);
		// The first 6/9 only stopped the count and the level stayed 3; the second loads level 4.
		Tap(6, 9);
		Host.Run(1f);
		Assert.Equal("4", Host.LoadedLevelName);
		Assert.Equal(4, GameSceneManager.Instance.LevelId);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BestTimeIsKeptOnlyWhenLowerAndRetryFromWinRestarts()
	{
		Load();
		// The stored time 5 beats 10 and the score 9000 beats 100, so both stay; with no puzzle,
		// trophy 4 stays off.
		MainManager.Instance.SetLevelTime(1, 5);
		MainManager.Instance.SetLevelScore(1, 9000);
		Win(10, 100);
		Assert.Equal(5, MainManager.Instance.GetLevelTime(1));
		Assert.Equal(9000, MainManager.Instance.GetLevelScore(1));
		Assert.False(MainManager.Instance.GetLevelTrophyState(1, 4));
		Host.Run(2f);
		// 6/6 retries from the win menu, putting the hero back near x 0; with 100 stored, 10 is
		// now lower and is kept.
		Tap(6, 6);
		Host.Run(0.5f);
		Assert.Equal(GameState.LevelStarted, State);
		Near(0, Hero.transform.position.x);
		MainManager.Instance.SetLevelTime(1, 100);
		Win(10, 100);
		Assert.InRange(MainManager.Instance.GetLevelTime(1), 10, 10.2f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LeavingALevelByItsMenusTakesThemAway()
	{
		Load();
		Win(10, 0);
		Host.Run(2f);
		// 6/7 leaves the win menu for MainMenu, after which its 6/9 button is no longer on screen.
		Tap(6, 7);
		Host.Run(1.5f);
		Assert.Equal("MainMenu", Host.LoadedLevelName);
		Vector3 p;
		Assert.False(OnScreen(6, 9, out p));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void NextLevelComesFromTheFullOrDemoTable()
	{
		Load("5");
		// Won in the demo, level 5 does not open level 6; won again in the full version, it does.
		PortalManager.IsFullVersion = false;
		Win(10, 0);
		PortalManager.IsFullVersion = true;
		Assert.False(MainManager.Instance.IsLevelUnlocked(6));
		Load("5");
		Win(10, 0);
		Assert.True(MainManager.Instance.IsLevelUnlocked(6));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PuzzleTotalsUnlockTheGunAndTheBonusLevel()
	{
		Load();
		// Four other levels with trophy 4, plus this level's puzzle, unlock the gun but not the
		// bonus; nine others plus this one unlock the bonus and level 35.
		for (int i = 20; i < 24; i++) MainManager.Instance.SetLevelTrophy(i, 4);
		Win(10, 0, true);
		Assert.True(PurchaseManager.Instance.GunUnlocked);
		Assert.True(MainManager.Instance.IsGunUnlockedByPuzzles);
		Assert.False(MainManager.Instance.IsBonusUnlocked);
		Load();
		for (int i = 20; i < 29; i++) MainManager.Instance.SetLevelTrophy(i, 4);
		Win(10, 0, true);
		Assert.True(MainManager.Instance.IsBonusUnlocked);
		Assert.True(MainManager.Instance.IsLevelUnlocked(35));
		Assert.False(MainManager.Instance.IsGunUnlockedByPuzzles);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelGuiShowsHeartsScoreTimeAndBossBar()
	{
		Load();
		LevelGUI gui = LevelGUI.Instance;
		// Before the run the HUD shows, but the shoot button does not.
		Assert.True(gui.Hud.active);
		Assert.False(gui.ShootButton.active);
		StartRun();
		Gsm.AddInGameScore(1234);
		Assert.Equal(4, Digit(gui.ScoreDigitsArr, 0));
		Assert.Equal(1, Digit(gui.ScoreDigitsArr, 3));
		// 65 s reads as 1:05: 5 at index 0, 0 at index 1 and 1 at index 2.
		Host.Run(65);
		Assert.Equal(5, Digit(gui.TimeDigitsArr, 0));
		Assert.Equal(0, Digit(gui.TimeDigitsArr, 1));
		Assert.Equal(1, Digit(gui.TimeDigitsArr, 2));
		Assert.False(gui.BossBar.active);
		// The boss bar appears with its fill scaled to the given share.
		gui.UpdateBossLifeBar(0.5f);
		Assert.True(gui.BossBar.active);
		Assert.Equal(0.5f, gui.BossBarFill.localScale.x);
		// Gaining a heart at full health returns true yet leaves 3; losing one hides the third
		// icon.
		Assert.True(Hero.UpdateHeart(true, Vector3.zero));
		Assert.Equal(3, Hero.Hearts);
		Hero.UpdateHeart(false, Vector3.zero);
		Assert.False(gui.HeartsArr[2].active);
		// With the gun unlocked, the play buttons include the shoot button; SetActive(false) hides
		// the HUD and the play buttons.
		PurchaseManager.Instance.GunUnlocked = true;
		gui.SetPlayButtonsState(false, true);
		Assert.True(gui.ShootButton.active);
		gui.SetActive(false);
		Assert.False(gui.Hud.active);
		Assert.False(Shown(gui.PlayButtons));
		Assert.Empty(Host.Exceptions);
	}
}
