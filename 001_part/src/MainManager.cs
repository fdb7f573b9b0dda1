using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background scenes; the value is also the ambience (SEN) id played for that background.
/// </summary>
public enum BackScnenNames {
    Jungle = 0,
    Ice = 1,
    Cave = 2
}

/// <summary>
/// Kind of each level in MainManager.LevelTypesArr.
/// </summary>
public enum LevelType {
    Normal,
    Bonus
}

/// <summary>
/// Singleton-style manager: Awake publishes this component as Instance, so other managers read it
/// only after Awake has run; a later instance replaces the earlier one.
/// </summary>
public class MainManager : MonoBehaviour {

    #region Constants 
    // User Defaults Keys
    private string _isRatedString = "isRated";
    private string _mainMenuFocusLevelString = "focusLevel";
    private string _controlsAlphaString = "Controlsalpha";
    private string _leftArrowX = "LeftArrowX";
    private string _leftArrowY = "LeftArrowY";
    private string _rightArrowX = "RightArrowX";
    private string _rightArrowY = "RightArrowY";
    private string _fireButtonX = "FireButtonX";
    private string _fireButtonY = "FireButtonY";
    private string _jumpButtonX = "JumpButtonX";
    private string _jumpButtonY = "JumpButtonY";
    private string _lastSeenStoryLevelString = "LastSeenStoryLevel";
    private string _firstPlayedDayString = "FirstPlayedDay";
    #endregion

    #region Inspector Settings
    public float ButtonsDefaultsPosX;                   // Defaults Control Position X
    public float ButtonsDefaultsPosY;                   // Defaults Control Position Y
    public float ControlDefaultAlpha;                   // Default Value For Controls Alpha
    public int NumberOfLevelScenes;                     // Number Of "LevelScenes" In This Game
    public int NumberOfChapters;                        // Number Of Chapters For Level Selection Scene
    public int MinPuzzleToUnlockBonus;                  // Minimum Number Of Solved Puzzles To "Unlock Bonus Level"
    public int MinPuzzleToUnlockGun;                    // Minimum Number Of Solved Puzzles To "Unlock Gun"
    public Camera SplashCamera;                         // Camera Shown While Loading Scenes

    public LevelType[] LevelTypesArr;                   // Information About Current Levels
    public int[] NextUnlockLevelsDemoArr;               // Next Unlocked Levels
    public int[] NextUnlockLevelsFullArr;               // Next Unlocked Levels
    public int[] BadgesToUnlockLevelArr;                // Badges needed for unlocking each Level
    #endregion

    #region Private Variables
    GameObject _backgroundObject = null;                // Current Background Object
    int _lastLoadedBackId = -1;                         // Latest Loaded Background Scene Id
    bool[][] _levelTrophiesArr;                         // Levels Trophies Datas
    float[] _levelTimesArr;                             // Levels Best Times Datas
    int[] _levelScoresArr;                              // Levels Best Scores Datas
    bool[] _isLevelUnlockArr;                           // Unlock Level Statement
    Vector3[] _buttonPositionsArr;                      // Button Position Data
    Vector3[] _buttonPositionsDefaultsArr;              // Button Defaults Position Data
    #endregion

    #region Hide-In-Inspector Variables
    [HideInInspector]
    public bool IsComeFromGameScene = false;
    [HideInInspector]
    public bool IsBonusUnlocked;
    [HideInInspector]
    public bool IsGunUnlockedByPuzzles;
    #endregion

