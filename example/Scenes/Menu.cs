using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The splash, the main menu, the three back scenes and the share scene. Menu screens are panels
/// that MoveToFade slides between their place on screen and a place of their own far right (only
/// x differs), so a tap reaches only what is shown. The back and share scenes stay across loads.
/// Pools: each back scene has element types 0 and 1 (4 each); the share scene types 0 and 1 too.
/// </summary>
public static class Menu
{
	const float FadeTime = 0.4f;
	static int _slot;

	public static void Register()
	{
		Host.RegisterScene("Logo", Logo);
		Host.RegisterScene("MainMenu", MainMenuScene);
		Host.RegisterScene("Jungle-Back", () => Back("Jungle-Back", "Palm", "Bush"));
		Host.RegisterScene("Ice-Back", () => Back("Ice-Back", "Iceberg", "Pine"));
		Host.RegisterScene("Cave-Back", () => Back("Cave-Back", "Stalactite", "Crystal"));
		Host.RegisterScene("ShareScene", Share);
	}

	public static void Logo()
	{
		Managers.Build();
		// The backdrop hides the publisher logo (iWin) and the menu loading under the splash. The
		// fades come first: they listen from their Start, which must run before Logo's.
		Alpha(Make.Obj("Splash", null, 0, 0, -10), 1, FadeGroups.logoSplashOut, 0f, FadeGroups.logoSplashIn, 1f);
		Alpha(Make.Obj("GameLogo", null, 0, 0, -20), 0, FadeGroups.logoIn, 1f, FadeGroups.logoOut, 0f);
		Logo logo = Make.Add<Logo>(Make.Obj("Logo"));
		logo.MinimumLogoDuration = 2;
		logo.PublisherLogo = Make.Obj("PublisherLogo", logo.transform);
		Make.Sprite<PackedSprite>(logo.PublisherLogo);
	}

	public static void Alpha(GameObject go, float start, params object[] groupAlpha)
	{
		PackedSprite spr = Make.Sprite<PackedSprite>(go);
		spr.SetSize(1136, 640);
		spr.color.a = start;
		TransparencyFade fade = Make.Add<TransparencyFade>(go);
		fade.Sprite = spr;
		fade.TransparencyToDataArr = new TransparencyToData[groupAlpha.Length / 2];
		for (int i = 0; i < fade.TransparencyToDataArr.Length; i++)
			fade.TransparencyToDataArr[i] = new TransparencyToData { MyFadeGroup = (FadeGroups)groupAlpha[2 * i], EndAlpha = (float)groupAlpha[2 * i + 1], Duration = 0.5f };
	}

