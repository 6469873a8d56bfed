// Stand-in for the uLink networking library: the delivery of network traffic on the frame loop (a kept object whose Update performs what was queued before the frame, then hears the wire).
using System;
using System.Collections.Generic;

namespace uLink
{
	internal sealed class NetworkLoop : UnityEngine.MonoBehaviour
	{
		private static readonly List<Action> s_Pending = new List<Action>();
		private static NetworkLoop s_Instance;

		// Makes the loop object if there is none; false if the old one was destroyed (everything was reset), so the network state must go too.
		internal static bool Ensure()
		{
			if (s_Instance)
				return true;
			bool fresh = ReferenceEquals(s_Instance, null);
			s_Pending.Clear();
			UnityEngine.GameObject go = new UnityEngine.GameObject("uLink");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<NetworkLoop>();
			return fresh;
		}

		internal static void Enqueue(Action delivery)
		{
			Ensure();
			s_Pending.Add(delivery);
		}

		private void Update()
		{
			Action[] due = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (Action delivery in due)
			{
				try
				{
					delivery();
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
			}
			Network.Receive();
		}
	}
}
