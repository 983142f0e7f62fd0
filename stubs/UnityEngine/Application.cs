// Stand-in for the Unity engine: Application (data folders, levels through the host's scene table), SceneManager.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static void LoadLevel(string name) { PlayerLoop.LoadScene(name); }

		// GAME_DATA_DIR, default ~/.local/share/farmgame; created on first use.
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "farmgame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath {
			get { string dir = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(dir); return dir; }
		}

		/// <summary>
		/// Only prints the URL here; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Always Android here, unlike Unity, which reports the platform it is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { PlayerLoop.LoadScene(sceneName); }
	}
}
