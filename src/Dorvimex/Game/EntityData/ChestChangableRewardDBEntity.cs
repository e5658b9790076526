using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// A card a chest reward can be changed into
    /// </summary>
    [ProtoContract]
    [Table("ChestChangableReward")]
    public class ChestChangableRewardDBEntity
    {
        public ChestChangableRewardDBEntity(){}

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
