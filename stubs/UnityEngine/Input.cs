// Stand-in for Unity's Input: keys, mouse and touches come from the host (or a test) through press/click,
// game pad axes and buttons read 0/false. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Menu,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public int fingerId { get; set; }
	}

	public static class Input
	{
		static List<KeyCode> queued = new List<KeyCode>();
		static List<KeyCode> down = new List<KeyCode>();
		static List<KeyCode> up = new List<KeyCode>();
		static List<Touch> touches = new List<Touch>();
		static List<Touch> queuedTouches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }

		/// <summary>The key (or KeyCode.Mouse0 for a click) goes down in the next frame and up in the one after.</summary>
		public static void press(KeyCode _key) { queued.Add(_key); }

		/// <summary>A touch that begins at _position (screen pixels) in the next frame.</summary>
		public static void touch(Vector2 _position) { queuedTouches.Add(new Touch { phase = TouchPhase.Began, position = _position }); }

		internal static void clear()
		{
			queued.Clear(); down.Clear(); up.Clear(); touches.Clear(); queuedTouches.Clear();
		}

		internal static void beginFrame()
		{
			up = down;
			down = queued;
			queued = new List<KeyCode>();
			touches = queuedTouches;
			queuedTouches = new List<Touch>();
		}

		public static bool GetKeyDown(KeyCode _key) { return down.Contains(_key); }
		public static bool GetKey(KeyCode _key) { return down.Contains(_key); }
		public static bool GetKeyUp(KeyCode _key) { return up.Contains(_key); }
		public static bool GetMouseButtonDown(int _button) { return down.Contains(KeyCode.Mouse0 + _button); }
		public static bool GetMouseButton(int _button) { return down.Contains(KeyCode.Mouse0 + _button); }
		public static bool GetMouseButtonUp(int _button) { return up.Contains(KeyCode.Mouse0 + _button); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static float GetAxis(string _axisName) { return 0f; }
		public static bool GetButtonDown(string _buttonName) { return false; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int _index) { return touches[_index]; }
	}
}
