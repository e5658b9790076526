/*
 * Declares protobuf-net messages for friend operations. Each operation is a request and response
 * pair sharing one byte Code, and three of them also have an EventBase message with its own code.
 * DeleteFriend uses 23, GetFriendList 20 with event 4, ReplyFriendInvite 22 with event 6, and
 * SendAddFriend 19 with event 5. Friend lists travel as a Dictionary<string, FriendStatus>, which
 * protobuf-net writes as repeated key-value entries, so a key appears at most once.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    #region DeleteFriendOP
    [ProtoContract]
    public class DeleteFriendRequest : RequestBase
    {
        [ProtoMember(10)]
        public string FriendID;

        private DeleteFriendRequest() { }

        public DeleteFriendRequest(string FriendID) =>  this.FriendID = FriendID;

        public override byte Code { get { return 23; } }
    }

    [ProtoContract]
    public class DeleteFriendResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        private DeleteFriendResponse() { }

        public DeleteFriendResponse(GameOPResultCode resultCode) => Result = resultCode;

        public override byte Code { get { return 23; } }
    }
    #endregion

    #region GetFriendListOP
    [ProtoContract]
    public class GetFriendListRequest : RequestBase
    {
        /// <summary>
        /// Outside this class, new GetFriendListRequest() resolves to the public constructor with
        /// index 1, because this private one is not accessible there.
        /// </summary>
        private GetFriendListRequest() { }

        /// <summary>
        /// The index argument is never stored and the type has no ProtoMember fields. Every
        /// instance therefore serializes to an empty message, and Code 20 alone identifies the
        /// operation.
        /// </summary>
        public GetFriendListRequest(int index = 1) { }

        public override byte Code => 20;
    }

    [ProtoContract]
    public  class GetFriendListResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public Dictionary<string, FriendStatus> friendDic;

        private GetFriendListResponse() { }

        public GetFriendListResponse(GameOPResultCode resultCode, Dictionary<string, FriendStatus> inDic)
        {
            // Stores the caller's dictionary reference without copying it, so changes made to that
            // dictionary before serialization show up in the message.
            friendDic = inDic;
            Result = resultCode;
        }

        public override byte Code => 20;
    }

    /// <summary>
    /// Carries the same fields at the same tags 10 and 20 as GetFriendListResponse, but under event
    /// Code 4 instead of 20.
    /// </summary>
    [ProtoContract]
    public class GetFriendListEvent : Core.Photon.Operations.EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public Dictionary<string, FriendStatus> friendDic;

        private GetFriendListEvent() { }

        public GetFriendListEvent(GameOPResultCode resultCode, Dictionary<string, FriendStatus> inDic)
        {
            friendDic = inDic;
            Result = resultCode;
        }

        public override byte Code => 4;
    }
    #endregion

    #region FriendInviteStatusOP
    [ProtoContract]
    public class ReplyFriendInviteRequest : RequestBase
    {
        [ProtoMember(10)]
        public string player2ID;

        /// <summary>
        /// The constructor fills this field straight from its accept argument.
        /// </summary>
        [ProtoMember(20)]
        public bool AccectOrRefuse;

        private ReplyFriendInviteRequest() { }

        public ReplyFriendInviteRequest(string player2, bool accept)
        {
            player2ID = player2;
            AccectOrRefuse = accept;
        }

        public override byte Code { get { return 22; } }
    }

    [ProtoContract]
    public  class ReplyFriendInviteResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// The dictionary sits at tag 30 and tag 20 is unused here; ReplyFriendInviteEvent also
        /// keeps friendStatus at 30 and puts acceptPlayer at 20.
        /// </summary>
        [ProtoMember(30)]
        public Dictionary<string, FriendStatus> friendStatus;

        private ReplyFriendInviteResponse() { }

        public ReplyFriendInviteResponse(GameOPResultCode resultCode, Dictionary<string, FriendStatus> friendStatus)
        {
            this.friendStatus = friendStatus;
            Result = resultCode;
        }

        public override byte Code { get { return 22; } }
    }
    
    [ProtoContract]
    public  class ReplyFriendInviteEvent : Core.Photon.Operations.EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public string acceptPlayer;

        [ProtoMember(30)]
        public Dictionary<string, FriendStatus> friendStatus;

        private ReplyFriendInviteEvent() { }

        public ReplyFriendInviteEvent(GameOPResultCode resultCode, string acceptPlayer, Dictionary<string, FriendStatus> friendStatus)
        {
            this.friendStatus = friendStatus;
            this.acceptPlayer = acceptPlayer;
            Result = resultCode;
        }

        public override byte Code { get { return 6; } }
    }
    #endregion

    #region SendAddFriendOP
    [ProtoContract]
    public class SendAddFriendRequest : RequestBase
    {
        [ProtoMember(10)]
        public string player2ID;

        private SendAddFriendRequest() { }

        public SendAddFriendRequest(string player2) => player2ID = player2;

        public override byte Code { get { return 19; } }
    }

    [ProtoContract]
    public class SendAddFriendResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        private SendAddFriendResponse() { }

        public SendAddFriendResponse(GameOPResultCode resultCode) => Result = resultCode; 

        public override byte Code { get { return 19; } }
    }

    [ProtoContract]
    public class SendAddFriendEvent : Core.Photon.Operations.EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Unlike SendAddFriendResponse, which returns only a result, this event also names a
        /// player through this string at tag 20.
        /// </summary>
        [ProtoMember(20)]
        public string NewFriendID;

        private SendAddFriendEvent() { }

        public SendAddFriendEvent(GameOPResultCode resultCode, string newFriendID)
        {
            Result = resultCode;
            NewFriendID = newFriendID;
        }

        public override byte Code { get { return 5; } }
    }
    #endregion
}
