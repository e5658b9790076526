using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("Mail")]
    public class MailDBEntity
    {
        public MailDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ForeignKey("SendPlayer")]
        public PlayerDBEntity player { get; set; }

        [ProtoMember(20)]
        [StringLength(100)]
        public string SendPlayer{ get; set; }

        [ForeignKey("ReceivePlayer")]
        public PlayerDBEntity player2 { get; set; }

        [ProtoMember(30)]
        [StringLength(100)]
        public string ReceivePlayer{ get; set; }

        [ProtoMember(40)]
        public DateTime SendTime { get; set; }

        [ProtoMember(50)]
        [StringLength(50)]
        public string Title { get; set; }

        [ProtoMember(60)]
        public string Content { get; set; }

        [ProtoMember(70)]
        public bool isMailRead { get; set; }

        [ProtoMember(75)]
        public bool isRewardReceived { get; set; }

        [NotMapped]
        [ProtoMember(90)]
        public List<MailRewardDBEntity> RewardListInMail { get;  set; }

        /// <summary>
        /// Manually update Foreign Keys when saving to DB;
        /// </summary>
        public void FillInRewardData()
        {
            for (int i = 0; i < RewardListInMail.Count; i++)
            {
                RewardListInMail[i].MailKey = Key;
            }
        }

        public void ConstructEntityFromMailData(SendMailData mail, int indexOfReceiver, PlayerDBEntity sender)
        {
            SendPlayer = sender.PlayerKey;
            ReceivePlayer = mail.receivers[indexOfReceiver];
            isMailRead = false;
            isRewardReceived = false;
            SendTime = DateTime.Now;

            Title = mail.title;
            Content = mail.content;

            RewardListInMail = new List<MailRewardDBEntity>();
            if (mail.rewardToSend != null)
            {
                for (int i = 0; i < mail.rewardToSend.Count; i++)
                {
                    MailRewardDBEntity newReward = new MailRewardDBEntity
                    {
                        rewardArenaLv = sender.ArenaLV,
                        rewardType = mail.rewardToSend[i].rewardType,
                        chestTypeID = mail.rewardToSend[i].chestTypeID,
                        cardType = mail.rewardToSend[i].cardType,
                        specificCardId = mail.rewardToSend[i].specificCardId,
                        rewardAmount = mail.rewardToSend[i].rewardAmount,
                    };
                    RewardListInMail.Add(newReward);
                }
            }
        }
    }

    [ProtoContract]
    [Table("MailReward")]
    public class MailRewardDBEntity
    {
        public MailRewardDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ForeignKey("MailKey")]
        public MailDBEntity mail { get; set; }

        [ProtoMember(20)]
        public int MailKey { get; set; }

        [Required]
        [ProtoMember(35)]
        public RewardType rewardType { get; set; }

        [ProtoMember(40)]
        public string chestTypeID { get; set; }

        [ProtoMember(50)]
        public CardRarityType cardType { get; set; }

        [ProtoMember(60)]
        public int specificCardId { get; set; }

        [Required]
        [ProtoMember(70)]
        public int rewardAmount { get; set; }

        [ProtoMember(80)]
        public int rewardArenaLv { get; set; }

        [NotMapped]
        [ProtoMember(90)]
        public Entity.RewardContentExcelEntity RewardContent;

        public void CreateRewardContentData()
        {
            if (rewardType == RewardType.chest && Entity.ChestMainExcelManager.Instance.GetDataByID(chestTypeID) == null) { return; }

            RewardContent = new Entity.RewardContentExcelEntity
            {
                rewardType = rewardType,
                chestType = chestTypeID,
                cardType = cardType,
                specificCardId = specificCardId,
                rewardQuantity = rewardAmount,
            };
        }
    }
#endif
}
