using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// A mission given to a player
    /// </summary>
    [ProtoContract]
    [Table("PlayerMission")]
    public class PlayerMissionDBEntity
    {
        public PlayerMissionDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ProtoMember(20)]
        [StringLength(100)]
        public string PlayerKey { get; set; }

        /// <summary>
        /// Id of the mission (MissionExcel)
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public int mission_id { get; set; }

        [Required]
        [ProtoMember(40)]
        public EMissionType mission_type { get; set; }

        /// <summary>
        /// Progress made so far (mission chests count the player's mission points instead)
        /// </summary>
        [Required]
        [ProtoMember(50)]
        public int progress { get; set; }

        /// <summary>
        /// The reward of the mission was taken
        /// </summary>
        [Required]
        [ProtoMember(60)]
        public bool isFinish { get; set; }

        /// <summary>
        /// The player has seen the mission
        /// </summary>
        [Required]
        [ProtoMember(70)]
        public bool isCheck { get; set; }

        /// <summary>
        /// Arena level the reward is made for
        /// </summary>
        [Required]
        [ProtoMember(80)]
        public int rewardArenaLv { get; set; }

        /// <summary>
        /// Data of the mission
        /// </summary>
        [NotMapped]
        public MissionExcelEntity excelEntity
        {
            get { return MissionExcelManager.Instance.GetDataByID(mission_id); }
        }

        /// <summary>
        /// Reward of the mission
        /// </summary>
        [NotMapped]
        public MissionRewardExcelEntity rewardExcelEntity
        {
            get
            {
                MissionExcelEntity excel = excelEntity;
                if (excel == null) {
                    return null;
                }
                return MissionRewardExcelManager.Instance.GetDataByID(excel.rewardId);
            }
        }

        /// <summary>
        /// Current progress: the player's mission points for a mission chest, else the mission's own progress
        /// </summary>
        public int GetProgress(PlayerData playerData)
        {
            if (mission_type == EMissionType.MissionChest) {
                if (playerData == null || playerData.playerDBEntity == null) {
                    return 0;
                }
                return playerData.playerDBEntity.MissionPoint;
            }

            return progress;
        }

        /// <summary>
        /// Whether the mission is done and its reward not yet taken
        /// </summary>
        public bool CheckMissionIsFinishable(PlayerData playerData)
        {
            MissionExcelEntity excel = excelEntity;
            if (isFinish || excel == null) {
                return false;
            }

            return GetProgress(playerData) >= excel.requireProgress;
        }
    }
#endif
}
