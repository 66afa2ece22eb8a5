// Stand-in for the Unity engine's legacy networking, and for the other player's game: there is no
// second peer and nothing goes over a network. This peer becomes a server or a client of a stand-in
// server, the engine's messages follow, and an RPC to All or AllBuffered runs on this peer alone.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkConnectionError { NoError }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return Network.port; } }
	}

	public static class Network
	{
		internal static int port;
		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
		public static bool useNat;
		public static bool isMessageQueueRunning = true;
		public static int levelPrefix { get; private set; }
		public static bool sendingEnabled = true;

		internal static void Reset()
		{
			peerType = NetworkPeerType.Disconnected;
			port = 0; useNat = false; isMessageQueueRunning = true; sendingEnabled = true; levelPrefix = 0;
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort)
		{
			peerType = NetworkPeerType.Server;
			port = listenPort;
			Engine.Broadcast("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			peerType = NetworkPeerType.Client;
			port = remotePort;
			Engine.Broadcast("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect(int timeout)
		{
			peerType = NetworkPeerType.Disconnected;
			Engine.Broadcast("OnDisconnectedFromServer");
		}

		public static void SetSendingEnabled(int group, bool enabled) { sendingEnabled = enabled; }
		public static void SetLevelPrefix(int prefix) { levelPrefix = prefix; }
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) { return Object.Instantiate(prefab, position, rotation); }
		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
	}

	public class NetworkView : Behaviour
	{
		// Only a method marked [RPC] on this object's scripts is called.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode != RPCMode.All && mode != RPCMode.AllBuffered) return;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Engine.Method(b.GetType(), name, args.Length);
				if (m == null || m.GetCustomAttribute<RPC>() == null) continue;
				Engine.Run(b, m, args);
				return;
			}
			Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}
	}
}
