// Stand-in for the CA Reward SDK's component (CARewardSDKObject): nothing is sent; each call is
// recorded in Calls and printed as "CAReward <call>".
using System;
using System.Collections.Generic;
using UnityEngine;

public class CARewardSDKObject : MonoBehaviour
{
	static readonly List<string> s_calls = new List<string>();

	// One line per call, as printed (without the "CAReward " prefix).
	public static List<string> Calls {
		get { return s_calls; }
	}

	public void Init()
	{
		Record("Init");
	}

	public void measure(int pid)
	{
		Record("measure " + pid);
	}

	static void Record(string call)
	{
		s_calls.Add(call);
		Console.WriteLine("CAReward " + call);
	}
}
