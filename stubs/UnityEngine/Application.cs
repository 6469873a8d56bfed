// Stand-in for the Unity engine (UnityEngine): Application, level loading, platform and paths; OpenURL and Quit are recorded for the host.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		private static string s_PersistentDataPath;

		public static int loadedLevel { get; internal set; }

		public static string loadedLevelName { get; internal set; } = "";

		// The game's build is for Android.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The device reports wifi.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static int targetFrameRate { get; set; } = -1;

		// The folder the host set (Host.SetPersistentDataPath), else one under the temp folder.
		public static string persistentDataPath
		{
			get
			{
				if (string.IsNullOrEmpty(s_PersistentDataPath))
					s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			internal set { s_PersistentDataPath = value; }
		}

		// Takes effect at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, -1);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(null, index);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.RequestLoad(levelName, -1);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			Host.s_OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}
	}
}
