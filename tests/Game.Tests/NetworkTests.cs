/*
 * Tests the client's operation tables and a full request and response round trip through a server
 * object registered under a local address. The first test encodes a request with the client's
 * request serializer table and reads it back, then encodes a response and decodes it with the
 * response deserializer table. The second test sets up a recording server and resets the client
 * singleton. It then waits for the login after the version check, queues four requests, and checks
 * the order of the codes the server received and the data in the joined response. The finally
 * block releases the client and unregisters the server, so a later test can reuse the same
 * address.
 */
using System.Collections.Generic;
using System.Threading;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.GameServer;
using Dorvimex.PhotonClient;
using Dorvimex.PhotonClient.Operations;
using ExitGames.Client.Photon;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void RequestAndResponseGoThroughOperationClientTables()
    {
        // Both tables below are looked up by the operation's Code, after this call.
        OperationClient.Initialize();
        var request = new SetPlayerFlagRequest("FirstBattle", "1", true);
        // The request goes out through the client's serializer for its code and comes back through
        // the generic Deserialize, so all three fields must survive that encoding.
        var sent = OperationBase.Deserialize<SetPlayerFlagRequest>(OperationClient.RequestSerializerTable[request.Code](request));
        Assert.Equal(new object[] { "FirstBattle", "1", true }, new object[] { sent.flagKeyName, sent.flagValue, sent.isClearFlag });

        var data = new PlayerData();
        data.playerDBEntity = new PlayerDBEntity { PlayerKey = "bob", AccountName = "Bob", ELO = 420 };
        var response = new GetAllPlayerDataResponse(GameOPResultCode.Success, data);
        // This is the reverse direction: the generic Serialize, then the client's deserializer for
        // the response code, as a received response would be decoded.
        var back = (GetAllPlayerDataResponse)OperationClient.ResponseDeserializerTable[response.Code](OperationBase.Serialize<GetAllPlayerDataResponse>(response));
        Assert.Equal(GameOPResultCode.Success, back.Result);
        Assert.Equal("Bob", back.retData.playerDBEntity.AccountName);
        Assert.Equal(420, back.retData.playerDBEntity.ELO);
    }

    // Records the code of each request the server is sent (at its last part), in order, and hands it on to the stand-in server.
    class Recorder : IPhotonServer
    {
        public readonly StandInGameServer Server = new StandInGameServer();
        public readonly List<byte> Codes = new List<byte>();
        public void OnConnect(IPhotonServerPeer peer) { Server.OnConnect(peer); }
        public void OnDisconnect(IPhotonServerPeer peer) { Server.OnDisconnect(peer); }
        public void OnOperationRequest(IPhotonServerPeer peer, byte code, Dictionary<byte, object> parameters)
        {
            // Only the last part of a request is recorded, so a request split into several parts
            // counts once; the lock is needed because the test thread reads the same list.
            if ((bool)parameters[OperationBase.IsLastPartKey]) lock (Codes) Codes.Add(code);
            Server.OnOperationRequest(peer, code, parameters);
        }
    }

    [Fact]
    public void ClientSendsQueuedRequestsInOrderAndJoinsAMultiPartResponse()
    {
        const string address = "127.0.0.1:5099";
        var recorder = new Recorder();
        PhotonPeer.RegisterServer(address, recorder);
        // Clearing the singleton keeps GetPhotonClient from handing back a client left by an
        // earlier test.
        DorvimexPhotonClient.Instance = null;
        var client = DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
        try
        {
            client.ServerAddress = address;
            client.Initialize();
            GetAllPlayerDataResponse all = null;
            client.registerCallback<GetAllPlayerDataResponse>(r => all = r);
            // As the game does (ClientWebDataLoader.CheckVersion), the login waits until the version check is over.
            for (int i = 0; i < 500 && client.State != PhotonClientState.LoggedIn; i++) Thread.Sleep(10);

            // A name long enough that the login goes out, and the player's document comes back, in several parts.
            string name = new string('n', OperationBase.OperationMaxLength);
            var login = new LoginData { LoginToken = name, Pwd = ConvertToHashedString.StringToSha256ToB64(name + "pw"), LoginMethod = LoginType.Normal };
            client.SendRequest(new LogInRequest(login));
            client.SendRequest(new SetPlayerFlagRequest("FirstBattle", "1", false));
            client.SendRequest(new ChangePlayerSelfIntroductionRequest("hello"));
            client.SendRequest(new GetAllPlayerDataRequest(login));
            // The loop waits up to 500 × 10 ms = 5 seconds for the callback; if it never fires,
            // the assert below reports the codes received and the client state.
            for (int i = 0; i < 500 && all == null; i++) Thread.Sleep(10);

            lock (recorder.Codes) Assert.True(all != null, "the server was sent " + string.Join(",", recorder.Codes) + ", the client is " + client.State);
            Assert.Equal(name, all.retData.playerDBEntity.AccountName);
            // The expected list starts with the version check, so the four queued requests must
            // reach the server after it, in the order they were queued.
            lock (recorder.Codes)
                Assert.Equal(new[] { (byte)OperationCode.VersionCheck, (byte)EOperation.LogIn, (byte)EOperation.SetPlayerFlag,
                    (byte)EOperation.ChangePlayerSelfIntroduction, (byte)EOperation.GetAllPlayerData }, recorder.Codes.ToArray());
        }
        finally
        {
            client.Release();
            DorvimexPhotonClient.Instance = null;
            PhotonPeer.UnregisterServer(address);
        }
    }
}
