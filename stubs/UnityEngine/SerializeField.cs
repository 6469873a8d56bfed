// Stand-in for the Unity engine (UnityEngine): SerializeField, marks a private field as saved and copied on Instantiate.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
