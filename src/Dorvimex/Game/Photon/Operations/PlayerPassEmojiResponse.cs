/*
 * Reply to PlayerPassEmoji that carries a result code under tag 10 and the emoji index under tag
 * 20.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class PlayerPassEmojiResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;
        [ProtoMember(20)]
        public string emoji_index;

        private PlayerPassEmojiResponse()
        {
        }

        /// <summary>
        /// The resultCode parameter is stored in Result, and emoji_index is kept exactly as given.
        /// </summary>
        public PlayerPassEmojiResponse(GameOPResultCode resultCode, string emoji_index)
        {
            Result = resultCode;
            this.emoji_index = emoji_index;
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
