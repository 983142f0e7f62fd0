// Stand-in for the Unity engine: devices and the rest (keyboard, Android bridge, SystemInfo, audio, immediate GUI, Debug, attributes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// The host types the text (PlayerLoop.SetKeyboardText); the keyboard is then done.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_open;
		bool m_active;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) {
			if (s_open != null) s_open.Close(false);
			TouchScreenKeyboard k = new TouchScreenKeyboard { text = text ?? "", m_active = true };
			s_open = k;
			Console.WriteLine("[keyboard] open \"" + k.text + "\"");
			return k;
		}
		internal void Close(bool done) {
			m_active = false;
			this.done = done;
			wasCanceled = !done;
			if (ReferenceEquals(s_open, this)) s_open = null;
		}

		public string text { get; set; } = "";
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public bool active { get { return m_active; } set { if (!value && m_active) Close(false); else if (value) { m_active = true; s_open = this; } } }
		public static bool visible { get { return s_open != null; } }
	}

	// Android calls are printed and answer the default; an object result is a new bridge object.
	public class AndroidJavaObject
	{
		readonly string m_className;
		public AndroidJavaObject(string className, params object[] args) { m_className = className; Console.WriteLine("[android] new " + className); }
		public void Call(string methodName, params object[] args) { Console.WriteLine("[android] " + m_className + "." + methodName); }
		public T Call<T>(string methodName, params object[] args) { Console.WriteLine("[android] " + m_className + "." + methodName); return Default<T>(methodName); }
		public T GetStatic<T>(string fieldName) { return Default<T>(fieldName); }
		static T Default<T>(string name) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string in this stub; Unity reports the device's actual operating system.
		/// </summary>
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (stand-in)"; } }
	}

	public class AudioClip : Object { }

	// Plays nothing; keeps its settings.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Makes no sound. isPlaying then stays true until Stop, even for a clip that does not
		/// loop; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Ignored in this stub; Unity plays the clip once at the scaled volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public sealed class GUILayoutOption { }

	// Draws nothing; labels drawn in this frame's OnGUI appear in PlayerLoop.Dump.
	public static class GUI
	{
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;
		public static void Label(Rect position, string text, GUIStyle style) { PlayerLoop.s_guiLabels.Add(new KeyValuePair<Rect, string>(position, text)); }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// Recorded with an empty rect at the origin; Unity places the label by automatic layout.
		/// </summary>
		public static void Label(string text, params GUILayoutOption[] options) { PlayerLoop.s_guiLabels.Add(new KeyValuePair<Rect, string>(new Rect(0, 0, 0, 0), text)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
	}

	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
}
