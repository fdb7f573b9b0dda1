using UnityEngine;

/// <summary>
/// Level scenes: Build makes what every level has and returns the level root for builders to add
/// their own objects; Register registers the example level for "1" to "35" but those with a scene of their own
/// ("0" is the story; the bosses, enemies and pickups have theirs). A level loads its back scene
/// and the share scene (Menu registers them).
/// World units are GUI pixels: the game camera shows 1136 x 640, the ground top is at y 0.
/// </summary>
public static class Level
{
	public const int PlatformLayer = 8;
	public const int FirstLevel = 1, LastLevel = 35;
	static GameObject _nextButton;

	public static GameObject Build(int levelId, BackScnenNames back)
	{
		Managers.Build();
		// The win menu offers Next only where the table UI_Manager's Next loads holds a level.
		MainManager main = Managers.Root.GetComponent<MainManager>();
		int[] next = PortalManager.IsFullVersion ? main.NextUnlockLevelsFullArr : main.NextUnlockLevelsDemoArr;
		_nextButton.SetActiveRecursively(next[levelId] > 0);
		GameObject root = Make.Obj("Level" + levelId);
		Transform rt = root.transform;

		LevelData data = Make.Add<LevelData>(Make.Obj("LevelData", rt));
		data.LevelAchievementTime = 40;
		data.LevelTrophyTime = 30;
		data.LevelMaxTime = 300;
		data.MusicId = 1 + (int)back;
		data.BulletMaxCount = 5;
		data.BackScene = back;
		data.StartPositionTr = Make.Obj("StartPosition", rt, 0, 40).transform;
		data.RestrictLeft = Make.Obj("RestrictLeft", rt, -600).transform;
		data.RestrictRight = Make.Obj("RestrictRight", rt, 4200).transform;
		data.RestrictDown = Make.Obj("RestrictDown", rt, 0, -400).transform;

		GameSceneManager gsm = Make.Add<GameSceneManager>(Make.Obj("GameSceneManager", rt));
		gsm.MainCharacterTag = "MainCharacter"; gsm.ObstacleTag = "Obstacle"; gsm.ViewAreaTag = "ViewArea";
		gsm.FarAreaTag = "FarArea"; gsm.CloseAreaTag = "CloseArea"; gsm.PlatformTag = "Platform";
		gsm.EnemyTag = "Enemy"; gsm.BombTag = "Bomb"; gsm.BlockTag = "Block";
		gsm.PlatformLayer = 1 << PlatformLayer;
		gsm.GuiDiamondOffset = new Vector3(200, 280, 100);
		gsm.GuiPuzzleOffset = new Vector3(0, 280, 100);
		gsm.G = 2500;
		gsm.ParticleLayerBack = 10;
		gsm.ParticleLayerFront = -10;
		gsm.LevelDataObject = data;
		gsm.LevelId = levelId;
		gsm.ScorePopUpPool = pool(Make.Add<ScorePopUp>(Host.AsPrefab(Make.Obj("ScorePopUp"))), rt, 8);
		// The score pop-up shows its text in front, in the colours of ScorePopUpColor.
		GameObject pop = gsm.ScorePopUpPool.FishPrefab.gameObject;
		Make.Add<MeshRenderer>(pop);
		Make.Add<TextMesh>(pop);
		((ScorePopUp)gsm.ScorePopUpPool.FishPrefab).ColorsArr = new[] { Color.white, new Color(0.3f, 1f, 0.3f), new Color(1f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 1f), Color.yellow };
		gsm.DragonFireBallCavePool = pool(fireBall("CaveFireBall"), rt, 3);
		gsm.DragonFireBallIcePool = pool(fireBall("IceFireBall"), rt, 3);
		gsm.HitParticle = particle("HitParticle", rt);
		gsm.PickUpParticle = particle("PickUpParticle", rt);
		gsm.PortParticle = particle("PortParticle", rt);
		gsm.StoneDustParticle = particle("StoneDustParticle", rt);

		GameObject hero = Make.Obj("MainCharacter", rt, 0, 40);
		hero.tag = "MainCharacter";
		Make.Box(hero, 50, 80);
		Make.Sprite<PackedSprite>(hero, "Stand", 1, 10f, true, "Run", 6, 12f, true, "Jump", 1, 10f, false,
			"Fall", 1, 10f, false, "Hurt", 2, 10f, true, "Die", 1, 10f, false).SetSize(60, 90);
		MainCharacter mc = Make.Add<MainCharacter>(hero);
		mc.MoveSpeed = 400; mc.Acceleration = 2400; mc.JumpSpeed = 800; mc.MaxFallSpeed = -1500;
		mc.HurtJumpSpeed = 600; mc.HurtSpeedX = 250; mc.StompJumpSpeed = 600;
		mc.HurtBlinkDuration = 1.5f; mc.GodModeDuration = 8; mc.MinHorizontalOverlapToHit = 10; mc.MaxHearts = 3;
		mc.BulletOffset = new Vector3(40, 10, 0);
		GameObject bullet = Host.AsPrefab(Make.Obj("WallnutBullet"));
		Make.Box(bullet, 30, 30);
		Make.Add<MeshFilter>(bullet);
		WallnutBullet wb = Make.Add<WallnutBullet>(bullet);
		wb.Speed = 800; wb.BounceRatio = -0.6f; wb.MaxFallSpeed = -1000;
		mc.BulletPool = pool(wb, rt, 5);

		Camera cam = Make.Camera("GameCamera", rt, 320, false);
		Make.Add<CameraController>(cam.gameObject).Offset = new Vector2(0, 100);
		gsm.GameCameraTransform = cam.transform;
		GameObject view = area("ViewArea", rt, 1136, 640);
		Make.Add<ViewArea>(view);
		area("CloseArea", view.transform, 600, 640);
		area("FarArea", view.transform, 2400, 1400);

		Platform(rt, "Ground1", -600, 1400, 0);
		Platform(rt, "Ground2", 1600, 4200, 0);
		Platform(rt, "Ledge", 700, 900, 150);
		// Coins fly in the game camera's space to the score (top right) or the top middle (puzzle).
		GameObject coin = Host.AsPrefab(Make.Obj("GuiCoin"));
		Make.Add<MeshFilter>(coin);
		Make.Add<Effect>(coin);
		gsm.GuiMovingCoinPool = pool(Make.Add<GuiMovingCoin>(coin), cam.transform, 4);
		return root;
	}

