// Stand-in for the Unity engine (UnityEngine): GUILayout, immediate-mode debug GUI (nothing is shown: a button is pressed only when the host presses it by its text, fields hand back their text).
namespace UnityEngine
{
	public class GUILayout
	{
		// The text of the button the host pressed (Host.PressGUIButton), until a GUI pass meets it.
		internal static string s_PressedButton;

		/// <summary>
		/// Unlike Unity's, the option holds no size: the width, and the height below, are dropped.
		/// </summary>
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			if (s_PressedButton == null || s_PressedButton != text)
				return false;
			s_PressedButton = null;
			return true;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			return text;
		}
	}
}
