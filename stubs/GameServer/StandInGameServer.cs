// Stands in for the game's Photon server (Dorvimex.PhotonServer), in process: the stand-in PhotonPeer hands it the
// client's requests. It speaks the real protocol (Base64 protobuf-net payloads in parts, OperationBase keys), keeps the
// documents (PlayerData) of the accounts of the run in memory and runs the server's part of each operation where the
// first commit holds it (the GOPs, the reward functions, the battle logic); it adds no game rule of its own.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer : IPhotonServer
    {
        // One connected client.
        class Session
        {
            public IPhotonServerPeer peer;
            public Account account;
            public readonly Dictionary<int, DataPartCollector> parts = new Dictionary<int, DataPartCollector>();
        }

        delegate ResponseBase Handler(Session session, string data);

        readonly object m_lock = new object();
        readonly Dictionary<IPhotonServerPeer, Session> m_sessions = new Dictionary<IPhotonServerPeer, Session>();
        readonly Dictionary<byte, Handler> m_handlers = new Dictionary<byte, Handler>();
        readonly Dictionary<byte, Type> m_responseTypes = new Dictionary<byte, Type>();
        readonly List<KeyValuePair<IPhotonServerPeer, EventBase>> m_outbox = new List<KeyValuePair<IPhotonServerPeer, EventBase>>();
        string m_address;
        int m_lastKey;
        int m_lastEventId;

        static readonly Dictionary<Type, MethodInfo> s_serializers = new Dictionary<Type, MethodInfo>();

        public StandInGameServer()
        {
            FindResponseTypes();
            RegisterAccountHandlers();
            RegisterItemHandlers();
            RegisterMissionAndMailHandlers();
            RegisterSocialHandlers();
            RegisterBattleHandlers();
            RegisterOtherHandlers();
        }

        #region Public API
        /// <summary>
        /// A new server, plugged into the stand-in PhotonPeer at this address (Config.ServerAddress).
        /// </summary>
        public static StandInGameServer PlugIn(string address)
        {
            StandInGameServer server = new StandInGameServer();
            server.m_address = address;
            PhotonPeer.RegisterServer(address, server);
            return server;
        }

        /// <summary>
        /// Takes the server off its address (and ends its matchmaking); clients connected stay connected.
        /// </summary>
        public void Unplug()
        {
            StopClock();
            if (m_address != null)
            {
                PhotonPeer.UnregisterServer(m_address);
                m_address = null;
            }
        }

        /// <summary>
        /// A copy of the document of the account with this name (as typed at login, any case), or null.
        /// </summary>
        public PlayerData GetDocument(string accountName)
        {
            lock (m_lock)
            {
                Account account = FindAccount(accountName == null ? null : accountName.ToLowerInvariant());
                return account == null ? null : ProtoBuf.Serializer.DeepClone(account.document);
            }
        }

        /// <summary>
        /// Changes the document of the account with this name as an edit of its database rows would (the client
        /// sees it at its next GetAllPlayerData); false when there is no such account.
        /// </summary>
        public bool EditDocument(string accountName, Action<PlayerData> edit)
        {
            lock (m_lock)
            {
                Account account = FindAccount(accountName == null ? null : accountName.ToLowerInvariant());
                if (account == null)
                {
                    return false;
                }
                edit(account.document);
                return true;
            }
        }
        #endregion

        #region IPhotonServer
        public void OnConnect(IPhotonServerPeer peer)
        {
            lock (m_lock)
            {
                m_sessions[peer] = new Session() { peer = peer };
            }
        }

        public void OnDisconnect(IPhotonServerPeer peer)
        {
            lock (m_lock)
            {
                Session session;
                if (m_sessions.TryGetValue(peer, out session))
                {
                    Unbind(session);
                    m_sessions.Remove(peer);
                }
            }
        }

        public void OnOperationRequest(IPhotonServerPeer peer, byte code, Dictionary<byte, object> parameters)
        {
            lock (m_lock)
            {
                Session session;
                if (!m_sessions.TryGetValue(peer, out session))
                {
                    return;
                }

                object id, data, part, isLastPart;
                if (parameters == null
                    || !parameters.TryGetValue(OperationBase.OperationIdKey, out id) || !(id is int)
                    || !parameters.TryGetValue(OperationBase.DataKey, out data) || !(data is string)
                    || !parameters.TryGetValue(OperationBase.PartKey, out part) || !(part is int)
                    || !parameters.TryGetValue(OperationBase.IsLastPartKey, out isLastPart) || !(isLastPart is bool))
                {
                    DorvimexLogger.LogError("GameServer: malformed request " + code);
                    return;
                }

                // The parts of a request come with its operation id; it is whole when its last part is in.
                int operationId = (int)id;
                DataPartCollector collector;
                if (!session.parts.TryGetValue(operationId, out collector))
                {
                    collector = new DataPartCollector();
                    session.parts[operationId] = collector;
                }
                collector.Insert(code, (string)data, (int)part, (bool)isLastPart);
                if (!collector.IsFull)
                {
                    return;
                }
                session.parts.Remove(operationId);

                Handle(session, code, operationId, collector.Data ?? string.Empty);
            }
        }
        #endregion

        #region Dispatch
        // Caller holds m_lock.
        void Handle(Session session, byte code, int operationId, string data)
        {
            Handler handler;
            ResponseBase response;
            m_outbox.Clear();
            try
            {
                if (m_handlers.TryGetValue(code, out handler))
                {
                    response = handler(session, data);
                }
                else
                {
                    response = Refuse(code, GameOPResultCode.ThisFunctionIsNotExist);
                }
            }
            catch (Exception e)
            {
                DorvimexLogger.LogError("GameServer: operation " + code + " failed: " + e);
                m_outbox.Clear();
                response = Refuse(code, GameOPResultCode.NotExcute);
            }

            if (response != null)
            {
                Send(session.peer, code, operationId, Serialize(response), false);
            }

            // Events an operation causes follow its response.
            SendEvents();
        }

        // Sends the events gathered in the outbox. Caller holds m_lock.
        void SendEvents()
        {
            List<KeyValuePair<IPhotonServerPeer, EventBase>> events = new List<KeyValuePair<IPhotonServerPeer, EventBase>>(m_outbox);
            m_outbox.Clear();
            foreach (KeyValuePair<IPhotonServerPeer, EventBase> ev in events)
            {
                Send(ev.Key, ev.Value.Code, ++m_lastEventId, Serialize(ev.Value), true);
            }
        }

        // A handler of a request any client may send.
        void OnAnyone<TRequest>(Func<Session, TRequest, ResponseBase> handler) where TRequest : RequestBase
        {
            m_handlers[CodeOf<TRequest>()] = (session, data) => handler(session, OperationBase.Deserialize<TRequest>(data));
        }

        // A handler of a request of a logged-in account; others are refused.
        void On<TRequest>(Func<Account, TRequest, ResponseBase> handler) where TRequest : RequestBase
        {
            byte code = CodeOf<TRequest>();
            m_handlers[code] = (session, data) =>
            {
                if (session.account == null)
                {
                    return Refuse(code, GameOPResultCode.NoAccountOrPasswordError);
                }
                // The server's daily jobs catch up first (no event while the account fetches its whole document).
                RunDailyRoutines(session.account, !(typeof(TRequest) == typeof(GetAllPlayerDataRequest)));
                return handler(session.account, OperationBase.Deserialize<TRequest>(data));
            };
        }

        // A request this server does not serve (the test cheats and the like).
        void Refused<TRequest>() where TRequest : RequestBase
        {
            byte code = CodeOf<TRequest>();
            m_handlers[code] = (session, data) => Refuse(code, GameOPResultCode.ThisFunctionIsNotExist);
        }

        static byte CodeOf<T>() where T : OperationBase
        {
            object op = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            RequestBase request = op as RequestBase;
            if (request != null)
            {
                return request.Code;
            }
            ResponseBase response = op as ResponseBase;
            if (response != null)
            {
                return response.Code;
            }
            return ((EventBase)op).Code;
        }

        // The response class of each code, as the client reads it (the first class by name holding a code).
        void FindResponseTypes()
        {
            Type[] types;
            try
            {
                types = typeof(ResponseBase).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
            }
            Array.Sort(types, (a, b) => string.CompareOrdinal(a.FullName, b.FullName));
            foreach (Type type in types)
            {
                if (type.IsAbstract || type.ContainsGenericParameters || !typeof(ResponseBase).IsAssignableFrom(type))
                {
                    continue;
                }
                byte code = ((ResponseBase)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type)).Code;
                if (!m_responseTypes.ContainsKey(code))
                {
                    m_responseTypes[code] = type;
                }
            }
        }

        // The response of an operation with only its result code set.
        ResponseBase Refuse(byte code, GameOPResultCode result)
        {
            Type type;
            if (!m_responseTypes.TryGetValue(code, out type))
            {
                return null;
            }
            ResponseBase response = (ResponseBase)Activator.CreateInstance(type, true);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(GameOPResultCode))
                {
                    field.SetValue(response, result);
                    break;
                }
            }
            return response;
        }
        #endregion

        #region Sending
        static string Serialize(OperationBase operation)
        {
            MethodInfo serialize;
            lock (s_serializers)
            {
                Type type = operation.GetType();
                if (!s_serializers.TryGetValue(type, out serialize))
                {
                    serialize = typeof(OperationBase).GetMethod("Serialize").MakeGenericMethod(type);
                    s_serializers[type] = serialize;
                }
            }
            return (string)serialize.Invoke(null, new object[] { operation });
        }

        // A response or an event, in parts of OperationBase.OperationMaxLength as the client sends its requests.
        static void Send(IPhotonServerPeer peer, byte code, int id, string data, bool isEvent)
        {
            int part = 0;
            while (true)
            {
                bool isLast = data.Length <= OperationBase.OperationMaxLength;
                string piece = isLast ? data : data.Substring(0, OperationBase.OperationMaxLength);
                data = isLast ? string.Empty : data.Substring(OperationBase.OperationMaxLength);

                Dictionary<byte, object> parameters = new Dictionary<byte, object>
                {
                    { OperationBase.OperationIdKey, id },
                    { OperationBase.DataKey, piece },
                    { OperationBase.PartKey, part },
                    { OperationBase.IsLastPartKey, isLast },
                };
                if (isEvent)
                {
                    peer.SendEvent(new EventData() { Code = code, Parameters = parameters });
                }
                else
                {
                    peer.SendOperationResponse(new OperationResponse() { OperationCode = code, Parameters = parameters });
                }

                if (isLast)
                {
                    return;
                }
                ++part;
            }
        }

        // An event to where an account is logged in now, sent after the response of the operation being handled
        // (serialized then); dropped when it is not logged in.
        void SendEvent(Account account, EventBase ev)
        {
            if (account != null && account.session != null)
            {
                m_outbox.Add(new KeyValuePair<IPhotonServerPeer, EventBase>(account.session.peer, ev));
            }
        }
        #endregion

        // A fresh key, as a database gives one to a new row.
        int NextKey()
        {
            return ++m_lastKey;
        }
    }
}