	public static void MainMenuScene()
	{
		Managers.Build();
		_slot = 0;
		GameObject root = Make.Obj("MainMenu");
		Transform r = root.transform;
		MainMenu m = Make.Add<MainMenu>(root);
		m.SplashScreenOutWaitDuration = 0.5f;
		m.PerspectiveCameraSpeed = 20;
		m.BackgroundEnd = 300;
		m.CreditsScrollSpeed = 60;
		m.CreditsEndY = 700;
		m.MainMenuCamera = Make.Camera("MainMenuCamera", r, 320, false).gameObject;
		m.PerspectiveCamera = Make.Camera("PerspectiveCamera", r, 320, false).transform;

		// Main screen, with its settings and social popups.
		Transform main = panel("Main", r, FadeGroups.mainMenuIn, FadeGroups.mainMenuOut);
		btn("Play", main, 0, 40, 10, 0, 260, 100);
		LocalizeManager lm = Managers.Root.GetComponent<LocalizeManager>();
		int languages = lm && lm.LanguagesArr != null && lm.LanguagesArr.Length > 0 ? lm.LanguagesArr.Length : 16;
		m.LangugeSelectorSpr = Make.Sprite<PackedSprite>(btn("Language", main, 0, -90, 10, 1, 200), "languages", languages, 0f, false);
		btn("Quit", main, 0, -200, 10, 2, 200);
		btn("Settings", main, -500, -250, 13, 0, 100, 100);
		GameObject icon = Make.Obj("Icon", btn("Social", main, 500, -250, 15, 0, 100, 100).transform);
		m.SocialBtnFade = Make.Add<RotateByFade>(icon);
		m.SocialBtnFade.RotateByFadeDataArr = new[] {
			new RotateByFadeData { MyFadeGroup = FadeGroups.socialMenuIn, Speed = 180 },
			new RotateByFadeData { MyFadeGroup = FadeGroups.socialMenuOut, Speed = -180 } };
		GameObject back = Make.Obj("SocialBack", main, 500, -200);
		m.SocialBack = Make.Add<SpriteScaleToFade>(back);
		m.SocialBack.Sprite = Make.Sprite<PackedSprite>(back);
		m.SocialBack.Sprite.SetSize(100, 0);
		m.SocialBack.SpriteScaleToFadeDataArr = new[] {
			new SpriteScaleToFadeData { MyFadeGroup = FadeGroups.socialMenuIn, EndSize = new Vector2(100, 400) },
			new SpriteScaleToFadeData { MyFadeGroup = FadeGroups.socialMenuOut, EndSize = new Vector2(100, 0), Duration = FadeTime } };

		Transform options = panel("Options", r, FadeGroups.optionsMenuIn, FadeGroups.optionsMenuOut);
		Transform social = panel("SocialItems", r, FadeGroups.socialMenuIn, FadeGroups.socialMenuOut);
		GameObject[] opt = new GameObject[5], soc = new GameObject[4];
		for (int i = 0; i < 5; i++) opt[i] = btn("Option" + i, options, -500, -140 + 90 * i, 14, i);
		for (int i = 0; i < 4; i++) soc[i] = btn("Social" + i, social, 500, -140 + 90 * i, 16, i);
		m.EffectsCross = cross(opt[1], "EffectsCross");
		m.MusicCross = cross(opt[2], "MusicCross");
		// The desktop build hides these three; their art is hidden, the buttons stay usable.
		m.ControlsEditorBtn = Make.Obj("Art", opt[0].transform);
		m.LeaderboardBtn = Make.Obj("Art", soc[1].transform);
		m.AchievementBtn = Make.Obj("Art", soc[2].transform);
		m.AppStoreBtn = mover(btn("AppStoreBtn", r, 0, 0, 23), -500, 250, FadeGroups.mainMenuIn, FadeGroups.mainMenuOut);
		m.GunMenuBtn = mover(btn("GunMenuBtn", r, 0, 0, 24), 500, 250, FadeGroups.mainMenuIn, FadeGroups.mainMenuOut);
		m.BuyGunBtn = mover(btn("BuyGunBtn", r, 0, 0, 24, 1), 380, 250, FadeGroups.mainMenuIn, FadeGroups.mainMenuOut);

		// Chapter menu: a scroller of three chapters, the later two with a lock or a title.
		Transform chapters = panel("Chapters", r, FadeGroups.chapterMenuIn, FadeGroups.chapterMenuOut);
		Transform[] items = new Transform[3];
		m.ChaptersItemScroller = scroller("ChapterScroller", chapters, 12, 0, items, 500);
		m.ChaptersEffectArr = new Effect[2];
		for (int i = 1; i < 3; i++) m.ChaptersEffectArr[i - 1] = art(items[i]);
		m.ChapterTwoLock = Make.Obj("Lock", items[1]);
		m.ChapterTwoTitle = Make.Obj("Title", items[1]);
		m.ChapterThreeLock = Make.Obj("Lock", items[2]);
		m.ChapterThreeTitle = Make.Obj("Title", items[2]);
		btn("Back", chapters, -500, 250, 11);
		m.UnlockAllLevelsBtn = mover(btn("UnlockAllBtn", r, 0, 0, 30), 500, 250, FadeGroups.chapterMenuIn, FadeGroups.chapterMenuOut);

		// Chapters 1 to 3: scrollers of twelve level icons, levels 12*c to 12*c+11.
		m.ChapterItemsArr = new ItemScroller[3];
		for (int c = 0; c < 3; c++)
		{
			Transform ch = panel("Chapter" + (c + 1), r, FadeGroups.chapter1In + 2 * c, FadeGroups.chapter1Out + 2 * c);
			Transform[] icons = new Transform[12];
			// SecondId (unread for 20) tells the chapters apart for typed taps: tap 20 2.
			m.ChapterItemsArr[c] = scroller("LevelScroller", ch, 20, c + 1, icons, 300);
			for (int j = 0; j < 12; j++)
			{
				LevelIcon li = Make.Add<LevelIcon>(icons[j].gameObject);
				li.LevelId = 12 * c + j;
				li.LevelName = li.LevelId.ToString();
				li.MyEffect = art(icons[j]);
				li.MyRef = new LevelIconRef { LockIcon = Make.Obj("Lock", icons[j]) };
			}
			btn("Back", ch, -500, 250, 21, c + 1);
		}
		Transform hint = panel("HowUnlock", r, FadeGroups.howUnlockLevelIn, FadeGroups.howUnlockLevelOut, 2);
		m.LevelUnlockText = text("Text", hint, 0, -250);
		m.ShadowLevelUnlockText = text("Shadow", hint, 3, -253);

		// Controls editor: four control buttons placed by MainManager, the alpha slider, Save, Defaults.
		Transform editor = panel("ControlEditor", r, FadeGroups.controlEditorIn, FadeGroups.controlEditorOut);
		btn("Save", editor, -150, 120, 17, 0, 160);
		btn("Defaults", editor, 150, 120, 18, 0, 160);
		m.ControlsVisibilitySlider = Make.UI<UI_Slider>("Slider", editor, -200, 0, 22, 0, 60, 60);
		m.ControlsVisibilitySlider.StartTransform = Make.Obj("SliderStart", editor, -200, 0).transform;
		m.ControlsVisibilitySlider.EndTransform = Make.Obj("SliderEnd", editor, 200, 0).transform;
		string[] controls = { "Left", "Right", "Shoot", "Jump" };
		m.ControlButtonsArr = new MoveToFade[4];
		m.ControlButtonsSprArr = new PackedSprite[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = btn(controls[i], r, 0, 0, 19, i, 100, 100);
			b.GetComponent<UI_Button>().RelatedObject = Make.Obj("Anchor", b.transform);
			m.ControlButtonsSprArr[i] = Make.Sprite<PackedSprite>(b);
			m.ControlButtonsArr[i] = mover(b, 0, -250, FadeGroups.controlEditorIn, FadeGroups.controlEditorOut);
		}

		// Credits: two texts (text and shadow) scrolling in a loop under one parent, which stays out of
		// the sliding panel (MainMenu keeps its start as a world position); they come in by alpha.
		Transform credits = panel("Credits", r, FadeGroups.CreditsIn, FadeGroups.CreditsOut);
		btn("Close", credits, 500, 250, 31);
		m.CreditsParent = Make.Obj("CreditsParent", r, 0, -400).transform;
		m.CreditsRendererArr = new Renderer[2];
		for (int i = 0; i < 2; i++)
		{
			TextMesh t = text(i == 0 ? "CreditsText" : "CreditsShadow", m.CreditsParent, 3 * i, -3 * i);
			t.text = "DESIGN, CODE, ART AND SOUND\n\n";
			m.CreditsRendererArr[i] = t.GetComponent<Renderer>();
			MatTransparencyFade f = Make.Add<MatTransparencyFade>(t.gameObject);
			f.TransparencyToDataArr = new[] {
				new TransparencyToData { MyFadeGroup = FadeGroups.CreditsIn, EndAlpha = 1, Duration = FadeTime },
				new TransparencyToData { MyFadeGroup = FadeGroups.CreditsOut, EndAlpha = 0, Duration = FadeTime / 2 } };
		}

		// Popups opened on the way back from a level or from the gun button.
		popup("RateMenu", r, FadeGroups.rateMenuIn, 27);
		popup("PurchaseMenu", r, FadeGroups.purchaseMenuIn, 28);
		popup("GunMenu", r, FadeGroups.gunMenuIn, 25);
		Transform unlocked = panel("ItemUnlocked", r, FadeGroups.itemUnlockedIn, FadeGroups.itemUnlockedOut);
		btn("Ok", unlocked, 0, -150, 29, 0, 200);
		m.UnlockTextL1 = text("TextL1", unlocked, 0, 60);
		m.ShadowUnlockTextL1 = text("ShadowL1", unlocked, 3, 57);
		m.UnlockTextL2 = text("TextL2", unlocked, 0, 0);
		m.ShadowUnlockTextL2 = text("ShadowL2", unlocked, 3, -3);
	}

