// Stand-in for the Unity engine (UnityEngine): TouchPhase, the stage of a finger on the screen.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
