/*
 * Request for the PlayerPassEmoji operation that carries one emoji index string under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class PlayerPassEmojiRequest : RequestBase
    {
        [ProtoMember(10)]
        public string emoji_index;

        /// <summary>
        /// Stores the index as given; nothing checks its format.
        /// </summary>
        public PlayerPassEmojiRequest(string emoji_index)
        {
            this.emoji_index = emoji_index;
        }

        private PlayerPassEmojiRequest()
        {
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.PlayerPassEmoji;
            }
        }
    }
}
