// Stand-in for the Unity engine (UnityEngine): the message methods (Awake, Update, ...) found by name on script types, cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name declared by the script's classes (public or not);
		// paramCount -1 takes any count.
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			(Type, string, int) key = (type, name, paramCount);
			MethodInfo found;
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out found))
					return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int count = m.GetParameters().Length;
					if (paramCount >= 0 ? count != paramCount : count > 1)
						continue;
					found = m;
					break;
				}
				if (found != null)
					break;
			}
			lock (s_Cache)
			{
				s_Cache[key] = found;
			}
			return found;
		}

		// Calls the message if the script has it; an exception is logged as Unity logs it.
		// A message that returns IEnumerator (Start as a coroutine) is started as a coroutine.
		internal static void Send(Behaviour target, string name, params object[] args)
		{
			if (!(target is MonoBehaviour))
				return;
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null)
				return;
			Invoke(target, m, args);
		}

		internal static object Invoke(Object target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args != null && args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e, target);
				return null;
			}
			System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null && m.ReturnType != typeof(void))
				Scheduler.StartCoroutine(mb, routine, null);
			return result;
		}
	}
}
