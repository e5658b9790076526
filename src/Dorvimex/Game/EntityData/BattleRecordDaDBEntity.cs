using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("battle_record_da")]
    public class BattleRecordDaDBEntity
    {
        public BattleRecordDaDBEntity(){}

        /// <summary>
        /// 数据的Key
        /// </summary>
        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [ForeignKey("recordKey")]
        public BattleRecordDBEntity record { get; set; }

        /// <summary>
        /// 其对应的数据Key
        /// </summary>
        [ProtoMember(20)]
        public int recordKey { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public int index { get; set; }

        /// <summary>
        /// 类名
        /// </summary>
        [Required]
        [ProtoMember(40)]
        [StringLength(100)]
        public string className { get; set; }

        /// <summary>
        /// 回合
        /// </summary>
        [Required]
        [ProtoMember(45)]
        public int turn { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [Required]
        [ProtoMember(50)]
        public int intParam1 { get; set; }
        
        /// <summary>
        /// 数据
        /// </summary>
        [Required]
        [ProtoMember(60)]
        public int intParam2 { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [Required]
        [ProtoMember(70)]
        public int intParam3 { get; set; }
        
        /// <summary>
        /// 数据
        /// </summary>
        [Required]
        [ProtoMember(80)]
        public int intParam4 { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [Required]
        [ProtoMember(90)]
        [StringLength(200)]
        public string otherParam1 { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [Required]
        [ProtoMember(100)]
        [StringLength(200)]
        public string otherParam2 { get; set; }
    }
#endif
}
