using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// The deck a player used in his last battle, as it was then
    /// </summary>
    [ProtoContract]
    [Table("LastBattleDeck")]
    public class LastBattleDeckDBEntity
    {
        public LastBattleDeckDBEntity()
        {
            CardIDList = new List<int>();
        }

        public LastBattleDeckDBEntity(DeckDBEntity deck) : this()
        {
            if (deck == null) {
                return;
            }

            PlayerKey = deck.PlayerKey;
            DeckKey = deck.Key;
            CharacterCardId = deck.CharacterCardId;
            foreach (DeckCardDBEntity card in deck.GetCardsList()) {
                CardIDList.Add(card.CardId);
            }
        }

        [Key]
        [ProtoMember(10)]
        [StringLength(100)]
        public string PlayerKey { get; set; }

        /// <summary>
        /// Key of the deck it was copied from
        /// </summary>
        [ProtoMember(20)]
        public int DeckKey { get; set; }

        [ProtoMember(30)]
        public int CharacterCardId { get; set; }

        /// <summary>
        /// Card ids in their order in the deck
        /// </summary>
        [NotMapped]
        [ProtoMember(40)]
        public List<int> CardIDList { get; set; }
    }
#endif
}
