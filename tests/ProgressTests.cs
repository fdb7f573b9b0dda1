/*
 * Checks MainManager's saved level progress against a cleared prefs store or a temporary prefs
 * file. Between steps the managers are rebuilt, which proves the values survive a restart. Fresh
 * clears everything. Load builds the Menu scene with Managers.Build and steps one frame before
 * returning the instance. Restart keeps the file, so the rebuild reads what the last run wrote.
 * Several tests change static PortalManager flags and reset them in finally, because every later
 * test shares them.
 */
using UnityEngine;
using Xunit;

// MainManager's level progress with the example's managers: 36 levels, level 35 the bonus level,
// level 13 needing 10 badges, the demo unlocking up to level 5.
public class ProgressTests
{
	/// <summary>
	/// The file is deleted before prefs point at it, so no earlier run's values are read back.
	/// </summary>
	static MainManager Fresh(string prefsFile = null)
	{
		Host.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		if (prefsFile != null)
		{
			System.IO.File.Delete(prefsFile);
			PlayerPrefs.FilePath = prefsFile;
		}
		return Load();
	}

	// Builds the managers as the first scene does; with a prefs file this is a restart.
	static MainManager Load()
	{
		Host.RegisterScene("Menu", Managers.Build);
		Host.LoadScene("Menu");
		// One step runs the first frame, so the managers have set themselves up before
		// MainManager.Instance is returned.
		Host.Step();
		return MainManager.Instance;
	}

	static MainManager Restart(string prefsFile)
	{
		// There is no DeleteAll here, unlike Fresh, so prefs come back from the file.
		Host.Reset();
		PlayerPrefs.FilePath = prefsFile;
		return Load();
	}

