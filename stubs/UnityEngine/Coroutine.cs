// Stand-in for the Unity engine (UnityEngine): Coroutine, a running IEnumerator stepped by the frame loop.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		internal bool m_Finished;
		// What the last step yielded, and when it was yielded.
		internal object m_Waiting;
		internal int m_YieldFrame;
		internal float m_ResumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}
	}
}
