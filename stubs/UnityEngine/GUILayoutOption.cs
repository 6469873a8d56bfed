// Stand-in for the Unity engine (UnityEngine): GUILayoutOption, a size option for GUILayout.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}
}
