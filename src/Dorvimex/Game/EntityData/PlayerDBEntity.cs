using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
	/// 玩家账户数据集
	/// </summary>
	[ProtoContract]
    [Table("Player")]
	public class PlayerDBEntity
	{
		public PlayerDBEntity(){}

        [Key]
        [StringLength(8)]
        [ProtoMember(1)]
        public string PlayerKey { get; set; }

        [Required]
        [ProtoMember(5)]
        public LoginType LoginMethod { get; set; }

		/// <summary>
		/// 账号登录名
		/// </summary>
        [Required]
        [ProtoMember(10)]
        [StringLength(100)]
        public string AccountName { get; set; }

        /// <summary>
        /// 账号登录时唯一ID
        /// </summary>
        [Required]
        [ProtoMember(20)]
        [StringLength(100)]
        public string AccountUniqueID { get; set; }

		/// <summary>
		/// 账号登录密码的加密
		/// </summary>
        [ProtoMember(30)]
        [StringLength(100)]
        public string AccountPwdHashed { get; set; }

        /// <summary>
        /// FB用户Access Token（没有上限）
        /// </summary>
        [ProtoMember(35)]
        public string LongToken { get; set; }

        /// <summary>
        /// FB用户Access Token的失效时间
        /// </summary>
        [ProtoMember(36)]
        public DateTime LongTokenExpireTime { get; set; }

		/// <summary>
		/// 玩家等级
		/// </summary>
        [Required]
        [ProtoMember(40)]
        public int AccountLevel { get; set; }

		/// <summary>
		/// 玩家经验
		/// </summary>
        [Required]
        [ProtoMember(50)]
        public int AccountExp { get; set; }

		/// <summary>
		/// 玩家当前拥有的金币
		/// </summary>
        [Required]
        [ProtoMember(70)]
        public int AccountMoney { get; set; }

        /// <summary>
        /// 玩家当前拥有的钻石数
        /// </summary>
        [Required]
        [ProtoMember(80)]
        public int AccountDiamond { get; set; }

		/// <summary>
		/// 玩家周期宝箱次序
		/// </summary>
        [Required]
        [ProtoMember(90)]
        public int ChestCycleIndex { get; set; }

        /// <summary>
        /// 玩家当前所在的房间ID
        /// </summary>
        [Required]
        [ProtoMember(100)]
        public int RoomID { get; set; }

        /// <summary>
        /// 玩家当前活动积分
        /// </summary>
        [Required]
        [ProtoMember(120)]
        public int MissionPoint { get; set; }

        /// <summary>
        /// 玩家当前所拥有的ELO
        /// </summary>
        [NotMapped]
        [ProtoMember(130)]
        private int mELO;

        [Required]
        public int ELO { get { return mELO; } set { mELO = value; arenaExcel = null; } }

        /// <summary>
        /// 玩家历史最高ELO
        /// </summary>
        [Required]
        [ProtoMember(135)]
        public int HighestELO { get; set; }

        /// <summary>
        /// 玩家胜利次数
        /// </summary>
        [Required]
        [ProtoMember(136)]
        public int WinCount { get; set; }

        /// <summary>
        /// 玩家总计游戏次数
        /// </summary>
        [Required]
        [ProtoMember(137)]
        public int TotalPlayCount { get; set; }

        /// <summary>
        /// 由于赢得金币奖励而获得的次数
        /// </summary>
        [Required]
        [ProtoMember(138)]
        public int ObtainWinGoldRewardCount { get; set; }

        /// <summary>
        /// 每日任务刷新次数
        /// </summary>
        [Required]
        [ProtoMember(140)]
        public int RemainRefreshDailyMissionTime { get; set; }

        /// <summary>
        /// 上次获得每日免费宝箱的时间
        /// </summary>
        [Required]
        [ProtoMember(150)]
        public DateTime LatestObtainDailyFreeTime { get; set; }

        /// <summary>
        /// 玩家任务周期宝箱次序
        /// </summary>
        [Required]
        [ProtoMember(160)]
        public int ChestMissionCycleIndex { get; set; }

        /// <summary>
        /// 玩家自我介绍
        /// </summary>
        [Required]
        [ProtoMember(170)]
        [StringLength(100)]
        public string SelfIntroduction { get; set; }

        /// <summary>
        /// 玩家头像ID
        /// </summary>
        [Required]
        [ProtoMember(180)]
        public int PortraitID { get; set; }

        /// <summary>
        /// 玩家上次使用的牌组ID
        /// </summary>
        [Required]
        [ProtoMember(190)]
        public int LastUsedDeckID { get; set; }

        /// <summary>
        /// 玩家是否还保留了第一次修改昵称的机会
        /// </summary>
        [Required]
        [ProtoMember(200)]
        public bool IsFirstTimeToChangeName { get; set; }

        /// <summary>
        /// 游戏制作的数据
        /// </summary>
        [Required]
        [ProtoMember(210)]
        public bool IsMakerData { get; set; }

        /// <summary>
        /// 教程进度
        /// </summary>
        [Required]
        [ProtoMember(220)]
        public int tutorialType { get; set; }

        Entity.ArenaExcelEntity arenaExcel;

        public int ArenaLV
        {
            get
            {
                if (arenaExcel == null)
                {
                    arenaExcel = Entity.ArenaExcelManager.Instance.GetDataByELO(this.ELO);
                }

                if (arenaExcel == null)
                {
                    return 1;
                }

                return arenaExcel.arenaLv;
            }
        }
	}
#endif
}
