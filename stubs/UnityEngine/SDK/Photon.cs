// Stand-in for the ExitGames Photon client library (Photon3Unity3D): the PhotonPeer API DorvimexPhotonClient uses.
// There is no network: a peer reaches an in-process server registered for its address (PhotonPeer.RegisterServer),
// e.g. the stand-in game server. Everything is thread-safe: the client calls Service() from its own thread.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, InitializingApplication = 10, Connected = 3, Disconnecting = 4 }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        ExceptionOnConnect = 1023,
        SendError = 1030,
        QueueOutgoingReliableWarning = 1031,
        QueueOutgoingUnreliableWarning = 1027,
        QueueOutgoingAcksWarning = 1032,
        QueueIncomingReliableWarning = 1033,
        QueueIncomingUnreliableWarning = 1035,
        TimeoutDisconnect = 1040,
        EncryptionEstablished = 1048,
        EncryptionFailedToEstablish = 1049,
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    // ---- stand-in only: the in-process server side ----
    public interface IPhotonServer
    {
        void OnConnect(IPhotonServerPeer peer);
        void OnOperationRequest(IPhotonServerPeer peer, byte code, Dictionary<byte, object> parameters);
        void OnDisconnect(IPhotonServerPeer peer);
    }

    // The server's handle on one connected client; responses and events reach the client at its next Service().
    public interface IPhotonServerPeer
    {
        void SendOperationResponse(OperationResponse response);
        void SendEvent(EventData ev);
        void Disconnect();
    }

    public class PhotonPeer
    {
        static readonly Dictionary<string, IPhotonServer> s_Servers = new Dictionary<string, IPhotonServer>();

        // Plugs an in-process server in at an address ("127.0.0.1:5055"), compared as given.
        public static void RegisterServer(string address, IPhotonServer server) { lock (s_Servers) s_Servers[address] = server; }
        public static void UnregisterServer(string address) { lock (s_Servers) s_Servers.Remove(address); }

        static readonly List<WeakReference<PhotonPeer>> s_Peers = new List<WeakReference<PhotonPeer>>();
        static int s_InService;

        // Stand-in only: whether some connected peer still has requests to hand to its server or callbacks to raise, or
        // a peer is busy with them (the host lets the network catch up before it runs the next frame).
        public static bool HasPendingTraffic
        {
            get
            {
                if (System.Threading.Volatile.Read(ref s_InService) > 0) return true;
                lock (s_Peers)
                {
                    s_Peers.RemoveAll(w => { PhotonPeer p; return !w.TryGetTarget(out p); });
                    foreach (var w in s_Peers)
                    {
                        PhotonPeer p;
                        if (w.TryGetTarget(out p)) lock (p.m_Lock) if (p.m_State != PeerStateValue.Disconnected && (p.m_Requests.Count > 0 || p.m_Incoming.Count > 0)) return true;
                    }
                }
                return false;
            }
        }

        readonly object m_Lock = new object();
        readonly IPhotonPeerListener m_Listener;
        readonly Queue<KeyValuePair<byte, Dictionary<byte, object>>> m_Requests = new Queue<KeyValuePair<byte, Dictionary<byte, object>>>();
        readonly Queue<Action> m_Incoming = new Queue<Action>();
        IPhotonServer m_Server;
        ServerSide m_ServerSide;
        PeerStateValue m_State = PeerStateValue.Disconnected;

        /// <summary>
        /// The protocol argument is ignored in this stub, whereas the Photon library connects over
        /// UDP or TCP as chosen here; the only transport in this stub is the in-process server
        /// registered for the address.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            m_Listener = listener;
            lock (s_Peers) s_Peers.Add(new WeakReference<PhotonPeer>(this));
        }

        /// <summary>
        /// The timeout is only stored in this stub: no peer is ever dropped for silence, unlike the
        /// Photon library, which disconnects with TimeoutDisconnect once this many milliseconds
        /// pass without an answer.
        /// </summary>
        public int DisconnectTimeout { get; set; }
        public PeerStateValue PeerState { get { lock (m_Lock) return m_State; } }

        public bool Connect(string serverAddress, string applicationName)
        {
            IPhotonServer server;
            lock (s_Servers) s_Servers.TryGetValue(serverAddress ?? "", out server);
            ServerSide side = null;
            lock (m_Lock)
            {
                if (m_State != PeerStateValue.Disconnected) return false;
                m_Requests.Clear();
                if (server == null)
                {
                    m_Incoming.Enqueue(() => m_Listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
                    return true;
                }
                m_Server = server;
                m_ServerSide = side = new ServerSide(this);
                m_State = PeerStateValue.Connecting;
                m_Incoming.Enqueue(() =>
                {
                    lock (m_Lock) if (m_State == PeerStateValue.Connecting) m_State = PeerStateValue.Connected;
                    m_Listener.OnStatusChanged(StatusCode.Connect);
                });
            }
            server.OnConnect(side);
            return true;
        }

        /// <summary>
        /// This stub reports EncryptionEstablished at the next Service() without involving the
        /// server, while the Photon library first exchanges keys with the server and can report
        /// EncryptionFailedToEstablish.
        /// </summary>
        public void EstablishEncryption()
        {
            lock (m_Lock)
            {
                if (m_State != PeerStateValue.Connected) return;
                m_Incoming.Enqueue(() => m_Listener.OnStatusChanged(StatusCode.EncryptionEstablished));
            }
        }

        /// <summary>
        /// The reliability, channel and encrypt arguments are ignored in this stub, where every
        /// request is delivered in order. The Photon library honours them for each operation.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            lock (m_Lock)
            {
                if (m_State != PeerStateValue.Connected) return false;
                m_Requests.Enqueue(new KeyValuePair<byte, Dictionary<byte, object>>(customOpCode, new Dictionary<byte, object>(customOpParameters ?? new Dictionary<byte, object>())));
                return true;
            }
        }

        public void Disconnect()
        {
            IPhotonServer server;
            ServerSide side;
            lock (m_Lock)
            {
                if (m_State == PeerStateValue.Disconnected) return;
                server = m_Server;
                side = m_ServerSide;
                Drop(StatusCode.Disconnect);
            }
            if (server != null) server.OnDisconnect(side);
        }

        // Caller holds m_Lock.
        void Drop(StatusCode status)
        {
            m_State = PeerStateValue.Disconnected;
            m_Server = null;
            if (m_ServerSide != null) m_ServerSide.m_Closed = true;
            m_ServerSide = null;
            m_Requests.Clear();
            m_Incoming.Enqueue(() => m_Listener.OnStatusChanged(status));
        }

        // Hands the queued requests to the server, then raises what came back on the listener, in order.
        public void Service()
        {
            System.Threading.Interlocked.Increment(ref s_InService);
            try { ServiceQueues(); }
            finally { System.Threading.Interlocked.Decrement(ref s_InService); }
        }

        void ServiceQueues()
        {
            while (true)
            {
                KeyValuePair<byte, Dictionary<byte, object>> request;
                IPhotonServer server;
                ServerSide side;
                lock (m_Lock)
                {
                    if (m_Requests.Count == 0 || m_Server == null) break;
                    request = m_Requests.Dequeue();
                    server = m_Server;
                    side = m_ServerSide;
                }
                server.OnOperationRequest(side, request.Key, request.Value);
            }
            while (true)
            {
                Action callback;
                lock (m_Lock)
                {
                    if (m_Incoming.Count == 0) break;
                    callback = m_Incoming.Dequeue();
                }
                callback();
            }
        }

        sealed class ServerSide : IPhotonServerPeer
        {
            readonly PhotonPeer m_Peer;
            internal bool m_Closed;

            internal ServerSide(PhotonPeer peer) { m_Peer = peer; }

            public void SendOperationResponse(OperationResponse response)
            {
                lock (m_Peer.m_Lock) if (!m_Closed) m_Peer.m_Incoming.Enqueue(() => m_Peer.m_Listener.OnOperationResponse(response));
            }

            public void SendEvent(EventData ev)
            {
                lock (m_Peer.m_Lock) if (!m_Closed) m_Peer.m_Incoming.Enqueue(() => m_Peer.m_Listener.OnEvent(ev));
            }

            // The server ends the connection: the client hears Disconnect.
            public void Disconnect()
            {
                lock (m_Peer.m_Lock) if (!m_Closed) m_Peer.Drop(StatusCode.Disconnect);
            }
        }
    }
}
