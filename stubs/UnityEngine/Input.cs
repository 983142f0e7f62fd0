// Stand-in for the Unity engine: Input (the pointer the host feeds through PlayerLoop.SetPointer).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static float s_x, s_y;
		internal static bool s_down, s_prevDown, s_pointerSeen;
		static Touch[] s_touches = new Touch[0];

		// Called once per frame by PlayerLoop with this frame's pointer state; one finger follows it.
		internal static void Feed(float x, float y, bool down) {
			float px = s_x, py = s_y;
			s_prevDown = s_down;
			s_x = x; s_y = y; s_down = down;
			s_pointerSeen = true;
			if (!down && !s_prevDown) { s_touches = new Touch[0]; return; }
			TouchPhase phase = down && !s_prevDown ? TouchPhase.Began
				: !down ? TouchPhase.Ended
				: (x != px || y != py) ? TouchPhase.Moved : TouchPhase.Stationary;
			s_touches = new Touch[] { new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase } };
		}

		public static Vector3 mousePosition { get { return new Vector3(s_x, s_y, 0f); } }
		/// <summary>
		/// Only button 0 exists here, so every other button always reads false, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down && !s_prevDown; }

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
	}
}
