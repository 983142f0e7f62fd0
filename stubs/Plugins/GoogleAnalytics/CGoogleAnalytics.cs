// Stand-in for the Google Analytics Unity plug-in (CGoogleAnalytics, a component with its tracker
// in `analytics`): nothing is sent; every hit is printed as "GA <hit>".
using System;
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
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
