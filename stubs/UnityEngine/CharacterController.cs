// Stand-in for the Unity engine (UnityEngine): CharacterController, moves its transform (no collisions, no gravity).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		// Moves at speed (units per second, y ignored as in Unity) over this frame's deltaTime; always reported as grounded.
		public bool SimpleMove(Vector3 speed)
		{
			transform.position = transform.position + new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
			return true;
		}
	}
}
