// Stand-in for the Unity engine (UnityEngine): Input, the pointer and keys as the host drives them (Host.Click, Host.PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// This frame's state, set by the host at the frame start.
		internal static bool s_MouseDown;
		internal static bool s_MouseHeld;
		internal static bool s_MouseUp;
		internal static Vector3 s_MousePosition;
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_MouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_MouseUp;
		}

		public static bool GetKey(KeyCode key)
		{
			return s_KeysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_KeysUp.Contains(key);
		}

		// No stick or mouse motion.
		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		// The host's clicks come as the mouse, not as touches.
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new UnityException("Index out of bounds.");
		}

		public static bool multiTouchEnabled { get; set; } = true;

		internal static void ClearFrame()
		{
			s_MouseDown = false;
			s_MouseHeld = false;
			s_MouseUp = false;
			s_KeysDown.Clear();
			s_KeysHeld.Clear();
			s_KeysUp.Clear();
		}
	}
}
