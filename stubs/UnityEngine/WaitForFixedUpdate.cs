// Stand-in for the Unity engine (UnityEngine): WaitForFixedUpdate, resumes a coroutine at the next physics step (next frame).
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
