using UnityEngine;
using System.Collections;

/// <summary>
/// How GameSceneManager.PlayHitParticle plays the hit particle.
/// </summary>
public enum PlayType {
	NORMAL
}

/// <summary>
/// The level's manager: tags and layers of the level objects, the level's run (start, time, score,
/// pickups counted), its restart (ResetGame then LevelStarted), the game over and the level end with
/// the results kept by MainManager.
/// </summary>
public class GameSceneManager : PauseableObject
{
	public string MainCharacterTag, ObstacleTag, ViewAreaTag, FarAreaTag, CloseAreaTag, PlatformTag, EnemyTag, BombTag, BlockTag;
	public LayerMask PlatformLayer;
	public float G;
	public float ParticleLayerBack, ParticleLayerFront;
	public Transform GameCameraTransform;
	public LevelData LevelDataObject;
	public int LevelId;
	public Pool ScorePopUpPool, DragonFireBallCavePool, DragonFireBallIcePool;
	public ParticleSystem HitParticle, PickUpParticle, PortParticle, StoneDustParticle;
	// GuiMovingCoin pool under the game camera: picked diamonds, puzzles and hearts fly in its space from
	// where they were to the GUI's place for them (offsets from the game camera).
	public Pool GuiMovingCoinPool;
	public Vector3 GuiDiamondOffset, GuiPuzzleOffset;
	public float GuiCoinDuration = 0.6f;
	public float GameOverDelay = 1f;	// seconds from the death to the game over menu
	[HideInInspector]
	public bool NonStopAchievement, GotAnyHeart;

	private bool _playerStart;
	private bool _isLevelEnded;
	private float _gameTime;
	private float _levelTime;
	private int _score;
	private int _diamondCount;
	private int _puzzleCount;

	/// <summary>
	/// Set by the first move, jump or shot of a run; the first set starts the game (StartGame).
	/// </summary>
	public bool PlayerStart {
		get { return _playerStart; }
		set {
			bool start = value && !_playerStart;
			_playerStart = value;
			if (start) {
				CoreManager.Instance.SetState(GameState.StartGame);
			}
		}
	}

	// Time since the level (re)started, stopped while paused; LevelTime counts from the first move.
	public float GameTime { get { return _gameTime; } }
	public float LevelTime { get { return _levelTime; } }
	public int Score { get { return _score; } }
	public int DiamondCount { get { return _diamondCount; } }
	public int PuzzleCount { get { return _puzzleCount; } }
	public bool IsLevelEnded { get { return _isLevelEnded; } }

	private static GameSceneManager _reference = null;
	public static GameSceneManager Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	protected override void Start()
	{
		base.Start();
		MainManager.Instance.LoadBackScene(LevelDataObject.BackScene);
		InputManager.Instance.EnableInput = true;
		InputManager.Instance.InputCamera = Camera.mainCamera;
		iCadeBinding.setActive(true);
		LevelGUI.Instance.SetActive(true);
		if (SoundManager.Instance.MusicVolume > 0) {
			SoundManager.Instance.PlayMusic(LevelDataObject.MusicId);
		} else {
			SoundManager.Instance.PlaySEN((int)LevelDataObject.BackScene);
		}
		// One frame later every object of the level has started and hears LevelStarted.
		StartCoroutine(iStartLevel());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (_reference == this) {
			_reference = null;
		}
	}

	// The first start takes the restart's path, so waits scheduled in Start are dropped before
	// LevelStarted schedules them again.
	private IEnumerator iStartLevel()
	{
		yield return null;
		ResetGame();
	}

	void Update()
	{
		_gameTime += Time.deltaTime;
		if (_playerStart) {
			_levelTime += Time.deltaTime;
			LevelGUI.Instance.UpdateTime(_levelTime);
		}
	}

	public void AddInGameScore(int score)
	{
		_score += score;
		LevelGUI.Instance.UpdateScore(_score);
	}

	// offset: where the pickup was, from the game camera.
	public void GotDiamond(bool got, Vector3 offset)
	{
		_diamondCount += got ? 1 : -1;
		if (got) flyToGUI(offset, GuiDiamondOffset);
	}

	public void GotPuzzle(bool got, Vector3 offset)
	{
		_puzzleCount += got ? 1 : -1;
		if (got) flyToGUI(offset, GuiPuzzleOffset);
	}

	public void flyToGUI(Vector3 from, Vector3 to)
	{
		if (GuiMovingCoinPool) GuiMovingCoinPool.Ready(from, to, GuiCoinDuration);
	}

	/// <summary>
	/// Restarts the level: ResetGame drops waits and looping sounds, then LevelStarted makes the
	/// objects restore themselves.
	/// </summary>
	public void ResetGame()
	{
		StopAllCoroutines();
		CoreManager.Instance.SetState(GameState.ResetGame);
		startLevel();
	}

