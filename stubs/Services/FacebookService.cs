// Stand-in for the Facebook sharing plug-in, written for this project; not the vendor's code.
using System;
using UnityEngine;

// Prints the post dialog and completes it at once.
public static class FacebookService
{
	public static event Action<string> DialogCompletedWithUrl;

	public static void ShowPostDialog(string text)
	{
		Debug.Log("[Facebook] post dialog: " + text);
		if (DialogCompletedWithUrl != null)
			DialogCompletedWithUrl("https://facebook.example/post");
	}

	// For tests: drops the handlers of earlier managers.
	public static void Reset() { DialogCompletedWithUrl = null; }
}
