using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// A chest held by a player
    /// </summary>
    [ProtoContract]
    [Table("Chest")]
    public class ChestDBEntity
    {
        public ChestDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ProtoMember(20)]
        [StringLength(100)]
        public string PlayerKey { get; set; }

        /// <summary>
        /// Arena level the content of the chest is made for
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public int ArenaLv { get; set; }

        /// <summary>
        /// Chest type (id of ChestMainExcel)
        /// </summary>
        [Required]
        [ProtoMember(40)]
        [StringLength(100)]
        public string ChestTypeID { get; set; }

        [Required]
        [ProtoMember(50)]
        public EChestActiveStatus ActiveStatus { get; set; }

        [ProtoMember(60)]
        public bool SendToClient { get; set; }

        [ProtoMember(70)]
        public EChestObtainFromType obtainFromType { get; set; }

        /// <summary>
        /// When the countdown of the chest started
        /// </summary>
        [ProtoMember(80)]
        public DateTime ChestStartTime { get; set; }

        /// <summary>
        /// Main data of the chest type
        /// </summary>
        [NotMapped]
        public ChestMainExcelEntity mainExcel
        {
            get { return ChestMainExcelManager.Instance.GetDataByID(ChestTypeID); }
        }

        public override string ToString()
        {
            return string.Format("key={0},player={1},type={2},arenaLv={3},status={4},from={5},start={6}",
                Key, PlayerKey, ChestTypeID, ArenaLv, ActiveStatus, obtainFromType, ChestStartTime);
        }
    }
#endif
}
