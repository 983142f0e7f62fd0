// Stand-in for the unity-webview plug-in (WebViewObject, a component): a web view is a renderer,
// so nothing is shown; it keeps the page it was given (Url or Html), its session id, margins and
// visibility, and prints "WebView <what>" for each call, and "WebView page <html>" for a URL's page.
using System;
using System.Collections;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> m_callback;

	public string Url { get; private set; }
	public string SessionId { get; private set; }
	public string Html { get; private set; }
	public bool Visible { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }

	// cb receives the page's messages; a stand-in page sends none.
	public void Init(Action<string> cb)
	{
		m_callback = cb;
		Console.WriteLine("WebView init");
	}

	public void LoadURL(string url, string sessionId = "")
	{
		Url = url;
		SessionId = sessionId;
		Html = null;
		Console.WriteLine("WebView load " + url);
		StartCoroutine(fetch(url));
	}

	// The page, got through the engine's WWW (which sends the code's hosts to the server setting).
	IEnumerator fetch(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (Url == url && www.error == null) {
			Console.WriteLine("WebView page " + www.text);
		}
	}

	public void LoadHtmlStr(string html)
	{
		Url = null;
		Html = html;
		Console.WriteLine("WebView html " + html);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	public void SetVisibility(bool visibility)
	{
		Visible = visibility;
		Console.WriteLine("WebView visible " + visibility);
	}

	// As the plug-in's: the native view goes with its object.
	void OnDestroy()
	{
		Visible = false;
		Console.WriteLine("WebView destroy");
	}
}
