// Stand-in for the Unity engine (UnityEngine): Caching, the download cache (always ready).
namespace UnityEngine
{
	public sealed class Caching
	{
		public static bool ready { get { return true; } }
	}
}
