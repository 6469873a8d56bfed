// Stand-in for the Unity engine (UnityEngine): Time, a fixed 1/60 s per frame, scaled by timeScale.
namespace UnityEngine
{
	public sealed class Time
	{
		internal const float FrameSeconds = 1f / 60f;

		private static float s_TimeScale = 1f;

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		// Frames are all the same length, so the smoothed value is the plain one.
		public static float smoothDeltaTime { get { return deltaTime; } }

		public static float timeSinceLevelLoad { get; internal set; }

		// Unscaled: frames run so far times 1/60 s.
		public static float realtimeSinceStartup { get; internal set; }

		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameSeconds * s_TimeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += FrameSeconds;
		}

		internal static void ResetAll()
		{
			s_TimeScale = 1f;
			time = 0f;
			deltaTime = 0f;
			timeSinceLevelLoad = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
