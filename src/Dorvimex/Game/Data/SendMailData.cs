using System.Collections.Generic;
using Dorvimex.Game.EntityData;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// A mail to send to some players, with its rewards
    /// </summary>
    [ProtoContract]
    public class SendMailData
    {
        /// <summary>
        /// Player keys of the receivers
        /// </summary>
        [ProtoMember(10)]
        public List<string> receivers = new List<string>();

        /// <summary>
        /// Sent as given to each receiver listed above.
        /// </summary>
        [ProtoMember(20)]
        public string title;

        [ProtoMember(30)]
        public string content;

        /// <summary>
        /// Initialized empty, like receivers, so after deserialization a mail with no rewards has
        /// an empty list rather than null.
        /// </summary>
        [ProtoMember(40)]
        public List<MailRewardDBEntity> rewardToSend = new List<MailRewardDBEntity>();
    }
}
