// Stand-in for the Unity engine: the frame loop (PlayerLoop, the host's entry), coroutines, Time, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true in this stub; in Unity it stays false until the operation has finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_yieldFrame;
		internal bool m_done;
		internal Coroutine() { }
		internal void Stop() {
			m_done = true;
			if (m_owner != null) m_owner.m_coroutines.Remove(this);
			PlayerLoop.s_coroutines.Remove(this);
		}
	}

	public static class Time
	{
		public const float Step = 1f / 30f;
		/// <summary>
		/// A fixed step of 1/30 s scaled by timeScale, however long a frame really takes; Unity
		/// measures the time since the last frame. With timeScale 0.5, each frame counts as 1/60 s.
		/// </summary>
		public static float deltaTime { get { return Step * timeScale; } }
		public static float time { get; internal set; }
		/// <summary>
		/// Grows by Step once per PlayerLoop.Frame, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// Stays 640x960 until the host calls PlayerLoop.SetScreen; Unity reports the real screen
		/// size.
		/// </summary>
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 960;
	}

	/// <summary>
	/// Not a Unity member: the host's one entry into the engine stand-in. The host sets the screen,
	/// registers its scenes, feeds the pointer and keyboard, runs frames and reads back the screen.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<WWW> s_pendingWww = new List<WWW>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly HashSet<string> s_assetWarned = new HashSet<string>();
		static readonly Queue<PointerState> s_pointerQueue = new Queue<PointerState>();
		internal static readonly List<KeyValuePair<Rect, string>> s_guiLabels = new List<KeyValuePair<Rect, string>>();
		static string s_pendingScene;
		static bool s_inFrame;
		// While a scene is being built its objects get Awake/OnEnable only once all of them exist,
		// as when Unity loads a scene (so the builder can also set fields before Awake).
		static bool s_buildingScene;
		static GameObject s_mouseDownHit, s_lastHit;
		static GUIElement s_guiDownHit, s_guiLastHit;

		struct PointerState { public float x, y; public bool down; }

		/// <summary>Exceptions thrown by game code during frames (first line of each), oldest first.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void SetScreen(int w, int h) { Screen.width = w; Screen.height = h; }

		public static void RegisterScene(string name, Action build) {
			s_scenes[name] = build;
		}

		/// <summary>Pointer in screen pixels, origin bottom-left. Each call is one state, used by one
		/// frame in order, so down then up before two frames is a tap.</summary>
		public static void SetPointer(float x, float y, bool down) {
			s_pointerQueue.Enqueue(new PointerState { x = x, y = y, down = down });
		}

		/// <summary>The open TouchScreenKeyboard gets the text and is done.</summary>
		public static void SetKeyboardText(string text) {
			TouchScreenKeyboard k = TouchScreenKeyboard.s_open;
			if (k == null) { Console.WriteLine("[log] no keyboard is open"); return; }
			k.text = text;
			k.Close(true);
		}

		/// <summary>The app goes to the background (true) or comes back (false): every active
		/// behaviour gets OnApplicationPause, as in Unity; a scene it loads is built next frame.</summary>
		public static void SetPaused(bool paused) {
			s_inFrame = true;
			try {
				foreach (MonoBehaviour mb in Behaviours()) {
					MethodInfo m = mb.m_enabled ? FindMethod(mb.GetType(), "OnApplicationPause", 1) : null;
					if (m != null && !mb.m_destroyed) Invoke(mb, m, new object[] { paused });
				}
			}
			finally { s_inFrame = false; }
		}

		/// <summary>Same as Application.LoadLevel; outside a frame the scene is built at once.</summary>
		public static void LoadScene(string name) {
			if (s_inFrame || s_buildingScene) s_pendingScene = name;
			else LoadSceneNow(name);
		}

		/// <summary>Runs one frame: finished downloads, input and mouse events, Start, Update,
		/// coroutines, LateUpdate, OnGUI, end-of-frame destroys, a pending scene load.</summary>
		public static void Frame() {
			s_inFrame = true;
			try {
				FinishDownloads();
				Time.frameCount++;
				Time.time += Time.deltaTime;
				Time.realtimeSinceStartup += Time.Step;
				if (s_pointerQueue.Count > 0) { PointerState p = s_pointerQueue.Dequeue(); Input.Feed(p.x, p.y, p.down); }
				else Input.Feed(Input.s_x, Input.s_y, Input.s_down);
				SendMouseEvents();
				RunStarts();
				ForEachBehaviour("Update");
				RunCoroutines(false);
				ForEachBehaviour("LateUpdate");
				s_guiLabels.Clear();
				ForEachBehaviour("OnGUI");
				RunCoroutines(true);
				ProcessDestroys();
				if (s_pendingScene != null) { string s = s_pendingScene; s_pendingScene = null; LoadSceneNow(s); }
			}
			finally { s_inFrame = false; }
		}

		/// <summary>One line per active object that draws (a renderer, a non-empty text, a GUI element)
		/// on screen, topmost first (GUI, then higher camera depth, then nearer the camera):
		/// <c>[x,y wxh] tex=NAME text="TEXT" obj=NAME comp=A,B</c>
		/// (screen pixels, origin bottom-left; tex/text/comp only when present; alpha=A when the
		/// colour is not opaque).</summary>
		public static List<string> Dump() {
			var rows = new List<((float depth, float z) key, string line)>();
			Camera[] cams = Camera.allCameras;
			foreach (GameObject g in s_objects.ToArray()) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				Renderer r = g.GetComponent<Renderer>();
				TextMesh tm = g.GetComponent<TextMesh>();
				if ((r != null && !r.enabled) || (tm != null && string.IsNullOrEmpty(tm.text))) continue;
				if (r == null && tm == null) {
					GUIElement ge = g.GetComponent<GUIElement>();
					if (ge != null && ge.enabled) rows.Add(((float.NegativeInfinity, 0f), GuiLine(ge)));
					continue;
				}
				if (!Geometry.LocalRenderBounds(g, out Bounds lb)) continue;
				Camera cam = null;
				for (int i = cams.Length - 1; i >= 0; i--) if (cams[i].Sees(g.layer)) { cam = cams[i]; break; }
				if (cam == null) continue;
				Transform t = g.transform;
				float x0 = float.PositiveInfinity, y0 = float.PositiveInfinity, x1 = float.NegativeInfinity, y1 = float.NegativeInfinity;
				Vector3 mn = lb.min, mx = lb.max;
				for (int i = 0; i < 8; i++) {
					Vector3 s = cam.WorldToScreenPoint(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
					x0 = Math.Min(x0, s.x); y0 = Math.Min(y0, s.y); x1 = Math.Max(x1, s.x); y1 = Math.Max(y1, s.y);
				}
				float z = cam.WorldToViewportPoint(t.TransformPoint(lb.center)).z;
				if (z < cam.nearClipPlane || z > cam.farClipPlane) continue;
				Rect pr = cam.pixelRect;
				if (x1 <= pr.xMin + 0.5f || x0 >= pr.xMax - 0.5f || y1 <= pr.yMin + 0.5f || y0 >= pr.yMax - 0.5f) continue;
				var sb = new StringBuilder();
				sb.Append('[').Append(R(x0)).Append(',').Append(R(y0)).Append(' ').Append(R(x1 - x0)).Append('x').Append(R(y1 - y0)).Append(']');
				Material m = r != null ? r.sharedMaterial : null;
				if (m != null && m.mainTexture != null && tm == null) sb.Append(" tex=").Append(TextureName(m, g));
				if (tm != null) sb.Append(" text=\"").Append(Escape(tm.text)).Append('"');
				float alpha = tm != null ? tm.color.a : (m != null ? m.color.a : 1f);
				if (m != null && tm != null) alpha *= m.color.a;
				if (alpha < 0.995f) sb.Append(" alpha=").Append(alpha.ToString("0.00", CultureInfo.InvariantCulture));
				sb.Append(" obj=").Append(g.name);
				AppendComps(sb, g);
				rows.Add(((-cam.depth, z), sb.ToString()));
			}
			foreach (var kv in s_guiLabels) {
				Rect gr = kv.Key;
				rows.Add(((float.NegativeInfinity, 0f),
					"[" + R(gr.x) + "," + R(Screen.height - gr.y - gr.height) + " " + R(gr.width) + "x" + R(gr.height) + "] text=\"" + Escape(kv.Value) + "\" obj=GUI.Label"));
			}
			// Drawn on top first: GUI, then by camera (highest depth first), then nearest the camera;
			// ties keep creation order.
			int[] order = new int[rows.Count];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (a, b) => { int c = rows[a].key.CompareTo(rows[b].key); return c != 0 ? c : a.CompareTo(b); });
			List<string> result = new List<string>();
			foreach (int i in order) result.Add(rows[i].line);
			return result;
		}

		static string GuiLine(GUIElement ge) {
			Rect r = ge.GetScreenRect();
			var sb = new StringBuilder();
			sb.Append('[').Append(R(r.x)).Append(',').Append(R(r.y)).Append(' ').Append(R(r.width)).Append('x').Append(R(r.height)).Append(']');
			if (ge is GUITexture gt && gt.texture != null) sb.Append(" tex=").Append(gt.texture.name);
			if (ge is GUIText tx) sb.Append(" text=\"").Append(Escape(tx.text)).Append('"');
			sb.Append(" obj=").Append(ge.gameObject.name);
			AppendComps(sb, ge.gameObject);
			return sb.ToString();
		}

		static void AppendComps(StringBuilder sb, GameObject g) {
			bool first = true;
			foreach (Component c in g.m_components) {
				if (!(c is MonoBehaviour)) continue;
				sb.Append(first ? " comp=" : ",").Append(c.GetType().Name);
				first = false;
			}
		}

		static string TextureName(Material m, GameObject g) {
			Texture tex = m.mainTexture;
			if (tex is Texture2D t2 && t2.m_packed != null) {
				MeshFilter mf = g.GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null && mf.sharedMesh.uvRaw.Length > 0) {
					Vector2[] uv = mf.sharedMesh.uvRaw;
					float u0 = float.PositiveInfinity, v0 = float.PositiveInfinity, u1 = float.NegativeInfinity, v1 = float.NegativeInfinity;
					foreach (Vector2 p in uv) { u0 = Math.Min(u0, p.x); v0 = Math.Min(v0, p.y); u1 = Math.Max(u1, p.x); v1 = Math.Max(v1, p.y); }
					string n = t2.PackedNameAt(new Rect(u0, v0, u1 - u0, v1 - v0));
					if (n != null) return n;
				}
			}
			return string.IsNullOrEmpty(tex.name) ? "<" + tex.width + "x" + tex.height + ">" : tex.name;
		}

		static string R(float f) { return ((int)Math.Round(f)).ToString(CultureInfo.InvariantCulture); }
		static string Escape(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n"); }

		// ---- scene ----

		internal static void AddToScene(GameObject root) {
			var list = new List<GameObject>();
			Collect(root, list);
			foreach (GameObject g in list) {
				if (g.m_inScene) continue;
				g.m_inScene = true;
				s_objects.Add(g);
			}
			if (root.m_transform.m_parent != null && !root.m_transform.m_parent.m_gameObject.activeInHierarchy) return;
			WakeUp(root);
		}
		static void Collect(GameObject g, List<GameObject> list) {
			list.Add(g);
			foreach (Transform c in g.m_transform.m_children) Collect(c.m_gameObject, list);
		}
		// Awake/OnEnable for every behaviour of an object that just became active, and its active children.
		static void WakeUp(GameObject g) {
			if (!g.m_activeSelf || g.m_destroyed) return;
			foreach (Component c in g.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed && g.activeInHierarchy) AwakeAndEnable(mb);
			foreach (Transform ch in g.m_transform.m_children.ToArray()) WakeUp(ch.m_gameObject);
		}
		internal static void AwakeAndEnable(MonoBehaviour mb) {
			if (s_buildingScene && !mb.m_awoken) return;
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
			if (mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}
		internal static void ActivationChanged(GameObject g, bool now) {
			if (now) { WakeUp(g); return; }
			GoToSleep(g);
		}
		static void GoToSleep(GameObject g) {
			if (!g.m_activeSelf) return;
			foreach (Component c in g.m_components.ToArray()) {
				if (!(c is MonoBehaviour mb)) continue;
				if (mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable");
				mb.StopAllCoroutines();
			}
			foreach (Transform ch in g.m_transform.m_children.ToArray()) GoToSleep(ch.m_gameObject);
		}

		internal static GameObject FindObject(string name) {
			if (name == null) return null;
			// "a/b/c": c whose parent is b whose parent is a; a leading "/" means a root object.
			string[] parts = name.Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject g in s_objects) {
				if (g.m_destroyed || g.name != last || !g.activeInHierarchy) continue;
				Transform t = g.m_transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					if (parts[i] == "" && i == 0) { ok = t.m_parent == null; break; }
					t = t.m_parent;
					ok = t != null && t.m_gameObject.name == parts[i];
				}
				if (ok) return g;
			}
			return null;
		}

		internal static void QueueDestroy(Object obj) {
			if (obj.m_isAsset) {
				if (s_assetWarned.Add(obj.name)) Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			s_destroyQueue.Add(obj);
		}

		static void ProcessDestroys() {
			while (s_destroyQueue.Count > 0) {
				Object[] due = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj, bool allowDestroyingAssets = false) {
			if (obj.m_destroyed) return;
			if (obj.m_isAsset && !allowDestroyingAssets) {
				if (s_assetWarned.Add(obj.name)) Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			if (obj is GameObject g) {
				if (g.m_transform.m_parent != null) { g.m_transform.m_parent.m_children.Remove(g.m_transform); g.m_transform.m_parent = null; }
				DestroyTree(g, g.activeInHierarchy);
				return;
			}
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead."); return; }
			if (obj is Component c) {
				if (c is MonoBehaviour mb) {
					if (mb.m_awoken && mb.m_enabled && c.m_gameObject.activeInHierarchy) Call(mb, "OnDisable");
					if (mb.m_awoken) Call(mb, "OnDestroy");
					mb.StopAllCoroutines();
				}
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject g, bool active) {
			active = active && g.m_activeSelf;
			if (active)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable");
			foreach (Transform ch in g.m_transform.m_children.ToArray()) DestroyTree(ch.m_gameObject, active);
			foreach (Component c in g.m_components.ToArray())
				if (c is MonoBehaviour mb) { if (mb.m_awoken) Call(mb, "OnDestroy"); mb.StopAllCoroutines(); }
			foreach (Component c in g.m_components) c.m_destroyed = true;
			g.m_destroyed = true;
			s_objects.Remove(g);
			if (ReferenceEquals(s_mouseDownHit, g)) s_mouseDownHit = null;
			if (ReferenceEquals(s_lastHit, g)) s_lastHit = null;
		}

		static void LoadSceneNow(string name) {
			if (!s_scenes.TryGetValue(name, out Action build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered (PlayerLoop.RegisterScene)");
				return;
			}
			foreach (GameObject g in s_objects.ToArray()) {
				if (g.m_destroyed || g.m_transform.m_parent != null || g.m_dontDestroyOnLoad) continue;
				DestroyNow(g);
			}
			s_destroyQueue.RemoveAll(o => o.m_destroyed);
			s_mouseDownHit = s_lastHit = null;
			s_guiDownHit = s_guiLastHit = null;
			Application.s_loadedLevelName = name;
			Console.WriteLine("[scene] " + name);
			s_buildingScene = true;
			try { build(); }
			catch (Exception e) { Report(e, "building scene " + name); }
			finally { s_buildingScene = false; }
			foreach (GameObject g in s_objects.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_awoken && !mb.m_destroyed && g.activeInHierarchy) AwakeAndEnable(mb);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int argCount) {
			var key = (type, name, argCount);
			lock (s_methods) {
				if (s_methods.TryGetValue(key, out MethodInfo m)) return m;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length != argCount) continue;
						m = mi; break;
					}
					if (m != null) break;
				}
				s_methods[key] = m;
				return m;
			}
		}

		internal static void Call(MonoBehaviour mb, string name) {
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Invoke(mb, m, null);
		}
		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args) {
			try {
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && !mb.m_destroyed) StartCoroutine(mb, e, m.Name);
			}
			catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb.GetType().Name + "." + m.Name); }
			catch (ArgumentException e) { Report(e, mb.GetType().Name + "." + m.Name); }
		}

		// SendMessage: every behaviour of the object with a method of that name (one argument or none).
		internal static bool SendToComponents(GameObject g, string name, object value) {
			bool any = false;
			foreach (Component c in g.m_components.ToArray()) {
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, 1);
				if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) { any = true; Invoke(mb, m, new object[] { value }); continue; }
				m = FindMethod(mb.GetType(), name, 0);
				if (m != null) { any = true; Invoke(mb, m, null); }
			}
			return any;
		}

		internal static void Report(Exception e, string where) {
			string first = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
			Errors.Add(first);
			Console.Error.WriteLine("[exception] " + first);
			Console.Error.WriteLine(e.StackTrace);
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			foreach (GameObject g in s_objects.ToArray()) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb) yield return mb;
			}
		}

		static void RunStarts() {
			var pending = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.m_awoken && !mb.m_started && mb.m_enabled) pending.Add(mb);
			foreach (MonoBehaviour mb in pending) {
				if (mb.m_destroyed || mb.m_started || !mb.m_enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.m_started = true;
				Call(mb, "Start");
			}
		}

		static void ForEachBehaviour(string message) {
			var list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_started && mb.m_enabled && FindMethod(mb.GetType(), message, 0) != null) list.Add(mb);
			foreach (MonoBehaviour mb in list) {
				if (mb.m_destroyed || !mb.m_enabled || !mb.gameObject.activeInHierarchy) continue;
				Call(mb, message);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_methodName = methodName };
			co.m_stack.Push(routine);
			owner.m_coroutines.Add(co);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co) {
			while (!co.m_done) {
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e, co.m_owner.GetType().Name + " coroutine " + (co.m_methodName ?? top.GetType().Name)); Finish(co); return; }
				if (co.m_done) return;
				if (!moved) {
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				if (y is Coroutine waited && waited.m_done) continue;
				co.m_wait = y;
				co.m_yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_resumeAt = Time.time + w.m_seconds;
				return;
			}
		}

		// A coroutine waiting on one that just ended goes on in the same frame.
		static void Finish(Coroutine co) {
			co.Stop();
			foreach (Coroutine w in s_coroutines.ToArray())
				if (!w.m_done && ReferenceEquals(w.m_wait, co) && !w.m_owner.m_destroyed) Step(w);
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed) { co.Stop(); continue; }
				object w = co.m_wait;
				if ((w is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && co.m_yieldFrame >= Time.frameCount) continue;
				if (w is WaitForSeconds && Time.time < co.m_resumeAt - 1e-5f) continue;
				if (w is WWW www && !www.isDone) continue;
				if (w is Coroutine c && !c.m_done) continue;
				Step(co);
			}
		}

		// Downloads started before this frame are finished now, so a run does not depend on timing.
		static void FinishDownloads() {
			if (s_pendingWww.Count == 0) return;
			foreach (WWW w in s_pendingWww.ToArray()) w.Complete();
			s_pendingWww.Clear();
		}

		// ---- input ----

		static void SendMouseEvents() {
			if (!Input.s_pointerSeen) return;
			Vector3 mp = Input.mousePosition;
			bool downNow = Input.GetMouseButtonDown(0), pressed = Input.GetMouseButton(0);

			// GUI elements (GUITexture/GUIText): the topmost one under the pointer.
			GUIElement gui = null; float guiZ = float.NegativeInfinity;
			foreach (GameObject g in s_objects.ToArray()) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				GUIElement ge = g.GetComponent<GUIElement>();
				if (ge != null && ge.enabled && ge.HitTest(mp) && g.transform.position.z > guiZ) { gui = ge; guiZ = g.transform.position.z; }
			}
			GameObject guiHit = gui != null ? gui.gameObject : null;
			GameObject guiDown = s_guiDownHit != null ? s_guiDownHit.gameObject : null, guiLast = s_guiLastHit != null ? s_guiLastHit.gameObject : null;
			SendEvents(guiHit, ref guiDown, ref guiLast, downNow, pressed);
			s_guiDownHit = guiDown != null ? guiDown.GetComponent<GUIElement>() : null;
			s_guiLastHit = guiLast != null ? guiLast.GetComponent<GUIElement>() : null;

			GameObject hit = HitTest(mp);
			SendEvents(hit, ref s_mouseDownHit, ref s_lastHit, downNow, pressed);
		}

		// The collider under a screen point: for each camera (lowest depth first, a later camera's hit
		// wins) that contains the point, the nearest collider on a layer the camera sees (layer 2 never).
		internal static GameObject HitTest(Vector3 screen) {
			GameObject result = null;
			foreach (Camera cam in Camera.allCameras) {
				if (!cam.pixelRect.Contains(screen)) continue;
				Ray ray = cam.ScreenPointToRay(screen);
				float maxDist = cam.farClipPlane - cam.nearClipPlane;
				// Like Unity, objects on the Ignore Raycast layer (2) get no mouse events.
				int mask = cam.cullingMask & Physics.DefaultRaycastLayers;
				Collider best = null; float bestT = float.PositiveInfinity;
				foreach (Collider c in Geometry.ActiveColliders()) {
					if ((mask & (1 << c.gameObject.layer)) == 0) continue;
					if (Geometry.RayHits(c, ray, out float t) && t <= maxDist && t < bestT) { best = c; bestT = t; }
				}
				if (best != null) result = best.gameObject;
			}
			return result;
		}

		static void SendEvents(GameObject hit, ref GameObject downHit, ref GameObject lastHit, bool downNow, bool pressed) {
			if (downHit != null && downHit.m_destroyed) downHit = null;
			if (lastHit != null && lastHit.m_destroyed) lastHit = null;
			if (downNow) {
				if (hit != null) { downHit = hit; Send(hit, "OnMouseDown"); }
			} else if (!pressed) {
				if (downHit != null) {
					GameObject d = downHit;
					downHit = null;
					if (ReferenceEquals(hit, d)) Send(d, "OnMouseUpAsButton");
					Send(d, "OnMouseUp");
				}
			} else if (downHit != null) {
				Send(downHit, "OnMouseDrag");
			}
			if (ReferenceEquals(hit, lastHit)) {
				if (hit != null) Send(hit, "OnMouseOver");
			} else {
				if (lastHit != null) Send(lastHit, "OnMouseExit");
				if (hit != null) { Send(hit, "OnMouseEnter"); Send(hit, "OnMouseOver"); }
			}
			lastHit = hit;
		}

		static void Send(GameObject g, string message) {
			if (g.m_destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) Call(mb, message);
		}
	}
}