    #region Properties
    public int LoadedBackSceneId { get { return _lastLoadedBackId; } }
    public GameObject BackgroundObject { set { _backgroundObject = value; } }
    // Control Buttons Current Positions
    public Vector3[] ButtonPositionsArr
    {
        get { return _buttonPositionsArr; }
        set
        {
            // Copies into the existing array, so value needs at least four entries; callers
            // holding the array from the getter see the change.
            for (int i = 0; i < _buttonPositionsArr.Length; i++)
                _buttonPositionsArr[i] = value[i];
            PlayerPrefs.SetFloat(_leftArrowX, value[0].x);
            PlayerPrefs.SetFloat(_leftArrowY, value[0].y);
            PlayerPrefs.SetFloat(_rightArrowX, value[1].x);
            PlayerPrefs.SetFloat(_rightArrowY, value[1].y);
            PlayerPrefs.SetFloat(_fireButtonX, value[2].x);
            PlayerPrefs.SetFloat(_fireButtonY, value[2].y);
            PlayerPrefs.SetFloat(_jumpButtonX, value[3].x);
            PlayerPrefs.SetFloat(_jumpButtonY, value[3].y);
        }
    }
    // Control Buttons Defaults Position
    public Vector3[] ButtonsPositionDefaultsArr { get { return _buttonPositionsDefaultsArr; } }
    /// <summary>
    /// Last Seen Story Level Id
    /// </summary>
    public int LastSeenStoryLevel
    {
        get { return PlayerPrefs.GetInt(_lastSeenStoryLevelString, -1); }
        set { PlayerPrefs.SetInt(_lastSeenStoryLevelString, value); }
    }
    /// <summary>
    /// Current Level Id In Main Menu
    /// </summary>
    public int MainMenuFocusLevel
    {
        get { return PlayerPrefs.GetInt(_mainMenuFocusLevelString, 0); }
        set { PlayerPrefs.SetInt(_mainMenuFocusLevelString, value); }
    }
    /// <summary>
    /// Shared Instance Of MainManager Class
    /// </summary>
    public static MainManager Instance { get { return _reference; } }
    /// <summary>
    /// Global Controls Alpha
    /// </summary>
    public float ControlsAlpha
    {
        get { return PlayerPrefs.GetFloat(_controlsAlphaString, ControlDefaultAlpha); }
        set { PlayerPrefs.SetFloat(_controlsAlphaString, value); }
    }
    /// <summary>
    /// Is Game Rated
    /// </summary>
    public bool IsRated
    {
        get { return (PlayerPrefs.GetInt(_isRatedString, 0) == 1); }
        set { PlayerPrefs.SetInt(_isRatedString, value ? 1 : 0); }
    }
    #endregion

    private static MainManager _reference = null;

