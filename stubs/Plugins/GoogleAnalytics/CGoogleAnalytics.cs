// Stand-in for the Google Analytics Unity plug-in (CGoogleAnalytics, a component with its tracker
// in `analytics`): nothing is sent; every hit is recorded in Hits and printed as "GA <hit>".
using System;
using System.Collections.Generic;
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
	static readonly List<string> s_hits = new List<string>();

	// One line per hit, as printed (without the "GA " prefix).
	public static List<string> Hits {
		get { return s_hits; }
	}

	public Tracker analytics = new Tracker();

	public void setUserId(string userId)
	{
		Record("userId " + userId);
	}

	public void setAppVersion(string version)
	{
		Record("appVersion " + version);
	}

	static void Record(string hit)
	{
		s_hits.Add(hit);
		Console.WriteLine("GA " + hit);
	}

	public class Tracker
	{
		public void TrackSession(bool start)
		{
			Record(start ? "session start" : "session end");
		}

		public void TrackAppview(string screen)
		{
			Record("appview " + screen);
		}

		public void TrackEvent(string category, string label, string action, int value)
		{
			Record("event " + category + " / " + label + " / " + action + " / " + value);
		}
	}
}
