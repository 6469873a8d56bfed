// Stand-in for the Unity engine (UnityEngine): the scene, the object life cycle (Awake, OnEnable, Start, OnDisable, OnDestroy), destroying and level loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Engine
	{
		private struct QueuedDestroy
		{
			internal Object Target;
			internal float Due;
		}

		// Every object made so far, weakly held (FindObjectsOfTypeIncludingAssets).
		private static readonly List<WeakReference<Object>> s_AllObjects = new List<WeakReference<Object>>();
		private static int s_PruneAt = 1024;

		// The scene's GameObjects (roots and children), in creation order.
		private static readonly List<GameObject> s_Scene = new List<GameObject>();
		private static readonly List<QueuedDestroy> s_DestroyQueue = new List<QueuedDestroy>();
		private static readonly List<WWW> s_PendingWWW = new List<WWW>();

		private static bool s_LoadPending;
		private static string s_LoadName;
		private static int s_LoadIndex;
		private static AsyncOperation s_LoadOperation;

		internal static Action<string> s_SceneLoader;
		internal static readonly List<string> s_BuildScenes = new List<string>();

		// --- Registry ---

		internal static void Register(Object o)
		{
			lock (s_AllObjects)
			{
				s_AllObjects.Add(new WeakReference<Object>(o));
				if (s_AllObjects.Count >= s_PruneAt)
				{
					s_AllObjects.RemoveAll(w => { Object x; return !w.TryGetTarget(out x) || x.m_Destroyed; });
					s_PruneAt = Math.Max(1024, s_AllObjects.Count * 2);
				}
			}
		}

		internal static List<Object> FindAllObjects(Type type)
		{
			List<Object> result = new List<Object>();
			lock (s_AllObjects)
			{
				foreach (WeakReference<Object> w in s_AllObjects)
				{
					Object o;
					if (w.TryGetTarget(out o) && !o.m_Destroyed && type.IsInstanceOfType(o))
						result.Add(o);
				}
			}
			return result;
		}

		internal static void AddToScene(GameObject go)
		{
			s_Scene.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in s_Scene)
			{
				if (go.InScene)
					result.Add(go);
			}
			return result;
		}

		// Objects of the type on active scene objects (GameObjects, or their components).
		internal static Object[] FindSceneObjects(Type type, bool firstOnly)
		{
			List<Object> result = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (GameObject go in s_Scene)
				{
					if (!go.InScene || !go.activeInHierarchy)
						continue;
					if (type.IsInstanceOfType(go))
						result.Add(go);
					foreach (Component c in go.m_Components)
					{
						if (!c.m_Destroyed && type.IsInstanceOfType(c))
							result.Add(c);
					}
					if (firstOnly && result.Count > 0)
						break;
				}
				return result.ToArray();
			}
			return FindAllObjects(type).ToArray();
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in s_Scene)
				{
					if (!go.InScene || !ReferenceEquals(go.transform.parent, null) || go.name != rootName)
						continue;
					Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_Scene)
			{
				if (go.name == name && go.InScene && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		// --- Components and activation ---

		internal static Component CreateComponent(Type type)
		{
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				SerializedDefaults.Fill(c);
				return c;
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			GameObject go = c.gameObject;
			if (b == null || !go.m_ActiveApplied || !go.InScene)
				return;
			Awake(b);
			if (b.enabled && !b.m_Destroyed && go.m_ActiveApplied && !b.m_EnableCalled)
				Enable(b);
		}

		private static void Awake(Behaviour b)
		{
			if (b.m_Awoken)
				return;
			b.m_Awoken = true;
			Messages.Send(b, "Awake");
		}

		private static void Enable(Behaviour b)
		{
			b.m_EnableCalled = true;
			Messages.Send(b, "OnEnable");
		}

		private static void Disable(Behaviour b)
		{
			b.m_EnableCalled = false;
			Messages.Send(b, "OnDisable");
		}

		// Brings the object and its children in line with their active flags: Awake and OnEnable for what
		// became active, OnDisable (and the end of its coroutines) for what became inactive.
		internal static void UpdateActivation(GameObject go)
		{
			if (go.m_Destroyed)
				return;
			bool should = go.InScene && go.activeInHierarchy;
			if (should && !go.m_ActiveApplied)
			{
				go.m_ActiveApplied = true;
				foreach (Component c in go.m_Components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.m_Destroyed)
						continue;
					Awake(b);
					if (b.enabled && !b.m_Destroyed && go.m_ActiveApplied && !b.m_EnableCalled)
						Enable(b);
				}
			}
			else if (!should && go.m_ActiveApplied)
			{
				go.m_ActiveApplied = false;
				foreach (Component c in go.m_Components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.m_Destroyed)
						continue;
					if (b.m_EnableCalled)
						Disable(b);
					if (b is MonoBehaviour)
						Scheduler.StopCoroutines((MonoBehaviour)b, null);
				}
			}
			Transform t = go.transform;
			foreach (Transform child in t.m_Children.ToArray())
				UpdateActivation(child.gameObject);
		}

		internal static void OnBehaviourEnabledChanged(Behaviour b)
		{
			GameObject go = b.gameObject;
			if (b.m_Destroyed || go == null || !go.m_ActiveApplied || !go.InScene)
				return;
			if (b.enabled && !b.m_EnableCalled)
			{
				Awake(b);
				Enable(b);
			}
			else if (!b.enabled && b.m_EnableCalled)
			{
				Disable(b);
			}
		}

		// To every script on the object that has the method (inactive objects get nothing).
		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, bool requireReceiver)
		{
			if (go.m_Destroyed || !go.activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				System.Reflection.MethodInfo m = null;
				if (hasValue)
					m = Messages.FindMethod(mb.GetType(), methodName, 1);
				if (m == null)
					m = Messages.FindMethod(mb.GetType(), methodName, 0);
				// With no value given, a method taking one parameter is still called here, with
				// null or the parameter type's default; Unity instead logs that the function
				// requires a parameter and does not call it.
				if (m == null && !hasValue)
					m = Messages.FindMethod(mb.GetType(), methodName, 1);
				if (m == null)
					continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					object arg = hasValue ? value : null;
					if (arg == null && pt.IsValueType)
						arg = Activator.CreateInstance(pt);
					args = new object[] { arg };
				}
				Messages.Invoke(mb, m, args);
			}
			if (!received && requireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// --- The frame's passes ---

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> result = new List<Behaviour>();
			foreach (GameObject go in s_Scene.ToArray())
			{
				if (!go.m_ActiveApplied || go.m_Destroyed)
					continue;
				foreach (Component c in go.m_Components)
				{
					Behaviour b = c as Behaviour;
					if (b != null && !b.m_Destroyed && b.enabled)
						result.Add(b);
				}
			}
			return result;
		}

		private static bool IsLive(Behaviour b)
		{
			return !b.m_Destroyed && b.enabled && b.m_GameObject.m_ActiveApplied && !b.m_GameObject.m_Destroyed;
		}

		// Start for every live script that has not started yet, until none is left (a Start may make new objects).
		internal static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				bool any = false;
				foreach (Behaviour b in LiveBehaviours())
				{
					if (b.m_Started || !b.m_Awoken || !IsLive(b))
						continue;
					b.m_Started = true;
					any = true;
					Messages.Send(b, "Start");
				}
				if (!any)
					return;
			}
		}

		internal static void RunMessage(string message, params object[] args)
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.m_Started && IsLive(b) && b is MonoBehaviour)
					Messages.Send(b, message, args);
			}
		}

		// --- Destroying ---

		internal static void QueueDestroy(Object obj, float delay)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (delay <= 0f && go.m_DestroyQueued)
					return;
				if (delay <= 0f)
					go.m_DestroyQueued = true;
			}
			s_DestroyQueue.Add(new QueuedDestroy { Target = obj, Due = Time.time + delay });
		}

		internal static void RunDestroyQueue()
		{
			List<QueuedDestroy> due = new List<QueuedDestroy>();
			s_DestroyQueue.RemoveAll(q =>
			{
				if (q.Due > Time.time)
					return false;
				due.Add(q);
				return true;
			});
			foreach (QueuedDestroy q in due)
				DestroyNow(q.Target);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.m_EnableCalled)
					Disable(b);
				if (b.m_Awoken)
					Messages.Send(b, "OnDestroy");
				if (b is MonoBehaviour)
					Scheduler.ForgetOwner((MonoBehaviour)b);
			}
			c.m_Destroyed = true;
			if (c.m_GameObject != null)
				c.m_GameObject.m_Components.Remove(c);
		}

		private static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject go in all)
			{
				if (!go.m_ActiveApplied)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && !b.m_Destroyed && b.m_EnableCalled)
						Disable(b);
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && !b.m_Destroyed && b.m_Awoken)
						Messages.Send(b, "OnDestroy");
					if (b is MonoBehaviour)
						Scheduler.ForgetOwner((MonoBehaviour)b);
				}
			}
			foreach (GameObject go in all)
			{
				go.m_ActiveApplied = false;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			Transform parent = root.transform.m_Parent;
			if (!ReferenceEquals(parent, null))
			{
				parent.m_Children.Remove(root.transform);
				root.transform.m_Parent = null;
			}
			HashSet<GameObject> gone = new HashSet<GameObject>(all, ReferenceEqualityComparer.Instance);
			s_Scene.RemoveAll(g => gone.Contains(g));
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
				Collect(child.gameObject, into);
		}

		// --- Level loading ---

		internal static AsyncOperation RequestLoad(string name, int index)
		{
			if (name == null)
			{
				if (index < 0 || index >= s_BuildScenes.Count)
				{
					Debug.LogError("Level '" + index + "' couldn't be loaded because it is not in the build scenes");
					return null;
				}
				name = s_BuildScenes[index];
			}
			else
			{
				// A name that is not among the build scenes still loads here, with index -1,
				// whereas Unity logs that the level is not in the build settings and loads
				// nothing.
				index = s_BuildScenes.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			}
			s_LoadPending = true;
			s_LoadName = name;
			s_LoadIndex = index;
			if (s_LoadOperation == null)
				s_LoadOperation = new AsyncOperation();
			return s_LoadOperation;
		}

		// At the end of a frame: the old scene goes (but what is kept across loads), the host's loader makes the new one,
		// and the kept objects hear OnLevelWasLoaded.
		internal static void RunPendingLoad()
		{
			if (!s_LoadPending)
				return;
			s_LoadPending = false;
			string name = s_LoadName;
			int index = s_LoadIndex;
			AsyncOperation op = s_LoadOperation;
			s_LoadOperation = null;

			List<GameObject> kept = new List<GameObject>();
			foreach (GameObject go in s_Scene.ToArray())
			{
				if (go.m_Destroyed || !ReferenceEquals(go.transform.m_Parent, null))
					continue;
				if (go.m_DontDestroyOnLoad)
					kept.Add(go);
				else
					DestroyNow(go);
			}
			s_DestroyQueue.RemoveAll(q => q.Target.m_Destroyed);
			// Objects the old scene put under its prefabs leave the scene list with it (else every frame walks them).
			s_Scene.RemoveAll(g => !g.InScene);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0f;
			Host.WriteLog("Loaded level " + index + ": " + name);
			if (s_SceneLoader != null)
			{
				try
				{
					s_SceneLoader(name);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (op != null)
				op.m_Done = true;
			// Only objects kept across the load hear OnLevelWasLoaded here; in Unity the scripts
			// of the newly loaded scene get it as well, after their Awake and OnEnable.
			foreach (GameObject root in kept)
			{
				if (root.m_Destroyed)
					continue;
				foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>())
				{
					if (IsLive(b))
						Messages.Send(b, "OnLevelWasLoaded", index);
				}
			}
		}

		// --- Network requests ---

		internal static void AddPendingWWW(WWW www)
		{
			lock (s_PendingWWW)
				s_PendingWWW.Add(www);
		}

		internal static void RemovePendingWWW(WWW www)
		{
			lock (s_PendingWWW)
				s_PendingWWW.Remove(www);
		}

		// At a frame start every request made before it has its answer (the only wait on the clock).
		internal static void PublishWWW()
		{
			WWW[] pending;
			lock (s_PendingWWW)
			{
				pending = s_PendingWWW.ToArray();
				s_PendingWWW.Clear();
			}
			// Unity never holds a frame for a WWW: its isDone turns true in whatever later frame
			// the download ends, not always by the next frame's start.
			foreach (WWW www in pending)
				www.WaitAndPublish();
		}

		// --- Reset ---

		internal static void ResetAll()
		{
			foreach (GameObject go in s_Scene.ToArray())
			{
				if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null))
					DestroyNow(go);
			}
			s_Scene.Clear();
			lock (s_AllObjects)
			{
				foreach (WeakReference<Object> w in s_AllObjects)
				{
					Object o;
					if (w.TryGetTarget(out o))
						o.m_Destroyed = true;
				}
				s_AllObjects.Clear();
			}
			s_DestroyQueue.Clear();
			WWW[] pending;
			lock (s_PendingWWW)
			{
				pending = s_PendingWWW.ToArray();
				s_PendingWWW.Clear();
			}
			foreach (WWW www in pending)
				www.Dispose();
			s_LoadPending = false;
			s_LoadOperation = null;
			s_SceneLoader = null;
			s_BuildScenes.Clear();
			Scheduler.ResetAll();
		}
	}
}
