// Stand-in for the uLink networking library: NetworkViewBase, the part of a network object's copy that knows its object, its peer and its initial data.
namespace uLink
{
	public abstract class NetworkViewBase : UnityEngine.MonoBehaviour
	{
		// The network object (the same number on the server and on each client); 0 until network-instantiated.
		internal int m_ViewId;
		// The peer holding this copy.
		internal NetworkPlayer m_Peer;

		// The values the server instantiated the object with, read in the order written; null if none were given.
		public BitStream initialData { get; internal set; }
	}
}
