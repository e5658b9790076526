/*
 * Keeps one shared Photon connection to the game server and carries each request and reply between
 * game code and the server. It connects, starts encryption, runs a version check and login, then
 * sends queued requests one at a time. Outgoing request strings are split into size-limited parts,
 * and incoming response and event parts are joined again before they are deserialized. A private
 * worker thread calls Peer.Service, moves m_state forward and sends queued requests. Photon runs
 * the listener methods from inside Service, so they run on that thread too. Replies go to
 * callbacks looked up by their exact runtime type in two tables.
 */
#define DORVIMEX_DEBUG_LOG

using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

using Dorvimex.Game.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient.Exceptions;


using Dorvimex.Game.GameOP;

namespace Dorvimex.PhotonClient
{
    /// <summary>
    /// Implements IPhotonPeerListener. Peer.Service is called only from the update thread, so every
    /// listener method below runs there. SendRequest and the callback registration methods can be
    /// called from other threads, which is why m_requestLock and m_callbackLock exist.
    /// </summary>
    public class DorvimexPhotonClient : IPhotonPeerListener
    {
        // Fields
        public static DorvimexPhotonClient Instance = null;

        /// <summary>
        /// Created and started by InitializeClient. Release stops it by setting its done flag, so
        /// the loop ends at its next check rather than at once.
        /// </summary>
        private PhotonClientUpdateThreadJob m_updateThread = null;
        private PhotonPeer m_peer = null;
		/// <summary>
		/// Drives the update thread's steps: Connected leads to a version check, VersionChecked
		/// leads to login, and LoggedIn lets the queue drain. Release and the thread's onFinished
		/// both set it back to NotConnected.
		/// </summary>
		private PhotonClientState m_state = PhotonClientState.NotConnected;

        public delegate void RequestFailedDelegate();
		/// <summary>
		/// Raised only when adding a request to m_requests throws, after the client has already
		/// disconnected.
		/// </summary>
		public RequestFailedDelegate RequestFailedEvents = null;


        /// <summary>
        /// With a limit of 2, the first Disconnect status while logged in raises the count to 1 and
        /// only disconnects. A second one before encryption is established again raises it to 2 and
        /// calls FailToConnect.
        /// </summary>
        private static int s_maxDisconnectCount = 2;
        private int m_disconnectCount = 0;


		/// <summary>
		/// A non-null value makes ShouldAutoConnect true. It is set when a LogInRequest is sent,
		/// replaced by the login data in a successful LogInResponse, and cleared by Disconnect and
		/// ClearAutoConnect.
		/// </summary>
		private Dorvimex.Game.Data.LoginData m_loginData = null;

        private Dorvimex.Core.Utilities.DorvimexDeviceType m_deviceType;

        #region Public Property
        // Photon extension start
        public Version currentClientVersion = new Version(1, 1, 0, 0);
        public bool shouldAutoVersionCheck = true;

        /// <summary>
        /// Lookup uses the exact runtime type of a response or event, so a callback stored under a
        /// base type does not fire for derived types. Disconnect replaces this table with an empty
        /// one.
        /// </summary>
        public Dictionary<Type, List<Delegate>> callbackTable = new Dictionary<Type, List<Delegate>>();
        /// <summary>
        /// Callbacks here are not cleared by Disconnect or unregisterAllCallback. The reconnect
        /// path in the update thread hands this table to the replacement instance.
        /// </summary>
        public Dictionary<Type, List<Delegate>> cannotDestroyCallbackTable = new Dictionary<Type, List<Delegate>>();
        /// <summary>
        /// Guards m_requests. The update thread also holds it for the whole auto-reconnect
        /// sequence.
        /// </summary>
        public object m_requestLock = new object();
        private object m_callbackLock = new object();
        /// <summary>
        /// Ordered by OperationComparer, so the head is the lowest operationId. The update thread
        /// sends only the head, and only once the state is LoggedIn.
        /// </summary>
        public MinHeap<OperationBase> m_requests = new MinHeap<OperationBase>(new OperationComparer());
        /// <summary>
        /// Holds each request passed to SendRequestToServer, keyed by its operationId, until a
        /// response with that id arrives. A FailSequenceResponse re-queues entries from here.
        /// </summary>
        public Dictionary<int, OperationBase> m_storeOperations = new Dictionary<int, OperationBase>();
        // Photon extension end
        private int m_operationID = System.Int32.MinValue;
        public PhotonPeer Peer
        {
            get { return m_peer; }
        }
        public string ServerAddress { get; set; }
        public string ServerApplication { get; set; }
        public PhotonClientState State { get { return m_state; } }

        public event Action ConnectionEstablishedEvents;
        public event Action EncryptionEstablishedEvents;
        public event Action TimeoutDisconnectEvents;



        // SSPC extension start
        private object m_operationIDLock = new object();
        /// <summary>
        /// Partially received response payloads, keyed by operation id, so parts of different
        /// responses can arrive interleaved.
        /// </summary>
        private Dictionary<int, DataPartCollector> m_responseParts = new Dictionary<int, DataPartCollector>();
        /// <summary>
        /// Same as m_responseParts but for events, keyed by the event's own id in a separate
        /// dictionary, so event and response ids never collide.
        /// </summary>
        private Dictionary<int, DataPartCollector> m_eventParts = new Dictionary<int, DataPartCollector>();
        #endregion

