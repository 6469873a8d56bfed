// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components with active flags, tags, layers and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		private Transform m_Transform;
		private bool m_ActiveSelf = true;
		// Whether the OnEnable side (Awake, OnEnable) has been run for the current active state.
		internal bool m_ActiveApplied;
		internal bool m_DontDestroyOnLoad;
		// A prefab or a loaded asset: not in the scene, gets no messages until cloned.
		internal bool m_IsAsset;
		internal bool m_DestroyQueued;
		private string m_Tag = "Untagged";

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
			: this(name, false)
		{
		}

		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			m_IsAsset = asAsset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asAsset)
			{
				Engine.AddToScene(this);
				m_ActiveApplied = true;
			}
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return m_Transform; } }

		/// <summary>
		/// Any int is stored, unlike Unity, which logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is kept as the tag, and null or empty becomes "Untagged"; Unity instead
			// throws when the tag is not defined in its tag list.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		// --- Active state ---

		public bool activeSelf { get { return m_ActiveSelf; } }

		internal void SetActiveSelfSilently(bool value)
		{
			m_ActiveSelf = value;
		}

		// In the scene: not destroyed and not part of a prefab or loaded asset.
		internal bool InScene
		{
			get { return !m_Destroyed && !m_Transform.root.gameObject.m_IsAsset; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf)
					return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		// The old (Unity 3) flag: reads as activeInHierarchy, sets this object only.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			// A destroyed object ignores the call here, where Unity throws a
			// MissingReferenceException for using a destroyed GameObject.
			if (m_Destroyed)
				return;
			m_ActiveSelf = value;
			Engine.UpdateActivation(this);
		}

		public void SetActiveRecursively(bool state)
		{
			if (m_Destroyed)
				return;
			SetFlagRecursively(state);
			Engine.UpdateActivation(this);
		}

		private void SetFlagRecursively(bool state)
		{
			m_ActiveSelf = state;
			for (int i = 0; i < m_Transform.childCount; i++)
				m_Transform.GetChild(i).gameObject.SetFlagRecursively(state);
		}

		// --- Components ---

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a component type");
				return null;
			}
			if (componentType == typeof(Transform))
				return m_Transform;
			Component c = Engine.CreateComponent(componentType);
			c.m_GameObject = this;
			m_Components.Add(c);
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new Type[] { rc.m_Type0 })
				{
					if (req != null && GetComponent(req) == null && !req.IsAbstract)
						AddComponent(req);
				}
			}
			Engine.OnComponentAdded(c);
			return c;
		}

		internal void AddClonedComponent(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform)
			{
				m_Components[0] = c;
				m_Transform = (Transform)c;
			}
			else
			{
				m_Components.Add(c);
			}
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		internal Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					result.Add(c);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		// This object first, then its children depth first; only active objects.
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			for (int i = 0; i < m_Transform.childCount; i++)
			{
				c = m_Transform.GetChild(i).gameObject.GetComponentInChildren(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive))
				result.Add((T)(object)c);
			return result.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			CollectInChildren(type, includeInactive, result);
			return result.ToArray();
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			result.AddRange(GetComponents(type));
			for (int i = 0; i < m_Transform.childCount; i++)
				m_Transform.GetChild(i).gameObject.CollectInChildren(type, includeInactive, result);
		}

		// --- Shortcuts ---

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// --- Messages ---

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, true);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, true);
		}

		// --- Find ---

		// By name among active scene objects; a name with '/' is a path from a root object.
		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}
	}
}
