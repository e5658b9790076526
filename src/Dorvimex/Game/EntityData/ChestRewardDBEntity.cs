using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// One reward (one slot) inside a chest
    /// </summary>
    [ProtoContract]
    [Table("ChestReward")]
    public class ChestRewardDBEntity
    {
        public ChestRewardDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        /// <summary>
        /// Order of the reward in the chest
        /// </summary>
        [Required]
        [ProtoMember(20)]
        public int IndexInChest { get; set; }

        [Required]
        [ProtoMember(30)]
        public IntermediateRewardType TypeOfReward { get; set; }

        /// <summary>
        /// Quantity (money, diamonds, card pieces...)
        /// </summary>
        [Required]
        [ProtoMember(40)]
        public int NumberOfData { get; set; }

        public override string ToString()
        {
            return string.Format("key={0},index={1},type={2},number={3}", Key, IndexInChest, TypeOfReward, NumberOfData);
        }
    }
#endif
}