	private void startLevel()
	{
		_playerStart = _isLevelEnded = NonStopAchievement = GotAnyHeart = false;
		_gameTime = _levelTime = 0f;
		_score = _diamondCount = _puzzleCount = 0;
		// After a game over the clock runs again from the restart.
		enabled = true;
		CoreManager.Instance.SetState(GameState.LevelStarted);
		LevelGUI.Instance.UpdateScore(0);
		LevelGUI.Instance.UpdateTime(0f);
		LevelGUI.Instance.SetPlayButtonsState(true, true);
		UI_Manager.Instance.SetKeyState(KeyStates.playing);
	}

	// Called by MainCharacter when its last heart is lost.
	public void GameOver()
	{
		UI_Manager.Instance.SetKeyState(KeyStates.none);
		CoreManager.Instance.SetState(GameState.CloseGame);
		LevelGUI.Instance.SetPlayButtonsState(true, false);
		StartCoroutine(iGameOver());
	}

	private IEnumerator iGameOver()
	{
		yield return new WaitForSeconds(GameOverDelay);
		SoundManager.Instance.StopMusic();
		FadeManager.Instance.Fade(FadeGroups.gameOverMenuIn);
	}

	/// <summary>
	/// The level is won: the run stops, the results are kept and the win menu counts them up.
	/// </summary>
	public void EndLevel()
	{
		if (_isLevelEnded) return;
		_isLevelEnded = true;
		UI_Manager.Instance.SetKeyState(KeyStates.none);
		CoreManager.Instance.SetState(GameState.CloseGame);
		LevelGUI.Instance.SetPlayButtonsState(true, false);

		MainManager main = MainManager.Instance;
		float bestTime = main.GetLevelTime(LevelId);
		// A best time of -1 means none yet; the new time is kept only when lower.
		if (bestTime < 0 || _levelTime < bestTime) {
			main.SetLevelTime(LevelId, _levelTime);
		}
		if (_score > main.GetLevelScore(LevelId)) {
			main.SetLevelScore(LevelId, _score);
		}

		int puzzlesBefore = countTrophies(4);
		// Trophy 0 is the time trophy, trophy 4 the puzzle trophy.
		bool timeTrophy = _levelTime < LevelDataObject.LevelTrophyTime;
		if (timeTrophy) main.SetLevelTrophy(LevelId, 0);
		bool puzzleTrophy = _puzzleCount > 0;
		if (puzzleTrophy) main.SetLevelTrophy(LevelId, 4);
		int puzzles = countTrophies(4);

		if (puzzlesBefore < main.MinPuzzleToUnlockBonus && puzzles >= main.MinPuzzleToUnlockBonus) {
			for (int i = 0; i < main.NumberOfLevelScenes; i++) {
				if (main.LevelTypesArr[i] == LevelType.Bonus) main.UnlockLevel(i);
			}
			main.IsBonusUnlocked = true;
		}
		if (puzzlesBefore < main.MinPuzzleToUnlockGun && puzzles >= main.MinPuzzleToUnlockGun && !PurchaseManager.Instance.GunUnlocked) {
			PurchaseManager.Instance.GunUnlocked = true;
			main.IsGunUnlockedByPuzzles = true;
		}

		main.UnlockNextLevel(LevelId, countTrophies(-1));
		main.IsComeFromGameScene = true;
		SocialManager.Instance.ReportScore(0, main.GetTotalScore());

		LevelGUI.Instance.ShowWinMenu(_levelTime, _score, timeTrophy, puzzleTrophy);
	}

	/// <summary>
	/// Trophies of the kind over all levels, or of every kind (the badges) for -1.
	/// </summary>
	private int countTrophies(int trophyId)
	{
		int count = 0;
		for (int i = 0; i < MainManager.Instance.NumberOfLevelScenes; i++) {
			for (int t = 0; t < 5; t++) {
				if ((trophyId < 0 || t == trophyId) && MainManager.Instance.GetLevelTrophyState(i, t)) count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Chapter and level in the chapter, e.g. level 13 is "2-2".
	/// </summary>
	public string GetLevelNameWithDash()
	{
		return (LevelId / 12 + 1) + "-" + (LevelId % 12 + 1);
	}

	public void PlayHitParticle(Vector3 pos)
	{
		PlayHitParticle(pos, PlayType.NORMAL);
	}

	public void PlayHitParticle(Vector3 pos, PlayType type)
	{
		playParticle(HitParticle, pos, ParticleLayerFront);
	}

	public void PlayPickUpParticle(Vector3 pos, Color color)
	{
		if (PickUpParticle) PickUpParticle.startColor = color;
		playParticle(PickUpParticle, pos, ParticleLayerFront);
	}

	public void PlayPortParticle(Vector3 pos)
	{
		playParticle(PortParticle, pos, ParticleLayerFront);
	}

	public void PlayStoneDustParticle(Vector3 pos)
	{
		playParticle(StoneDustParticle, pos, ParticleLayerBack);
	}

	private void playParticle(ParticleSystem particle, Vector3 pos, float layer)
	{
		if (!particle) return;
		pos.z = layer;
		particle.transform.position = pos;
		particle.Play();
	}
}
