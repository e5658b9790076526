/*
 * Declares protobuf-net messages for two client operations and one log record. LevelUpCard (code
 * 15) sends one card ID and returns a result with an index. ModifyDeck (code 16) sends a whole
 * DeckDBEntity and returns a result with a DeckDBEntity. ModifyDeckResponseLog is not a
 * ResponseBase and has no Code. It flattens a deck entity into scalar fields and a list of card
 * IDs.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Photon.Operations
{
    #region LevelUpCard
    [ProtoContract]
    public class LevelUpCardRequest : RequestBase
    {
        [ProtoMember(10)]
        public int cardID;

        private LevelUpCardRequest() { }

        public LevelUpCardRequest(int index) => this.cardID = index;

        public override byte Code { get { return 15; } }
    }

    [ProtoContract]
    public class LevelUpCardResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public int cardIndex;

        private LevelUpCardResponse() { }

        public LevelUpCardResponse(GameOPResultCode result, int cardIndex)
        {
            this.Result = result;
            this.cardIndex = cardIndex;
        }

        public override byte Code { get { return 15; } }
    }
    #endregion

    [ProtoContract]
    public class ModifyDeckRequest : RequestBase
    {
        [ProtoMember(10)]
        public DeckDBEntity modifyDeck;

        private ModifyDeckRequest() { }

        public ModifyDeckRequest(DeckDBEntity modifyDeck) => this.modifyDeck = modifyDeck;

        public override byte Code { get { return 16; } }
    }

    [ProtoContract]
    public class ModifyDeckResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public DeckDBEntity DBEntity;

        private ModifyDeckResponse() { }

        public ModifyDeckResponse(GameOPResultCode result, DeckDBEntity DBEntity)
        {
            Result = result;
            this.DBEntity = DBEntity;
        }

        public override byte Code { get { return 16; } }
    }

    [ProtoContract]
    public class ModifyDeckResponseLog
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public string PlayerKey { get; set; }

        [ProtoMember(30)]
        public int DeckKey { get; set; }

        [ProtoMember(40)]
        public string DeckName { get; set; }

        [ProtoMember(50)]
        public int CharacterCardId { get; set; }

        [ProtoMember(60)]
        public List<int> CardIDList;

        private ModifyDeckResponseLog() { }

        /// <summary>
        /// Reads every value from DBEntity, so a null DBEntity or a null CardsInDeck throws
        /// NullReferenceException.
        /// </summary>
        public ModifyDeckResponseLog(GameOPResultCode result, DeckDBEntity DBEntity)
        {
            Result = result;

            PlayerKey = DBEntity.PlayerKey;
            DeckKey = DBEntity.Key;
            DeckName = DBEntity.DeckName;
            CharacterCardId = DBEntity.CharacterCardId;
            // Copies CardsInDeck.Values into a new list and keeps only each CardId, in the order
            // the values enumerate. Duplicates stay: two entries with CardId 7 give [7, 7]. ToList
            // builds a separate list, so later changes to the deck's collection do not alter
            // CardIDList.
            CardIDList = new List<DeckCardDBEntity>(DBEntity.CardsInDeck.Values).Select(card => card.CardId).ToList();
        }
    }
}
