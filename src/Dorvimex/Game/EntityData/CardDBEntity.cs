using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// A card owned by a player (one row per player and card id)
    /// </summary>
    [ProtoContract]
    [Table("Card")]
    public class CardDBEntity
    {
        public CardDBEntity(){}

        [Key]
        [Column(Order = 0)]
        [ProtoMember(10)]
        [StringLength(100)]
        public string PlayerKey { get; set; }

        [Key]
        [Column(Order = 1)]
        [ProtoMember(20)]
        public int CardID { get; set; }

        /// <summary>
        /// Card level (0 = not owned yet)
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public int CardLevel { get; set; }

        /// <summary>
        /// Pieces collected toward the next level
        /// </summary>
        [Required]
        [ProtoMember(40)]
        public int CardPiece { get; set; }

        /// <summary>
        /// The player has not looked at this card yet
        /// </summary>
        [Required]
        [ProtoMember(50)]
        public bool IsNew { get; set; }

        /// <summary>
        /// How often the card was in a deck used in the recent battles
        /// </summary>
        [Required]
        [ProtoMember(60)]
        public int RecentUseTimes { get; set; }

        [Required]
        [ProtoMember(70)]
        public DateTime UnlockTime { get; set; }

        /// <summary>
        /// Base data of the card
        /// </summary>
        [NotMapped]
        public BaseCardExcelEntity cardExcel
        {
            get { return BaseCardExcelManager.Instance.GetDataByID(CardID); }
        }

        /// <summary>
        /// Data of the card at its current level
        /// </summary>
        [NotMapped]
        public CardLevelExcelEntity levelExcel
        {
            get { return CardLevelExcelManager.Instance.GetDataBy_CardID_Level(CardID, CardLevel); }
        }

        /// <summary>
        /// Card description with the parameters of its current level
        /// </summary>
        public string GetDescWithLevel()
        {
            BaseCardExcelEntity excel = cardExcel;
            if (excel == null) {
                return string.Empty;
            }

            return excel.GetDescWithLevel(CardLevel);
        }
    }
#endif
}
