using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// One card of a deck, at its place in the deck
    /// </summary>
    [ProtoContract]
    [Table("DeckCard")]
    public class DeckCardDBEntity
    {
        public DeckCardDBEntity(){}

        /// <summary>
        /// Place of the card in the deck
        /// </summary>
        [Required]
        [ProtoMember(10)]
        public int index { get; set; }

        [Required]
        [ProtoMember(20)]
        public int CardId { get; set; }

        /// <summary>
        /// Base data of the card
        /// </summary>
        [NotMapped]
        public BaseCardExcelEntity excelData
        {
            get { return BaseCardExcelManager.Instance.GetDataByID(CardId); }
        }
    }
#endif
}