	[Fact]
	public void LevelResultsAreReadBackAfterRestart()
	{
		string file = System.IO.Path.GetTempFileName();
		MainManager main = Fresh(file);
		main.UnlockLevel(3);
		main.SetLevelTrophy(3, 2);
		main.SetLevelTime(3, 42.5f);
		main.SetLevelScore(3, 900);

		// After the restart, level 0 is open although it was never unlocked, and level 4 shows the
		// unset defaults: locked, with a time of -1.
		main = Restart(file);
		Assert.True(main.IsLevelUnlocked(0));
		Assert.True(main.IsLevelUnlocked(3));
		Assert.False(main.IsLevelUnlocked(4));
		Assert.True(main.GetLevelTrophyState(3, 2));
		Assert.False(main.GetLevelTrophyState(3, 1));
		Assert.Equal(42.5f, main.GetLevelTime(3));
		Assert.Equal(-1f, main.GetLevelTime(4));
		Assert.Equal(900, main.GetLevelScore(3));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FullVersionUnlocksNextLevelOnlyWithEnoughBadges()
	{
		MainManager main = Fresh();
		// From level 11 no badges are needed. Level 13 refuses 9 badges and keeps the focus on 12,
		// then accepts 10 and moves the focus to 13.
		Assert.True(main.UnlockNextLevel(11, 0));
		Assert.True(main.IsLevelUnlocked(12));
		Assert.Equal(12, main.MainMenuFocusLevel);

		Assert.False(main.UnlockNextLevel(12, 9));
		Assert.False(main.IsLevelUnlocked(13));
		Assert.Equal(12, main.MainMenuFocusLevel);

		Assert.True(main.UnlockNextLevel(12, 10));
		Assert.True(main.IsLevelUnlocked(13));
		Assert.Equal(13, main.MainMenuFocusLevel);

		// Replaying a level whose next one is open keeps the focus on it.
		Assert.True(main.UnlockNextLevel(11, 0));
		Assert.Equal(11, main.MainMenuFocusLevel);
	}

	[Fact]
	public void DemoUnlocksNextLevelWithoutBadgesUpToItsLast()
	{
		MainManager main = Fresh();
		// IsFullVersion is static and is restored in finally.
		PortalManager.IsFullVersion = false;
		try
		{
			// Level 12 is opened first, so the call from it shows that the demo stops there.
			main.UnlockLevel(12);
			Assert.True(main.UnlockNextLevel(4, 0));
			Assert.True(main.IsLevelUnlocked(5));
			Assert.Equal(5, main.MainMenuFocusLevel);
			// Level 12 leads to the badge level 13 in the full version; the demo has nothing after it.
			Assert.True(main.UnlockNextLevel(12, 0));
			Assert.False(main.IsLevelUnlocked(13));
			Assert.Equal(12, main.MainMenuFocusLevel);
		}
		finally { PortalManager.IsFullVersion = true; }
	}

	[Fact]
	public void ResetLevelsDataClearsSavedProgressAndPurchases()
	{
		MainManager main = Fresh();
		main.UnlockLevel(3);
		main.SetLevelScore(3, 900);
		main.SetLevelTime(3, 10f);
		main.LastSeenStoryLevel = 4;
		main.MainMenuFocusLevel = 3;
		PurchaseManager.Instance.GunUnlocked = true;
		PurchaseManager.Instance.AllLevelsUnlocked = true;

		// Reset writes 0 for the unlock and score keys and -1 for the time, and sets the focus and
		// story fields back to their defaults.
		main.resetLevelsData();
		Assert.Equal(0, PlayerPrefs.GetInt("3u"));
		Assert.Equal(0, PlayerPrefs.GetInt("3s"));
		Assert.Equal(-1f, PlayerPrefs.GetFloat("3t"));
		Assert.Equal(-1, main.LastSeenStoryLevel);
		Assert.Equal(0, main.MainMenuFocusLevel);
		// The purchase flags are cleared a frame later.
		Assert.True(PurchaseManager.Instance.GunUnlocked);
		// Two steps pass the delayed frame, after which both purchase flags read false.
		Host.Step();
		Host.Step();
		Assert.False(PurchaseManager.Instance.GunUnlocked);
		Assert.False(PurchaseManager.Instance.AllLevelsUnlocked);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void UnlockedPercentSkipsTheBonusLevelAndTotalScoreAddsBestScores()
	{
		MainManager main = Fresh();
		// Levels 0 to 16 are open, 17 in all. Level 35 is opened too but is left out, so 17 of 34
		// gives 50.
		for (int i = 1; i < 17; i++)
			main.UnlockLevel(i);
		main.UnlockLevel(35);
		// 17 levels of 36 - 2, the bonus level not counted.
		Assert.Equal(50f, main.UnlockedLevelsPercent(), 3);

		// Level 2 ends at 300, so the total is 100 + 300 = 400 and the earlier 250 is not added.
		main.SetLevelScore(1, 100);
		main.SetLevelScore(2, 250);
		main.SetLevelScore(2, 300);
		Assert.Equal(400, main.GetTotalScore());
	}

	[Fact]
	public void MainMenuMessagesComeInTheirOrder()
	{
		MainManager main = Fresh();
		// The message states depend on the portal, so FGL is fixed for the first checks.
		PortalManager.MyPortal = PortalNames.FGL;
		try
		{
			main.IsBonusUnlocked = main.IsGunUnlockedByPuzzles = true;
			main.MainMenuFocusLevel = 7;
			// At focus 7 the states go: bonus and gun gives 1, bonus alone 2, gun alone 3, neither
			// 4. Once rated it gives 0, focus 16 gives 6, and the iWin demo gives 5.
			Assert.Equal(1, main.GetMainMenuMessageState());
			main.IsGunUnlockedByPuzzles = false;
			Assert.Equal(2, main.GetMainMenuMessageState());
			main.IsBonusUnlocked = false;
			main.IsGunUnlockedByPuzzles = true;
			Assert.Equal(3, main.GetMainMenuMessageState());
			main.IsGunUnlockedByPuzzles = false;
			Assert.Equal(4, main.GetMainMenuMessageState());
			main.IsRated = true;
			Assert.Equal(0, main.GetMainMenuMessageState());
			main.MainMenuFocusLevel = 16;
			Assert.Equal(6, main.GetMainMenuMessageState());
			PortalManager.MyPortal = PortalNames.iWin;
			PortalManager.IsFullVersion = false;
			Assert.Equal(5, main.GetMainMenuMessageState());
		}
		finally
		{
			PortalManager.MyPortal = PortalNames.ixviRen;
			PortalManager.IsFullVersion = true;
		}
	}

	[Fact]
	public void LanguageTextsSwitchAndTheChoiceIsKept()
	{
		// A file is used so the chosen language can be read back after Restart.
		string file = System.IO.Path.GetTempFileName();
		Fresh(file);
		LocalizeManager lm = LocalizeManager.Instance;
		Assert.Equal(0, lm.LanguageId);
		Assert.Equal("English", lm.CurLanguage.MyText.name);
		Assert.Equal("You need", lm.GetText("howunlocklevelp1"));
		// Every language has each key the menus ask for.
		string[] keys = { "bonusgununlockl1", "bonusgununlockl2", "bonusunlock", "gununlock", "howunlockbonus", "howunlocklevelp1", "howunlocklevelp2", "digit10", "digit20" };
		// A key returned unchanged would mean that language lacks the text.
		for (int id = 0; id < lm.LanguagesArr.Length; id++)
		{
			lm.SetLanguage(id);
			foreach (string key in keys)
				Assert.NotEqual(key, lm.GetText(key));
		}
		lm.SetLanguage(1);
		Assert.Equal("French", lm.CurLanguage.MyText.name);
		Assert.Equal("Pistolet débloqué !", lm.GetText("gununlock"));

		Restart(file);
		Assert.Equal(1, LocalizeManager.Instance.LanguageId);
		// CafeBazzar builds start in language 14, Persian, with its own digits.
		PortalManager.MyPortal = PortalNames.CafeBazzar;
		try
		{
			// Fresh without a file clears the saved choice, so the portal's default language
			// applies.
			Fresh();
			Assert.Equal("Persian", LocalizeManager.Instance.CurLanguage.MyText.name);
			Assert.Equal("۱۰", LocalizeManager.Instance.GetText("digit10"));
		}
		finally { PortalManager.MyPortal = PortalNames.ixviRen; }
	}

	[Fact]
	public void ControlPositionsDefaultFromScreenEdgesAndSavedOnesAreKept()
	{
		string file = System.IO.Path.GetTempFileName();
		MainManager main = Fresh(file);
		// The view is 1136 wide; the example puts the controls 80 and 200 in from the edges at y -250.
		Vector3[] defaults = { new Vector3(-488, -250, 0), new Vector3(-368, -250, 0), new Vector3(368, -250, 0), new Vector3(488, -250, 0) };
		// With nothing saved, the current positions equal the defaults.
		Assert.Equal(defaults, main.ButtonsPositionDefaultsArr);
		Assert.Equal(defaults, main.ButtonPositionsArr);

		Vector3[] moved = { new Vector3(-400, -200, 0), new Vector3(-300, -210, 0), new Vector3(300, -220, 0), new Vector3(420, -230, 0) };
		main.ButtonPositionsArr = moved;
		main.ControlsAlpha = 0.4f;

		// After the restart the moved positions and alpha are read back, while the defaults are
		// computed again from the view.
		main = Restart(file);
		Assert.Equal(moved, main.ButtonPositionsArr);
		Assert.Equal(defaults, main.ButtonsPositionDefaultsArr);
		Assert.Equal(0.4f, main.ControlsAlpha);
	}
}
