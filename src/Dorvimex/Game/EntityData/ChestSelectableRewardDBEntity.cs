using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// A card the player can pick for a chest reward
    /// </summary>
    [ProtoContract]
    [Table("ChestSelectableReward")]
    public class ChestSelectableRewardDBEntity
    {
        public ChestSelectableRewardDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [Required]
        [ProtoMember(20)]
        public int CardID { get; set; }

        public override string ToString()
        {
            return string.Format("key={0},card={1}", Key, CardID);
        }
    }
#endif
}
