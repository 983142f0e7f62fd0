// Stand-in for the eeLine ad-measurement plug-in (eeafPlugin): nothing is sent; each call is
// printed as "eeaf <call>".
using System;

public static class eeafPlugin
{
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
		Console.WriteLine("eeaf " + call);
	}
}
