/*
 * Declares protobuf-net request and response pairs for four mail operations, and each pair shares
 * one byte Code: DeleteMail 27, ObtainMailAllReward 28, ReadNewMail 26 and UserSendMailToAdmin
 * 133. Three requests send an integer MailKey, and the fourth sends a content string. Three
 * responses return only a GameOPResultCode. ObtainMailAllRewardResponse adds a list of direct
 * rewards and a list of chest entities.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    #region DeleteMailOP
    [ProtoContract]
    public class DeleteMailRequest : RequestBase
    {
        [ProtoMember(10)]
        public int MailKey;

        private DeleteMailRequest() { }

        public DeleteMailRequest(int MailKey) => this.MailKey = MailKey;

        public override byte Code { get { return 27; } }
    }

    [ProtoContract]
    public class DeleteMailResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        private DeleteMailResponse() { }

        public DeleteMailResponse(GameOPResultCode resultCode) => this.Result = resultCode;

        public override byte Code { get { return 27; } }
    }
    #endregion

    #region ObtainMailAllRewardOP
    [ProtoContract]
    public class ObtainMailAllRewardRequest : RequestBase
    {
        /// <summary>
        /// MailKey uses tag 5 here, not the tag 10 the other mail requests use, so both the sending
        /// and receiving sides must agree on 5 for this message.
        /// </summary>
        [ProtoMember(5)]
        public int MailKey;

        private ObtainMailAllRewardRequest() { }

        public ObtainMailAllRewardRequest(int MailKey) => this.MailKey = MailKey;

        public override byte Code { get { return 28; } }
    }

    [ProtoContract]
    public class ObtainMailAllRewardResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Direct rewards come as a list of FinalRewardData here, whereas each mission completion
        /// response holds a single one.
        /// </summary>
        [ProtoMember(30)]
        public List<FinalRewardData> directRewards;

        [ProtoMember(40)]
        public List<ChestDBEntity> chestRewards;

        private ObtainMailAllRewardResponse() { }

        /// <summary>
        /// Both lists default to null. protobuf-net writes nothing for a null or an empty list, so
        /// after decoding the field can be null even when the sender passed an empty list.
        /// </summary>
        public ObtainMailAllRewardResponse(GameOPResultCode result, List<FinalRewardData> directRewards = null, List<ChestDBEntity> chestRewards = null)
        {
            Result = result;
            this.directRewards = directRewards;
            this.chestRewards = chestRewards;
        }

        public override byte Code { get { return 28; } }
    }
    #endregion

    #region ReadNewMailOP
    [ProtoContract]
    public class ReadNewMailRequest : RequestBase
    {
        [ProtoMember(10)]
        public int MailKey;

        private ReadNewMailRequest() { }

        public ReadNewMailRequest(int MailKey) => this.MailKey = MailKey;

        public override byte Code { get { return 26; } }
    }

    [ProtoContract]
    public class ReadNewMailResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        private ReadNewMailResponse() { }

        public ReadNewMailResponse(GameOPResultCode resultCode) => this.Result = resultCode;

        public override byte Code { get { return 26; } }
    }
    #endregion

    #region UserSendMailToAdminOP
    [ProtoContract]
    public class UserSendMailToAdminRequest : RequestBase
    {
        /// <summary>
        /// A free-form string; nothing in this message limits its length.
        /// </summary>
        [ProtoMember(10)]
        public string content;

        private UserSendMailToAdminRequest() { }

        public UserSendMailToAdminRequest(string content) => this.content = content;

        /// <summary>
        /// Code is a byte, so values such as 133 must stay within 0 to 255.
        /// </summary>
        public override byte Code { get { return 133; } }
    }

    [ProtoContract]
    public class UserSendMailToAdminResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        private UserSendMailToAdminResponse() { }

        public UserSendMailToAdminResponse(GameOPResultCode resultCode) => this.Result = resultCode;

        public override byte Code { get { return 133; } }
    }
    #endregion
}