    /// <summary>
    /// Initialize Controls & Levels Datas
    /// </summary>
    void Awake() {

        _reference = this;

        // World-space width and height of the main camera view, used to place the default controls
        // relative to the screen edges.
        Vector2 gameScreen = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)) - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));

        // Initializing Control Buttons Defaults Positions
        _buttonPositionsDefaultsArr = new Vector3[4];
        // Left arrow sits ButtonsDefaultsPosX in from the left edge; the right arrow sits 2.5
        // times that far in. Example: screen width 10 and PosX 1 give x = -4 and -2.5.
        _buttonPositionsDefaultsArr[0].x = ButtonsDefaultsPosX - gameScreen.x / 2;
        _buttonPositionsDefaultsArr[1].x = 2.5f * ButtonsDefaultsPosX - gameScreen.x / 2;
        // Fire and jump mirror the arrows from the right edge; with the same numbers, fire is at
        // 2.5 and jump at 4.
        _buttonPositionsDefaultsArr[2].x = gameScreen.x / 2 - 2.5f * ButtonsDefaultsPosX;
        _buttonPositionsDefaultsArr[3].x = gameScreen.x / 2 - ButtonsDefaultsPosX;
        for (int i = 0; i < _buttonPositionsDefaultsArr.Length; i++)
            _buttonPositionsDefaultsArr[i].y = ButtonsDefaultsPosY;

        // Loading Control Buttons Current Positions
        _buttonPositionsArr = new Vector3[4];
        // Saved positions override the defaults per axis; index order is left arrow, right arrow,
        // fire, jump, and the setter of ButtonPositionsArr writes the same keys.
        _buttonPositionsArr[0].x = PlayerPrefs.GetFloat(_leftArrowX, _buttonPositionsDefaultsArr[0].x);
        _buttonPositionsArr[0].y = PlayerPrefs.GetFloat(_leftArrowY, _buttonPositionsDefaultsArr[0].y);
        _buttonPositionsArr[1].x = PlayerPrefs.GetFloat(_rightArrowX, _buttonPositionsDefaultsArr[1].x);
        _buttonPositionsArr[1].y = PlayerPrefs.GetFloat(_rightArrowY, _buttonPositionsDefaultsArr[1].y);
        _buttonPositionsArr[2].x = PlayerPrefs.GetFloat(_fireButtonX, _buttonPositionsDefaultsArr[2].x);
        _buttonPositionsArr[2].y = PlayerPrefs.GetFloat(_fireButtonY, _buttonPositionsDefaultsArr[2].y);
        _buttonPositionsArr[3].x = PlayerPrefs.GetFloat(_jumpButtonX, _buttonPositionsDefaultsArr[3].x);
        _buttonPositionsArr[3].y = PlayerPrefs.GetFloat(_jumpButtonY, _buttonPositionsDefaultsArr[3].y);

        // Five trophy slots per level, matching the q, c, h, d and p prefs suffixes in
        // loadLevelsData and SetLevelTrophy.
        _levelTrophiesArr = new bool[NumberOfLevelScenes][];
        for (int i = 0; i < _levelTrophiesArr.Length; i++)
            _levelTrophiesArr[i] = new bool[5];
        _levelTimesArr = new float[NumberOfLevelScenes];
        _levelScoresArr = new int[NumberOfLevelScenes];
        _isLevelUnlockArr = new bool[NumberOfLevelScenes];

        // Level 0 is marked unlocked before loading, so it stays playable even after
        // resetLevelsData clears its key.
        PlayerPrefs.SetInt("0u", 1);
        loadLevelsData();
    }

    void Start()
    {
        EasyAnalytics.Instance.setCustomDimension(1, SystemInfo.deviceUniqueIdentifier);

        // Whole days since DateTime's zero point; a stored first day later than today, such as
        // after a clock change, is pulled back to today.
        int today = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
        int firstPlayedDay = PlayerPrefs.GetInt(_firstPlayedDayString, today);
        if (firstPlayedDay > today)
            firstPlayedDay = today;
        PlayerPrefs.SetInt(_firstPlayedDayString, firstPlayedDay);

        // Day count starts at 1 on the first day played; first day 100 and today 102 report "3".
        int startNumberOfDay = today - firstPlayedDay + 1;
        EasyAnalytics.Instance.setCustomDimension(3, startNumberOfDay.ToString());
    }

    /// <summary>
    /// Load Scene By Name
    /// </summary>
    public void LoadScene(string sceneName)
    {
        StartCoroutine(iLoadScene(sceneName));
    }

    /// <summary>
    /// Smooth Load Scene By Name
    /// </summary>
    IEnumerator iLoadScene(string sceneName)
    {
        // The splash camera covers the screen during the fade-in and the scene change; it is
        // turned off only after the fade-out finishes.
        SoundManager.Instance.StopMusic();
        SplashCamera.enabled = true;
        yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.changeSceneIn));

        // Achievements are synced, pools are freed and input is disabled before the new scene
        // loads, so nothing from the old scene stays active.
        SocialManager.Instance.SyncAchievements();
        LevelGUI.Instance.SetActive(false);
        BackgroundScene.Instance.MyElementsPool.FreeAll();
        if (ShareScene.Instance)
            ShareScene.Instance.MyElementsPool.FreeAll();

        CoreManager.Instance.SetState(GameState.StartGame);
        InputManager.Instance.enabled = false;

        yield return Application.LoadLevelAsync(sceneName);

        yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.changeSceneOut));
        SplashCamera.enabled = false;
    }
    /// <summary>
    /// Loading New Background Scene By BackSceneIds Class
    /// </summary>
    public void LoadBackScene(BackScnenNames backScene)
    {
        // A background scene is loaded only when the requested one differs from the last, so
        // repeating a call does not stack copies; the share scene is added once if missing.
        if (_lastLoadedBackId != (int)backScene)
        {
            // The old background is destroyed only if one was registered through BackgroundObject.
            if (_backgroundObject)
                Destroy(_backgroundObject);
            _lastLoadedBackId = (int)backScene;
            switch (backScene)
            {
                case BackScnenNames.Jungle:
                    Application.LoadLevelAdditive("Jungle-Back");
                    break;
                case BackScnenNames.Ice:
                    Application.LoadLevelAdditive("Ice-Back");
                    break;
                case BackScnenNames.Cave:
                    Application.LoadLevelAdditive("Cave-Back");
                    break;
            }
        }
        if (!ShareScene.Instance)
            Application.LoadLevelAdditive("ShareScene");
    }
    /// <summary>
    /// Reset Levels All Datas (Prefs Values ...)
    /// </summary>
    public void resetLevelsData()
    {
        // Prefs keys are the level index followed by a letter: u unlock, q/c/h/d/p trophies, t
        // best time with -1 for none, s best score.
        for (int i = 0; i < NumberOfLevelScenes; i++)
        {
            string iStr = i.ToString();
            PlayerPrefs.SetInt(iStr + "u", 0);
            PlayerPrefs.SetInt(iStr + "q", 0);
            PlayerPrefs.SetInt(iStr + "c", 0);
            PlayerPrefs.SetInt(iStr + "h", 0);
            PlayerPrefs.SetInt(iStr + "d", 0);
            PlayerPrefs.SetInt(iStr + "p", 0);
            PlayerPrefs.SetFloat(iStr + "t", -1);
            PlayerPrefs.SetInt(iStr + "s", 0);
        }

        // Only the prefs are cleared here; the in-memory arrays keep their values until
        // loadLevelsData runs again.
        LastSeenStoryLevel = -1;
        MainMenuFocusLevel = 0;

        StartCoroutine(iResetLevelsData());
    }

    #region Levels Data Related Functions
    IEnumerator iResetLevelsData()
    {
        // Waits one frame before clearing the purchase flags.
        yield return null;

        PurchaseManager.Instance.GunUnlocked = false;
        PurchaseManager.Instance.AllLevelsUnlocked = false;
    }

    /// <summary>
    /// Load Levels All Datas From Prefs Variable To Program Database
    /// </summary>
    void loadLevelsData()
    {
        for (int i = 0; i < NumberOfLevelScenes; i++)
        {
            string iStr = i.ToString();
            _isLevelUnlockArr[i] = PlayerPrefs.GetInt(iStr + "u", 0) == 1;
            _levelTrophiesArr[i][0] = PlayerPrefs.GetInt(iStr + "q", 0) == 1;
            _levelTrophiesArr[i][1] = PlayerPrefs.GetInt(iStr + "c", 0) == 1;
            _levelTrophiesArr[i][2] = PlayerPrefs.GetInt(iStr + "h", 0) == 1;
            _levelTrophiesArr[i][3] = PlayerPrefs.GetInt(iStr + "d", 0) == 1;
            _levelTrophiesArr[i][4] = PlayerPrefs.GetInt(iStr + "p", 0) == 1;
            _levelTimesArr[i] = PlayerPrefs.GetFloat(iStr + "t", -1);
            _levelScoresArr[i] = PlayerPrefs.GetInt(iStr + "s", 0);
        }
    }
    /// <summary>
    /// Unlock Next Level
    /// </summary>
    /// <returns>True Case Success | False Case Unsuccess</returns>
    public bool UnlockNextLevel(int curLevel, int badgesCount)
    {
        // In the full version the next level also needs enough badges; the demo unlocks it without
        // a badge check. A next id of zero or less means no level follows.
        if (PortalManager.IsFullVersion)
        {
            if (NextUnlockLevelsFullArr[curLevel] > 0 && !_isLevelUnlockArr[NextUnlockLevelsFullArr[curLevel]])
            {
                if (badgesCount >= Instance.BadgesToUnlockLevelArr[NextUnlockLevelsFullArr[curLevel]])
                {
                    UnlockLevel(NextUnlockLevelsFullArr[curLevel]);
                    MainMenuFocusLevel = NextUnlockLevelsFullArr[curLevel];
                }
                else
                {
                    // With too few badges, focus stays on the current level and false is returned;
                    // every other path returns true.
                    MainMenuFocusLevel = curLevel;
                    return false;
                }
            }
            else
                MainMenuFocusLevel = curLevel;
        }
        else
        {
            if (NextUnlockLevelsDemoArr[curLevel] > 0 && !_isLevelUnlockArr[NextUnlockLevelsDemoArr[curLevel]])
            {
                UnlockLevel(NextUnlockLevelsDemoArr[curLevel]);
                MainMenuFocusLevel = NextUnlockLevelsDemoArr[curLevel];
            }
            else
                MainMenuFocusLevel = curLevel;
        }
        return true;
    }
    /// <summary>
    /// Unlock A Level By Its Id
    /// </summary>
    public void UnlockLevel(int levelId)
    {
        // Negative ids are ignored; ids at or above NumberOfLevelScenes throw.
        if (levelId >= 0)
        {
            _isLevelUnlockArr[levelId] = true;
            PlayerPrefs.SetInt(levelId + "u", 1);
        }
    }
    /// <summary>
    /// Unlock All Levels
    /// </summary>
    public void UnlockAllLevels()
    {
        // Levels whose full-version next id is -2 or lower are skipped.
        for (int i = 0; i < NumberOfLevelScenes; i++)
            if (NextUnlockLevelsFullArr[i] > -2)
                UnlockLevel(i);
    }
    /// <summary>
    /// Set Level Trophy By Level Id & Trophy Id
    /// </summary>
    public void SetLevelTrophy(int levelId, int trophyId)
    {
        _levelTrophiesArr[levelId][trophyId] = true;
        switch (trophyId)
        {
            case 0:
                PlayerPrefs.SetInt(levelId + "q", 1);
                break;
            case 1:
                PlayerPrefs.SetInt(levelId + "c", 1);
                break;
            case 2:
                PlayerPrefs.SetInt(levelId + "h", 1);
                break;
            case 3:
                PlayerPrefs.SetInt(levelId + "d", 1);
                break;
            case 4:
                PlayerPrefs.SetInt(levelId + "p", 1);
                break;
        }
    }
    /// <summary>
    /// Set Level Best Time By Level Id
    /// </summary>
    public void SetLevelTime(int levelId, float levelTime)
    {
        _levelTimesArr[levelId] = levelTime;
        PlayerPrefs.SetFloat(levelId + "t", levelTime);
    }
    /// <summary>
    /// Set Level Best Score By Level Id
    /// </summary>
    public void SetLevelScore(int levelId, int score)
    {
        _levelScoresArr[levelId] = score;
        PlayerPrefs.SetInt(levelId + "s", score);
    }
    /// <summary>
    /// Get Level Unlock State By Level Id
    /// </summary>
    public bool IsLevelUnlocked(int levelId)
    {
        return _isLevelUnlockArr[levelId];
    }
    /// <summary>
    /// Get Game Unlocked Levels Percent
    /// </summary>
    public float UnlockedLevelsPercent()
    {
        int cnt = 0;
        for (int i = 0; i < NumberOfLevelScenes; i++)
            if (NextUnlockLevelsFullArr[i] > -2 && _isLevelUnlockArr[i])
                cnt++;
        // The divisor is NumberOfLevelScenes minus 2, so it goes by the level count, not by how
        // many levels were counted. With 30 scenes and 14 unlocked, the result is 50.
        return 100*(cnt/((float)NumberOfLevelScenes-2));
    }
    /// <summary>
    /// Get Level Trophy State By Level Id & Trophy Id
    /// </summary>
    public bool GetLevelTrophyState(int levelId, int trophyId)
    {
        return _levelTrophiesArr[levelId][trophyId];
    }
    /// <summary>
    /// Get Level Best Time By Level Id
    /// </summary>
    public float GetLevelTime(int levelId)
    {
        return _levelTimesArr[levelId];
    }
    /// <summary>
    /// Get Level Best Score By Level Id
    /// </summary>
    public int GetLevelScore(int levelId)
    {
        return _levelScoresArr[levelId];
    }

    public int GetTotalScore()
    {
        int total = 0;
        foreach (int score in _levelScoresArr)
            total += score;
        return total;
    }
    #endregion

    public void UpdateNumberGUI(int number, PackedSprite[] digitsArr)
    {
        // Digit 0 is the ones place; digits beyond the array length are dropped. With 1234 and
        // three sprites, the display shows 234.
        for (int i = 0; i < digitsArr.Length; i++)
        {
            int curNum = number % 10;
            // A sprite changes frame only when its digit differs, which avoids restarting its
            // animation every call.
            if (digitsArr[i].GetCurAnim().GetCurPosition() != curNum)
            {
                digitsArr[i].PlayAnim(0);
                digitsArr[i].SetCurFrame(curNum);
                digitsArr[i].PauseAnim();
            }
            number = number / 10;
        }
    }

    /// <returns>returns 0 : if no message,
    /// returns 1 : if message of "Unlock Bonus Level" & "Unlock Gun",
    /// returns 2 : if message of "Unlock Bonus Level",
    /// returns 3 : if message of "Unlock Gun",
    /// returns 4 : if message of "Rate Game",
    /// returns 5 : if message of "Demo",
    /// returns 6 : if message of "Purchase Gun"
    /// </returns>
    public int GetMainMenuMessageState()
    {
        // Order sets the priority: unlock messages come before the rate, demo and purchase
        // messages.
        if (Instance.IsBonusUnlocked && Instance.IsGunUnlockedByPuzzles)
            return 1;
        if (Instance.IsBonusUnlocked)
            return 2;
        if (Instance.IsGunUnlockedByPuzzles)
            return 3;

        // The rate prompt appears only when focus is on levels 7, 13 or 25; the gun purchase
        // prompt only on 16 or 27.
        if (PortalManager.MyPortal != PortalNames.ixviRen && !Instance.IsRated)
            if (MainMenuFocusLevel == 7 || MainMenuFocusLevel == 13 || MainMenuFocusLevel == 25)
                return 4;
        if (!PortalManager.IsFullVersion && PortalManager.MyPortal != PortalNames.FGL)
            return 5;
        if (!PurchaseManager.Instance.GunUnlocked && PortalManager.MyPortal != PortalNames.ixviRen)
            if (MainMenuFocusLevel == 16 || MainMenuFocusLevel == 27)
                return 6;

        return 0;
    }
}
