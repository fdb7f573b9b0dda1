/*
 * Drives the menu scenes frame by frame through Host and simulated Input, checking the results of
 * taps and drags. Each test builds a fresh world with Begin, or with FromLevel when the menu
 * should load as if returning from a game level. It then presses UI objects found by Id and
 * SecondId at their camera screen point and advances time with Host.Run. Results are read from
 * panel positions, PlayerPrefs, SoundManager state and Console output. Console output is
 * redirected into a per-test StringWriter, and Dispose restores it along with the static
 * PortalManager fields that some tests change.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The splash, the main menu screens, level selection, the popups and the back scenes,
/// driven by taps on the scenes of example/Scenes/Menu.cs.
/// </summary>
public class MenuTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so this log holds only the current test's
	/// output.
	/// </summary>
	readonly StringWriter _log = new StringWriter();
	/// <summary>
	/// Saved so Dispose can put the real console writer back after the test.
	/// </summary>
	readonly TextWriter _out = Console.Out;

	public MenuTests() { Console.SetOut(_log); }

	public void Dispose()
	{
		// Restores the console first, so output after the test no longer goes to this instance's
		// log.
		Console.SetOut(_out);
		// MyPortal and IsFullVersion are static and outlive the test, so they are reset here to
		// the values the other tests begin with.
		PortalManager.MyPortal = PortalNames.ixviRen;
		PortalManager.IsFullVersion = true;
	}

	string Log { get { return _log.ToString(); } }

	/// <summary>A fresh world and prefs, the menu and story scenes registered, the scene loaded.</summary>
	public static void Begin(string scene, Action prefs = null)
	{
		// A null prefs action becomes an empty one, so TestWorld.Scene always gets a delegate;
		// both the menu and story scenes are registered.
		TestWorld.Scene(scene, prefs ?? (() => {}), Menu.Register, Story.Register);
	}

	/// <summary>The main menu as it loads on the way back from a level whose results set flags.</summary>
	static void FromLevel(Action set)
	{
		// The menu is loaded first so MainManager exists before the flags are set on it.
		Begin("MainMenu");
		// An empty scene named Level is registered just so the menu can be left and loaded again.
		Host.RegisterScene("Level", () => {});
		Application.LoadLevel("Level");
		// One frame lets the Level load complete before the return is set up.
		Host.Step();
		// Set while the level is loaded and before the menu reloads, as on a return from a game
		// scene; the flags from set() follow it.
		MainManager.Instance.IsComeFromGameScene = true;
		set();
		MainManager.Instance.LoadScene("MainMenu");
		// 1.5 seconds gives the reloaded menu time to show whichever popup the flags call for.
		Host.Run(1.5f);
	}

	public static UI_BaseClass Find(int id, int second = 0)
	{
		// Only active objects are searched, and both Id and SecondId must match. First throws
		// InvalidOperationException when nothing matches, so a hidden target fails the test at
		// this point.
		return Host.Objects.Where(g => g.active).Select(g => g.GetComponent<UI_BaseClass>())
			.First(u => u != null && u.Id == id && u.SecondId == second);
	}

	/// <summary>Presses the mouse on the UI object (at its screen point for the input camera), then releases it.</summary>
	public static void Tap(int id, int second = 0, float run = 0) { Tap(Find(id, second), run); }

	public static void Tap(Component ui, float run = 0)
	{
		// The world position is converted with Camera.main, so the tap lands wherever the object
		// is currently drawn.
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(ui.transform.position));
		Input.SetKey("Mouse0", true);
		// The press is held for one frame and released on the next, so the UI sees a down frame
		// followed by an up frame.
		Host.Step();
		Input.SetKey("Mouse0", false);
		Host.Step();
		// The optional run lets transitions that follow the tap finish before the test asserts.
		Host.Run(run);
	}

	/// <summary>Drags the UI object by dx screen points in steps small enough to stay on it.</summary>
	static void Drag(int id, float dx)
	{
		// The start point is taken once; the later steps are offsets from it, not from the moving
		// object.
		Vector3 p = Camera.main.WorldToScreenPoint(Find(id).transform.position);
		Input.SetMousePosition(p);
		Input.SetKey("Mouse0", true);
		Host.Step();
		// Ten equal steps, so dx = 100 moves the pointer 10 screen points per frame and ends
		// exactly 100 from the start.
		for (int i = 1; i <= 10; i++) { Input.SetMousePosition(p + new Vector3(dx * i / 10, 0, 0)); Host.Step(); }
		// Released only after the last move has been stepped, so the final position counts before
		// the release.
		Input.SetKey("Mouse0", false);
		Host.Step();
	}

	static GameObject Obj(string name) { return Host.Objects.First(g => g.name == name); }
	/// <summary>
	/// Panels slide horizontally, so a panel counts as shown only when its x is exactly 0.
	/// </summary>
	static bool Shown(string panel) { return Obj(panel).transform.position.x == 0; }
	/// <summary>
	/// Achievement progress is read from the float pref named after the enum value plus AchValue;
	/// the tests expect 0 before a report and 100 after.
	/// </summary>
	static float Ach(AchievementsList a) { return PlayerPrefs.GetFloat(a + "AchValue"); }
	/// <summary>
	/// Split returns one more part than there are matches, e.g. "a language_x language_y" splits
	/// into 3 parts, giving 2.
	/// </summary>
	static int Count(string s, string part) { return s.Split(part).Length - 1; }

	[Fact]
	public void SplashFadesLoadsTheMenuAndKeepsTheLogo()
	{
		Begin("Logo");
		// After 0.3 s the publisher logo is inactive and no MainMenu exists yet.
		Host.Run(0.3f);
		Assert.False(Obj("PublisherLogo").active);
		Assert.False(MainMenu.Instance);
		// By 0.7 s MainMenu exists while the loaded level name is still Logo.
		Host.Run(0.4f);
		Assert.True(MainMenu.Instance);
		Assert.Equal("Logo", Application.loadedLevelName);
		// At 2.3 s the game logo is fully opaque and the main panel is not yet shown.
		Host.Run(1.6f);
		Assert.Equal(1, Obj("GameLogo").GetComponent<PackedSprite>().color.a);
		Assert.False(Shown("Main"));
		// At 4.5 s both the logo and the splash have faded to zero alpha and the main panel is in
		// place.
		Host.Run(2.2f);
		Assert.Equal(0, Obj("GameLogo").GetComponent<PackedSprite>().color.a);
		Assert.Equal(0, Obj("Splash").GetComponent<PackedSprite>().color.a);
		Assert.True(Shown("Main"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void IWinSplashShowsThePublisherFirst()
	{
		// With this portal, the publisher logo is active at 2.3 s while the splash is still
		// transparent. By 4.3 s the logo is gone and the splash is opaque, and the main panel is
		// in place by 9.3 s.
		PortalManager.MyPortal = PortalNames.iWin;
		Begin("Logo");
		Host.Run(2.3f);
		Assert.True(Obj("PublisherLogo").active);
		Assert.Equal(0, Obj("Splash").GetComponent<PackedSprite>().color.a);
		Host.Run(2f);
		Assert.False(Obj("PublisherLogo").active);
		Assert.Equal(1, Obj("Splash").GetComponent<PackedSprite>().color.a);
		Host.Run(5f);
		Assert.True(Shown("Main"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PlayLanguageAndQuit()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Assert.True(Shown("Main"));
		Tap(10, 0, 1);
		Assert.True(Shown("Chapters"));
		Assert.False(Shown("Main"));
		Tap(11, 0, 1);
		Tap(10, 0, 1);
		Assert.Equal(1, Count(Log, "language_"));
		Tap(11, 0, 1);
		// Read before the language changes, so NotEqual below shows the text table was switched.
		string text = LocalizeManager.Instance.GetText("gununlock");
		Tap(10, 1);
		Assert.Equal(1, LocalizeManager.Instance.LanguageId);
		// The selector sprite's animation frame follows the language index.
		Assert.Equal(1, MainMenu.Instance.LangugeSelectorSpr.GetCurAnim().GetCurPosition());
		Assert.NotEqual(text, LocalizeManager.Instance.GetText("gununlock"));
		Tap(10, 0, 1);
		Assert.Equal(2, Count(Log, "language_"));
		Tap(11, 0, 1);
		Tap(10, 2);
		// The last tap ends with a quit request recorded by Host rather than an exit.
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OptionsTogglesEffectsMusicAndFullScreen()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(13, 0, 1);
		Assert.True(Shown("Options"));
		// SecondId 1 toggles the effects volume between 0 and 1, with the cross showing while it
		// is off.
		Tap(14, 1);
		Assert.Equal(0, SoundManager.Instance.SFX_SENVolume);
		Assert.True(MainMenu.Instance.EffectsCross.active);
		Tap(14, 1);
		Assert.Equal(1, SoundManager.Instance.SFX_SENVolume);
		Assert.False(MainMenu.Instance.EffectsCross.active);
		Tap(14, 2);
		Assert.Equal(0, SoundManager.Instance.MusicVolume);
		Assert.True(MainMenu.Instance.MusicCross.active);
		// While music is off, the Jungle back scene ambience plays; turning music on stops it and
		// plays music 0.
		Assert.True(SoundManager.Instance.IsPlayingSEN((int)BackScnenNames.Jungle));
		Tap(14, 2);
		Assert.False(SoundManager.Instance.IsPlayingSEN((int)BackScnenNames.Jungle));
		Assert.True(SoundManager.Instance.IsPlayingMusic(0));
		// Read just before the toggle, so the test holds whichever mode the host starts in.
		bool full = Screen.fullScreen;
		Tap(14, 4);
		Assert.NotEqual(full, Screen.fullScreen);
		Tap(13, 0, 1);
		Assert.False(Shown("Options"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CreditsScrollInALoopAndClose()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(13, 0, 1);
		Tap(14, 3, 1.5f);
		Assert.True(Shown("Credits"));
		Assert.True(MainMenu.Instance.CreditsScrolling);
		// Opening the credits reports the credits achievement in full.
		Assert.Equal(100, Ach(AchievementsList.ava_credits));
		Transform credits = MainMenu.Instance.CreditsParent;
		float top = -1000;
		// 1500 frames are stepped while tracking the highest y reached. A peak above 600 with the
		// current y below it shows the text scrolled up past 600 and started over lower down.
		for (int i = 0; i < 25 * 60; i++) { Host.Step(); top = Mathf.Max(top, credits.position.y); }
		Assert.True(top > 600 && credits.position.y < 600);
		Assert.Equal(0, credits.position.x);
		// Closing stops the scroll, puts the credits back at local y -400 with full alpha, and
		// returns to the main panel.
		Tap(31, 0, 1.5f);
		Assert.False(MainMenu.Instance.CreditsScrolling);
		Assert.Equal(-400, credits.localPosition.y);
		Assert.Equal(1, MainMenu.Instance.CreditsRendererArr[0].sharedMaterial.color.a);
		Assert.True(Shown("Main"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TypedTapOnAButtonOffTheScreenIsRefused()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		// The typed tap command refuses object 30 with a logged message instead of pressing it or
		// throwing.
		Program.run(new[] { "tap", "30", "0" });
		Assert.Contains("UI object 30 0 is not on screen", Log);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ControlsEditorMovesSavesAndRestores()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(13, 0, 1);
		Tap(14, 0, 1.5f);
		Transform left = Find(19, 0).transform;
		// The editor opens with the left control at the first default position.
		Assert.Equal(MainManager.Instance.ButtonsPositionDefaultsArr[0].x, left.position.x);
		float x = left.position.x;
		// The drag is in screen points; the 1-unit tolerance covers the conversion between screen
		// and world.
		Drag(19, 100);
		Assert.Equal(x + 100, left.position.x, 1);
		// Dragging object 22 left by 200 takes the visibility to 0.5, shown on the control
		// sprites' alpha.
		Drag(22, -200);
		Assert.Equal(0.5f, MainMenu.Instance.ControlButtonsSprArr[2].color.a, 2);
		// Saving copies the position into MainManager and PlayerPrefs under LeftArrowX, stores the
		// alpha and returns to the main panel.
		Tap(17, 0, 1);
		Assert.Equal(x + 100, MainManager.Instance.ButtonPositionsArr[0].x, 1);
		Assert.Equal(x + 100, PlayerPrefs.GetFloat("LeftArrowX"), 1);
		Assert.Equal(0.5f, MainManager.Instance.ControlsAlpha, 2);
		Assert.True(Shown("Main"));
		Tap(13, 0, 1);
		Tap(14, 0, 1.5f);
		// Reopening the editor shows the saved position rather than the default.
		Assert.Equal(x + 100, left.position.x, 1);
		// Restoring puts the default x back exactly and resets the visibility to 1.
		Tap(18);
		Assert.Equal(x, left.position.x);
		// The scene's default alpha, which a first run also starts from.
		Assert.Equal(1, MainMenu.Instance.ControlsVisibilitySlider.SliderValue);
		Assert.Equal(1, MainMenu.Instance.ControlButtonsSprArr[0].color.a);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SocialPopupReachesItsServices()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(15, 0, 1);
		Assert.True(Shown("SocialItems"));
		// The first social button logs an OpenURL with the portal's page address, but its
		// achievement stays at 0.
		Tap(16, 0);
		Assert.Contains("OpenURL " + PortalManager.Instance.GetFacebookURLString(), Log);
		Assert.Equal(0, Ach(AchievementsList.ava_fblike));
		// The achievement is reported only once every object receives OnApplicationFocus(false),
		// as when the application loses focus after opening the page.
		Host.SendToAll("OnApplicationFocus", false);
		Assert.Equal(100, Ach(AchievementsList.ava_fblike));
		Tap(16, 1);
		Tap(16, 2);
		Tap(16, 3);
		// The other three buttons log the leaderboards, the achievements and the portal's
		// more-games address.
		Assert.Contains("show leaderboards", Log);
		Assert.Contains("show achievements", Log);
		Assert.Contains("OpenURL " + PortalManager.Instance.GetMoreGamesURLString(), Log);
		Tap(15, 0, 1);
		Assert.False(Shown("SocialItems"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ChapterOpensWhenLevelCurrentItemTimes12Plus1IsUnlocked()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(10, 0, 1);
		Tap(12, 0, 1);
		Assert.True(Shown("Chapter1"));
		// SecondId 1 on object 21 closes chapter 1 back to the chapter list; 2 and 3 do the same
		// for the later chapters.
		Tap(21, 1, 1);
		Assert.True(Shown("Chapters"));
		ItemScroller chapters = MainMenu.Instance.ChaptersItemScroller;
		// The effect at index 0 belongs to the second chapter; tapping it while locked moves it
		// away from rest and it is back within a second.
		Transform two = MainMenu.Instance.ChaptersEffectArr[0].transform;
		Vector3 rest = two.localPosition;
		chapters.CurrentItem = 1;
		Tap(12);
		Assert.NotEqual(rest, two.localPosition);
		Host.Run(1);
		Assert.Equal(rest, two.localPosition);
		Assert.True(Shown("Chapters"));
		// Chapter c opens once level c * 12 + 1 is unlocked: 13 for c = 1 and 25 for c = 2.
		MainManager.Instance.UnlockLevel(13);
		Tap(12, 0, 1);
		Assert.True(Shown("Chapter2"));
		Tap(21, 2, 1);
		chapters.CurrentItem = 2;
		Tap(12, 0, 1);
		Assert.False(Shown("Chapter3"));
		MainManager.Instance.UnlockLevel(25);
		Tap(12, 0, 1);
		Assert.True(Shown("Chapter3"));
		Tap(21, 3, 1);
		Tap(11, 0, 1);
		Assert.True(Shown("Main"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void UnlockedLevelLoadsThroughMainManager()
	{
		// Pref 1u unlocks level 1, so icon 1 hides its lock while icon 2 keeps one.
		Begin("MainMenu", () => PlayerPrefs.SetInt("1u", 1));
		Host.RegisterScene("1", () => {});
		Host.Run(1.5f);
		LevelIcon[] icons = MainMenu.Instance.ChapterItemsArr[0].ItemsArr.Select(t => t.GetComponent<LevelIcon>()).ToArray();
		Assert.False(icons[1].MyRef.LockIcon.active);
		Assert.True(icons[2].MyRef.LockIcon.active);
		Tap(10, 0, 1);
		Tap(12, 0, 1);
		MainMenu.Instance.ChapterItemsArr[0].CurrentItem = 1;
		// Pressing the unlocked level stores it as the focus level, stops menu music and enables
		// the splash camera during the load.
		Tap(20, 1);
		Assert.Equal(1, MainManager.Instance.MainMenuFocusLevel);
		Assert.False(SoundManager.Instance.IsPlayingMusic(0));
		Assert.True(MainManager.Instance.SplashCamera.enabled);
		Host.Run(1.5f);
		// After the load, MainMenu is gone while BackgroundScene remains and the splash camera is
		// off again.
		Assert.Equal("1", Application.loadedLevelName);
		Assert.False(MainMenu.Instance);
		Assert.True(BackgroundScene.Instance);
		Assert.False(MainManager.Instance.SplashCamera.enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LockedLevelShakesAndHints()
	{
		// The prefs unlock levels 13 and 25, so chapters 2 and 3 can be opened.
		Begin("MainMenu", () => { PlayerPrefs.SetInt("13u", 1); PlayerPrefs.SetInt("25u", 1); });
		Host.Run(1.5f);
		// Chapter 2 item 2 is level 12 + 2 = 14, so it now needs 10 badges.
		MainManager.Instance.BadgesToUnlockLevelArr[14] = 10;
		Tap(10, 0, 1);
		MainMenu.Instance.ChaptersItemScroller.CurrentItem = 1;
		Tap(12, 0, 1);
		MainMenu.Instance.ChapterItemsArr[1].CurrentItem = 2;
		Transform icon = MainMenu.Instance.ChapterItemsArr[1].ItemsArr[2].GetComponent<LevelIcon>().MyEffect.transform;
		Vector3 rest = icon.localPosition;
		// Tapping the scroller itself presses whichever item is current.
		Tap(MainMenu.Instance.ChapterItemsArr[1]);
		Assert.NotEqual(rest, icon.localPosition);
		LocalizeManager lm = LocalizeManager.Instance;
		// The hint text is built from two localized parts around the digit text, joined by single
		// spaces.
		Assert.Equal(lm.GetText("howunlocklevelp1") + " " + lm.GetText("digit10") + " " + lm.GetText("howunlocklevelp2"), MainMenu.Instance.LevelUnlockText.text);
		Host.Run(0.5f);
		Assert.True(Shown("HowUnlock"));
		// The HowUnlock panel is shown by 0.5 s after the tap and hidden again by 3 s.
		Host.Run(2.5f);
		Assert.False(Shown("HowUnlock"));
		Tap(21, 2, 1);
		MainMenu.Instance.ChaptersItemScroller.CurrentItem = 2;
		Tap(12, 0, 1);
		MainMenu.Instance.ChapterItemsArr[2].CurrentItem = 11;
		Tap(MainMenu.Instance.ChapterItemsArr[2]);
		// Chapter 3 item 11 gets the bonus hint in the shadow text instead of the badge count.
		Assert.Equal(lm.GetText("howunlockbonus"), MainMenu.Instance.ShadowLevelUnlockText.text);
		MainMenu.Instance.RemoveAllLocksObj();
		// RemoveAllLocksObj hides the lock icon on every level icon of every chapter.
		Assert.All(MainMenu.Instance.ChapterItemsArr.SelectMany(s => s.ItemsArr), t => Assert.False(t.GetComponent<LevelIcon>().MyRef.LockIcon.active));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TenthRepeatedTapOnALockedLevelReportsTheAchievement()
	{
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(10, 0, 1);
		Tap(12, 0, 1);
		MainMenu.Instance.ChapterItemsArr[0].CurrentItem = 3;
		// Level 3 is locked with fresh prefs; ten taps are not yet reported.
		for (int i = 0; i < 10; i++) Tap(20, 1);
		Assert.Equal(0, Ach(AchievementsList.ava_taplockedlevelxtimes));
		// The eleventh tap, the tenth repeat of the first, reports the achievement.
		Tap(20, 1);
		Assert.Equal(100, Ach(AchievementsList.ava_taplockedlevelxtimes));
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(1, "ItemUnlocked", "bonusgununlockl1")]
	[InlineData(2, "ItemUnlocked", "bonusunlock")]
	[InlineData(3, "ItemUnlocked", "gununlock")]
	[InlineData(4, "RateMenu", null)]
	[InlineData(5, "PurchaseMenu", null)]
	[InlineData(6, "GunMenu", null)]
	public void MessagePopupsShowAndClearTheirFlags(int state, string popup, string text)
	{
		// The rate and gun popups are not shown on the ixviRen portal.
		PortalManager.MyPortal = PortalNames.ElsaVik;
		// State 1 sets both unlock flags, 2 only the bonus flag and 3 only the gun flag. State 4
		// focuses level 7 for the rate popup, 5 clears the full version for the purchase popup,
		// and 6 focuses level 16 for the gun popup.
		FromLevel(() =>
		{
			MainManager.Instance.IsBonusUnlocked = state == 1 || state == 2;
			MainManager.Instance.IsGunUnlockedByPuzzles = state == 1 || state == 3;
			MainManager.Instance.MainMenuFocusLevel = state == 4 ? 7 : state == 6 ? 16 : 0;
			PortalManager.IsFullVersion = state != 5;
		});
		Assert.True(Shown(popup));
		// Every popup shown clears both unlock flags.
		Assert.False(MainManager.Instance.IsBonusUnlocked || MainManager.Instance.IsGunUnlockedByPuzzles);
		// IsComeFromGameScene stays set for the unlock and gun popups and is cleared for the rate
		// and purchase popups.
		Assert.Equal(state <= 3 || state == 6, MainManager.Instance.IsComeFromGameScene);
		if (text != null) Assert.Equal(LocalizeManager.Instance.GetText(text), MainMenu.Instance.UnlockTextL1.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PopupButtonsGoBackToTheirChapterOrTheMenu()
	{
		PortalManager.MyPortal = PortalNames.ElsaVik;
		FromLevel(() => MainManager.Instance.IsBonusUnlocked = true);
		Tap(29, 0, 1);
		Assert.True(Shown("Chapter1"));
		FromLevel(() => MainManager.Instance.MainMenuFocusLevel = 7);
		Tap(27, 0, 1);
		Assert.True(MainManager.Instance.IsRated);
		Assert.True(Shown("Chapter1"));
		FromLevel(() => PortalManager.IsFullVersion = false);
		Tap(28, 1, 1);
		Assert.True(Shown("Chapter1"));
		// Full version is restored before the gun case, so the purchase popup does not take its
		// place.
		PortalManager.IsFullVersion = true;
		FromLevel(() => MainManager.Instance.MainMenuFocusLevel = 16);
		Tap(25, 0);
		Assert.Contains("[Store] purchase ava_unlockgun_iap", Log);
		// Closing the gun popup opened from a level goes to chapter 2, which holds level 16, and
		// clears the return flag.
		Tap(25, 1, 1);
		Assert.False(MainManager.Instance.IsComeFromGameScene);
		Assert.True(Shown("Chapter2"));
		Begin("MainMenu");
		Host.Run(1.5f);
		Tap(24, 0, 1);
		Assert.True(Shown("GunMenu"));
		// Opened from the main menu instead, the same close button returns to the main panel.
		Tap(25, 1, 1);
		Assert.True(Shown("Main"));
		Tap(23);
		Assert.Contains("appstore", Log);
		Tap(10, 0, 1);
		Tap(30);
		Assert.Contains("[Store] purchase ava_unlockalllevels_iap", Log);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackScenesLoadOnceAndPlayTheirAmbienceWithoutMusic()
	{
		// With music volume 0 and focus level 12, the menu loads the Ice back scene and the share
		// scene, plays Ice ambience and shows the music cross.
		Begin("MainMenu", () => { PlayerPrefs.SetFloat("MusicVolume", 0); PlayerPrefs.SetInt("focusLevel", 12); });
		Host.Run(0.5f);
		Assert.Single(Host.Objects, g => g.name == "Ice-Back");
		Assert.Single(Host.Objects, g => g.name == "ShareScene");
		Assert.True(SoundManager.Instance.IsPlayingSEN((int)BackScnenNames.Ice));
		Assert.True(MainMenu.Instance.MusicCross.active);
		// Loading the back scene that is already loaded adds no second copy.
		MainManager.Instance.LoadBackScene(BackScnenNames.Ice);
		Host.Step();
		Assert.Single(Host.Objects, g => g.name == "Ice-Back");
		// A different back scene replaces the old one while the single share scene stays.
		MainManager.Instance.LoadBackScene(BackScnenNames.Cave);
		Host.Step();
		Assert.DoesNotContain(Host.Objects, g => g.name == "Ice-Back");
		Assert.Single(Host.Objects, g => g.name == "Cave-Back");
		Assert.Single(Host.Objects, g => g.name == "ShareScene");
		Assert.Equal((int)BackScnenNames.Cave, MainManager.Instance.LoadedBackSceneId);
		Assert.Empty(Host.Exceptions);
	}
}
