// Stand-in for the CA Reward SDK's component (CARewardSDKObject): nothing is sent; each call is
// printed as "CAReward <call>".
using System;
using UnityEngine;

public class CARewardSDKObject : MonoBehaviour
{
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
		Console.WriteLine("CAReward " + call);
	}
}
