// Stand-in for the Unity engine (UnityEngine): RPC, marks a method callable over the network.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}