	static GameObject btn(string name, Transform parent, float x, float y, int id, int second = 0, float w = 100, float h = 80)
	{
		return Make.UI<UI_Button>(name, parent, x, y, id, second, w, h).gameObject;
	}

	/// <summary>The art of a scroller item: a sprite child whose Effect shakes it while the item stays in place.</summary>
	static Effect art(Transform item)
	{
		GameObject go = Make.Obj("Art", item);
		Make.Sprite<PackedSprite>(go);
		return Make.Add<Effect>(go);
	}

	static GameObject cross(GameObject button, string name)
	{
		GameObject go = Make.Obj(name, button.transform);
		button.GetComponent<UI_Button>().RelatedObject = go;
		return go;
	}

	static TextMesh text(string name, Transform parent, float x, float y)
	{
		GameObject go = Make.Obj(name, parent, x, y);
		Make.Add<MeshRenderer>(go);
		return Make.Add<TextMesh>(go);
	}

	/// <summary>Slides the object to x, y on the in group and back to its own place off screen on the out group.</summary>
	static MoveToFade mover(GameObject go, float x, float y, FadeGroups inGroup, FadeGroups outGroup, float outDelay = 0)
	{
		float off = 3000 + 2000 * _slot++;
		go.transform.localPosition = new Vector3(off, y, 0);
		MoveToFade m = Make.Add<MoveToFade>(go);
		m.MoveToDataArr = new[] {
			new MoveToData { MyFadeGroup = inGroup, Duration = FadeTime, EndPosition = new Vector2(x, y) },
			new MoveToData { MyFadeGroup = outGroup, Duration = FadeTime, Delay = outDelay, EndPosition = new Vector2(off, y) } };
		return m;
	}

