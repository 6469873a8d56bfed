// Stand-in for the Unity engine (UnityEngine): Screen, the display (a fixed portrait phone size; settings are kept).
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }

		// Seconds before the screen dims, or one of the SleepTimeout values.
		public static int sleepTimeout { get; set; }
	}
}
