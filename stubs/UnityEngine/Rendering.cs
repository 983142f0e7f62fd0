// Stand-in for the Unity engine: materials, textures, meshes, renderers, text, cameras, lights, colliders, physics.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name) {
			if (name == null) return null;
			// Unity returns null for a shader name it cannot find. This stub creates and caches a
			// Shader for any non-null name, so Find never fails on an unknown name.
			if (!s_shaders.TryGetValue(name, out Shader s)) { s = new Shader(); s.name = name; s_shaders[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		internal Renderer m_owner;
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) {
			if (source != null) {
				shader = source.shader;
				name = source.name;
				foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value;
			}
		}
		internal Material Copy() {
			Material m = new Material(this);
			m.name = name + " (Instance)";
			return m;
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		Color GetColor(string n) { return m_props.TryGetValue(n, out object v) ? (Color)v : Color.white; }
		void SetColor(string n, Color c) { m_props[n] = c; }
		Texture GetTexture(string n) { return m_props.TryGetValue(n, out object v) ? (Texture)v : null; }
		void SetTexture(string n, Texture t) { m_props[n] = t; }
		Vector2 GetTextureScale(string n) { return m_props.TryGetValue(n + "#scale", out object v) ? (Vector2)v : Vector2.one; }
		void SetTextureScale(string n, Vector2 s) { m_props[n + "#scale"] = s; }
	}

	public class Texture : Object
	{
		internal int m_width, m_height;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		// Where each packed texture went, for the screen dump (see PlayerLoop.Dump).
		internal List<KeyValuePair<Texture2D, Rect>> m_packed;

		public Texture2D(int width, int height) { m_width = width; m_height = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored here, while Unity keeps them as the
		/// texture's format and mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_width = width; m_height = height; }

		// Reads the real width and height of PNG or JPEG bytes; the pixels are not kept.
		public bool LoadImage(byte[] data) {
			if (ImageSize.TryRead(data, out int w, out int h)) { m_width = w; m_height = h; return true; }
			m_width = 8; m_height = 8;
			return false;
		}

		public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048, false); }
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { return PackTextures(textures, padding, maximumAtlasSize, false); }
		// A shelf layout: tallest first, rows left to right; the atlas grows in powers of two up to
		// maximumAtlasSize, past which everything is scaled down to fit. Rects come back in input order.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable) {
			// Unlike Unity, no pixels are written into the atlas; only this texture's width and
			// height change. makeNoLongerReadable is ignored, and a null entry is packed as a
			// zero-size rectangle.
			int n = textures.Length;
			int[] w = new int[n], h = new int[n];
			int maxW = 1, area = 0;
			for (int i = 0; i < n; i++) {
				w[i] = textures[i] != null ? Math.Max(0, textures[i].width) : 0;
				h[i] = textures[i] != null ? Math.Max(0, textures[i].height) : 0;
				maxW = Math.Max(maxW, w[i] + padding);
				area += (w[i] + padding) * (h[i] + padding);
			}
			int[] order = new int[n];
			for (int i = 0; i < n; i++) order[i] = i;
			Array.Sort(order, (a, b) => h[b] != h[a] ? h[b].CompareTo(h[a]) : a.CompareTo(b));
			int atlasW = Mathf.NextPowerOfTwo(Math.Max(maxW, (int)Math.Ceiling(Math.Sqrt(Math.Max(area, 1)))));
			int[] px = new int[n], py = new int[n];
			int usedH;
			while (true) {
				int x = 0, y = 0, rowH = 0;
				foreach (int i in order) {
					if (x > 0 && x + w[i] > atlasW) { y += rowH + padding; x = 0; rowH = 0; }
					px[i] = x; py[i] = y;
					x += w[i] + padding;
					rowH = Math.Max(rowH, h[i]);
				}
				usedH = y + rowH;
				if (usedH <= atlasW || atlasW >= maximumAtlasSize) break;
				atlasW *= 2;
			}
			int atlasH = Mathf.NextPowerOfTwo(Math.Max(usedH, 1));
			float scale = 1f;
			int maxSide = Math.Max(atlasW, atlasH);
			if (maxSide > maximumAtlasSize && maximumAtlasSize > 0) scale = (float)maximumAtlasSize / maxSide;
			m_width = Math.Max(1, (int)(atlasW * scale));
			m_height = Math.Max(1, (int)(atlasH * scale));
			Rect[] rects = new Rect[n];
			m_packed = new List<KeyValuePair<Texture2D, Rect>>();
			for (int i = 0; i < n; i++) {
				rects[i] = new Rect((float)px[i] / atlasW, (float)py[i] / atlasH, (float)w[i] / atlasW, (float)h[i] / atlasH);
				if (textures[i] != null) m_packed.Add(new KeyValuePair<Texture2D, Rect>(textures[i], rects[i]));
			}
			return rects;
		}

		// The name of the packed texture whose rectangle best covers the given UV area (for the dump).
		internal string PackedNameAt(Rect uv) {
			if (m_packed == null) return null;
			string best = null; float bestArea = 0f;
			foreach (var kv in m_packed) {
				Rect r = kv.Value;
				float ox = Math.Min(r.xMax, uv.xMax) - Math.Max(r.xMin, uv.xMin);
				float oy = Math.Min(r.yMax, uv.yMax) - Math.Max(r.yMin, uv.yMin);
				float a = (ox > 0 ? ox : 0) * (oy > 0 ? oy : 0);
				if (a > bestArea) { bestArea = a; best = kv.Key.name; }
			}
			return best;
		}
	}

	static class ImageSize
	{
		internal static bool TryRead(byte[] d, out int w, out int h) {
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') {
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8) {
				int i = 2;
				while (i + 9 < d.Length) {
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					if (m == 0xFF) { i++; continue; }
					if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) {
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		int[] m_triangles = new int[0];
		Bounds m_bounds;

		public Mesh() { }
		internal static Mesh Quad() {
			Mesh m = new Mesh();
			m.name = "Quad";
			m.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			m.triangles = new int[] { 0, 3, 1, 3, 0, 2 };
			return m;
		}
		internal Mesh Copy() {
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.m_vertices = (Vector3[])m_vertices.Clone(); m.m_uv = (Vector2[])m_uv.Clone(); m.m_triangles = (int[])m_triangles.Clone();
			m.m_bounds = m_bounds;
			return m;
		}

		// Like Unity, the getters hand out copies.
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		/// <summary>
		/// Unity recalculates bounds when triangles are assigned and rejects indices outside the
		/// vertex array. This setter does neither; bounds are only recalculated when vertices are
		/// set.
		/// </summary>
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = value != null ? (int[])value.Clone() : new int[0]; } }
		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }
		internal Vector2[] uvRaw { get { return m_uv; } }

		public void RecalculateBounds() {
			if (m_vertices.Length == 0) { m_bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices) b.Encapsulate(v);
			m_bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_sharedMesh;
		[NonSerialized] bool m_owned;
		public Mesh sharedMesh { get { return m_sharedMesh; } set { m_sharedMesh = value; m_owned = false; } }
		// Like Unity: the first access gives this filter its own copy of the shared mesh.
		public Mesh mesh {
			get {
				if (m_sharedMesh == null) { m_sharedMesh = new Mesh(); m_owned = true; }
				else if (!m_owned) { m_sharedMesh = m_sharedMesh.Copy(); m_owned = true; }
				return m_sharedMesh;
			}
			set { m_sharedMesh = value; m_owned = true; }
		}
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		public bool enabled { get; set; } = true;

		public Material sharedMaterial {
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
		// Like Unity: the first access gives this renderer its own copy of the material.
		public Material material {
			get {
				Material m = sharedMaterial;
				if (m == null) return null;
				if (!ReferenceEquals(m.m_owner, this)) { m = m.Copy(); m.m_owner = this; sharedMaterial = m; }
				return m;
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials {
			get {
				for (int i = 0; i < m_materials.Length; i++)
					if (m_materials[i] != null && !ReferenceEquals(m_materials[i].m_owner, this)) { m_materials[i] = m_materials[i].Copy(); m_materials[i].m_owner = this; }
				return (Material[])m_materials.Clone();
			}
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}
		public Bounds bounds { get { return Geometry.WorldBounds(gameObject); } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
		public FontStyle fontStyle { get; set; }
		public float characterSize { get; set; } = 1f;
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return Geometry.GuiRect(this).Contains(screenPosition); }
		internal Rect GetScreenRect() { return Geometry.GuiRect(this); }
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 pixelOffset { get; set; }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				// Unity's Camera.main returns only an enabled camera tagged MainCamera. This stub
				// falls back to the first camera whose object is named Main Camera, and it
				// searches in allCameras order, lowest depth first.
				Camera byName = null;
				foreach (Camera c in allCameras) {
					if (c.gameObject.tag == "MainCamera") return c;
					if (byName == null && c.gameObject.name == "Main Camera") byName = c;
				}
				return byName;
			}
		}
		// Enabled cameras on active objects, lowest depth first.
		public static Camera[] allCameras {
			get {
				List<Camera> r = new List<Camera>();
				foreach (GameObject g in PlayerLoop.s_objects)
					if (!g.m_destroyed && g.activeInHierarchy)
						foreach (Component c in g.m_components) if (c is Camera cam && cam.enabled) r.Add(cam);
				r.Sort((a, b) => a.depth.CompareTo(b.depth));
				return r.ToArray();
			}
		}
		// orthographic defaults to true here (the game's cameras are all orthographic).
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect {
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 c = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hh = HalfHeight(c.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, c.z);
			return new Vector3(c.x / (2f * hh * aspect) + 0.5f, c.y / (2f * hh) + 0.5f, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float hh = HalfHeight(v.z);
			Vector3 c = new Vector3((v.x - 0.5f) * 2f * hh * aspect, (v.y - 0.5f) * 2f * hh, v.z);
			return transform.position + transform.rotation * c;
		}
		float HalfHeight(float z) {
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * z;
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect p = pixelRect; return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ScreenPointToRay(Vector3 s) {
			Vector3 o = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			return orthographic ? new Ray(o, transform.forward) : new Ray(o, o - transform.position);
		}
		internal bool Sees(int layer) { return (cullingMask & (1 << layer)) != 0; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			Collider best = null; float bestT = float.PositiveInfinity;
			foreach (Collider c in Geometry.ActiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (Geometry.RayHits(c, ray, out float t) && t <= distance && t < bestT) { best = c; bestT = t; }
			}
			if (best == null) return false;
			hitInfo.m_collider = best; hitInfo.distance = bestT; hitInfo.point = ray.GetPoint(bestT);
			return true;
		}
	}

	// Shapes: quads, text and colliders as world boxes; ray tests.
	static class Geometry
	{
		static readonly Regex s_tags = new Regex("<[^>]*>");

		internal static IEnumerable<Collider> ActiveColliders() {
			foreach (GameObject g in PlayerLoop.s_objects.ToArray()) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.m_components)
					if (c is Collider col && col.enabled) yield return col;
			}
		}

		// Local box of what the object draws: its text, else its mesh.
		internal static bool LocalRenderBounds(GameObject g, out Bounds b) {
			TextMesh tm = g.GetComponent<TextMesh>();
			if (tm != null) { b = TextBounds(tm); return true; }
			MeshFilter mf = g.GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null) { b = mf.sharedMesh.bounds; return true; }
			b = new Bounds(Vector3.zero, Vector3.zero);
			return false;
		}

		internal static Bounds LocalColliderBounds(Collider c) {
			if (c is MeshCollider mc && mc.sharedMesh != null) return mc.sharedMesh.bounds;
			if (LocalRenderBounds(c.gameObject, out Bounds b)) return b;
			// A collider with no mesh and nothing drawn is treated as a flat 1 by 1 square centred
			// on its object, whatever kind of collider it is. Unity would use the collider's own
			// shape and size.
			return new Bounds(Vector3.zero, new Vector3(1, 1, 0));
		}

		internal static Bounds WorldBounds(GameObject g) {
			if (LocalRenderBounds(g, out Bounds b)) return Transformed(b, g.transform);
			return new Bounds(g.transform.position, Vector3.zero);
		}

		internal static Bounds Transformed(Bounds local, Transform t) {
			Vector3 mn = local.min, mx = local.max;
			Bounds r = new Bounds(t.TransformPoint(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
				r.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
			return r;
		}

		// Text size: a line is fontSize * characterSize / 10 units high; a narrow character is half
		// as wide as it is high, a wide (CJK) one as wide.
		internal static Bounds TextBounds(TextMesh tm) {
			string text = tm.text ?? "";
			text = s_tags.Replace(text, "");
			string[] lines = text.Split('\n');
			float lh = (tm.fontSize > 0 ? tm.fontSize : 13) * tm.characterSize * 0.1f;
			float w = 0f;
			foreach (string l in lines) {
				float lw = 0f;
				foreach (char ch in l) lw += ch < 0x2000 || (ch >= 0xFF61 && ch <= 0xFF9F) ? 0.5f : 1f;
				w = Math.Max(w, lw * lh);
			}
			float h = lines.Length * lh;
			int a = (int)tm.anchor;
			float x0 = (a % 3 == 0) ? 0f : (a % 3 == 1) ? -w / 2f : -w;
			float yTop = (a / 3 == 0) ? 0f : (a / 3 == 1) ? h / 2f : h;
			return new Bounds(new Vector3(x0 + w / 2f, yTop - h / 2f, 0f), new Vector3(w, h, 0f));
		}

		internal static Rect GuiRect(GUIElement e) {
			Vector3 p = e.transform.position;
			float sx = p.x * Screen.width, sy = p.y * Screen.height;
			if (e is GUITexture gt) { Rect i = gt.pixelInset; return new Rect(sx + i.x, sy + i.y, i.width, i.height); }
			GUIText tx = (GUIText)e;
			string text = tx.text ?? "";
			string[] lines = text.Split('\n');
			float lh = tx.fontSize > 0 ? tx.fontSize : 16;
			float w = 0f;
			foreach (string l in lines) w = Math.Max(w, l.Length * lh * 0.6f);
			float h = lines.Length * lh;
			int a = (int)tx.anchor;
			float x0 = sx + tx.pixelOffset.x - ((a % 3 == 0) ? 0f : (a % 3 == 1) ? w / 2f : w);
			float y0 = sy + tx.pixelOffset.y - ((a / 3 == 0) ? h : (a / 3 == 1) ? h / 2f : 0f);
			return new Rect(x0, y0, w, h);
		}

		// Ray against the collider's box in the collider's own space (a flat box is given a hair of depth).
		internal static bool RayHits(Collider c, Ray ray, out float dist) {
			dist = 0f;
			Transform t = c.transform;
			Bounds b = LocalColliderBounds(c);
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 mn = b.min, mx = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float lo = mn[i], hi = mx[i];
				if (hi - lo < 1e-4f) { lo -= 1e-4f; hi += 1e-4f; }
				if (Math.Abs(d[i]) < 1e-12f) {
					if (o[i] < lo || o[i] > hi) return false;
				} else {
					float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					if (tmin > tmax) return false;
				}
			}
			if (tmax < 0f) return false;
			// Unity's raycasts do not hit a collider that contains the ray origin. Here such a ray
			// hits at distance 0, because tmin is clamped to zero.
			dist = Math.Max(tmin, 0f);
			return true;
		}
	}
}