	static Transform panel(string name, Transform parent, FadeGroups inGroup, FadeGroups outGroup, float outDelay = 0)
	{
		GameObject go = Make.Obj(name, parent);
		mover(go, 0, 0, inGroup, outGroup, outDelay);
		return go.transform;
	}

	static void popup(string name, Transform parent, FadeGroups inGroup, int id)
	{
		Transform p = panel(name, parent, inGroup, inGroup + 1);
		btn("Yes", p, -150, -150, id, 0, 200);
		btn("No", p, 150, -150, id, 1, 200);
	}

	/// <summary>An ItemScroller at the panel's centre whose items are spaced along x.</summary>
	static ItemScroller scroller(string name, Transform parent, int id, int second, Transform[] items, float spacing)
	{
		ItemScroller s = Make.UI<ItemScroller>(name, parent, 0, 0, id, second, 900, 400);
		s.MoveSpeedDecAcc = 8000;
		s.MinSpeed = 400;
		s.ScrollObject = Make.Obj("Items", s.transform).transform;
		for (int i = 0; i < items.Length; i++) items[i] = Make.Obj("Item" + i, s.ScrollObject, spacing * i).transform;
		s.ItemsArr = items;
		return s;
	}

	/// <summary>A back scene: BackgroundScene and its pool of back elements; it stays across level loads.</summary>
	public static void Back(string name, params string[] kinds)
	{
		Managers.Build();
		GameObject root = Make.Obj(name);
		Object.DontDestroyOnLoad(root);
		Make.Add<BackgroundScene>(root).MyElementsPool = pool(root.transform, kinds);
	}

	public static void Share()
	{
		Managers.Build();
		GameObject root = Make.Obj("ShareScene");
		Object.DontDestroyOnLoad(root);
		ShareScene share = Make.Add<ShareScene>(root);
		share.MyElementsPool = pool(root.transform, "ShareItem0", "ShareItem1");
		string[] meshes = { "Bullet", "Coin", "GuiCoin" };
		share.FishMeshesArr = new MeshFilter[3];
		for (int i = 0; i < 3; i++)
			(share.FishMeshesArr[i] = Make.Add<MeshFilter>(Make.Obj(meshes[i] + "Mesh", root.transform))).sharedMesh = new Mesh { name = meshes[i] };
	}

	static ElementsPool pool(Transform parent, params string[] kinds)
	{
		ElementsPool pool = Make.Add<ElementsPool>(Make.Obj("ElementsPool", parent));
		pool.FishPrefabsArr = new FishPlaceHolder[kinds.Length];
		pool.MaxObject = new int[kinds.Length];
		List<GameObject> fish = new List<GameObject>();
		for (int i = 0; i < kinds.Length; i++)
		{
			pool.FishPrefabsArr[i] = Make.Add<FishPlaceHolder>(Host.AsPrefab(Make.Obj(kinds[i], pool.transform)));
			pool.MaxObject[i] = 4;
			for (int k = 0; k < 4; k++)
			{
				GameObject f = Make.Obj(kinds[i] + k, pool.transform);
				Make.Sprite<PackedSprite>(f);
				f.SetActiveRecursively(false);
				fish.Add(f);
			}
		}
		pool.FishArr = fish.ToArray();
		return pool;
	}
}
