// Stand-in for the Unity engine (UnityEngine): the running coroutines and pending Invoke calls, stepped by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scheduler
	{
		private sealed class PendingInvoke
		{
			internal MonoBehaviour Owner;
			internal string Method;
			internal float Due;
			internal float Repeat;
			internal bool Cancelled;
		}

		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

		// --- Coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner || !owner.gameObject || !owner.gameObject.activeInHierarchy || !owner.gameObject.InScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "null") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e, co.m_Owner);
				more = false;
			}
			if (!more)
			{
				Finish(co);
				return;
			}
			object waiting = co.m_Routine.Current;
			co.m_Waiting = waiting;
			co.m_YieldFrame = Time.frameCount;
			WaitForSeconds wait = waiting as WaitForSeconds;
			if (wait != null)
				co.m_ResumeTime = Time.time + wait.m_Seconds;
		}

		private static void Finish(Coroutine co)
		{
			co.m_Finished = true;
			s_Coroutines.Remove(co);
		}

		private static bool Ready(Coroutine co)
		{
			object w = co.m_Waiting;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is Coroutine)
				return ((Coroutine)w).m_Finished;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (Time.frameCount <= co.m_YieldFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= co.m_ResumeTime;
			return true;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Finished)
					continue;
				if (!co.m_Owner)
				{
					Finish(co);
					continue;
				}
				if (Ready(co))
					Step(co);
			}
		}

		// Stops the owner's coroutines started by that name (all of them when name is null).
		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, owner) && (methodName == null || co.m_MethodName == methodName))
					Finish(co);
			}
		}

		// --- Invoke ---

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeat)
		{
			if (Messages.FindMethod(owner.GetType(), methodName, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new PendingInvoke { Owner = owner, Method = methodName, Due = Time.time + delay, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (PendingInvoke p in s_Invokes)
			{
				if (ReferenceEquals(p.Owner, owner) && (methodName == null || p.Method == methodName))
					p.Cancelled = true;
			}
			s_Invokes.RemoveAll(p => p.Cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (PendingInvoke p in s_Invokes)
			{
				if (!p.Cancelled && ReferenceEquals(p.Owner, owner) && p.Method == methodName)
					return true;
			}
			return false;
		}

		internal static void RunInvokes()
		{
			foreach (PendingInvoke p in s_Invokes.ToArray())
			{
				if (p.Cancelled)
					continue;
				if (!p.Owner)
				{
					p.Cancelled = true;
					continue;
				}
				if (Time.time < p.Due)
					continue;
				if (p.Repeat > 0f)
				{
					while (p.Due <= Time.time)
						p.Due += p.Repeat;
				}
				else
				{
					p.Cancelled = true;
				}
				MethodInfo m = Messages.FindMethod(p.Owner.GetType(), p.Method, 0);
				if (m != null)
				{
					try
					{
						m.Invoke(p.Owner, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException ?? e, p.Owner);
					}
				}
			}
			s_Invokes.RemoveAll(p => p.Cancelled);
		}

		internal static void ForgetOwner(MonoBehaviour owner)
		{
			StopCoroutines(owner, null);
			CancelInvoke(owner, null);
		}

		internal static void ResetAll()
		{
			foreach (Coroutine co in s_Coroutines)
				co.m_Finished = true;
			s_Coroutines.Clear();
			s_Invokes.Clear();
		}
	}
}
