// Stand-in for the Twitter sharing plug-in, written for this project; not the vendor's code.
using System;
using UnityEngine;

// Login succeeds at once; a posted status finishes with the posted text, or fails while a test
// sets FailRequests.
public static class TwitterService
{
	public static event Action<string> LoginSucceeded;
	public static event Action<string> RequestFailed;
	public static event Action<object> RequestFinished;
	public static string UserName;
	public static bool FailRequests;

	public static bool IsLoggedIn() { return UserName != null; }

	public static void Login(string consumerKey, string consumerSecret)
	{
		UserName = "local_user";
		Debug.Log("[Twitter] logged in as " + UserName + " with consumer key " + consumerKey);
		if (LoginSucceeded != null)
			LoginSucceeded(UserName);
	}

	public static void PostStatus(string text)
	{
		Debug.Log("[Twitter] post: " + text + (FailRequests ? " (failed)" : ""));
		if (FailRequests && RequestFailed != null)
			RequestFailed("request failed");
		else if (!FailRequests && RequestFinished != null)
			RequestFinished(text);
	}

	// For tests: drops the handlers of earlier managers, logged out, requests succeed.
	public static void Reset()
	{
		LoginSucceeded = null;
		RequestFailed = null;
		RequestFinished = null;
		UserName = null;
		FailRequests = false;
	}
}
