using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// 卡牌升级请求日志
    /// </summary>
    [ProtoContract]
    [Table("log_card_lv_up")]
    public class CardLvUpLogDBEntity
    {
		public CardLvUpLogDBEntity(){}

        [Key]
        public int key { get; set; }

        /// <summary>
        /// 请求Key
        /// 当玩家一次请求升级不止1次（医生卡升级），则使用同一个requestKey作为标记
        /// </summary>
        [Required]
        public int requestKey { get; set; }

        /// <summary>
        /// 玩家Key
        /// </summary>
        [Required]
        [StringLength(8)]
        public string playerKey { get; set; }

        /// <summary>
        /// 卡牌ID
        /// </summary>
        [Required]
        public int cardId{ get; set; }
        
        /// <summary>
        /// 卡牌品质
        /// </summary>
        [Required]
        [StringLength(15)]
        public string cardRarity { get; set; }

        /// <summary>
        /// 升级后等级
        /// </summary>
        [Required]
        public int toLevel { get; set; }

        /// <summary>
        /// 消耗碎片
        /// </summary>
        [Required]
        public int spentFrag { get; set; }

        /// <summary>
        /// 消耗金币
        /// </summary>
        [Required]
        public int SpentMoney { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        [Required]
        public DateTime execTime { get; set; }
    }
#endif
}
