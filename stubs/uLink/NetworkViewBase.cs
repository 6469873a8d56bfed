// Stand-in for the uLink networking library: NetworkViewBase, the part of a network object's copy that knows its peer and its initial data.
using System.Collections.Generic;

namespace uLink
{
	public abstract class NetworkViewBase : UnityEngine.MonoBehaviour
	{
		// The object's copies (server's and clients'), shared by all of them; null until network-instantiated.
		internal List<NetworkViewBase> m_Copies;
		internal NetworkPlayer m_Owner;
		// The peer holding this copy.
		internal NetworkPlayer m_Peer;

		// The values the server instantiated the object with, read in the order written; null if none were given.
		public BitStream initialData { get; internal set; }
	}
}
