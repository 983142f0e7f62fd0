// Stand-in for the GAE Android billing plug-in (GAE.InAppPurchase). There is no store, and it
// answers unpaid, each answer on a later frame (after the call has returned), as the plug-in's
// messages come:
// - ProductRequest: "_onBILLING_RESPONSE_OK" listing the ids added with AddProductId
//   ("id;title;description;localizedPrice;price" for each, title = id, price "-").
// - getOrderHistory: no pending orders, so no event.
// - Buy(productId): the buyer cancels, "_onBILLING_RESPONSE_NG_BUY" with data "USER_CANCELED".
// Nothing reports a purchase: a test that needs the verify path leaves a pending receipt
// (persistentDataPath/_InAppPurchase, "data;signature") for the title to re-send.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAE
{
	public class InAppPurchase
	{
		static readonly Dictionary<string, List<Action<EventArg>>> s_listeners = new Dictionary<string, List<Action<EventArg>>>();
		static readonly List<string> s_productIds = new List<string>();
		static List<Pending> s_pending = new List<Pending>();
		static int s_tick;
		static Dispatcher s_dispatcher;

		public static void AndroidServiceStart()
		{
			Record("service start");
		}

		public static void AndroidServiceEnd()
		{
			Record("service end");
		}

		public static void AddEventListener(string type, Action<EventArg> listener)
		{
			List<Action<EventArg>> list;
			if (!s_listeners.TryGetValue(type, out list)) {
				list = new List<Action<EventArg>>();
				s_listeners[type] = list;
			}
			list.Add(listener);
		}

		public static void clearEvent()
		{
			s_listeners.Clear();
		}

		public static void clearProductId()
		{
			s_productIds.Clear();
		}

		public static void AddProductId(string productId)
		{
			s_productIds.Add(productId);
		}

		public static void ProductRequest()
		{
			Record("products: " + string.Join(",", s_productIds));
			List<string> fields = new List<string>();
			foreach (string id in s_productIds) {
				fields.Add(id);
				fields.Add(id);
				fields.Add(string.Empty);
				fields.Add("-");
				fields.Add("-");
			}
			Send("_onBILLING_RESPONSE_OK", string.Join(";", fields));
		}

		public static void getOrderHistory()
		{
			Record("order history: none");
		}

		public static void Buy(string productId)
		{
			Record("buy " + productId + ": canceled");
			Send("_onBILLING_RESPONSE_NG_BUY", "USER_CANCELED");
		}

		static void Record(string line)
		{
			Console.WriteLine("Billing " + line);
		}

		static void Send(string type, string data)
		{
			s_pending.Add(new Pending { arg = new EventArg(type, data), tick = s_tick });
			if (s_dispatcher == null || s_dispatcher.gone) {
				GameObject go = new GameObject("GAE.InAppPurchase");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_dispatcher = go.AddComponent<Dispatcher>();
			}
		}

		// Each frame: delivers the answers sent before the previous frame's delivery to the
		// listeners registered now.
		static void Deliver()
		{
			List<EventArg> now = new List<EventArg>();
			List<Pending> later = new List<Pending>();
			foreach (Pending p in s_pending) {
				if (p.tick < s_tick) {
					now.Add(p.arg);
				} else {
					later.Add(p);
				}
			}
			s_pending = later;
			s_tick++;
			foreach (EventArg arg in now) {
				List<Action<EventArg>> list;
				if (!s_listeners.TryGetValue(arg.type, out list)) {
					continue;
				}
				foreach (Action<EventArg> listener in list.ToArray()) {
					listener(arg);
				}
			}
		}

		struct Pending
		{
			public EventArg arg;
			public int tick;
		}

		class Dispatcher : MonoBehaviour
		{
			internal bool gone;

			void Update()
			{
				Deliver();
			}

			void OnDestroy()
			{
				gone = true;
			}
		}
	}
}
