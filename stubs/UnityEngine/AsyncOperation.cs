// Stand-in for the Unity engine (UnityEngine): AsyncOperation, the handle of a level load in progress.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone { get { return m_Done; } }
	}
}
