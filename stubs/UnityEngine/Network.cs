// Stand-in for Unity's legacy networking (Network and its enums, plus Application.RequestUserAuthorization): an in-process server on a port, connections from local addresses, messages sent at the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToServer = 16, TooManyConnectedPlayers = 18, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2, IncorrectParameters = -3, EmptyConnectTarget = -4 }
    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

    public struct NetworkPlayer
    {
        internal readonly int index;
        internal NetworkPlayer(int index) { this.index = index; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
        public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).index == index; }
        public override int GetHashCode() { return index; }
        public override string ToString() { return index.ToString(); }
    }

    public static class Network
    {
        class Server { public int port, maxConnections; public readonly List<NetworkPlayer> clients = new List<NetworkPlayer>(); }

        static Server server;          // the server this peer runs, if any
        static Server joined;          // the server this peer is a client of, if any
        static NetworkPlayer me;       // this peer's player as a client
        static int nextPlayer = 1, attempt;
        static bool connecting;
        static readonly List<System.Action> due = new List<System.Action>();
        static readonly Dictionary<NetworkPlayer, List<string>> buffered = new Dictionary<NetworkPlayer, List<string>>();
        static readonly List<KeyValuePair<GameObject, NetworkPlayer>> owned = new List<KeyValuePair<GameObject, NetworkPlayer>>();

        static Network()
        {
            Engine.FrameStart += () => { var now = due.ToArray(); due.Clear(); foreach (var a in now) a(); };
            Engine.Resetting += () =>
            {
                server = joined = null; connecting = false; nextPlayer = 1; attempt++;
                due.Clear(); buffered.Clear(); owned.Clear();
            };
        }

        public static bool isServer { get { return server != null; } }
        public static bool isClient { get { return joined != null; } }
        /// <summary>This peer: its client player when connected, else the server's player 0 (-1 when not networked).</summary>
        public static NetworkPlayer player { get { return isClient ? me : new NetworkPlayer(isServer ? 0 : -1); } }
        /// <summary>On a server its clients; on a client the server.</summary>
        public static NetworkPlayer[] connections
        {
            get { return server != null ? server.clients.ToArray() : joined != null ? new[] { new NetworkPlayer(0) } : new NetworkPlayer[0]; }
        }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (server != null) { Debug.LogError("Failed to initialize network interface. Is the listen port already in use?"); return NetworkConnectionError.CreateSocketOrThreadFailure; }
            if (listenPort <= 0 || listenPort > 65535 || connections < 0) return NetworkConnectionError.IncorrectParameters;
            server = new Server { port = listenPort, maxConnections = connections };
            due.Add(() => Engine.SendToAll("OnServerInitialized"));
            return NetworkConnectionError.NoError;
        }

        /// <summary>Starts connecting; the answer (OnConnectedToServer or OnFailedToConnect) comes at the next frame.</summary>
        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            if (joined != null || connecting) { Debug.LogError("Already connected to a server"); return NetworkConnectionError.AlreadyConnectedToAnotherServer; }
            if (string.IsNullOrEmpty(IP)) return NetworkConnectionError.EmptyConnectTarget;
            connecting = true;
            int mine = ++attempt;
            due.Add(() => { if (mine == attempt) FinishConnect(IP, remotePort); });
            return NetworkConnectionError.NoError;
        }

        static void FinishConnect(string ip, int port)
        {
            connecting = false;
            Server s = server != null && server.port == port && IsLocal(ip) ? server : null;
            if (s == null) { Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed); return; }
            if (s.clients.Count >= s.maxConnections) { Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers); return; }
            me = new NetworkPlayer(nextPlayer++);
            s.clients.Add(me); joined = s;
            Engine.SendToAll("OnPlayerConnected", me);
            Engine.SendToAll("OnConnectedToServer");
        }

        static bool IsLocal(string ip)
        {
            ip = ip.Trim().ToLowerInvariant();
            if (ip == "localhost" || ip == "::1" || ip.StartsWith("127.")) return true;
            try
            {
                if (ip == System.Net.Dns.GetHostName().ToLowerInvariant()) return true;
                foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    foreach (var a in nic.GetIPProperties().UnicastAddresses)
                        if (a.Address.ToString().ToLowerInvariant() == ip) return true;
            }
            catch (System.Exception) { }
            return false;
        }

        /// <summary>Closes this peer's connection and server; the server hears OnPlayerDisconnected, this peer OnDisconnectedFromServer, at the next frame.</summary>
        public static void Disconnect(int timeout = 200)
        {
            attempt++;
            bool was = connecting || joined != null || server != null;
            connecting = false;
            if (joined != null)
            {
                var s = joined; var p = me; joined = null;
                s.clients.Remove(p);
                if (s == server) due.Add(() => Engine.SendToAll("OnPlayerDisconnected", p));
            }
            server = null;
            if (was) due.Add(() => Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
        }

        /// <summary>Drops the calls that player left buffered for peers joining later.</summary>
        public static void RemoveRPCs(NetworkPlayer player) { buffered.Remove(player); }

        /// <summary>Destroys the objects that player network-instantiated.</summary>
        public static void DestroyPlayerObjects(NetworkPlayer player)
        {
            foreach (var o in owned.FindAll(e => e.Value == player)) if (o.Key != null) Object.Destroy(o.Key);
            owned.RemoveAll(e => e.Value == player);
        }

        /// <summary>Records an object this peer made over the network: owned by Network.player, with its buffered instantiate call.</summary>
        internal static void Instantiated(GameObject go, string call)
        {
            var p = player;
            owned.Add(new KeyValuePair<GameObject, NetworkPlayer>(go, p));
            List<string> calls;
            if (!buffered.TryGetValue(p, out calls)) buffered[p] = calls = new List<string>();
            calls.Add(call);
        }

        /// <summary>The calls buffered for that player (readable state).</summary>
        public static IReadOnlyList<string> BufferedRPCs(NetworkPlayer player)
        {
            List<string> calls;
            return buffered.TryGetValue(player, out calls) ? calls : new List<string>();
        }
    }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static partial class Application
    {
        static class Authorization
        {
            internal static UserAuthorization granted;
            static Authorization() { Engine.Resetting += () => granted = 0; }
        }
        /// <summary>The host is the device: the asked-for permission is granted.</summary>
        public static void RequestUserAuthorization(UserAuthorization mode) { Authorization.granted |= mode; }
    }
}
