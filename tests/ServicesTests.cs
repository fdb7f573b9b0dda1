/*
 * Starts the real managers with the store, sign-in, sharing and analytics services reset. It then
 * drives them as the game would and reads back what each service recorded: analytics lines,
 * sign-in lines and achievement values saved in prefs. Each test begins with StartManagers. With
 * step false, it stops before the first frame, so sign-in has not happened yet. press builds a
 * button with the given ids and hands it to UI_Manager, which is how purchase requests enter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The store, sign-in/leaderboard and sharing stand-ins driven through the real managers.
/// </summary>
public class ServicesTests
{
	/// <summary>
	/// This is internal so PortalTests can build the managers without stepping and set fields
	/// before the first frame.
	/// </summary>
	internal static void StartManagers(bool step = true)
	{
		Host.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		StoreService.Reset();
		SignInService.Reset();
		FacebookService.Reset();
		TwitterService.Reset();
		EasyAnalytics.Sent.Clear();
		Host.RegisterScene("T", Managers.Build);
		Host.LoadScene("T");
		if (step) Host.Step();
	}

	static void press(int id, int secondId, MouseOrTouchType type)
	{
		// Each press makes a new button object. Id 25 asks for the gun and 30 for all levels, as
		// the asserts below show.
		UI_Button button = Make.Add<UI_Button>(Make.Obj("Button"));
		button.Id = id;
		button.SecondId = secondId;
		UI_Manager.Instance.ReceiveMouseTouchEvent(button, new MouseOrTouchEvent { type = type });
	}

	/// <summary>
	/// This counts only lines that match exactly, including the analytics prefix.
	/// </summary>
	static int count(string line) { return EasyAnalytics.Sent.Count(s => s == "[EasyAnalytics] sendEventWith " + line); }

	/// <summary>
	/// The prefs key is the enum name followed by "AchValue", and it reads 0 when nothing was ever
	/// reported.
	/// </summary>
	static float progress(AchievementsList ach) { return PlayerPrefs.GetFloat(ach + "AchValue", 0); }

	[Fact]
	public void BuyingGunOrAllLevelsIsAnsweredUnpaidAndUnlocksNothing()
	{
		StartManagers();
		// By default the store answers unpaid, so each request logs IAP_failed once and nothing is
		// cancelled. A down event and an up event both start a purchase.
		press(25, 0, MouseOrTouchType.TouchOrMouseDown);
		Assert.Equal(1, count("store IAP_failed guns_unlock"));
		press(30, 0, MouseOrTouchType.DetouchOrMouseUp);
		Assert.Equal(1, count("store IAP_failed all_levels_unlock"));
		Assert.Equal(0, EasyAnalytics.Sent.Count(s => s.Contains("IAP_cancelled")));
		Assert.False(PurchaseManager.Instance.GunUnlocked);
		Assert.False(PurchaseManager.Instance.AllLevelsUnlocked);
		Assert.False(MainManager.Instance.IsLevelUnlocked(2));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void APaidPurchaseUnlocksTheGunOrAllLevels()
	{
		StartManagers();
		// Once AnswerPaid is set, the gun purchase also sets its achievement to 100 but opens no
		// levels. The all-levels purchase at 30 then opens level 2.
		StoreService.AnswerPaid = true;
		press(25, 0, MouseOrTouchType.TouchOrMouseDown);
		Assert.True(PurchaseManager.Instance.GunUnlocked);
		Assert.Equal(100f, progress(AchievementsList.ava_unlockgun));
		Assert.False(MainManager.Instance.IsLevelUnlocked(2));
		press(30, 0, MouseOrTouchType.DetouchOrMouseUp);
		Assert.True(PurchaseManager.Instance.AllLevelsUnlocked);
		Assert.True(MainManager.Instance.IsLevelUnlocked(2));
		Assert.Equal(0, EasyAnalytics.Sent.Count(s => s.Contains("IAP_failed")));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SignInLeaderboardsAndAchievementsOnlyOnceSignedIn()
	{
		// Before the first step the user is not signed in, and none of these calls reaches the
		// sign-in service.
		StartManagers(false);
		SocialManager social = SocialManager.Instance;
		Assert.False(social.IsUserAuthenticated());
		social.ShowLeaderboardUI();
		social.ShowAchievementUI();
		social.ReportScore(0, 10);
		social.SyncAchievements();
		Assert.Empty(SignInService.Sent);

		Host.Step();
		Assert.True(social.IsUserAuthenticated());
		social.ShowLeaderboardUI();
		social.ShowAchievementUI();
		social.ReportScore(0, 1234);
		social.ReportAchievementProgress(AchievementsList.ava_credits, 100);
		social.ReportAchievementProgress(AchievementsList.ava_reachflagxtimes, 2);
		// The log is cleared so only the sync is counted. Sync sends one line per AchievementsList
		// member, with unreported ones at 0.
		SignInService.Sent.Clear();
		social.SyncAchievements();
		Assert.Equal(System.Enum.GetNames(typeof(AchievementsList)).Length, SignInService.Sent.Count);
		Assert.Contains("[SignIn] achievement ava_credits 100", SignInService.Sent);
		Assert.Contains("[SignIn] achievement ava_reachflagxtimes 2", SignInService.Sent);
		Assert.Contains("[SignIn] achievement ava_movie1 0", SignInService.Sent);
	}

	[Fact]
	public void SignedInCallsReachTheService()
	{
		StartManagers();
		SocialManager.Instance.ShowLeaderboardUI();
		SocialManager.Instance.ShowAchievementUI();
		SocialManager.Instance.ReportScore(0, 1234);
		// Leaderboard 0 is reported under leaderboard_total_score.
		Assert.Equal(new[] { "[SignIn] show leaderboards", "[SignIn] show achievements",
			"[SignIn] score leaderboard_total_score 1234" }, SignInService.Sent);
	}

	[Fact]
	public void FacebookShareCompletesWithAchievementAndSuccess()
	{
		StartManagers();
		ShareManager.Instance.ShareOnFacebook(12.5f, 300);
		// Only the FB_ lines are kept, and the last word of each is compared, in order.
		Assert.Equal(new[] { "FB_initiated", "FB_success" },
			EasyAnalytics.Sent.Where(s => s.Contains("FB_")).Select(s => s.Split(' ').Last()));
		Assert.Equal(100f, progress(AchievementsList.ava_facebookshare));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TwitterLogsInOncePostsAndReportsOnFinish()
	{
		StartManagers();
		Assert.False(TwitterService.IsLoggedIn());
		ShareManager.Instance.ShareOnTwitter(12.5f, 300);
		Assert.True(TwitterService.IsLoggedIn());
		Assert.Equal(1, count("social Share TW_initiated"));
		Assert.Equal(1, count("social Share TW_success"));
		Assert.Equal(100f, progress(AchievementsList.ava_twittershare));

		// A second share succeeds again, bringing the success count to 2.
		ShareManager.Instance.ShareOnTwitter(10, 400);
		Assert.Equal(2, count("social Share TW_success"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FailedTwitterRequestSendsNothing()
	{
		StartManagers();
		// With failing requests, the share is still logged as initiated, but no success line and
		// no achievement follow.
		TwitterService.FailRequests = true;
		ShareManager.Instance.ShareOnTwitter(12.5f, 300);
		Assert.Equal(1, count("social Share TW_initiated"));
		Assert.Equal(0, count("social Share TW_success"));
		Assert.Equal(0f, progress(AchievementsList.ava_twittershare));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LocalAchievementProgressAddsCapsAndStopsAt100()
	{
		StartManagers();
		SocialManager social = SocialManager.Instance;
		// Without the flag, reports add and cap at 100: 2 + 2 gives 4, and 80 + 30 gives 100. With
		// the flag, the value replaces the stored one: 40 becomes 25, then 150, uncapped. Once the
		// stored value is 100 or more it no longer changes.
		social.ReportAchievementProgress(AchievementsList.ava_reachflagxtimes, 2);
		social.ReportAchievementProgress(AchievementsList.ava_reachflagxtimes, 2);
		Assert.Equal(4f, progress(AchievementsList.ava_reachflagxtimes));

		social.ReportAchievementProgress(AchievementsList.ava_gethearwhilefull, 80);
		social.ReportAchievementProgress(AchievementsList.ava_gethearwhilefull, 30);
		Assert.Equal(100f, progress(AchievementsList.ava_gethearwhilefull));
		social.ReportAchievementProgress(AchievementsList.ava_gethearwhilefull, 10, true);
		Assert.Equal(100f, progress(AchievementsList.ava_gethearwhilefull));

		social.ReportAchievementProgress(AchievementsList.ava_xobstaclekill, 40);
		social.ReportAchievementProgress(AchievementsList.ava_xobstaclekill, 25, true);
		Assert.Equal(25f, progress(AchievementsList.ava_xobstaclekill));
		social.ReportAchievementProgress(AchievementsList.ava_xobstaclekill, 150, true);
		Assert.Equal(150f, progress(AchievementsList.ava_xobstaclekill));
		social.ReportAchievementProgress(AchievementsList.ava_xobstaclekill, 20, true);
		Assert.Equal(150f, progress(AchievementsList.ava_xobstaclekill));
	}
}
