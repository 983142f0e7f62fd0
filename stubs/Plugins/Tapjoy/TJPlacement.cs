// Stand-in for the Tapjoy Unity SDK's placement (TapjoyUnity.TJPlacement): a request succeeds but
// never brings content, so IsContentAvailable/IsContentReady stay false, OnContentReady is never
// raised and ShowContent shows nothing.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		readonly string m_name;

		TJPlacement(string name)
		{
			m_name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			Tapjoy.Record("CreatePlacement: " + name);
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return m_name;
		}

		public void RequestContent()
		{
			Tapjoy.Record("RequestContent: " + m_name + " (no content)");
			Action<TJPlacement> handler = OnRequestSuccess;
			if (handler != null) {
				handler(this);
			}
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
			Tapjoy.Record("ShowContent: " + m_name + " (no content)");
		}
	}
}
