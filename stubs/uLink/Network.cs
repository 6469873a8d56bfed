// Stand-in for the uLink networking library: Network, one server and the game's client inside this process, on the Unity frame loop. Connecting, network
// instantiating, RPCs and disconnecting take effect at once; the other side hears of them on the next frame, through uLink_On* messages and RPC calls.
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using UnityEngine;

namespace uLink
{
	public static class Network
	{
		private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The server: its port (0 while none) and room.
		private static int s_ServerPort;
		private static int s_MaxConnections;
		// The clients the server holds, in order of connecting, and the login data of every client so far.
		private static readonly List<NetworkPlayer> s_Connected = new List<NetworkPlayer>();
		private static readonly Dictionary<int, object> s_LoginData = new Dictionary<int, object>();
		private static int s_NextPlayerId = 1;
		// The game's client: the player it connects (or connected) as, 0 while it has none.
		private static int s_Client;
		// Every network object, as the list of its copies.
		private static readonly List<List<NetworkViewBase>> s_Objects = new List<List<NetworkViewBase>>();

		public static int maxConnections { get { return s_MaxConnections; } }

		public static NetworkPlayer[] connections
		{
			get
			{
				Begin();
				return s_Connected.ToArray();
			}
		}

		// --- Server ---

		// Starts the server side: from now on Connect to this port reaches it. The objects of the server side get
		// uLink_OnPlayerConnected(NetworkPlayer) and uLink_OnPlayerDisconnected(NetworkPlayer).
		public static NetworkConnectionError InitializeServer(int maxConnections, int listenPort)
		{
			Begin();
			if (s_ServerPort != 0)
				return NetworkConnectionError.AlreadyConnectedToServer;
			s_ServerPort = listenPort;
			s_MaxConnections = maxConnections;
			return NetworkConnectionError.NoError;
		}

		// Server side: makes the object on the server (creatorPrefab, kept across level loads) and one copy on each
		// connected client (ownerPrefab for the owner, proxyPrefab for the others), each with a NetworkView linking
		// them and the initial data to read. The server's copy gets uLink_OnNetworkInstantiate now, the clients' next frame.
		public static GameObject Instantiate(NetworkPlayer owner, GameObject proxyPrefab, GameObject ownerPrefab, GameObject creatorPrefab, Vector3 position, Quaternion rotation, int group, params object[] initialData)
		{
			Begin();
			if (s_ServerPort == 0)
			{
				Debug.LogError("uLink.Network.Instantiate: no server was initialized");
				return null;
			}
			List<NetworkViewBase> copies = new List<NetworkViewBase>();
			s_Objects.Add(copies);
			object[] values = initialData != null && initialData.Length > 0 ? (object[])initialData.Clone() : null;
			GameObject made = Spawn(copies, owner, NetworkPlayer.server, creatorPrefab, position, rotation, values);
			if (made != null)
				Object.DontDestroyOnLoad(made);
			foreach (NetworkPlayer client in s_Connected)
			{
				NetworkPlayer peer = client;
				GameObject prefab = peer == owner ? ownerPrefab : proxyPrefab;
				NetworkLoop.Enqueue(() =>
				{
					if (peer.isConnected && s_Objects.Contains(copies))
						Spawn(copies, owner, peer, prefab, position, rotation, values);
				});
			}
			return made;
		}

		// The same, with the prefabs named as Resources.Load finds them.
		public static GameObject Instantiate(NetworkPlayer owner, string proxyPrefab, string ownerPrefab, string creatorPrefab, Vector3 position, Quaternion rotation, int group, params object[] initialData)
		{
			return Instantiate(owner, LoadPrefab(proxyPrefab), LoadPrefab(ownerPrefab), LoadPrefab(creatorPrefab), position, rotation, group, initialData);
		}

		// Server side: destroys every copy, on every peer, of the network objects that the player owns.
		public static void DestroyPlayerObjects(NetworkPlayer owner)
		{
			Begin();
			foreach (List<NetworkViewBase> copies in s_Objects.ToArray())
			{
				if (copies.Count == 0 || copies[0].m_Owner != owner)
					continue;
				s_Objects.Remove(copies);
				foreach (NetworkViewBase copy in copies)
				{
					if (copy)
						Object.Destroy(copy.gameObject);
				}
			}
		}

		// --- Client ---

		// Next frame: if a server was initialized on that port (any host name) and has room, the server side gets
		// uLink_OnPlayerConnected and then this side uLink_OnConnectedToServer; otherwise this side gets
		// uLink_OnFailedToConnect(NetworkConnectionError).
		public static NetworkConnectionError Connect(string host, int remotePort, string password, params object[] loginData)
		{
			Begin();
			if (s_Client != 0)
				return NetworkConnectionError.AlreadyConnectedToServer;
			NetworkPlayer player = new NetworkPlayer(s_NextPlayerId++);
			s_Client = player.id;
			s_LoginData[player.id] = loginData == null || loginData.Length == 0 ? null : loginData.Length == 1 ? loginData[0] : loginData;
			NetworkLoop.Enqueue(() =>
			{
				if (s_Client != player.id)
					return;
				NetworkConnectionError error = NetworkConnectionError.NoError;
				if (s_ServerPort == 0 || s_ServerPort != remotePort)
					error = NetworkConnectionError.ConnectionFailed;
				else if (s_Connected.Count >= s_MaxConnections)
					error = NetworkConnectionError.TooManyConnectedPlayers;
				if (error != NetworkConnectionError.NoError)
				{
					s_Client = 0;
					Broadcast(false, "uLink_OnFailedToConnect", error);
					return;
				}
				s_Connected.Add(player);
				Broadcast(true, "uLink_OnPlayerConnected", player);
				Broadcast(false, "uLink_OnConnectedToServer", null);
			});
			return NetworkConnectionError.NoError;
		}

