// Stand-in for the push-notification plug-in's component (PushNotificationObject): there is no
// GCM and no device, so no token ever comes back; each call is printed as "Push <call>".
using System;
using UnityEngine;

public class PushNotificationObject : MonoBehaviour
{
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
		Console.WriteLine("Push " + call);
	}
}
