using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// A deck of a player: a character card and the cards in their order
    /// </summary>
    [ProtoContract]
    [Table("Deck")]
    public class DeckDBEntity
    {
        /// <summary>
        /// Start of the shareable text of a deck: DECK_URL_PREFIX + "c=" + character id + "&d=" + card ids joined by "."
        /// </summary>
        public const string DECK_URL_PREFIX = "dorvimex://deck?";
        private const string DECK_URL_CHARACTER = "c";
        private const string DECK_URL_CARDS = "d";

        public DeckDBEntity()
        {
            CardsInDeck = new Dictionary<int, DeckCardDBEntity>();
        }

        /// <summary>
        /// Copies another deck (the cards are copied too)
        /// </summary>
        public DeckDBEntity(DeckDBEntity other) : this()
        {
            if (other == null) {
                return;
            }

            Key = other.Key;
            PlayerKey = other.PlayerKey;
            DeckName = other.DeckName;
            CharacterCardId = other.CharacterCardId;

            if (other.CardsInDeck != null) {
                foreach (KeyValuePair<int, DeckCardDBEntity> pair in other.CardsInDeck) {
                    if (pair.Value == null) {
                        CardsInDeck[pair.Key] = null;
                        continue;
                    }
                    CardsInDeck[pair.Key] = new DeckCardDBEntity() { index = pair.Value.index, CardId = pair.Value.CardId };
                }
            }
        }

        /// <summary>
        /// -1 = a new deck not saved yet, -100 = a deck of the AI
        /// </summary>
        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ProtoMember(20)]
        [StringLength(100)]
        public string PlayerKey { get; set; }

        [ProtoMember(30)]
        [StringLength(100)]
        public string DeckName { get; set; }

        [Required]
        [ProtoMember(40)]
        public int CharacterCardId { get; set; }

        /// <summary>
        /// Cards by their place in the deck
        /// </summary>
        [NotMapped]
        [ProtoMember(50)]
        public Dictionary<int, DeckCardDBEntity> CardsInDeck { get; set; }

        /// <summary>
        /// Replaces the cards of the deck by the given card ids, in their order
        /// </summary>
        public void StoreCardList(List<int> cardIdList)
        {
            CardsInDeck = new Dictionary<int, DeckCardDBEntity>();
            if (cardIdList == null) {
                return;
            }

            for (int i = 0; i < cardIdList.Count; i++) {
                CardsInDeck.Add(i, new DeckCardDBEntity() { index = i, CardId = cardIdList[i] });
            }
        }

        /// <summary>
        /// The cards of the deck in their order
        /// </summary>
        public List<DeckCardDBEntity> GetCardsList()
        {
            if (CardsInDeck == null) {
                return new List<DeckCardDBEntity>();
            }

            return CardsInDeck.OrderBy(pair => pair.Key)
                              .Select(pair => pair.Value)
                              .Where(card => card != null)
                              .ToList();
        }

        /// <summary>
        /// The shareable text of the deck (its character and its cards)
        /// </summary>
        public string CreateUrlFromDeck()
        {
            StringBuilder builder = new StringBuilder(DECK_URL_PREFIX);
            builder.Append(DECK_URL_CHARACTER).Append('=').Append(CharacterCardId);
            builder.Append('&').Append(DECK_URL_CARDS).Append('=');

            List<DeckCardDBEntity> cards = GetCardsList();
            for (int i = 0; i < cards.Count; i++) {
                if (i > 0) {
                    builder.Append('.');
                }
                builder.Append(cards[i].CardId);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reads a shareable text made by CreateUrlFromDeck.
        /// When the text is a valid deck, its character and cards are stored in this deck and true is returned;
        /// otherwise this deck is left unchanged.
        /// </summary>
        public bool ValidUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) {
                return false;
            }

            url = url.Trim();
            int start = url.IndexOf(DECK_URL_PREFIX, System.StringComparison.Ordinal);
            if (start < 0) {
                return false;
            }

            string query = url.Substring(start + DECK_URL_PREFIX.Length);
            int end = query.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });
            if (end >= 0) {
                query = query.Substring(0, end);
            }

            string characterText = null;
            string cardsText = null;
            foreach (string part in query.Split('&')) {
                int equal = part.IndexOf('=');
                if (equal <= 0) {
                    return false;
                }

                string name = part.Substring(0, equal);
                string value = part.Substring(equal + 1);
                if (name == DECK_URL_CHARACTER && characterText == null) {
                    characterText = value;
                }
                else if (name == DECK_URL_CARDS && cardsText == null) {
                    cardsText = value;
                }
                else {
                    return false;
                }
            }

            int characterId;
            if (characterText == null || !int.TryParse(characterText, out characterId)) {
                return false;
            }

            if (characterId != 0) {
                BaseCardExcelEntity characterExcel = BaseCardExcelManager.Instance.GetDataByID(characterId);
                if (characterExcel == null || characterExcel.cardType != FenleLin.ECardType.Character) {
                    return false;
                }
            }

            if (string.IsNullOrEmpty(cardsText)) {
                return false;
            }

            List<int> cardIdList = new List<int>();
            foreach (string cardText in cardsText.Split('.')) {
                int cardId;
                if (!int.TryParse(cardText, out cardId)) {
                    return false;
                }

                BaseCardExcelEntity cardExcel = BaseCardExcelManager.Instance.GetDataByID(cardId);
                if (cardExcel == null || cardExcel.cardType == FenleLin.ECardType.Character) {
                    return false;
                }
                cardIdList.Add(cardId);
            }

            CharacterCardId = characterId;
            StoreCardList(cardIdList);
            return true;
        }
    }
#endif
}
