// Stand-in for the analytics plug-in (EasyAnalytics), written for this project; not the vendor's code.
using System.Collections.Generic;
using UnityEngine;

// Sends nothing: each call is logged as one line "[EasyAnalytics] call args..." and kept in Sent.
public class EasyAnalytics
{
	public static List<string> Sent = new List<string>();

	static EasyAnalytics instance;

	public static EasyAnalytics Instance
	{
		get
		{
			if (instance == null)
				instance = new EasyAnalytics();
			return instance;
		}
	}

	public void trackerWithTrackingId(string trackingId)
	{
		Record("trackerWithTrackingId", trackingId);
	}

	public void setDispatchPeriod(int seconds)
	{
		Record("setDispatchPeriod", seconds.ToString());
	}

	public void setCustomDimension(int index, string value)
	{
		Record("setCustomDimension", index.ToString(), value);
	}

	public void sendView(string screen)
	{
		Record("sendView", screen);
	}

	public void sendEventWith(string category, string action, string label)
	{
		Record("sendEventWith", category, action, label);
	}

	static void Record(params string[] parts)
	{
		string line = "[EasyAnalytics] " + string.Join(" ", parts);
		Sent.Add(line);
		Debug.Log(line);
	}
}
