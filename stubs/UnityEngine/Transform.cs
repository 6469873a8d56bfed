// Stand-in for the Unity engine (UnityEngine): Transform, position, rotation and scale in a parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		// --- Hierarchy ---

		// Setting keeps the world position, rotation and scale (as Unity 4 does).
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool keepWorld)
		{
			if (ReferenceEquals(newParent, m_Parent))
				return;
			for (Transform t = newParent; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't make a transform a child of itself or of its children");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if (!ReferenceEquals(m_Parent, null))
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (!ReferenceEquals(newParent, null))
				newParent.m_Children.Add(this);
			if (keepWorld)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = ReferenceEquals(m_Parent, null) ? Vector3.one : m_Parent.lossyScale;
				m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			if (gameObject != null)
				Engine.UpdateActivation(gameObject);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_Parent, null))
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		// A direct child by name, or a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}

		// --- Local values ---

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		// --- World values ---

		public Vector3 position
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			// Unlike Unity, which uses the full parent-to-world matrix, this stub builds the point
			// from world position, rotation and lossyScale, so under a non-uniformly scaled parent
			// with a rotated child it loses the skew that Unity keeps.
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// --- Moving ---

		// In local axes (Space.Self).
		public void Translate(Vector3 translation)
		{
			position = position + TransformDirection(translation);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		// Euler angles in degrees, about the local axes.
		public void Rotate(Vector3 eulerAngles)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
		}

		// The old call: the angle is in radians, about a local axis.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
