// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy): the connection is the SDK's own, made at
// start-up, and counts as made, so nothing here raises OnConnectFailure. The video events are
// never raised (no video is ever shown).
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action OnVideoStart;
		public static event Action<string> OnVideoError;
		public static event Action OnVideoComplete;

		public static void SetUserID(string userId)
		{
			Record("SetUserID: " + userId);
		}

		public static void SetDebugEnabled(bool enabled)
		{
			Record("SetDebugEnabled: " + enabled);
		}

		internal static void Record(string line)
		{
			Console.WriteLine("Tapjoy " + line);
		}
	}
}
