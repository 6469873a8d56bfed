// Stand-in for the uLink networking library: Network, a server and a client in each copy of the game in this process
// (a second game client runs on a copy loaded apart), talking over the Wire on the Unity frame loop. Each side hears
// of the other's connecting, network instantiating, RPCs and leaving on a later frame, through uLink_On* messages and
// RPC calls.
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace uLink
{
	public static class Network
	{
		private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// A client the server holds.
		private sealed class Client
		{
			public NetworkPlayer Player;
			public string Address;
			public object LoginData;
		}

		// A network object on the server: its copy there, its owner and the clients holding a copy.
		private sealed class ServerObject
		{
			public NetworkViewBase Copy;
			public NetworkPlayer Owner;
			public readonly List<Client> Peers = new List<Client>();
		}

		// The server side: its port (0 while none), room, clients in order of connecting, and network objects by id.
		private static int s_ServerPort;
		private static int s_MaxConnections;
		private static readonly List<Client> s_Clients = new List<Client>();
		private static int s_NextPlayerId = 1;
		private static readonly Dictionary<int, ServerObject> s_ServerObjects = new Dictionary<int, ServerObject>();
		private static int s_NextViewId = 1;
		// The client side: its address while connecting or connected, the server's, the player it was accepted as
		// (0 while none), and its copies of the network objects by id.
		private static string s_ClientAddress;
		private static string s_ServerAddress;
		private static int s_Client;
		private static readonly Dictionary<int, NetworkViewBase> s_ClientCopies = new Dictionary<int, NetworkViewBase>();

		public static int maxConnections { get { return s_MaxConnections; } }

		public static NetworkPlayer[] connections
		{
			get
			{
				Begin();
				return s_Clients.ConvertAll(c => c.Player).ToArray();
			}
		}

		// --- Server ---

		// Starts the server side: from now on Connect to this port, from any copy of the game in the process, reaches
		// it. The objects of the server side get uLink_OnPlayerConnected(NetworkPlayer) and uLink_OnPlayerDisconnected(NetworkPlayer).
		public static NetworkConnectionError InitializeServer(int maxConnections, int listenPort)
		{
			Begin();
			if (s_ServerPort != 0)
				return NetworkConnectionError.AlreadyConnectedToServer;
			if (!Wire.Open(ServerAddress(listenPort)))
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			s_ServerPort = listenPort;
			s_MaxConnections = maxConnections;
			return NetworkConnectionError.NoError;
		}

		// Server side: makes the object on the server (creatorPrefab, kept across level loads) and one copy on each
		// connected client (ownerPrefab for the owner, proxyPrefab for the others, found there by name), each with a
		// NetworkView linking them and the initial data to read. The server's copy gets uLink_OnNetworkInstantiate now,
		// the clients' when they hear of it.
		public static GameObject Instantiate(NetworkPlayer owner, GameObject proxyPrefab, GameObject ownerPrefab, GameObject creatorPrefab, Vector3 position, Quaternion rotation, int group, params object[] initialData)
		{
			Begin();
			if (s_ServerPort == 0)
			{
				Debug.LogError("uLink.Network.Instantiate: no server was initialized");
				return null;
			}
			int viewId = s_NextViewId++;
			object[] values = initialData != null && initialData.Length > 0 ? Array.ConvertAll(initialData, Wire.Write) : null;
			ServerObject made = new ServerObject();
			made.Owner = owner;
			s_ServerObjects[viewId] = made;
			GameObject go = Spawn(viewId, NetworkPlayer.server, creatorPrefab, position, rotation, values);
			if (go != null)
			{
				Object.DontDestroyOnLoad(go);
				made.Copy = go.GetComponent<NetworkViewBase>();
			}
			foreach (Client client in s_Clients)
			{
				GameObject prefab = client.Player == owner ? ownerPrefab : proxyPrefab;
				if (prefab == null)
					continue;
				made.Peers.Add(client);
				Wire.Send(client.Address, "spawn", viewId, prefab.name, position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w, values);
			}
			return go;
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
			foreach (KeyValuePair<int, ServerObject> entry in new List<KeyValuePair<int, ServerObject>>(s_ServerObjects))
			{
				if (entry.Value.Owner != owner)
					continue;
				s_ServerObjects.Remove(entry.Key);
				if (entry.Value.Copy)
					Object.Destroy(entry.Value.Copy.gameObject);
				foreach (Client peer in entry.Value.Peers)
					Wire.Send(peer.Address, "destroy", entry.Key);
			}
		}

		// --- Client ---

		// If a server was initialized on that port (any host name) and has room, the server side gets
		// uLink_OnPlayerConnected and then this side uLink_OnConnectedToServer; otherwise this side gets
		// uLink_OnFailedToConnect(NetworkConnectionError).
		public static NetworkConnectionError Connect(string host, int remotePort, string password, params object[] loginData)
		{
			Begin();
			if (s_ClientAddress != null)
				return NetworkConnectionError.AlreadyConnectedToServer;
			string address = "uLink client " + Guid.NewGuid().ToString("N");
			Wire.Open(address);
			s_ClientAddress = address;
			s_ServerAddress = ServerAddress(remotePort);
			object login = loginData == null || loginData.Length == 0 ? null : loginData.Length == 1 ? loginData[0] : loginData;
			if (!Wire.Send(s_ServerAddress, "connect", address, Wire.Write(login)))
			{
				NetworkLoop.Enqueue(() =>
				{
					if (s_ClientAddress != address)
						return;
					CloseClient();
					Broadcast(false, "uLink_OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
				});
			}
			return NetworkConnectionError.NoError;
		}

		// Leaves the server (or stops connecting). Next frame this side gets uLink_OnDisconnectedFromServer and loses
		// its copies of the network objects; the server side gets uLink_OnPlayerDisconnected when it hears of it.
		public static void Disconnect()
		{
			Begin();
			Action hear = Leave();
			if (hear != null)
				NetworkLoop.Enqueue(hear);
		}

		// The same, heard by this side at once.
		public static void DisconnectImmediate()
		{
			Begin();
			Action hear = Leave();
			if (hear != null)
				hear();
		}

		private static Action Leave()
		{
			if (s_ClientAddress == null)
				return null;
			bool connected = s_Client != 0;
			Wire.Send(s_ServerAddress, "leave", s_ClientAddress);
			List<NetworkViewBase> copies = new List<NetworkViewBase>(s_ClientCopies.Values);
			CloseClient();
			if (!connected)
				return null;
			return () =>
			{
				Broadcast(false, "uLink_OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
				foreach (NetworkViewBase copy in copies)
				{
					if (copy)
						Object.Destroy(copy.gameObject);
				}
			};
		}

		private static void CloseClient()
		{
			Wire.Close(s_ClientAddress);
			s_ClientAddress = null;
			s_ServerAddress = null;
			s_Client = 0;
			s_ClientCopies.Clear();
		}

		// --- For NetworkPlayer, NetworkView and the loop ---

		internal static bool IsConnected(int id)
		{
			if (id == 0)
				return s_ServerPort != 0 || s_Client != 0;
			return id == s_Client || s_Clients.Exists(c => c.Player.id == id);
		}

		internal static object LocalData(int id)
		{
			Client client = s_Clients.Find(c => c.Player.id == id);
			return client != null ? client.LoginData : null;
		}

		internal static IPEndPoint EndPoint(int id)
		{
			return new IPEndPoint(IPAddress.Loopback, id == 0 ? s_ServerPort : 50000 + id);
		}

		// Sends the RPC from a copy: to the other copies it names (target: a player's id, or -1 to go by the mode).
		// The server routes every RPC, a client's too.
		internal static void SendRPC(NetworkViewBase from, string rpcName, RPCMode mode, int target, object[] args)
		{
			object[] values = args == null ? new object[0] : Array.ConvertAll(args, Wire.Write);
			if (from.m_Peer == NetworkPlayer.server)
				Route(from.m_ViewId, rpcName, mode, target, values, 0);
			else
				Wire.Send(s_ServerAddress, "rpc", from.m_ViewId, rpcName, (int)mode, target, values, s_Client);
		}

		private static void Route(int viewId, string rpcName, RPCMode mode, int target, object[] values, int sender)
		{
			ServerObject made;
			if (!s_ServerObjects.TryGetValue(viewId, out made))
				return;
			// A client's RPC is heard on the server's frame loop already; the server's own goes round it once.
			if (target >= 0 ? target == 0 : mode != RPCMode.Others || sender != 0)
			{
				if (sender != 0)
					Call(made.Copy, rpcName, values, sender);
				else
					Wire.Send(ServerAddress(s_ServerPort), "call", viewId, rpcName, values, sender);
			}
			foreach (Client peer in made.Peers)
			{
				if (target >= 0 ? peer.Player.id == target : mode == RPCMode.All || (mode == RPCMode.Others && peer.Player.id != sender))
					Wire.Send(peer.Address, "call", viewId, rpcName, values, sender);
			}
		}

		// What came to this copy's server and client since the last frame.
		internal static void Receive()
		{
			if (s_ServerPort != 0)
			{
				foreach (object[] m in Wire.Take(ServerAddress(s_ServerPort)))
					Hear(ServerHears, m);
			}
			if (s_ClientAddress != null)
			{
				foreach (object[] m in Wire.Take(s_ClientAddress))
				{
					if (s_ClientAddress != null)
						Hear(ClientHears, m);
				}
			}
		}

		private static void Hear(Action<object[]> hears, object[] message)
		{
			try
			{
				hears(message);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		private static void ServerHears(object[] m)
		{
			switch ((string)m[0])
			{
			case "connect":
				string address = (string)m[1];
				if (s_Clients.Count >= s_MaxConnections)
				{
					Wire.Send(address, "failed", (int)NetworkConnectionError.TooManyConnectedPlayers);
					return;
				}
				Client client = new Client();
				client.Player = new NetworkPlayer(s_NextPlayerId++);
				client.Address = address;
				client.LoginData = m[2];
				s_Clients.Add(client);
				Wire.Send(address, "accepted", client.Player.id);
				Broadcast(true, "uLink_OnPlayerConnected", client.Player);
				break;
			case "leave":
				Client gone = s_Clients.Find(c => c.Address == (string)m[1]);
				if (gone == null)
					return;
				s_Clients.Remove(gone);
				foreach (ServerObject made in s_ServerObjects.Values)
					made.Peers.Remove(gone);
				Broadcast(true, "uLink_OnPlayerDisconnected", gone.Player);
				break;
			case "rpc":
				Route((int)m[1], (string)m[2], (RPCMode)(int)m[3], (int)m[4], (object[])m[5], (int)m[6]);
				break;
			case "call":
				ServerObject target;
				if (s_ServerObjects.TryGetValue((int)m[1], out target))
					Call(target.Copy, (string)m[2], (object[])m[3], (int)m[4]);
				break;
			}
		}

		private static void ClientHears(object[] m)
		{
			NetworkViewBase copy;
			switch ((string)m[0])
			{
			case "accepted":
				s_Client = (int)m[1];
				Broadcast(false, "uLink_OnConnectedToServer", null);
				break;
			case "failed":
				CloseClient();
				Broadcast(false, "uLink_OnFailedToConnect", (NetworkConnectionError)(int)m[1]);
				break;
			case "spawn":
				Vector3 position = new Vector3((float)m[3], (float)m[4], (float)m[5]);
				Quaternion rotation = new Quaternion((float)m[6], (float)m[7], (float)m[8], (float)m[9]);
				GameObject go = Spawn((int)m[1], new NetworkPlayer(s_Client), FindPrefab((string)m[2]), position, rotation, (object[])m[10]);
				if (go != null)
					s_ClientCopies[(int)m[1]] = go.GetComponent<NetworkViewBase>();
				break;
			case "destroy":
				if (s_ClientCopies.TryGetValue((int)m[1], out copy))
				{
					s_ClientCopies.Remove((int)m[1]);
					if (copy)
						Object.Destroy(copy.gameObject);
				}
				break;
			case "call":
				if (s_ClientCopies.TryGetValue((int)m[1], out copy))
					Call(copy, (string)m[2], (object[])m[3], (int)m[4]);
				break;
			}
		}

		// Calls the method of that name on the copy's scripts whose parameters take the arguments (one more
		// NetworkMessageInfo parameter at the end is given the call's info).
		private static void Call(NetworkViewBase target, string rpcName, object[] values, int sender)
		{
			if (!target)
				return;
			NetworkMessageInfo info = new NetworkMessageInfo(target as NetworkView, new NetworkPlayer(sender));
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
		}

		private static MethodInfo FindRPC(Type type, string rpcName, object[] values, NetworkMessageInfo info, out object[] callArgs)
		{
			for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(MethodFlags))
				{
					if (m.Name != rpcName || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					bool withInfo = ps.Length == values.Length + 1 && ps[values.Length].ParameterType == typeof(NetworkMessageInfo);
					if (ps.Length != values.Length && !withInfo)
						continue;
					callArgs = new object[ps.Length];
					bool fits = true;
					for (int i = 0; i < values.Length && fits; i++)
					{
						try
						{
							callArgs[i] = Wire.Read(values[i], ps[i].ParameterType);
						}
						catch (Exception)
						{
							fits = false;
						}
					}
					if (!fits)
						continue;
					if (withInfo)
						callArgs[values.Length] = info;
					return m;
				}
			}
			callArgs = null;
			return null;
		}

		// --- Inside ---

		private static string ServerAddress(int port)
		{
			return "uLink server :" + port;
		}

		// Starts the delivery loop; if everything was reset (Host.Reset) since the last call, the network is forgotten too.
		private static void Begin()
		{
			if (NetworkLoop.Ensure())
				return;
			if (s_ServerPort != 0)
				Wire.Close(ServerAddress(s_ServerPort));
			if (s_ClientAddress != null)
				CloseClient();
			s_ServerPort = 0;
			s_MaxConnections = 0;
			s_Clients.Clear();
			s_NextPlayerId = 1;
			s_ServerObjects.Clear();
			s_NextViewId = 1;
		}

		private static GameObject LoadPrefab(string name)
		{
			return string.IsNullOrEmpty(name) ? null : Resources.Load(name, typeof(GameObject)) as GameObject;
		}

		// A prefab of this copy of the game by name: one the host made, or one Resources.Load finds.
		private static GameObject FindPrefab(string name)
		{
			foreach (Object o in Engine.FindAllObjects(typeof(GameObject)))
			{
				GameObject asset = (GameObject)o;
				if (asset.m_IsAsset && asset.name == name)
					return asset;
			}
			return LoadPrefab(name);
		}

		private static GameObject Spawn(int viewId, NetworkPlayer peer, GameObject prefab, Vector3 position, Quaternion rotation, object[] values)
		{
			if (prefab == null)
				return null;
			GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
			NetworkView view = go.GetComponent<NetworkView>() ?? go.AddComponent<NetworkView>();
			view.m_ViewId = viewId;
			view.m_Peer = peer;
			view.initialData = values != null ? new BitStream(values) : null;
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
				if (view != null && view.m_ViewId != 0 && (view.m_Peer == NetworkPlayer.server) != serverSide)
					continue;
				Engine.SendMessage(go, message, value, value != null, false);
			}
		}
	}
}
