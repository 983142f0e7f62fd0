// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy): the connection is the SDK's own, made at
// start-up, and counts as made, so nothing here raises OnConnectFailure. The video events are
// never raised (no video is ever shown).
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action OnVideoStart;
		public static event Action<string> OnVideoError;
		public static event Action OnVideoComplete;

		static readonly List<string> s_calls = new List<string>();

		// One line per call, as printed (without the "Tapjoy " prefix).
		public static List<string> Calls {
			get { return s_calls; }
		}

		public static string UserID { get; private set; }

		public static bool IsConnected {
			get { return true; }
		}

		public static void SetUserID(string userId)
		{
			UserID = userId;
			Record("SetUserID: " + userId);
		}

		public static void SetDebugEnabled(bool enabled)
		{
			Record("SetDebugEnabled: " + enabled);
		}

		internal static void Record(string line)
		{
			s_calls.Add(line);
			Console.WriteLine("Tapjoy " + line);
		}
	}
}
