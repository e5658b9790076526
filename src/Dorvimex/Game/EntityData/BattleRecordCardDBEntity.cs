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
    [Table("battle_record_card")]
    public class BattleRecordCardDBEntity
    {
        public BattleRecordCardDBEntity(){}

        /// <summary>
        /// 对局数据的key
        /// </summary>
        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        /// <summary>
        /// 玩家
        /// </summary>
        [ForeignKey("recordPlayerKey")]
        public BattleRecordPlayerDBEntity player { get; set; }

        /// <summary>
        /// 对应玩家Key
        /// </summary>
        [ProtoMember(15)]
        public int recordPlayerKey { get; set; }

        /// <summary>
        /// 玩家在本局中的序号
        /// </summary>
        [ProtoMember(20)]
        public int recordPlayerIndex { get; set; }

        /// <summary>
        /// 卡牌类型
        /// </summary>
        [ProtoMember(30)]
        public EBattleRecordCardType recordType { get; set; }

        /// <summary>
        /// 卡牌对局序号
        /// </summary>
        [ProtoMember(40)]
        public int cardIndex { get; set; }

        /// <summary>
        /// 卡牌ID
        /// </summary>
        [ProtoMember(50)]
        public int cardId { get; set; }

        /// <summary>
        /// 卡牌等级
        /// </summary>
        [ProtoMember(60)]
        public int cardLevel { get; set; }
    }
#endif
}
