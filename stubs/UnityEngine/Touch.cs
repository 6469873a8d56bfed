// Stand-in for the Unity engine (UnityEngine): Touch, one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 deltaPosition { get; internal set; }

		public TouchPhase phase { get; internal set; }
	}
}