        #region construct
        /// <summary>
        /// Both constructors run InitializeClient, which starts the update thread, so each new
        /// instance has its own running thread.
        /// </summary>
        private DorvimexPhotonClient()
        {
            InitializeClient();
        }
        /// <summary>
        /// Used by GetPhotonClient. The device type is set before InitializeClient starts the
        /// thread.
        /// </summary>
        private DorvimexPhotonClient(Dorvimex.Core.Utilities.DorvimexDeviceType deviceType)
        {
            m_deviceType = deviceType;
            InitializeClient();
        }
        #endregion

        #region IPhotonPeerListener implement
        /// <summary>
        /// Photon debug output is discarded.
        /// </summary>
        void IPhotonPeerListener.DebugReturn(DebugLevel level, string message)
        {
        }

        /// <summary>
        /// Events whose code is not defined in PhotonEventCode, or has no deserializer, are ignored
        /// without logging.
        /// </summary>
        void IPhotonPeerListener.OnEvent(EventData eventData)
        {
            byte eventCode = eventData.Code;
            if (Enum.IsDefined(typeof(PhotonEventCode), eventCode) && OperationClient.EventDesrializerTable.ContainsKey(eventCode))
            {
                // The casts assume every event carries the id, data, part and last-part parameters
                // with exactly these types.
                int eventId = (int)eventData.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.OperationIdKey];
                string data = (string)eventData.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.DataKey];
                int part = (int)eventData.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.PartKey];
                bool isLastPart = (bool)eventData.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.IsLastPartKey];

                // The first part seen for an id creates the collector. Later parts reuse it until
                // the payload is complete.
                if(!m_eventParts.ContainsKey(eventId))
                {
                    DataPartCollector collector = new DataPartCollector();
                    m_eventParts[eventId] = collector;
                }
                m_eventParts[eventId].Insert(eventCode, data, part, isLastPart);
                if(m_eventParts[eventId].IsFull)
                {
                    // The entry is removed before dispatch, so a later event that reuses this id
                    // starts with a new collector.
                    EventBase theEvent = OperationClient.EventDesrializerTable[eventCode]((string)m_eventParts[eventId].Data);
                    m_eventParts.Remove(eventId);

                    HandleEvent(theEvent);
                }
            }
        }

        /// <summary>
        /// Same part-joining scheme as OnEvent, applied to operation responses keyed by operation
        /// id.
        /// </summary>
        void IPhotonPeerListener.OnOperationResponse(OperationResponse operationResponse)
        {
            byte opCode = operationResponse.OperationCode;
            DorvimexLogger.Log("FPC: on operation response: Code " + opCode);
            DorvimexLogger.Log("FPC: Enum.IsDefined(typeof(PhotonOperationCode), code) " + Enum.IsDefined(typeof(PhotonOperationCode), opCode));
            DorvimexLogger.Log("FPC: OperationClient.ResponseFactory.ContainsKey(code) " + OperationClient.ResponseDeserializerTable.ContainsKey(opCode));
            if (Enum.IsDefined(typeof(PhotonOperationCode), opCode) && OperationClient.ResponseDeserializerTable.ContainsKey(opCode))
            {
                // As with events, each response parameter is cast directly to its expected type.
                int resID = (int)operationResponse.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.OperationIdKey];
                string data = (string)operationResponse.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.DataKey];
                int part = (int)operationResponse.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.PartKey];
                bool isLastPart = (bool)operationResponse.Parameters[Dorvimex.Core.Photon.Operations.OperationBase.IsLastPartKey];


                if (!m_responseParts.ContainsKey(resID))
                {
                    DataPartCollector collector = new DataPartCollector();
                    m_responseParts[resID] = collector;

                }
                m_responseParts[resID].Insert(opCode, data, part, isLastPart);
                if (m_responseParts[resID].IsFull)
                {
                    ResponseBase theResponse = OperationClient.ResponseDeserializerTable[opCode]((string)m_responseParts[resID].Data);
                    // Stamps the deserialized response with the transport-level id, so
                    // HandleResponse can match it to the entry in m_storeOperations.
                    theResponse.operationId = resID;
                    m_responseParts.Remove(resID);
                    HandleResponse(theResponse);
                }
            }
        }

        /// <summary>
        /// Runs during Peer.Service on the update thread. Exceptions thrown here reach the catch
        /// around Service in threadFunction.
        /// </summary>
        void IPhotonPeerListener.OnStatusChanged(StatusCode statusCode)
        {
            DorvimexLogger.LogWarning("FPC:  Status Change: to " + statusCode);

            switch (statusCode)
            {
                case StatusCode.Connect:    // 連線狀態改變為 Connect
                    if (ConnectionEstablishedEvents != null && ConnectionEstablishedEvents.GetInvocationList().Length > 0)
                    {
                        ConnectionEstablishedEvents();
                    }
                    // The connection counts as Connected only when EncryptionEstablished arrives.
                    // That change is what makes the update thread start the version check.
                    m_peer.EstablishEncryption();
                    break;

                case StatusCode.Disconnect: // 連線狀態改變為 Disconnect
                    // A disconnect before login counts as a failed connection attempt.
                    if (m_state != PhotonClientState.LoggedIn)
                    {
                        FailToConnect();
                    }
                    else
                    {
                        // The state becomes NotConnected before DisconnectHandler runs and before
                        // Disconnect, so the update thread stops calling Service on this peer.
                        m_state = PhotonClientState.NotConnected;

                        if (DisconnectHandler != null && DisconnectHandler.GetInvocationList().Length > 0)
                        {
                            DisconnectHandler();
                        }

                        // Counts disconnects since the last EncryptionEstablished, which resets
                        // this counter.
                        ++m_disconnectCount;
                        if (m_disconnectCount >= s_maxDisconnectCount)
                        {
                            FailToConnect();
                        }
                        else
                        {
                            DorvimexLogger.LogWarning("FPC: Disconnect(), DorvimexPhotonClient:325");
                            this.Disconnect();
                        }
                    }
                    break;
                case StatusCode.TimeoutDisconnect: // Timeout 斷線
                    // A timeout only raises TimeoutDisconnectEvents and leaves the state as it is.
                    if (TimeoutDisconnectEvents != null && TimeoutDisconnectEvents.GetInvocationList().Length > 0)
                    {
                        TimeoutDisconnectEvents();
                    }
                    break;
                // 請求加密成功
                case StatusCode.EncryptionEstablished:
                    // The version check and login steps in the update thread start from this
                    // state.
                    m_state = PhotonClientState.Connected;

                    if (EncryptionEstablishedEvents != null && EncryptionEstablishedEvents.GetInvocationList().Length > 0)
                    {
                        EncryptionEstablishedEvents();
                    }

                    m_disconnectCount = 0;
                    break;

                case StatusCode.EncryptionFailedToEstablish:    // 加密請求失敗
                    // This and the next exception leave Service. The update thread catches
                    // ServerConnectionException and calls Reset.
                    throw new ServerConnectionException("FPC: Encryption failed to establish.");

                case StatusCode.ExceptionOnConnect:             // 無法連線，可能是網路環境有問題
                    throw new ServerConnectionException("FPC: Cannot connect to server.");

                // Send errors and queue-size warnings are only logged. The connection stays up.
                case StatusCode.SendError:
                case StatusCode.QueueOutgoingAcksWarning:
                case StatusCode.QueueOutgoingReliableWarning:
                case StatusCode.QueueOutgoingUnreliableWarning:
                case StatusCode.QueueIncomingReliableWarning:
                case StatusCode.QueueIncomingUnreliableWarning:
                    DorvimexLogger.LogWarning("FPC: Warning: " + statusCode.ToString());
                    break;

                default:                  // 連線異常或斷線
                    {
                        // Any other status drops the client: a full failure if not yet logged in,
                        // otherwise only a disconnect.
                        if (m_state != PhotonClientState.LoggedIn)
                        {
                            FailToConnect();
                        }
                        else
                        {
                            DorvimexLogger.LogWarning("FPC: Disconnect(), DorvimexPhotonClient:393");
                            this.Disconnect();
                        }
                    }
                    break;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Creates the shared instance on first use. Later calls only update the device type of the
        /// existing one, so its connection and thread are kept.
        /// </summary>
        public static DorvimexPhotonClient GetPhotonClient(Dorvimex.Core.Utilities.DorvimexDeviceType deviceType)
        {
            if (Instance == null)
            {
                Instance = new DorvimexPhotonClient(deviceType);
            }
            else
            {
                Instance.m_deviceType = deviceType;
            }
            return Instance;
        }
        /// <summary>
        /// Login data is kept after a login attempt, which makes the update thread log in again
        /// after version checks and reconnects.
        /// </summary>
        public bool ShouldAutoConnect
        {
            get { return m_loginData != null; }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Sends one part as a custom Photon operation. It returns false without sending when the
        /// peer is missing or not Connected, and it turns a thrown exception into false.
        /// </summary>
        private bool SendRequest(byte code, int id, string data, int part, bool isLastPart, bool sendReliable, byte channelId, bool encrypt)
        {
            if (m_peer != null && m_peer.PeerState == PeerStateValue.Connected)
            {
                Dictionary<byte, object> parameters;
                parameters = new Dictionary<byte, object>
                {
                    { OperationBase.OperationIdKey, id },
                    { OperationBase.DataKey, data },
                    { OperationBase.PartKey, part },
                    { OperationBase.IsLastPartKey, isLastPart },
                };



                bool isSuccess = true;
                try
                {
                    DorvimexLogger.Log("FPC: OpCustom try " + code);
                    // OpCustom's bool result is passed through as the success of this part.
                    isSuccess = m_peer.OpCustom(code, parameters, sendReliable, channelId, encrypt); // send to client's remote connection
                    
                }
                catch (System.Exception e)
                {
                    DorvimexLogger.LogError("FPC: SendRequestError!! " + e.ToString());
                    isSuccess = false;
                }

                DorvimexLogger.Log("FPC: OpCustom " + code + " isSuccess=" + isSuccess);
                return isSuccess;





            }
            return false;
        }
        /// <summary>
        /// Sends a request directly, whether or not it is queued. It returns false when the peer is
        /// not connected, no serializer exists, serialization throws, or any part fails to send.
        /// Defaults are reliable, channel 0, encrypted.
        /// </summary>
        private bool SendRequestToServer(RequestBase request, bool sendReliable = true, byte channelId = 0, bool encrypt = true)
        {

            DorvimexLogger.Log("FPC: SendRequestToServer: request " + request.Code + "/" + this.GetHashCode());
            if (m_peer != null && m_peer.PeerState == PeerStateValue.Connected)
            {
                // A request with an id already stored replaces the earlier entry instead of making
                // Add throw.
                if(m_storeOperations.ContainsKey(request.operationId))
                {
                    m_storeOperations.Remove(request.operationId);
                }
                m_storeOperations.Add(request.operationId, request);


                if (!OperationClient.RequestSerializerTable.ContainsKey(request.Code))
                {
                    DorvimexLogger.LogError("FPC: Request Not exist " + request.Code);
                    // Requests that can never be serialized are taken off the queue head.
                    // Otherwise the update thread would retry them on every tick.
                    DropQueuedRequest(request);
                    return false;
                }
                string data = string.Empty;
                try
                {
                    data = OperationClient.RequestSerializerTable[request.Code](request);
                }
                catch (System.Exception e)
                {
                    DorvimexLogger.LogError("FPC: Serialize Request Exception => " + e.Message);
                    DropQueuedRequest(request);
                    return false;
                }


                // Splits the data into OperationMaxLength chunks numbered from 0. If the limit
                // were 100, a 250-character string would go as parts 0 and 1 of 100 characters
                // each, then part 2 of 50 marked last. Data no longer than the limit goes as a
                // single part 0 marked last.
                int part = 0;
                bool isSuccess = false;
                while (data.Length > OperationBase.OperationMaxLength)
                {
                    string tempData = data.Substring(0, OperationBase.OperationMaxLength);
                    data = data.Substring(OperationBase.OperationMaxLength);
                    isSuccess = SendRequest(request.Code, request.operationId, tempData, part, false, sendReliable, channelId, encrypt);
                    if (!isSuccess)
                    {
                        DorvimexLogger.Log("FPC: SendRequestToServer: request " + request.Code + " failed..");
                        // A failed part stops the send. A queued request stays at the heap head,
                        // so the next tick resends it from part 0.
                        return false;
                    }
                    ++part;
                }
                isSuccess = SendRequest(request.Code, request.operationId, data, part, true, sendReliable, channelId, encrypt);

                DorvimexLogger.Log("SSPC::SendRequestToServer: request " + request.Code + " succeed.");

                return isSuccess;
            }
            DorvimexLogger.LogError("FPC: SendRequestToServer Failed. req: " + request.Code);
            return false;
        }
        /// <summary>
        /// Removes the request only when it is the current heap head. That covers the queued case
        /// and leaves the heap untouched for requests sent directly.
        /// </summary>
        private void DropQueuedRequest(RequestBase request)
        {
            lock (m_requestLock)
            {
                if (m_requests.Count > 0 && ReferenceEquals(m_requests.GetMin(), request))
                {
                    m_requests.ExtractDominating();
                }
            }
        }
        /// <summary>
        /// Queues a request, or with passQueue sends it at once. Login and version-check requests
        /// are always sent at once, because the queue only drains after the client is LoggedIn.
        /// </summary>
        public void SendRequest(RequestBase request, bool passQueue = false)
        {
            Dorvimex.Game.Utilities.FireBaseManager.Instance.RecordRequest(request);
            DorvimexLogger.Log("FPC:  Clinet Send Request "+request.GetType() );

            if (request.GetType() == typeof(LogInRequest))
            {

                passQueue = true;
                // Setting Logging keeps the update thread from sending another login while this
                // one is in flight.
                m_state = PhotonClientState.Logging;
                LogInRequest theRequest = (LogInRequest)request;
                m_loginData = theRequest.loginData;


                // Only a login request whose id is still Int32.MinValue gets a new id here. Other
                // requests keep whatever operationId they already carry.
                if (request.operationId == System.Int32.MinValue)
                {
                    request.operationId = GetOperationID();

                    DorvimexLogger.Log("FPC: SET request.operationId="+request.operationId);
                }


                DorvimexLogger.Log("FPC: SEND request.operationId="+request.operationId);

            }
            else if (request.GetType() == typeof(VersionCheckRequest))
            {
                passQueue = true;
                // VersionChecking keeps the update thread from sending another version check on
                // the next tick.
                m_state = PhotonClientState.VersionChecking;
            }


            if (passQueue)
            {
                // The return value is ignored, so a direct send that fails is not retried or
                // reported here.
                SendRequestToServer(request);
            }
            else
            {
                try {
                    // The same lock the update thread holds while it reads and pops the heap head.
                    lock (m_requestLock)
                    {
                       m_requests.Add(request);
                    }
                }catch(System.Exception e)
                {
                    DorvimexLogger.Log("FPC: Request List Add Error!!:" + e.ToString());
                    DorvimexLogger.LogWarning("FPC: Disconnect(), DorvimexPhotonClient:633");

                    // A failure to queue is handled by dropping the connection and notifying
                    // RequestFailedEvents listeners.
                    this.Disconnect();

					if(RequestFailedEvents != null && RequestFailedEvents.GetInvocationList().Length > 0){

						RequestFailedEvents();
					}
                        
                }

            }





        }

        /// <summary>
        /// Returns the next id, starting from Int32.MinValue + 1 on the first call. Once it reaches
        /// Int32.MaxValue, the next call resets it to Int32.MinValue, clears m_storeOperations and
        /// returns Int32.MinValue.
        /// </summary>
        public int GetOperationID()
        {
            lock (m_operationIDLock)
            {
                if (m_operationID == System.Int32.MaxValue)
                {
                    cleanOperationIdAndTable();
                }
                else
                {
                    ++m_operationID;
                }

                return m_operationID;
            }
        }
        /// <summary>
        /// FailToConnectHandler fires from FailToConnect when requests are pending or login was not
        /// reached. Initialize clears both handlers.
        /// </summary>
        public event Action FailToConnectHandler;
        public event Action DisconnectHandler;



        /// <summary>
        /// Resets the id counter. Every stored operation is marked with Int32.MinValue, so the next
        /// login request gets a fresh id, and the store is emptied.
        /// </summary>
        private void cleanOperationIdAndTable()
        {
            m_operationID = int.MinValue;
            foreach (KeyValuePair<int, OperationBase> pair in m_storeOperations)
            {
                if (pair.Value != null)
                {
                    pair.Value.operationId = int.MinValue;
                }
            }
            m_storeOperations.Clear();
        }
        #endregion

        #region *** Life Cycle ***

        /// <summary>
        /// Release runs before the new thread starts, so the fresh instance begins with an empty
        /// queue and the NotConnected state.
        /// </summary>
        private void InitializeClient()
        {
            DorvimexLogger.LogWarning("~InitializeClient~");
            // SSPC extension start
            ServerAddress = Config.ServerAddress;
            ServerApplication = "Dorvimex.PhotonServer";
            currentClientVersion = CoreDefinitions.DorvimexCoreVersionNumber;
            // SSPC extension end

            Release();

            // OperationClient.Initialize runs after the thread has already started.
            m_updateThread = new PhotonClientUpdateThreadJob();
            m_updateThread.start(this);
            OperationClient.Initialize();
        }

        /// <summary>
        /// Releases the same resources if an instance is garbage collected.
        /// </summary>
        ~DorvimexPhotonClient()
        {
            DorvimexLogger.LogWarning("FPC: Deconstructor");

            Release();
        }

        /// <summary>
        /// Stops the update thread, disconnects and drops the peer, clears the queue under its
        /// lock, and sets the state to NotConnected.
        /// </summary>
        public void Release()
        {
            DorvimexLogger.LogWarning("FPC: Release");

            if (m_updateThread != null)
            {
                m_updateThread.abort();
                m_updateThread = null;
            }

            if (m_peer != null)
            {
                DorvimexLogger.LogWarning("FPC: Disconnect(), DorvimexPhotonClient:727");

                m_peer.Disconnect();
                m_peer = null;
            }
            // SSPC extension start
            lock (m_requestLock)
            {
                m_requests.Clear();
            }
            // SSPC extension end
            m_state = PhotonClientState.NotConnected;
        }
        /// <summary>
        /// Called by the update thread when Service throws ServerConnectionException.
        /// </summary>
        public void Reset()
        {
            DorvimexLogger.LogWarning("FPC: Reset");

            this.Disconnect();
            lock (m_requestLock)
            {
                m_requests.Clear();
            }
        }
        /// <summary>
        /// Does not change m_state. Callers that need a new state set it themselves.
        /// </summary>
        public void Disconnect()
        {
            DorvimexLogger.LogWarning("FPC: Disconnect");

            if (m_peer != null)
            {
                DorvimexLogger.LogWarning("FPC: Disconnect(), DorvimexPhotonClient:757");

                m_peer.Disconnect();
                m_peer = null;
            }

            // Clearing login data turns off ShouldAutoConnect for this instance.
            m_loginData = null;

            // SSPC extension start
            m_requests = new MinHeap<OperationBase>(new OperationComparer());
            // SSPC extension end

            unregisterAllCallback();
            // Ids restart and stored operations are forgotten, so no FailSequenceResponse can
            // resend them.
            cleanOperationIdAndTable();
        }

        /// <summary>
        /// Ends this instance for good. It nulls the shared Instance and calls Release, which also
        /// stops the update thread. Release leaves the state NotConnected, not FailToConnect.
        /// </summary>
        private void FailToConnect()
        {
            DorvimexLogger.LogWarning(m_state);
            DorvimexLogger.LogWarning("FPC: Disconnect(), DorvimexPhotonClient:775");

           // The handler fires when queued requests would be lost, or when login was never
           // reached.
           if (m_requests.Count > 0 || m_state != PhotonClientState.LoggedIn)
            {
                if (FailToConnectHandler != null && FailToConnectHandler.GetInvocationList().Length > 0)
                {
                    FailToConnectHandler();
                }
            }


            m_state = PhotonClientState.FailToConnect;

            cleanOperationIdAndTable();
            Instance = null;
            Release();

        }
        /// <summary>
        /// Starts a connection attempt when no peer exists. With a peer already present it only
        /// clears ids and both handlers.
        /// </summary>
        public void Initialize()
        {
            DorvimexLogger.LogWarning("FPC: Initialize");

            #region Disconnect client if already exists
            cleanOperationIdAndTable();
            // 清掉自動註冊的Callback，因為已經被unregister了

            DisconnectHandler = null;
            // 清掉Connect Failed的Callback，因為這是重新連線時自動登入不能有的行為
            FailToConnectHandler = null;
            #endregion

            #region Connect the client
            if (m_peer == null)
            {
                m_state = PhotonClientState.TryToConnect;

                // The transport is chosen from GameDefinitions: "TCP" selects TCP, and any other
                // value selects UDP.
                if (GameDefinitions.Instance.CONNECTION_TYPE == "TCP")
                    m_peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
                else
                    m_peer = new PhotonPeer(this, ConnectionProtocol.Udp);
                
                // Photon's disconnect timeout, in milliseconds.
                m_peer.DisconnectTimeout = 10000;

                // Connect only starts the attempt. The outcome arrives later through
                // OnStatusChanged while Service runs.
                bool isSuccess = m_peer.Connect(ServerAddress, ServerApplication);
                if (!isSuccess)
                {
                    FailToConnect();
                }
                else
                {   
                    m_state = PhotonClientState.Connecting;
                }
            }
            else
            {
                // 還沒斷線就叫Initialize(Connect)，就直接回傳，不重新連線
            }
            #endregion
        }

        /// <summary>
        /// 註冊Callback函式
        /// </summary>
        public void registerCallback<T>(Action<T> callback, bool cannotDestroy = false) where T : OperationBase
        {
            // Duplicate delegates are skipped, so registering the same callback twice still
            // invokes it once per reply.
            lock (m_callbackLock)
            {
                if (cannotDestroy)
                {
                    if (!cannotDestroyCallbackTable.ContainsKey(typeof(T)))
                        cannotDestroyCallbackTable.Add(typeof(T), new List<Delegate>());

                    if (!cannotDestroyCallbackTable[typeof(T)].Contains(callback))
                        cannotDestroyCallbackTable[typeof(T)].Add(callback);
                }
                else
                {
                    if (!callbackTable.ContainsKey(typeof(T)))
                        callbackTable.Add(typeof(T), new List<Delegate>());

                    if (!callbackTable[typeof(T)].Contains(callback))
                        callbackTable[typeof(T)].Add(callback);
                }
            }
        }

        /// <summary>
        /// 取消註冊Callback函式
        /// </summary>
        public void unregisterCallback<T>()
        {
            // Removes every normal callback for T. Callbacks registered as cannotDestroy are not
            // affected.
            lock (m_callbackLock)
            {
                if (callbackTable.ContainsKey(typeof(T)))
                    callbackTable.Remove(typeof(T));
            }
        }

        /// <summary>
        /// 取消註冊Callback函式
        /// </summary>
        public void unregisterCallback<T>(Action<T> callback)
        {
            lock (m_callbackLock)
            {
                // Removes one delegate from the normal table only.
                if (callbackTable.ContainsKey(typeof(T)) && callbackTable[typeof(T)].Contains(callback))
                    callbackTable[typeof(T)].Remove(callback);
            }
        }


        /// <summary>
        /// 移除所有的註冊Callback
        /// </summary>
        public void unregisterAllCallback()
        {
            // Replaces only the normal table. cannotDestroyCallbackTable keeps its callbacks.
            callbackTable = new Dictionary<System.Type, List<Delegate>>();
        }

        public void ClearAutoConnect()
        {
            m_loginData = null;
        }

        public LoginData loginData
        {
            get
            {
                return m_loginData;
            }
        }
        #endregion

        public DorvimexDeviceType DeviceType
        {
            get
            {
                return m_deviceType;
            }
        }

        #region *** SSPC Extension ***
        /// <summary>
        /// Runs on the update thread after a full response has been joined. It updates the state
        /// for version-check and login replies, then invokes normal callbacks and then
        /// cannotDestroy callbacks.
        /// </summary>
        private void HandleResponse(ResponseBase theResponse)
        {
            Dorvimex.Game.Utilities.FireBaseManager.Instance.RecordResponse(theResponse);
            DorvimexLogger.Log("FPC: HandleResponse " + theResponse.GetType());

            if(theResponse.GetType() == typeof(Dorvimex.Core.Photon.Operations.FailSequenceResponse))
            {
                DorvimexLogger.Log("FPC: FailSequenceResponse");
                Dorvimex.Core.Photon.Operations.FailSequenceResponse failSeq = (Dorvimex.Core.Photon.Operations.FailSequenceResponse)theResponse;
                DorvimexLogger.Log(failSeq.operationId +"=>"+ failSeq.operationId);
                // Re-queues each stored request whose id lies after the response's operationId, up
                // to and including startOPId. With operationId 10 and startOPId 13, ids 11, 12 and
                // 13 are re-queued if they are still stored.
                for(int i = failSeq.operationId+1;i<=failSeq.startOPId;++i)
                {
                    if(m_storeOperations.ContainsKey(i))
                    {
                        RequestBase opBase = (RequestBase)m_storeOperations[i];
                        m_storeOperations.Remove(i);
						// Requeued requests keep their old ids. The heap ordering therefore sends
						// them ahead of any newer, higher ids.
						SendRequest(opBase);
                    }
                }
                // A FailSequenceResponse reaches no callbacks.
                return;
            }


			// A reply completes its request, so the request no longer counts as pending for
			// FailSequence resends.
			if(m_storeOperations.ContainsKey(theResponse.operationId))
            {
                m_storeOperations.Remove(theResponse.operationId);
            }
            if (theResponse.GetType() == typeof(VersionCheckResponse))
            {
                VersionCheckResponse VCResponse = (VersionCheckResponse)theResponse;
                // A failed check leaves the state at VersionChecking, so the update thread never
                // moves on to login.
                if (VCResponse.Result == VersionCheckResultCode.Success)
                {
                    DorvimexLogger.Log("FPC: Version Check Success");
                    m_state = PhotonClientState.VersionChecked;
                }
                else
                    DorvimexLogger.LogError("FPC: Version Check Failed!!");

            }
            else if (theResponse.GetType() == typeof(LogInResponse))
            {
                LogInResponse LIResponse = (LogInResponse)theResponse;
                // On success the server's login data replaces the local copy used for later
                // automatic logins.
                if (GOPResultCodeExtension.IsGeneralSuccsess(LIResponse.Result))
                {
                    DorvimexLogger.Log("FPC: Login Success");
                    m_state = PhotonClientState.LoggedIn;
                    m_loginData = LIResponse.loginData;
                }
                else
                {
                    DorvimexLogger.LogError("FPC: Login Failed!!");
                }
            }

            Type responseType = theResponse.GetType();
            List<Delegate> responseCallbacks = null;
            // The list is copied under the lock, so callbacks can register or unregister while
            // dispatch is running.
            lock (m_callbackLock)
            {
                if (callbackTable.ContainsKey(responseType))
                    responseCallbacks = callbackTable[responseType].ToList();
            }
            if (responseCallbacks != null)
            {
                foreach (Delegate d in responseCallbacks)
                {
                    if (d != null)
                        d.DynamicInvoke(theResponse);
                }
            }

            // This table is read without m_callbackLock.
            if (cannotDestroyCallbackTable.ContainsKey(responseType))
            {
                foreach (Delegate d in cannotDestroyCallbackTable[responseType])
                {
                    if (d != null)
                        d.DynamicInvoke(theResponse);
                }
            }
        }
        /// <summary>
        /// Dispatches a fully joined event the same way HandleResponse dispatches callbacks, with
        /// no state changes.
        /// </summary>
        private void HandleEvent(EventBase theEvent)
        {
            Dorvimex.Game.Utilities.FireBaseManager.Instance.RecordEvent(theEvent);
            DorvimexLogger.Log("FPC: HandleEvent " + theEvent.GetType());

            Type eventType = theEvent.GetType();
            List<Delegate> eventCallbacks = null;
            lock (m_callbackLock)
            {
                if (callbackTable.ContainsKey(eventType))
                    eventCallbacks = callbackTable[eventType].ToList();
            }
            if (eventCallbacks != null)
            {
                foreach (Delegate d in eventCallbacks)
                {
                    if (d != null)
                        d.DynamicInvoke(theEvent);
                }
            }

            if (cannotDestroyCallbackTable.ContainsKey(eventType))
            {
                foreach (Delegate d in cannotDestroyCallbackTable[eventType])
                {
                    if (d != null)
                        d.DynamicInvoke(theEvent);
                }
            }
        }



        #endregion
        #region Nested classes
        //sppc extension start
        private class PhotonClientUpdateThreadJob
        {
            /// <summary>
            /// Read and written under m_handle, because Release can set it from another thread
            /// while the loop reads it.
            /// </summary>
            public bool isDone
            {
                get
                {
                    bool r;
                    lock (this.m_handle)
                    {
                        r = this.m_isDone;
                    }
                    return r;
                }

                set
                {
                    lock (this.m_handle)
                    {
                        this.m_isDone = value;
                    }
                }
            }
            public bool isFinished { get { return this.m_isFinished; } }

            public PhotonClientUpdateThreadJob()
            {
            }

            /// <summary>
            /// Passes the client through ParameterizedThreadStart to run, which casts it back.
            /// </summary>
            public virtual void start(object client)
            {
                this.m_thread = new Thread(this.run);
                this.m_thread.Start(client);
            }

            /// <summary>
            /// Only sets the done flag. The loop finishes its current tick and then calls
            /// onFinished.
            /// </summary>
            public virtual void abort()
            {
                DorvimexLogger.LogWarning("Thread: abort");
                this.isDone = true;
            }

            /// <summary>
            /// On each tick the loop either rebuilds the client for automatic reconnect or services
            /// the peer. It then moves the state machine forward and sends at most one queued
            /// request.
            /// </summary>
            protected virtual void threadFunction(DorvimexPhotonClient client)
            {
                while (!isDone)
                {

                    if (client.m_state == PhotonClientState.NotConnected)
                    {
                        lock (client.m_requestLock)
                        {
                            // The rebuild needs login data to still be present when the state has
                            // fallen to NotConnected.
                            if (client.ShouldAutoConnect)
                            {
                                try
                                {
                                    DorvimexLogger.Log("Reconnection.....");
                                    client.ClearAutoConnect();
                                    DorvimexLogger.LogWarning("Disconnect(), DorvimexPhotonClient:107");
                                    // The old instance disconnects, and a new instance with its
                                    // own thread takes over. The return ends this thread without
                                    // calling onFinished.
                                    client.Disconnect();
                                    DorvimexPhotonClient.Instance = null;
                                    DorvimexPhotonClient.Instance = DorvimexPhotonClient.GetPhotonClient(client.DeviceType);

                                    DorvimexPhotonClient.Instance.ServerAddress = client.ServerAddress;
                                    // The current field values of the old instance, including both
                                    // callback tables, are copied to the new instance before it
                                    // connects.
                                    DorvimexPhotonClient.Instance.m_loginData = client.m_loginData;

                                    // SSPC extension start
                                    DorvimexPhotonClient.Instance.callbackTable = client.callbackTable;
                                    DorvimexPhotonClient.Instance.cannotDestroyCallbackTable = client.cannotDestroyCallbackTable;
                                    // SSPC extension end
                                    DorvimexPhotonClient.Instance.Initialize();
                                    return;
                                }
                                catch (Exception e)
                                {
                                    DorvimexLogger.Log("SSPC Update Thread: init cause exception " + e.ToString());
                                }
                            }

                        }
                    }
                    else
                    {
                        if (client.Peer != null)
                        {
                            try
                            {
                                // Photon delivers status changes, responses and events from inside
                                // this call.
                                client.Peer.Service();
                            }
                            catch (Exception e)
                            {
                                DorvimexLogger.LogWarning("SSPC Update Thread: service cause exceptin " + e.ToString());
                                // Only connection exceptions reset the client. Other exceptions
                                // are logged, and the loop continues.
                                if (e.GetType() == typeof(ServerConnectionException))
                                {
                                    client.Reset();
                                }
                            }
                        }
                        else
                        {
                            DorvimexLogger.LogError(client.m_state);
                            DorvimexLogger.LogError("SSPC Update Thread: Peer disappear, disconnet client.");

                            // TryToConnect is excluded, though a peer is created in the same step
                            // that sets that state.
                            if(client.m_state != PhotonClientState.TryToConnect && client.Peer == null)
                            {
                                client.FailToConnect();
                            }
                        }

                        // A connected client sends its version check at once. When auto check is
                        // off, it skips straight to VersionChecked.
                        if (client.m_state == PhotonClientState.Connected)
                        {
                            // invoke version check request and response
                            if (client.shouldAutoVersionCheck)
                            {
                                // SendRequest switches the state to VersionChecking, so this send
                                // happens once per connection.
                                client.SendRequest(new VersionCheckRequest(client.currentClientVersion, client.DeviceType), true);
                            }
                            else
                            {
                                client.m_state = PhotonClientState.VersionChecked;
                            }
                        }
                        else if (client.m_state == PhotonClientState.VersionChecked)
                        {
                            // invoke login if auto connect
                            if (client.ShouldAutoConnect)
                            {
                                client.SendRequest(new LogInRequest(client.m_loginData), true);
                            }
                            else
                            {
                                // Without login data there is nothing to send, and the client is
                                // treated as logged in.
                                client.m_state = PhotonClientState.LoggedIn;
                            }
                        }

                        lock (client.m_requestLock)
                        {
                            // Queued requests wait until login completes.
                            if (client.m_requests.Count > 0 && client.State == PhotonClientState.LoggedIn)
                            {
                                OperationBase req = client.m_requests.GetMin();

                                if(req != null)
                                {
                                    // The head is removed only after every part was sent. A failed
                                    // send is retried on later ticks.
                                    bool isSuccess = client.SendRequestToServer((RequestBase)req);
                                    if(isSuccess)
                                    {
                                        client.m_requests.ExtractDominating();
                                    }
                                }else
                                {
                                    // Null entries are dropped so they cannot block the queue.
                                    client.m_requests.ExtractDominating();
                                }
                            }
                        }
                    }
                    // Integer division gives a 16 ms pause between ticks.
                    System.Threading.Thread.Sleep(1000 / 61);
                }
                onFinished(client);
            }

            /// <summary>
            /// Runs once the done flag ends the loop. It leaves the client NotConnected and marks
            /// the job finished.
            /// </summary>
            protected virtual void onFinished(DorvimexPhotonClient client)
            {
                client.m_state = PhotonClientState.NotConnected;
                m_isFinished = true;
            }

            #region private methods
            private void run(object client)
            {
                threadFunction((DorvimexPhotonClient)client);
            }
            #endregion
            
            #region private properties
            private bool m_isDone;
            private bool m_isFinished;
            private Thread m_thread = null;

            private System.Object m_handle = new System.Object();
            #endregion
        }

        /// <summary>
        /// Orders operations by ascending operationId, so the heap head is always the oldest id.
        /// </summary>
        private class OperationComparer : IComparer<OperationBase>
        {
            #region Construct
            public OperationComparer()
            {
            }
            #endregion

            /// <summary>
            /// Comparing the values avoids the overflow that subtraction would cause near
            /// Int32.MinValue and Int32.MaxValue.
            /// </summary>
            int IComparer<OperationBase>.Compare(OperationBase a, OperationBase b)
            {
                if (a.operationId > b.operationId)
                    return 1;
                if (a.operationId < b.operationId)
                    return -1;
                return 0;
            }
        }




        #endregion
    }
}
