using System;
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
    [Table("battle_record")]
	public class BattleRecordDBEntity
    {
        public BattleRecordDBEntity(){}

        /// <summary>
        /// 对局数据的key
        /// </summary>
        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        [ProtoMember(20)]
        [Required]
        public int version { get; set; }

        /// <summary>
        /// 地图名字
        /// </summary>
        [ProtoMember(30)]
        [Required]
        public string mapName { get; set; }

        /// <summary>
        /// 战斗房间ID
        /// </summary>
        [ProtoMember(40)]
        [Required]
        public int roomId { get; set; }
        
        /// <summary>
        /// 战斗开始的服务器时间
        /// </summary>
        [ProtoMember(50)]
        [Required]
        public DateTime startTime { get; set; }

        /// <summary>
        /// 战斗结束的服务器时间
        /// </summary>
        [ProtoMember(60)]
        [Required]
        public DateTime finishTime { get; set; }

        /// <summary>
        /// 竞技场等级
        /// </summary>
        [ProtoMember(70)]
        [Required]
        public int arenaLv { get; set; }

        /// <summary>
        /// 模式
        /// </summary>
        [ProtoMember(80)]
        [Required]
        public EGameMode gameMode { get; set; }

        /// <summary>
        /// 结束时的回合数
        /// </summary>
        [ProtoMember(90)]
        [Required]
        public int endGameTurn { get; set; }

        /// <summary>
        /// 是否是正常结束
        /// </summary>
        [ProtoMember(100)]
        [Required]
        public bool isNormalEnd { get; set; }


        /// <summary>
        /// 从部分数据更新
        /// </summary>
        public void AbsorbPartialData(BattleRecordDBEntity record)
        {
            version = record.version;
            mapName = record.mapName;
            roomId = record.roomId;
            startTime = record.startTime;
            finishTime = record.finishTime;
            arenaLv = record.arenaLv;
            gameMode = record.gameMode;
            endGameTurn = record.endGameTurn;
            isNormalEnd = record.isNormalEnd;
        }
    }
#endif
}
