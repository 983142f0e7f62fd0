// Stand-in for the push-notification plug-in's component (PushNotificationObject): there is no
// GCM and no device, so no token ever comes back; each call is recorded in Calls and printed as
// "Push <call>".
using System;
using System.Collections.Generic;
using UnityEngine;

public class PushNotificationObject : MonoBehaviour
{
	static readonly List<string> s_calls = new List<string>();

	// One line per call, as printed (without the "Push " prefix).
	public static List<string> Calls {
		get { return s_calls; }
	}

	public void Init()
	{
		Record("Init");
	}

	public void setGcmManager(string senderId)
	{
		Record("setGcmManager " + senderId);
	}

	public void setGcmService()
	{
		Record("setGcmService");
	}

	public void setLocalNoticeService()
	{
		Record("setLocalNoticeService");
	}

	static void Record(string call)
	{
		s_calls.Add(call);
		Console.WriteLine("Push " + call);
	}
}
