// Stand-in for the Unity engine (UnityEngine): RaycastHit, what a ray met.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Transform m_Transform;
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }

		public Transform transform { get { return m_Transform; } }

		public Vector3 point { get { return m_Point; } }

		public float distance { get { return m_Distance; } }
	}
}
