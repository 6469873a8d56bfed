// Stand-in for the Unity engine (UnityEngine): Collider, the shape a ray can hit (only enabled matters here).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
