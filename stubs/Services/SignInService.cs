// Stand-in for the game-center-like sign-in, leaderboard and achievements service, written for this project; not the vendor's code.
using System.Collections.Generic;
using UnityEngine;

// The local user signs in at once; the screens are printed, scores and achievement progress are
// printed and kept in Sent.
public static class SignInService
{
	public static bool IsAuthenticated;
	public static List<string> Sent = new List<string>();

	public static void AuthenticateLocalUser()
	{
		IsAuthenticated = true;
		Debug.Log("[SignIn] local user signed in");
	}

	public static void ShowLeaderboards() { record("show leaderboards"); }

	public static void ShowAchievements() { record("show achievements"); }

	public static void ReportScore(string leaderboardId, long score) { record("score " + leaderboardId + " " + score); }

	public static void ReportAchievement(string achievementId, float percent) { record("achievement " + achievementId + " " + percent); }

	// For tests: signed out, nothing sent.
	public static void Reset()
	{
		IsAuthenticated = false;
		Sent.Clear();
	}

	static void record(string line)
	{
		line = "[SignIn] " + line;
		Sent.Add(line);
		Debug.Log(line);
	}
}
