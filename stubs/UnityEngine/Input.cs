// Stand-in for UnityEngine.Input (engine not available here): keys, mouse button 0 and touches as
// the host sets them for one frame (Engine.PressKey, Engine.ClickMouse, Engine.SetTouches).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		internal static bool s_PendingMouse;
		static bool s_MouseDown;
		internal static Touch[] s_PendingTouches = new Touch[0];
		static Touch[] s_Touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		// What was pressed goes down this frame; what was down last frame comes up.
		internal static void BeginFrame()
		{
			s_Up = s_Down;
			s_Down = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();
			s_MouseDown = s_PendingMouse;
			s_PendingMouse = false;
			s_Touches = s_PendingTouches;
			s_PendingTouches = new Touch[0];
		}

		internal static void Reset()
		{
			s_PendingKeys.Clear();
			s_Down = new HashSet<KeyCode>();
			s_Up = new HashSet<KeyCode>();
			s_PendingMouse = s_MouseDown = false;
			s_PendingTouches = new Touch[0];
			s_Touches = new Touch[0];
		}
	}
}
