using UnityEngine;

/// <summary>
/// The managers that live across scenes, as the first scene holds them; the host marks them
/// DontDestroyOnLoad. Each builder that needs them calls Build once (it does nothing the second time).
/// </summary>
public static class Managers
{
	public const int LevelCount = 36;
	public const int SFXCount = 72;
	public const int MusicCount = 8;

	public static GameObject Root;
	public static Camera GUICamera;

	public static void Build()
	{
		if (Root) return;
		Root = Make.Obj("Managers");
		Object.DontDestroyOnLoad(Root);
		GUICamera = Make.Camera("GUICamera", Root.transform, 320, true);

		Make.Add<CoreManager>(Root).MinFPS = 20;
		Make.Add<WaitManager>(Root).MaxWaitItem = 64;
		buildSound();
		Make.Add<InputManager>(Root).UI_Layers = 1 << Make.UILayer;
		buildMainManager();
		Make.Add<PortalManager>(Root);
		Make.Add<PurchaseManager>(Root);
		SocialManager social = Make.Add<SocialManager>(Root);
		social.GameCenterLeaderboardsIdsArr = new[] { "leaderboard_total_score" };
		social.PgsLeaderboardsIdsArr = new[] { "leaderboard_total_score" };
		ShareManager share = Make.Add<ShareManager>(Root);
		share.ConsumerKey = "consumer-key";
		share.ConsumerSecret = "consumer-secret";
		Make.Add<FadeManager>(Root);
		// Languages.txt ships beside the program: "[Name]" starts a language (id = order), key=value lines follow.
		string[] languages = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Languages.txt")).Split('[', System.StringSplitOptions.RemoveEmptyEntries);
		Make.Add<LocalizeManager>(Root).LanguagesArr = System.Array.ConvertAll(languages, l => new LanguageData { MyText = new TextAsset { name = l.Substring(0, l.IndexOf(']')), text = l.Substring(l.IndexOf(']') + 1) } });
		Make.Add<UI_Manager>(Root);
		Level.BuildGUI(Make.Obj("LevelGUI", Root.transform));
	}

	static void buildSound()
	{
		SoundManager sound = Make.Add<SoundManager>(Make.Obj("SoundManager", Root.transform));
		sound.SFXDataArr = new AudioData[SFXCount];
		for (int i = 0; i < SFXCount; i++)
			sound.SFXDataArr[i] = new AudioData { clip = Make.Clip("sfx" + i, 0.5f), count = 2, loop = i == 24 };
		sound.SENDataArr = new AudioData[3];
		for (int i = 0; i < 3; i++)
			sound.SENDataArr[i] = new AudioData { clip = Make.Clip(((BackScnenNames)i) + "-ambience", 10), loop = true };
		sound.MusicDataArr = new AudioData[MusicCount];
		for (int i = 0; i < MusicCount; i++)
			sound.MusicDataArr[i] = new AudioData { clip = Make.Clip("music" + i, 60), loop = true };
		sound.SideDistance = 600;
		sound.DiamondPickedIndex = 4;
		sound.BonusPickedIndex = 5;
		sound.HearthPickedIndex = 6;
		sound.PlatformCrackIndex = 7;
	}

	static void buildMainManager()
	{
		MainManager main = Make.Add<MainManager>(Root);
		main.ButtonsDefaultsPosX = 80;
		main.ButtonsDefaultsPosY = -250;
		main.ControlDefaultAlpha = 1;
		main.NumberOfLevelScenes = LevelCount;
		main.NumberOfChapters = 3;
		main.MinPuzzleToUnlockBonus = 10;
		main.MinPuzzleToUnlockGun = 5;
		main.SplashCamera = Make.Camera("SplashCamera", Root.transform, 320, false);
		main.SplashCamera.enabled = false;
		// The curtain MainManager.LoadScene fades in over the old scene and out over the new one.
		Menu.Alpha(Make.Obj("SceneCurtain", Root.transform, 0, 0, -20), 0, FadeGroups.changeSceneIn, 1f, FadeGroups.changeSceneOut, 0f);
		// Level 35 is the bonus level: no level leads to it and unlocking all levels skips it.
		main.LevelTypesArr = new LevelType[LevelCount];
		main.LevelTypesArr[LevelCount - 1] = LevelType.Bonus;
		main.NextUnlockLevelsFullArr = new int[LevelCount];
		main.NextUnlockLevelsDemoArr = new int[LevelCount];
		main.BadgesToUnlockLevelArr = new int[LevelCount];
		for (int i = 0; i < LevelCount; i++)
		{
			main.NextUnlockLevelsFullArr[i] = i < LevelCount - 2 ? i + 1 : -1;
			main.NextUnlockLevelsDemoArr[i] = i < 5 ? i + 1 : -1;
		}
		main.NextUnlockLevelsFullArr[LevelCount - 1] = -2;
		main.BadgesToUnlockLevelArr[13] = 10;
		main.BadgesToUnlockLevelArr[25] = 20;
	}
}
