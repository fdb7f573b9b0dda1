using UnityEngine;

/// <summary>
/// Share actions send an "initiated" analytics event when started; success events and achievement
/// progress are sent from the completion callbacks.
/// </summary>
public class ShareManager : MonoBehaviour
{
    public string ConsumerKey;
    public string ConsumerSecret;

    private string twitterStringToShare;

    /// <summary>
    /// Shared Instance Of ShareManager Class
    /// </summary>
    private static ShareManager _reference = null;

    /// <summary>
    /// Gets Shared Instance Of ShareManager Class
    /// </summary>
    public static ShareManager Instance { get { return _reference; } }

    /// <summary>
    /// Sets Shared Instance At Awake
    /// </summary>
    void Awake()
    {
        _reference = this;
    }

    void Start()
    {
        FacebookService.DialogCompletedWithUrl += dialogCompletedWithUrlEvent;
        TwitterService.LoginSucceeded += twitterLoginSucceeded;
        TwitterService.RequestFailed += twitterRequestDidFailEvent;
        TwitterService.RequestFinished += twitterRequestDidFinishEvent;
    }

    void OnDestroy()
    {
        FacebookService.DialogCompletedWithUrl -= dialogCompletedWithUrlEvent;
        TwitterService.LoginSucceeded -= twitterLoginSucceeded;
        TwitterService.RequestFailed -= twitterRequestDidFailEvent;
        TwitterService.RequestFinished -= twitterRequestDidFinishEvent;
    }

    /// <summary>
    /// Text Shared For A Won Level
    /// </summary>
    string shareText(float time, float score)
    {
        return "I finished a level in " + time.ToString("0.00") + " seconds with " + score + " points!";
    }

    #region Facebook Related Functions
    /// <summary>
    /// Share Time & Score In Facebook
    /// </summary>
    public void ShareOnFacebook(float time, float score)
    {
        EasyAnalytics.Instance.sendEventWith("social", "Share", "FB_initiated");
        FacebookService.ShowPostDialog(shareText(time, score));
    }
    /// <summary>
    /// Called After Facebook Dialog Post
    /// </summary>
    void dialogCompletedWithUrlEvent(string url)
    {
        SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_facebookshare, 100);
        EasyAnalytics.Instance.sendEventWith("social", "Share", "FB_success");
    }
    #endregion

    #region Twitter Related Functions
    /// <summary>
    /// Share Time & Score In Twitter
    /// </summary>
    public void ShareOnTwitter(float time, float score)
    {
        EasyAnalytics.Instance.sendEventWith("social", "Share", "TW_initiated");
        twitterStringToShare = shareText(time, score);
        if (TwitterService.IsLoggedIn())
            shareStringOnTwitter();
        else
            TwitterService.Login(ConsumerKey, ConsumerSecret);
    }
    /// <summary>
    /// Called After Login Results
    /// </summary>
    void shareStringOnTwitter()
    {
        TwitterService.PostStatus(twitterStringToShare);
    }
    /// <summary>
    /// Called After Login Success
    /// </summary>
    void twitterLoginSucceeded(string username)
    {
        shareStringOnTwitter();
    }
    /// <summary>
    /// Called After Login Failure
    /// </summary>
    void twitterRequestDidFailEvent(string error)
    {
        Debug.Log("requestDidFailEvent: " + error);
    }
    /// <summary>
    /// Called After Request Did Finish
    /// </summary>
    void twitterRequestDidFinishEvent(object result)
    {
        // A null result counts as no success, so no achievement and no success event are sent.
        if (result != null)
        {
            Debug.Log("requestDidFinishEvent");
            SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_twittershare, 100);
            EasyAnalytics.Instance.sendEventWith("social", "Share", "TW_success");
        }
    }
    #endregion
}
