// Stand-in for the uLink networking library: NetworkPlayer, a peer by number (0 the server, 1 and up the clients in order of connecting).
using System;
using System.Net;

namespace uLink
{
	public struct NetworkPlayer : IEquatable<NetworkPlayer>
	{
		private readonly int m_Id;

		public static readonly NetworkPlayer server = new NetworkPlayer(0);

		internal NetworkPlayer(int id)
		{
			m_Id = id;
		}

		public int id { get { return m_Id; } }

		public bool isConnected { get { return Network.IsConnected(m_Id); } }

		// The login data the client connected with (one value as it is, several as an array).
		public object localData { get { return Network.LocalData(m_Id); } }

		// The peer's address: this machine, the server's port for the server, a port of its own for each client.
		public IPEndPoint endpoint { get { return Network.EndPoint(m_Id); } }

		public bool Equals(NetworkPlayer other)
		{
			return m_Id == other.m_Id;
		}

		public override bool Equals(object obj)
		{
			return obj is NetworkPlayer && Equals((NetworkPlayer)obj);
		}

		public override int GetHashCode()
		{
			return m_Id;
		}

		public static bool operator ==(NetworkPlayer x, NetworkPlayer y)
		{
			return x.m_Id == y.m_Id;
		}

		public static bool operator !=(NetworkPlayer x, NetworkPlayer y)
		{
			return x.m_Id != y.m_Id;
		}

		public override string ToString()
		{
			return m_Id.ToString();
		}
	}
}
