// Stand-in for the Unity engine (UnityEngine): HideInInspector, hides a field from the editor (no effect here).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