		// Leaves the server (or stops connecting). Next frame this side gets uLink_OnDisconnectedFromServer, loses its
		// copies of the network objects, and the server side gets uLink_OnPlayerDisconnected.
		public static void Disconnect()
		{
			Begin();
			System.Action hear = Leave();
			if (hear != null)
				NetworkLoop.Enqueue(hear);
		}

		// The same, heard by both sides at once.
		public static void DisconnectImmediate()
		{
			Begin();
			System.Action hear = Leave();
			if (hear != null)
				hear();
		}

		private static System.Action Leave()
		{
			NetworkPlayer player = new NetworkPlayer(s_Client);
			s_Client = 0;
			if (player.id == 0 || !s_Connected.Remove(player))
				return null;
			return () =>
			{
				Broadcast(false, "uLink_OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
				foreach (List<NetworkViewBase> copies in s_Objects)
				{
					foreach (NetworkViewBase copy in copies.ToArray())
					{
						if (copy.m_Peer != player)
							continue;
						copies.Remove(copy);
						if (copy)
							Object.Destroy(copy.gameObject);
					}
				}
				Broadcast(true, "uLink_OnPlayerDisconnected", player);
			};
		}

		// --- For NetworkPlayer and NetworkView ---

		internal static bool IsConnected(int id)
		{
			return id == 0 ? s_ServerPort != 0 : s_Connected.Contains(new NetworkPlayer(id));
		}

		internal static object LocalData(int id)
		{
			object data;
			return s_LoginData.TryGetValue(id, out data) ? data : null;
		}

		internal static IPEndPoint EndPoint(int id)
		{
			return new IPEndPoint(IPAddress.Loopback, id == 0 ? s_ServerPort : 50000 + id);
		}

		// Next frame: calls the method of that name on the copy's scripts whose parameters take the arguments
		// (one more NetworkMessageInfo parameter at the end is given the call's info).
		internal static void QueueRPC(NetworkViewBase target, string rpcName, object[] args, NetworkPlayer sender)
		{
			Begin();
			object[] values = args ?? new object[0];
			NetworkLoop.Enqueue(() =>
			{
				if (!target)
					return;
				NetworkMessageInfo info = new NetworkMessageInfo(target as NetworkView, sender);
				bool received = false;
				foreach (UnityEngine.MonoBehaviour script in target.gameObject.GetComponents(typeof(UnityEngine.MonoBehaviour)))
				{
					object[] callArgs;
					MethodInfo method = FindRPC(script.GetType(), rpcName, values, info, out callArgs);
					if (method == null)
						continue;
					received = true;
					Messages.Invoke(script, method, callArgs);
				}
				if (!received)
					Debug.LogError("RPC '" + rpcName + "' with " + values.Length + " argument(s) has no receiver on " + target.name);
			});
		}

		private static MethodInfo FindRPC(System.Type type, string rpcName, object[] args, NetworkMessageInfo info, out object[] callArgs)
		{
			for (System.Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(MethodFlags))
				{
					if (m.Name != rpcName || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					bool withInfo = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(NetworkMessageInfo);
					if (ps.Length != args.Length && !withInfo)
						continue;
					bool fits = true;
					for (int i = 0; i < args.Length && fits; i++)
						fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
					if (!fits)
						continue;
					callArgs = args;
					if (withInfo)
					{
						callArgs = new object[args.Length + 1];
						args.CopyTo(callArgs, 0);
						callArgs[args.Length] = info;
					}
					return m;
				}
			}
			callArgs = null;
			return null;
		}

		// --- Inside ---

		// Starts the delivery loop; if everything was reset (Host.Reset) since the last call, the network is forgotten too.
		private static void Begin()
		{
			if (NetworkLoop.Ensure())
				return;
			s_ServerPort = 0;
			s_MaxConnections = 0;
			s_Connected.Clear();
			s_LoginData.Clear();
			s_NextPlayerId = 1;
			s_Client = 0;
			s_Objects.Clear();
		}

		private static GameObject LoadPrefab(string name)
		{
			return string.IsNullOrEmpty(name) ? null : Resources.Load(name, typeof(GameObject)) as GameObject;
		}

		private static GameObject Spawn(List<NetworkViewBase> copies, NetworkPlayer owner, NetworkPlayer peer, GameObject prefab, Vector3 position, Quaternion rotation, object[] values)
		{
			if (prefab == null)
				return null;
			GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
			NetworkView view = go.GetComponent<NetworkView>() ?? go.AddComponent<NetworkView>();
			view.m_Copies = copies;
			view.m_Owner = owner;
			view.m_Peer = peer;
			view.initialData = values != null ? new BitStream(values) : null;
			copies.Add(view);
			Engine.SendMessage(go, "uLink_OnNetworkInstantiate", new NetworkMessageInfo(view, NetworkPlayer.server), true, false);
			return go;
		}

		// A uLink_On* message to every object of one side: the server's side is everything but the clients' copies
		// of network objects, the client's side everything but the server's copies.
		private static void Broadcast(bool serverSide, string message, object value)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				NetworkViewBase view = go.GetComponent<NetworkViewBase>();
				if (view != null && view.m_Copies != null && (view.m_Peer == NetworkPlayer.server) != serverSide)
					continue;
				Engine.SendMessage(go, message, value, value != null, false);
			}
		}
	}
}
