/*
 * Event that relays an emoji, carrying a result code, a player index and the emoji index under
 * tags 10, 20 and 30. It is sent with the PlayerReceiveEmoji code, while the matching request and
 * response use PlayerPassEmoji.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class PlayerPassEmojiEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public string playerIndex;
        [ProtoMember(30)]
        public string emoji_index;

        private PlayerPassEmojiEvent()
        {
        }

        /// <summary>
        /// Both indices are strings and are stored as given, so no numeric range is enforced.
        /// </summary>
        public PlayerPassEmojiEvent(GameOPResultCode resultCode, string playerIndex, string emoji_index)
        {
            this.resultCode = resultCode;
            this.playerIndex = playerIndex;
            this.emoji_index = emoji_index;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.PlayerReceiveEmoji;
            }
        }
    }
}
