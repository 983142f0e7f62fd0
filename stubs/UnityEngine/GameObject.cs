// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_inScene;
		internal bool m_dontDestroyOnLoad;

		public int layer { get; set; }
		public bool isStatic { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object", true) { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) {
			foreach (Type t in components) AddComponent(t);
		}
		// inScene false: a template (a loaded prefab) or a copy being built; it gets no messages.
		internal GameObject(string name, bool inScene) {
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (inScene) PlayerLoop.AddToScene(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (m_inScene && was != now) PlayerLoop.ActivationChanged(this, now);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() {
			foreach (Component c in m_components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(string type) {
			foreach (Component c in m_components) {
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					if (t.Name == type || t.FullName == type) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() {
			if (!activeInHierarchy) return default(T);
			return FindInChildren<T>(this);
		}
		static T FindInChildren<T>(GameObject g) {
			if (!g.m_activeSelf) return default(T);
			T c = g.GetComponent<T>();
			if (c != null) return c;
			foreach (Transform ch in g.m_transform.m_children.ToArray()) {
				T r = FindInChildren<T>(ch.m_gameObject);
				if (r != null) return r;
			}
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) {
			Type t = Resources.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t)) {
				Debug.LogError("AddComponent: no component type named '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}
		public Component AddComponent(Type componentType) {
			Component c = Cloner.CreateComponent(componentType);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MeshCollider mc) {
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf != null) mc.sharedMesh = mf.sharedMesh;
			}
			if (m_inScene && activeInHierarchy && c is MonoBehaviour mb) PlayerLoop.AwakeAndEnable(mb);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!activeInHierarchy) return;
			bool any = PlayerLoop.SendToComponents(this, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public static GameObject Find(string name) { return PlayerLoop.FindObject(name); }
	}
}
