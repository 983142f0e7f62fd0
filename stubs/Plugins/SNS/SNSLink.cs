// Stand-in for the SNS share plug-in (SNSLink): nothing is posted; each share is recorded in Posts
// and printed as "SNS <kind>: <text>" (kind twitter, facebook or line).
using System;
using System.Collections.Generic;

public static class SNSLink
{
	static readonly List<string> s_posts = new List<string>();

	// One line per share, as printed (without the "SNS " prefix): "<kind>: <text>".
	public static List<string> Posts {
		get { return s_posts; }
	}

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
		s_posts.Add(kind + ": " + text);
		Console.WriteLine("SNS " + kind + ": " + text);
	}
}
