// Stand-in for the eeLine ad-measurement plug-in (eeafPlugin): nothing is sent; each call is
// recorded in Calls and printed as "eeaf <call>".
using System;
using System.Collections.Generic;

public static class eeafPlugin
{
	static readonly List<string> s_calls = new List<string>();

	// One line per call, as printed (without the "eeaf " prefix).
	public static List<string> Calls {
		get { return s_calls; }
	}

	public static void ADINIT()
	{
		Record("ADINIT");
	}

	public static void CPI(string campaign, string urlScheme, string host, string param)
	{
		Record("CPI " + campaign + " " + urlScheme + " " + host + " " + param);
	}

	public static void DAU(string campaign)
	{
		Record("DAU " + campaign);
	}

	public static void CPA(string campaign, string cp, string userId, string price)
	{
		Record("CPA " + campaign + " " + cp + " " + userId + " " + price);
	}

	static void Record(string call)
	{
		s_calls.Add(call);
		Console.WriteLine("eeaf " + call);
	}
}
