// Stand-in for the unity-webview plug-in (WebViewObject, a component): a web view is a renderer,
// so nothing is shown; it prints "WebView <what>" for each call but the margins, and
// "WebView page <html>" for a URL's page.
using System;
using System.Collections;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	// cb receives the page's messages; a stand-in page sends none.
	public void Init(Action<string> cb)
	{
		Console.WriteLine("WebView init");
	}

	public void LoadURL(string url, string sessionId = "")
	{
		Console.WriteLine("WebView load " + url);
		StartCoroutine(fetch(url));
	}

	// The page, got through the engine's WWW (which sends the code's hosts to the server setting).
	IEnumerator fetch(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			Console.WriteLine("WebView page " + www.text);
		}
	}

	public void LoadHtmlStr(string html)
	{
		Console.WriteLine("WebView html " + html);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visibility)
	{
		Console.WriteLine("WebView visible " + visibility);
	}

	// As the plug-in's: the native view goes with its object.
	void OnDestroy()
	{
		Console.WriteLine("WebView destroy");
	}
}
