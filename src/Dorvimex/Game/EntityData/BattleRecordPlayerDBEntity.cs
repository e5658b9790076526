using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("battle_record_player")]
    public class BattleRecordPlayerDBEntity
    {
        public BattleRecordPlayerDBEntity(){}

        /// <summary>
        /// 对局数据的key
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
        /// 根据该玩家对局数据所相关的对局数据Key
        /// </summary>
        [ProtoMember(20)]
        public int recordKey { get; set; }

        /// <summary>
        /// 玩家账号ID
        /// </summary>
        [ProtoMember(30)]
        [StringLength(100)]
        public string playerAccountId { get; set; }

        /// <summary>
        /// 玩家名字
        /// </summary>
        [StringLength(100)]
        [ProtoMember(35)]
        public string playerName { get; set; }

        /// <summary>
        /// 玩家在战斗房间中的序号（从0开始）
        /// </summary>
        [ProtoMember(40)]
        [Required]
        public int index { get; set; }

        /// <summary>
        /// 玩家等级
        /// </summary>
        [ProtoMember(50)]
        [Required]
        public int level { get; set; }

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(60)]
        [Required]
        public int race { get; set; }

        /// <summary>
        /// 之前的ELO
        /// </summary>
        [ProtoMember(70)]
        [Required]
        public int ELO { get; set; }

        /// <summary>
        /// 之后的ELO
        /// </summary>
        [ProtoMember(75)]
        [Required]
        public int afterELO { get; set; }

        /// <summary>
        /// 之前ELO达到的最高
        /// </summary>
        [ProtoMember(78)]
        [Required]
        public int highestELO { get; set; }

        /// <summary>
        /// 玩家角色卡ID
        /// </summary>
        [ProtoMember(80)]
        [Required]
        public int characterCardId { get; set; }

        /// <summary>
        /// 整场获得的伤害
        /// </summary>
        [ProtoMember(90)]
        [Required]
        public int totalDamageTaken { get; set; }

        /// <summary>
        /// 整场打出的伤害
        /// </summary>
        [ProtoMember(100)]
        [Required]
        public int totalDamageDealed { get; set; }

        /// <summary>
        /// 整场使用的卡牌点数
        /// </summary>
        [ProtoMember(110)]
        [Required]
        public int totalPointsSpent { get; set; }

        /// <summary>
        /// 总计使用卡牌数量
        /// </summary>
        [ProtoMember(120)]
        [Required]
        public int totalCardsUsed { get; set; }

        /// <summary>
        /// 对局是否胜利
        /// </summary>
        [ProtoMember(130)]
        [Required]
        public bool isWin { get; set; }

        /// <summary>
        /// 对局使用的秒数
        /// </summary>
        [ProtoMember(140)]
        [Required]
        public int totalUsedSeconds { get; set; }

        /// <summary>
        /// 从部分数据更新
        /// </summary>
        public void AbsorbPartialData(BattleRecordPlayerDBEntity record)
        {
            playerName = record.playerName;
            index = record.index;
            level = record.level;
            race = record.race;
            ELO = record.ELO;
            afterELO = record.afterELO;
            highestELO = record.highestELO;
            characterCardId = record.characterCardId;
            totalDamageTaken = record.totalDamageTaken;
            totalDamageDealed = record.totalDamageDealed;
            totalPointsSpent = record.totalPointsSpent;
            totalCardsUsed = record.totalCardsUsed;
            isWin = record.isWin;
            totalUsedSeconds = record.totalUsedSeconds;
        }
    }
#endif
}
