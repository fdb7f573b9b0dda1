using UnityEngine;

/// <summary>
/// The in-level GUI: hearts, score and time (digit sprites set by MainManager.UpdateNumberGUI), the
/// play buttons, the boss life bar, and the win menu counting up the level's time and score.
/// </summary>
public class LevelGUI : MonoBehaviour
{
	public GameObject Hud, PlayButtons, ShootButton, BossBar;
	public GameObject EffectsCross, MusicCross;	// shown while that sound is off
	public Transform BossBarFill;
	// Left arrow, right arrow, fire and jump, placed at MainManager.ButtonPositionsArr.
	public Transform[] ControlsTrArr = new Transform[0];
	public GameObject[] HeartsArr = new GameObject[0];
	// Digits from the ones place up; time shows minutes and seconds as mmss; trophies: time, puzzle.
	public PackedSprite[] ScoreDigitsArr = new PackedSprite[0], TimeDigitsArr = new PackedSprite[0],
		WinScoreDigitsArr = new PackedSprite[0], WinTimeDigitsArr = new PackedSprite[0];
	public GameObject[] WinTrophiesArr = new GameObject[2];
	public float CountDuration = 1.5f;	// seconds of the win menu's count

	private bool _counting;
	private float _countTime, _winTime;
	private int _winScore;

	private static LevelGUI _reference = null;
	public static LevelGUI Instance { get { return _reference; } }

	public bool IsCounting { get { return _counting; } }

	void Awake()
	{
		_reference = this;
		SetPlayButtonsState(false, false);
	}

	public void SetActive(bool active)
	{
		_counting = false;
		if (Hud) Hud.SetActiveRecursively(active);
		if (BossBar) BossBar.SetActiveRecursively(false);
		if (active && EffectsCross) EffectsCross.SetActiveRecursively(SoundManager.Instance.SFX_SENVolume == 0);
		if (active && MusicCross) MusicCross.SetActiveRecursively(SoundManager.Instance.MusicVolume == 0);
		SetPlayButtonsState(false, active);
		// Leaving a level takes its pause, game-over and win menus out with it.
		if (!active) FadeManager.Instance.Fade(FadeGroups.pauseMenuOut, FadeGroups.gameOverMenuOut, FadeGroups.winMenuOut);
	}

	/// <summary>
	/// Shows or hides the play buttons. Hidden ones wait below the screen and ignore taps; they stay
	/// active, as the button tapped may be the one hiding them. The shoot button needs the gun.
	/// </summary>
	public void SetPlayButtonsState(bool animate, bool visible)
	{
		if (!PlayButtons) return;
		PlayButtons.transform.localPosition = new Vector3(0f, visible ? 0f : -1000f, 0f);
		foreach (UI_BaseClass button in PlayButtons.GetComponentsInChildren<UI_BaseClass>()) {
			button.Enable = visible;
		}
		if (!visible) return;
		if (ShootButton) ShootButton.SetActiveRecursively(PurchaseManager.Instance.GunUnlocked);
		Vector3[] positions = MainManager.Instance.ButtonPositionsArr;
		for (int i = 0; i < ControlsTrArr.Length && i < positions.Length; i++) {
			ControlsTrArr[i].localPosition = new Vector3(positions[i].x, positions[i].y, ControlsTrArr[i].localPosition.z);
		}
	}

	/// <summary>
	/// Shows the boss bar filled by rate (0 to 1).
	/// </summary>
	public void UpdateBossLifeBar(float rate)
	{
		if (!BossBar) return;
		BossBar.SetActiveRecursively(true);
		BossBarFill.localScale = new Vector3(Mathf.Clamp01(rate), 1f, 1f);
	}

	public void UpdateHearts(int count)
	{
		for (int i = 0; i < HeartsArr.Length; i++) {
			HeartsArr[i].SetActiveRecursively(i < count);
		}
	}

	public void UpdateScore(int score)
	{
		MainManager.Instance.UpdateNumberGUI(score, ScoreDigitsArr);
	}

	public void UpdateTime(float time)
	{
		MainManager.Instance.UpdateNumberGUI(timeNumber(time), TimeDigitsArr);
	}

	private int timeNumber(float time)
	{
		int seconds = (int)time;
		return seconds / 60 * 100 + seconds % 60;
	}

	/// <summary>
	/// Brings in the win menu with its trophies and starts counting up the time and score.
	/// </summary>
	public void ShowWinMenu(float time, int score, bool timeTrophy, bool puzzleTrophy)
	{
		_winTime = time;
		_winScore = score;
		if (WinTrophiesArr[0]) WinTrophiesArr[0].SetActiveRecursively(timeTrophy);
		if (WinTrophiesArr[1]) WinTrophiesArr[1].SetActiveRecursively(puzzleTrophy);
		_countTime = 0f;
		_counting = true;
		showCount(0f);
		FadeManager.Instance.Fade(FadeGroups.winMenuIn);
	}

	/// <summary>
	/// A tap on the win menu: finishes the count if it is running (false), or lets the tap act
	/// (true).
	/// </summary>
	public bool FinishWinMenu()
	{
		if (!_counting) return true;
		_counting = false;
		showCount(1f);
		return false;
	}

	void Update()
	{
		if (!_counting) return;
		_countTime += Time.deltaTime;
		float rate = Mathf.Min(1f, _countTime / CountDuration);
		showCount(rate);
		if (rate >= 1f) _counting = false;
	}

	private void showCount(float rate)
	{
		MainManager.Instance.UpdateNumberGUI(timeNumber(_winTime * rate), WinTimeDigitsArr);
		MainManager.Instance.UpdateNumberGUI((int)(_winScore * rate), WinScoreDigitsArr);
	}
}
