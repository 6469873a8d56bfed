// Stand-in for the Unity engine (UnityEngine): Profiler, memory figures (taken from the .NET garbage collector).
using System;

namespace UnityEngine
{
	public sealed class Profiler
	{
		public static uint GetMonoHeapSize()
		{
			return (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes);
		}

		public static uint GetTotalAllocatedMemory()
		{
			return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
		}

		// Objects carry no native memory here.
		public static int GetRuntimeMemorySize(Object o)
		{
			return 0;
		}
	}
}