	/// <summary>A platform from x0 to x1 with its top at y, 40 high, on the platform layer.</summary>
	public static GameObject Platform(Transform parent, string name, float x0, float x1, float top)
	{
		GameObject go = Make.Obj(name, parent, (x0 + x1) / 2, top - 20);
		go.tag = "Platform";
		go.layer = PlatformLayer;
		Make.Box(go, x1 - x0, 40);
		return go;
	}

	/// <summary>The example level: the base, a diamond at x 400, a hole at x 1400..1600 with its safe
	/// point, an obstacle at x 2600, portals at x 2200 and 3200 leading to each other, a puzzle piece at
	/// x 3500, the flag at x 3900.</summary>
	static void buildExample(int levelId)
	{
		Transform rt = Build(levelId, (BackScnenNames)(levelId / 12 % 3)).transform;
		Pickups.AddDiamond(rt, "Diamond", 400, 40);
		Pickups.AddPuzzle(rt, "PuzzlePiece", 3500, 40);
		GameObject hole = Make.Obj("Hole", rt, 1500, -150);
		Make.Box(hole, 200, 100);
		Make.Add<Hole>(hole).Safe = Make.Obj("Safe", rt, 1300, 100).transform;
		GameObject obstacle = Make.Obj("Obstacle", rt, 2600, 20);
		obstacle.tag = "Obstacle";
		Make.Box(obstacle, 40, 40);
		Make.Add<ObstacleHitObject>(obstacle);
		Portal a = portal(rt, "PortalA", 2200), b = portal(rt, "PortalB", 3200);
		a.Destination = b;
		b.Destination = a;
		Flag(rt, 3900);
	}

	/// <summary>The flag that wins the level when the hero reaches it.</summary>
	public static void Flag(Transform rt, float x)
	{
		GameObject flag = Make.Obj("Flag", rt, x, 100);
		Make.Box(flag, 40, 200);
		Make.Add<Flag>(flag).FlagSprite = Make.Sprite<PackedSprite>(Make.Obj("FlagSprite", flag.transform), "Wave", 4, 8f, true);
	}

	public static void Register()
	{
		string[] ownScenes = { Bosses.WitchLevel, Enemies.Scene, Pickups.Scene, Bosses.WormLevel };
		for (int i = FirstLevel; i <= LastLevel; i++) {
			int id = i;
			if (System.Array.IndexOf(ownScenes, id.ToString()) < 0)
				Host.RegisterScene(id.ToString(), () => buildExample(id));
		}
	}

