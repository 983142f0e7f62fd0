// Stand-in for the Unity engine: Object (Instantiate, Destroy), ScriptableObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_instanceId = NextId();
		internal static int NextId() { return System.Threading.Interlocked.Increment(ref s_nextId); }
		internal bool m_destroyed;
		internal bool m_isAsset;
		internal string m_name = "";

		public string name {
			get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.m_name = value ?? ""; else m_name = value ?? ""; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && m_destroyed); }
		public override int GetHashCode() { return m_instanceId; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		// At the end of the frame, as Unity.
		public static void Destroy(Object obj) {
			if (IsNull(obj)) return;
			PlayerLoop.QueueDestroy(obj);
		}
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) {
			if (IsNull(obj)) return;
			PlayerLoop.DestroyNow(obj, allowDestroyingAssets);
		}
		/// <summary>
		/// Unity applies DontDestroyOnLoad only to root objects and warns about any other object;
		/// this stub instead marks the root of the target's hierarchy, so a child or component
		/// keeps its whole root alive.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = "";
			return o;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject != null && m_gameObject.m_inScene && m_gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.m_awoken)
					PlayerLoop.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		internal List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			return PlayerLoop.StartCoroutine(this, routine, null);
		}
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToArray()) c.Stop(); }
	}

	// Instantiate: copies a GameObject with its children and components, or any other asset. Component
	// fields are copied, public or private, except delegates, [NonSerialized] and readonly fields and
	// instances of classes not marked [Serializable] (those keep the new component's own values);
	// arrays, lists and [Serializable] classes are copied deeply; references to objects and components
	// inside the copied hierarchy point to their copies.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original) {
			if (original is Component comp) return Clone(comp.gameObject) is GameObject g ? MapComponent(comp, g) : null;
			if (original is GameObject go) {
				var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				GameObject copy = CopyHierarchy(go, null, map);
				copy.name = go.name + "(Clone)";
				copy.transform.SetWorld(go.transform.position, go.transform.rotation);
				foreach (var kv in map)
					if (kv.Key is Component src && !(src is Transform)) CopyFields(src, kv.Value, map);
				PlayerLoop.AddToScene(copy);
				return copy;
			}
			// Assets (textures, materials, meshes, scriptable objects): a member-wise copy.
			Object o = (Object)CloneShallow(original);
			o.m_instanceId = Object.NextId();
			o.m_isAsset = false;
			o.m_destroyed = false;
			o.name = original.name + "(Clone)";
			if (original is Material mat) ((Material)o).m_owner = null;
			return o;
		}

		// The copy of a component is the one at the same index on the copy of its GameObject.
		static Component MapComponent(Component src, GameObject copy) {
			return copy.m_components[src.gameObject.m_components.IndexOf(src)];
		}

		static object CloneShallow(object o) {
			MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return mc.Invoke(o, null);
		}

		static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name, false);
			g.layer = src.layer;
			g.tag = src.tag;
			g.isStatic = src.isStatic;
			g.m_activeSelf = src.m_activeSelf;
			Transform t = g.transform, st = src.transform;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.m_components) {
				if (c is Transform) continue;
				Component nc = CreateComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
				nc.m_gameObject = g;
				g.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform ch in st.m_children) CopyHierarchy(ch.gameObject, t, map);
			return g;
		}

		internal static Component CreateComponent(Type type) {
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { c = (Component)RuntimeHelpers.GetUninitializedObject(type); }
			return c;
		}

		/// <summary>
		/// Unity copies only public fields and fields marked [SerializeField]. Here private fields
		/// are copied as well, and [SerializeField] is never checked.
		/// </summary>
		static FieldInfo[] Fields(Type type) {
			lock (s_fields) {
				if (s_fields.TryGetValue(type, out FieldInfo[] f)) return f;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (fi.IsDefined(typeof(NonSerializedAttribute), false) || fi.IsInitOnly || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
						list.Add(fi);
					}
				}
				f = list.ToArray();
				s_fields[type] = f;
				return f;
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo fi in Fields(src.GetType())) {
				object v = fi.GetValue(src);
				if (TryCopyValue(v, fi.FieldType, map, 0, out object nv)) fi.SetValue(dst, nv);
			}
		}

		static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result) {
			result = null;
			if (v == null) return true;
			Type t = v.GetType();
			if (v is Object uo) {
				result = map.TryGetValue(uo, out Object m) ? m : uo;
				return true;
			}
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) { result = v; return true; }
			if (v is Delegate) return false;
			if (depth > 7) return false;
			if (t.IsArray) {
				Array a = (Array)v;
				// Unity does not serialize multidimensional arrays, so its copy keeps the new
				// component's own value. Here such an array is cloned shallowly onto the copy
				// instead.
				if (a.Rank != 1) { result = a.Clone(); return true; }
				Type et = t.GetElementType();
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
					if (TryCopyValue(a.GetValue(i), et, map, depth + 1, out object e)) na.SetValue(e, i);
				result = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)v;
				IList nl = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object item in l)
					nl.Add(TryCopyValue(item, et, map, depth + 1, out object e) ? e : (et.IsValueType ? Activator.CreateInstance(et) : null));
				result = nl;
				return true;
			}
			if (t.IsValueType) {
				// Structs are copied by value, with Object references inside remapped.
				object copy = v;
				if (!t.IsPrimitive && t.Namespace != "UnityEngine" && t.Namespace != "System") {
					copy = RuntimeHelpers.GetUninitializedObject(t);
					foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						object fv = fi.GetValue(v);
						if (fv is Delegate || TryCopyValue(fv, fi.FieldType, map, depth + 1, out fv)) fi.SetValue(copy, fv);
					}
				}
				result = copy;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null) {
				object copy = Activator.CreateInstance(t);
				CopyFields(v, copy, map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
