// Stand-in for the Unity engine (UnityEngine): BoxCollider, a box-shaped collider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
	}
}
