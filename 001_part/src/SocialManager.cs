using System.Linq;
using UnityEngine;

/// <summary>
/// Achievement ids; each name is also the PlayerPrefs key prefix of its progress.
/// </summary>
public enum AchievementsList {
    ava_xobstaclekill,
    ava_cannonballkill,
    ava_burningstonekillbat,
    ava_firewoodkill,
    ava_dragonsuicide,
    ava_jumpondragon,
    ava_godkillxenemies,
    ava_jumpkillxenemies,
    ava_jumpkillyenemies,
    ava_gunkillxtimes,
    ava_reachflagxtimes,
    ava_starfirsttime,
    ava_gethearwhilefull,
    ava_heartwhilehurt,
    ava_unlockgun,
    ava_facebookshare,
    ava_twittershare,
    ava_skipstory,
    ava_movie1,
    ava_fblike,
    ava_credits,
    ava_taplockedlevelxtimes
}

/// <summary>
/// Achievement progress is tracked locally in PlayerPrefs as a percentage under the enum name plus
/// "AchValue".
/// </summary>
public class SocialManager : MonoBehaviour {

    public string[] GameCenterLeaderboardsIdsArr;
    public string[] PgsLeaderboardsIdsArr;

    /// <summary>
    /// Shared Instance Of SocialManager Class
    /// </summary>
    private static SocialManager _reference = null;

    /// <summary>
    /// Gets Shared Instance Of SocialManager Class
    /// </summary>
    public static SocialManager Instance { get { return _reference; } }

	/// <summary>
	/// Sets Shared Instance At Awake
	/// </summary>
    void Awake()
    {
        _reference = this;
    }
	
    void Start()
    {
        AuthenticateLocalUser();
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// While IsUserAuthenticated returns false, sync, UI and score calls all do nothing.
    /// </summary>
    public void SyncAchievements()
    {
        if (IsUserAuthenticated())
        {
            string[] ach = System.Enum.GetNames(typeof(AchievementsList));
            for (int i = 0; i < ach.Length; i++)
            {
                SignInService.ReportAchievement(ach[i], PlayerPrefs.GetFloat(ach[i] + _achPostfixStr, 0));
            }
        }
    }

    /// <summary>
    /// Authenticating Local User
    /// </summary>
    public void AuthenticateLocalUser()
    {
        SignInService.AuthenticateLocalUser();
    }
    /// <summary>
    /// Is Local User Authenticated
    /// </summary>
    public bool IsUserAuthenticated()
    {
        return SignInService.IsAuthenticated;
    }
    /// <summary>
    /// Show Network Achievements
    /// </summary>
    public void ShowAchievementUI()
    {
        if (IsUserAuthenticated())
        {
            SignInService.ShowAchievements();
        }
    }
    /// <summary>
    /// Show Network Leaderboard
    /// </summary>
    public void ShowLeaderboardUI()
    {
        if (IsUserAuthenticated())
        {
            SignInService.ShowLeaderboards();
        }
    }
    /// <summary>
    /// Report Score
    /// </summary>
    public void ReportScore(int leaderboardId, long score)
    {
        if (IsUserAuthenticated())
        {
            SignInService.ReportScore(GameCenterLeaderboardsIdsArr[leaderboardId], score);
        }
    }
    /// <summary>
    /// Report Achievement Progress
    /// </summary>
    public void ReportAchievementProgress(AchievementsList achievementID, float percentageToAdd)
    {
        ReportAchievementProgress(achievementID, percentageToAdd, false);
    }
    /// <summary>
    /// Report Achievement Progress
    /// </summary>
    public void ReportAchievementProgress(AchievementsList achievementID, float percentage, bool absolute)
    {
        // Once an achievement reaches 100 it is never written again, even when absolute is set.
        float oldPercentage = PlayerPrefs.GetFloat(achievementID.ToString() + _achPostfixStr, 0);
        if (oldPercentage < 100.0f)
        {
            // Relative progress adds to the stored value and is capped at 100; absolute progress
            // replaces it without a cap. Example: 80 plus 30 is stored as 100.
            float newPercentage = absolute ? percentage : Mathf.Min(oldPercentage + percentage, 100.0f);
            PlayerPrefs.SetFloat(achievementID.ToString() + _achPostfixStr, newPercentage);

            if (newPercentage >= 100.0f)
            {
                Debug.Log(achievementID);
            }
        }
    }

    #region Achievements
    private string _achPostfixStr = "AchValue";
    void resetLocalDatas()
    {
        string[] ach = System.Enum.GetNames(typeof(AchievementsList));
        for (int i = 0; i < ach.Length; i++)
            PlayerPrefs.SetFloat(ach[i] + _achPostfixStr, 0);
    }
    #endregion
}