	/// <summary>The level GUI under the managers, on the UI layer in the GUI camera's view; the menus wait
	/// above the screen and move in and out with their fade groups.</summary>
	public static void BuildGUI(GameObject go)
	{
		go.transform.localPosition = new Vector3(0, 0, -900);
		Transform t = go.transform;
		LevelGUI gui = Make.Add<LevelGUI>(go);
		gui.Hud = Make.Obj("Hud", t);
		gui.HeartsArr = new GameObject[3];
		for (int i = 0; i < 3; i++)
			Make.Sprite<PackedSprite>(gui.HeartsArr[i] = Make.Obj("Heart" + i, gui.Hud.transform, -520 + 50 * i, 280), "Heart", 1, 1f, false);
		gui.ScoreDigitsArr = digits(gui.Hud.transform, "Score", 6, 200, 280);
		gui.TimeDigitsArr = digits(gui.Hud.transform, "Time", 4, -100, 280);
		gui.BossBar = Make.Obj("BossBar", gui.Hud.transform, 0, 240);
		gui.BossBarFill = Make.Obj("Fill", gui.BossBar.transform).transform;
		gui.PlayButtons = Make.Obj("PlayButtons", t);
		Transform pb = gui.PlayButtons.transform;
		gui.ShootButton = button(pb, "Shoot", 4, 0, 100);
		gui.ControlsTrArr = new[] { button(pb, "Left", 1, 0, 100).transform, button(pb, "Right", 2, 0, 100).transform,
			gui.ShootButton.transform, button(pb, "Jump", 3, 0, 100).transform };
		button(pb, "Pause", 7, 0, 60).transform.localPosition = new Vector3(520, 270, 0);
		gui.Hud.SetActiveRecursively(false);

		Transform pause = menu(t, "PauseMenu", FadeGroups.pauseMenuIn, FadeGroups.pauseMenuOut);
		UI_Button effects = button(pause, "Effects", 6, 1, 80, -150, 0).GetComponent<UI_Button>();
		UI_Button music = button(pause, "Music", 6, 2, 80, 150, 0).GetComponent<UI_Button>();
		gui.EffectsCross = effects.RelatedObject = Make.Obj("EffectsCross", effects.transform);
		gui.MusicCross = music.RelatedObject = Make.Obj("MusicCross", music.transform);
		button(pause, "Resume", 6, 3, 120, 0, -120);
		button(pause, "Menu", 6, 4, 80, -200, -120);
		Transform over = menu(t, "GameOverMenu", FadeGroups.gameOverMenuIn, FadeGroups.gameOverMenuOut);
		button(over, "Retry", 6, 5, 120, 0, -120);
		button(over, "Menu", 6, 4, 80, -200, -120);
		Transform win = menu(t, "WinMenu", FadeGroups.winMenuIn, FadeGroups.winMenuOut);
		button(win, "Panel", 6, 8, 0, 0, 100).GetComponent<BoxCollider>().size = new Vector3(600, 200, 10);
		gui.WinTimeDigitsArr = digits(win, "WinTime", 4, -100, 150);
		gui.WinScoreDigitsArr = digits(win, "WinScore", 6, 150, 50);
		gui.WinTrophiesArr = new[] { Make.Obj("TimeTrophy", win, -250, 100), Make.Obj("PuzzleTrophy", win, 250, 100) };
		string[] names = { "Retry", "Menu", "Next", "Facebook", "Twitter" };
		int[] ids = { 6, 7, 9, 10, 11 };
		for (int i = 0; i < 5; i++) {
			GameObject b = button(win, names[i], 6, ids[i], 80, -300 + 150 * i, -150);
			if (ids[i] == 9) _nextButton = b;
		}
	}

	static GameObject button(Transform parent, string name, int id, int secondId, float size, float x = 0, float y = 0)
	{
		return Make.UI<UI_Button>(name + "Button", parent, x, y, id, secondId, size, size).gameObject;
	}

	static Transform menu(Transform parent, string name, FadeGroups groupIn, FadeGroups groupOut)
	{
		GameObject go = Make.Obj(name, parent, 0, 1000);
		Make.Add<MoveToFade>(go).MoveToDataArr = new[] {
			new MoveToData { MyFadeGroup = groupIn, Duration = 0.3f, EndPosition = new Vector2(0, 0) },
			new MoveToData { MyFadeGroup = groupOut, Duration = 0.3f, EndPosition = new Vector2(0, 1000) } };
		return go.transform;
	}

	static PackedSprite[] digits(Transform parent, string name, int count, float x, float y)
	{
		PackedSprite[] arr = new PackedSprite[count];
		for (int i = 0; i < count; i++)
			arr[i] = Make.Sprite<PackedSprite>(Make.Obj(name + i, parent, x - 30 * i, y), "Digits", 10, 0f, false);
		return arr;
	}

	static Pool pool(Fish prefab, Transform parent, int count)
	{
		Pool p = Make.Add<Pool>(Make.Obj(prefab.name + "Pool", parent));
		p.FishPrefab = prefab;
		p.MaxObject = count;
		return p;
	}

	static Fish fireBall(string name)
	{
		GameObject go = Host.AsPrefab(Make.Obj(name));
		go.tag = "Obstacle";
		Make.Box(go, 40, 40);
		Make.Sprite<PackedSprite>(go, "Fly", 4, 12f, true);
		Make.Add<ObstacleHitObject>(go).MyType = ObstackleType.DragonFireBall;
		DragonFireBall ball = Make.Add<DragonFireBall>(go);
		ball.Speed = 500;
		return ball;
	}

	static ParticleSystem particle(string name, Transform parent)
	{
		return Make.Add<ParticleSystem>(Make.Obj(name, parent));
	}

	static GameObject area(string tag, Transform parent, float width, float height)
	{
		GameObject go = Make.Obj(tag, parent);
		go.tag = tag;
		Make.Box(go, width, height);
		return go;
	}

	static Portal portal(Transform parent, string name, float x)
	{
		GameObject go = Make.Obj(name, parent, x, 60);
		CapsuleCollider c = Make.Add<CapsuleCollider>(go);
		c.isTrigger = true;
		c.radius = 60;
		c.height = 120;
		Portal p = Make.Add<Portal>(go);
		p.ColliderSmallRadius = 20;
		p.MyParticle = particle(name + "Particle", go.transform);
		return p;
	}
}
