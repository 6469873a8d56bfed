// Stand-in for the Unity engine (UnityEngine): Physics, a ray through the pointer meets the object the host put the pointer on (Host.Click).
namespace UnityEngine
{
	public sealed class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, -1);
		}

		// Nothing but the pointed object has a shape here, so the layer mask is not applied.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			GameObject target = Host.PointerTarget;
			if (target == null || !target.activeInHierarchy)
				return false;
			Collider c = target.collider;
			if (c != null && !c.enabled)
				return false;
			hitInfo.m_Transform = target.transform;
			hitInfo.m_Collider = c;
			hitInfo.m_Point = target.transform.position;
			hitInfo.m_Distance = Vector3.Distance(ray.origin, hitInfo.m_Point);
			return true;
		}
	}
}
