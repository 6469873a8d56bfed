// Stand-in for the Unity engine (UnityEngine): Host, what the program hosting the game does in Unity's place (run frames, load scenes, click and drag, read logs). Unity itself has no such class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		internal static readonly List<string> s_JavaCalls = new List<string>();
		private static readonly List<string> s_Logs = new List<string>();
		// Each press: the objects the pointer goes over while held (one a frame), then it comes up.
		private static readonly Queue<GameObject[]> s_Presses = new Queue<GameObject[]>();
		private static readonly Queue<KeyCode> s_Keys = new Queue<KeyCode>();
		private static GameObject[] s_Press;
		private static int s_PressStep;
		private static KeyCode? s_KeyHeld;

		// The object under the pointer (from the frame after Click or Drag to the frame the button comes up).
		internal static GameObject PointerTarget { get; private set; }

		// Every Debug.Log line as it is written ("Warning: ", "Error: ", "Exception: " before those kinds).
		public static event Action<string> Log;

		// Whether log lines also go to the console (they do unless turned off).
		public static bool EchoLogs { get; set; } = true;

		public static IReadOnlyList<string> Logs
		{
			get { lock (s_Logs) return s_Logs.ToArray(); }
		}

		// URLs passed to Application.OpenURL, in order.
		public static IReadOnlyList<string> OpenedUrls { get { return s_OpenedUrls.ToArray(); } }

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// Calls made on AndroidJavaObject, as "class.method(args)".
		public static IReadOnlyList<string> JavaCalls { get { return s_JavaCalls.ToArray(); } }

		// --- Frames ---

		// One frame: network answers, input, Start, Update, coroutines, Invoke, LateUpdate, OnGUI, destroys, then a pending level load.
		public static void RunFrame()
		{
			Time.Advance();
			Engine.PublishWWW();
			ApplyInput();
			Engine.RunStarts();
			Engine.RunMessage("Update");
			Scheduler.RunCoroutines();
			Scheduler.RunInvokes();
			Engine.RunMessage("LateUpdate");
			Engine.RunMessage("OnGUI");
			Engine.RunDestroyQueue();
			Engine.RunPendingLoad();
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				RunFrame();
		}

		// Runs frames until the condition holds (checked before the first frame and after each); false if maxFrames ran out.
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			if (condition())
				return true;
			for (int i = 0; i < maxFrames; i++)
			{
				RunFrame();
				if (condition())
					return true;
			}
			return false;
		}

		// --- Scenes and paths ---

		// Called with the level name when a load takes effect, after the old scene's objects are gone.
		public static void SetSceneLoader(Action<string> loader)
		{
			Engine.s_SceneLoader = loader;
		}

		// The build order: Application.LoadLevel(int) and loadedLevel use it.
		public static void SetBuildScenes(params string[] names)
		{
			Engine.s_BuildScenes.Clear();
			Engine.s_BuildScenes.AddRange(names);
		}

		public static void SetPersistentDataPath(string path)
		{
			Application.persistentDataPath = path;
		}

		// A GameObject outside the scene, as a prefab asset: components added to it get no messages; Instantiate copies it into the scene.
		public static GameObject CreatePrefab(string name)
		{
			return new GameObject(name, true);
		}

		// The app goes to the background (true) or comes back (false): OnApplicationPause(paused) and
		// OnApplicationFocus(!paused) to every live script.
		public static void SetApplicationPaused(bool paused)
		{
			Engine.RunMessage("OnApplicationPause", paused);
			Engine.RunMessage("OnApplicationFocus", !paused);
		}

		// --- Input ---

		// Puts the pointer on the object: the next frame the button goes down there (Physics.Raycast meets it), the frame after it comes up.
		public static void Click(GameObject go)
		{
			s_Presses.Enqueue(new[] { go });
		}

		// A drag: the button goes down on the first object, the pointer moves on to each next one a frame later while
		// the button is held, and the frame after the last it comes up.
		public static void Drag(params GameObject[] path)
		{
			s_Presses.Enqueue(path);
		}

		// The next frame the key goes down, the frame after it comes up.
		public static void PressKey(KeyCode key)
		{
			s_Keys.Enqueue(key);
		}

		// The next GUI pass (OnGUI) that draws a GUILayout button with this text sees it pressed.
		public static void PressGUIButton(string text)
		{
			GUILayout.s_PressedButton = text;
		}

		private static void ApplyInput()
		{
			Input.ClearFrame();
			if (s_Press != null && ++s_PressStep < s_Press.Length)
			{
				PointAt(s_Press[s_PressStep]);
				Input.s_MouseHeld = true;
			}
			else if (s_Press != null)
			{
				Input.s_MouseUp = true;
				s_Press = null;
			}
			else
			{
				PointerTarget = null;
				if (s_Presses.Count > 0)
				{
					s_Press = s_Presses.Dequeue();
					s_PressStep = 0;
					PointAt(s_Press[0]);
					Input.s_MouseDown = true;
					Input.s_MouseHeld = true;
				}
			}
			if (s_KeyHeld.HasValue)
			{
				Input.s_KeysUp.Add(s_KeyHeld.Value);
				s_KeyHeld = null;
			}
			else if (s_Keys.Count > 0)
			{
				KeyCode key = s_Keys.Dequeue();
				Input.s_KeysDown.Add(key);
				Input.s_KeysHeld.Add(key);
				s_KeyHeld = key;
			}
		}

		private static void PointAt(GameObject target)
		{
			PointerTarget = target;
			Input.s_MousePosition = ScreenPosition(target);
		}

		// Where the object shows through the main camera (a camera is set up if the scene has none).
		private static Vector3 ScreenPosition(GameObject target)
		{
			Camera cam = Camera.main;
			if (cam == null)
			{
				GameObject camObject = new GameObject("Main Camera");
				camObject.tag = "MainCamera";
				camObject.transform.position = new Vector3(0f, 0f, -10f);
				cam = camObject.AddComponent<Camera>();
			}
			if (!target)
				return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			Vector3 p = cam.WorldToScreenPoint(target.transform.position);
			return new Vector3(p.x, p.y, 0f);
		}

		// --- Logs ---

		internal static void WriteLog(string line)
		{
			lock (s_Logs)
				s_Logs.Add(line);
			if (EchoLogs)
				Console.WriteLine(line);
			Action<string> handler = Log;
			if (handler != null)
				handler(line);
		}

		// --- Reset ---

		// Destroys every object (those kept across loads too) and clears time, level, input, logs and the
		// engine's static state, so that a test can start afresh. The persistentDataPath is kept, and with it
		// the PlayerPrefs file (read again on first use).
		public static void Reset()
		{
			Engine.ResetAll();
			Time.ResetAll();
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Application.targetFrameRate = -1;
			Input.ClearFrame();
			Input.s_MousePosition = Vector3.zero;
			s_Presses.Clear();
			s_Keys.Clear();
			s_KeyHeld = null;
			GUILayout.s_PressedButton = null;
			s_Press = null;
			PointerTarget = null;
			s_OpenedUrls.Clear();
			s_JavaCalls.Clear();
			QuitRequested = false;
			lock (s_Logs)
				s_Logs.Clear();
			Resources.Forget();
			PlayerPrefs.Forget();
			Social.ResetAll();
		}
	}
}
