using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// An emoji owned by a player
    /// </summary>
    [ProtoContract]
    [Table("Emoji")]
    public class EmojiDBEntity
    {
        public EmojiDBEntity(){}

        [Key]
        [Column(Order = 0)]
        [ProtoMember(10)]
        [StringLength(100)]
        public string PlayerKey { get; set; }

        /// <summary>
        /// Id of the emoji (EmojiRelatedExcel)
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [ProtoMember(20)]
        [StringLength(100)]
        public string EmojiID { get; set; }
    }
#endif
}
