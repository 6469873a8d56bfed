// Stand-in for the Unity engine (UnityEngine): UnityException, an error the engine raises.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message)
			: base(message)
		{
		}
	}
}
