// Stand-in for the Unity engine: WWW and WWWForm doing real HTTP (and file:// reads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public Dictionary<string, string> headers {
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		// application/x-www-form-urlencoded, UTF-8.
		public byte[] data {
			get {
				var sb = new StringBuilder();
				foreach (var kv in m_fields) {
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_task;
		bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			string target = Rewrite(url);
			m_task = Run(target, postData, headers);
			PlayerLoop.s_pendingWww.Add(this);
		}
		// GAME_SERVER_URL replaces the scheme, host and port of every http(s) URL.
		internal static string Rewrite(string url) {
			// Unity sends the URL as given; only this stub rewrites it.
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server) || url == null) return url;
			if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) return url;
			int start = url.IndexOf("://") + 3;
			int slash = url.IndexOf('/', start);
			return server.TrimEnd('/') + (slash < 0 ? "/" : url.Substring(slash));
		}

		async Task Run(string target, byte[] postData, Dictionary<string, string> headers) {
			try {
				if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					string path = Uri.UnescapeDataString(target.Substring(7));
					if (File.Exists(path)) m_bytes = await File.ReadAllBytesAsync(path).ConfigureAwait(false);
					else m_error = "Couldn't open file " + path;
					return;
				}
				using (var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target)) {
					string contentType = null;
					if (headers != null)
						foreach (var kv in headers) {
							if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = kv.Value;
							else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
						}
					if (postData != null) {
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage resp = await s_client.SendAsync(req).ConfigureAwait(false)) {
						m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (Exception e) {
				m_error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
			}
		}

		// PlayerLoop calls this at the start of the frame after the one the request was made in.
		internal void Complete() {
			try { m_task.Wait(TimeSpan.FromSeconds(60)); } catch (Exception) { }
			if (!m_task.IsCompleted && m_error == null) m_error = "Request timeout";
			m_done = true;
		}

		public string url { get; private set; }
		/// <summary>
		/// isDone turns true only when PlayerLoop calls Complete, not as soon as the download ends
		/// as in Unity.
		/// </summary>
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// progress is only ever 0 or 1 here, whereas Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public Texture2D texture {
			get {
				if (m_texture == null) {
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(bytes);
					m_texture.name = url;
				}
				return m_texture;
			}
		}
		// Bytes that are not a bundle (AssetBundle: a JSON array) give none, as in Unity.
		public AssetBundle assetBundle {
			get {
				if (!m_done || m_error != null) return null;
				AssetBundle b = new AssetBundle();
				b.name = url;
				b.m_json = Encoding.UTF8.GetString(m_bytes);
				try { PrefabLoader.Find(b.m_json, null); } catch (Exception) { return null; }
				return b;
			}
		}

		/// <summary>
		/// Dispose does nothing here, whereas Unity's Dispose aborts a running request and releases
		/// its data.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}
}
