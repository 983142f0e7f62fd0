// Stand-in for the SNS share plug-in (SNSLink): nothing is posted; each share is printed as
// "SNS <kind>: <text>" (kind twitter, facebook or line).
using System;

public static class SNSLink
{
	public static void postTwitter(string text)
	{
		Post("twitter", text);
	}

	public static void postFacebook(string text)
	{
		Post("facebook", text);
	}

	public static void postLine(string text)
	{
		Post("line", text);
	}

	static void Post(string kind, string text)
	{
		Console.WriteLine("SNS " + kind + ": " + text);
	}
}
