/*
 * Database row recording one card donation: the request it answers, through AskRecordKey to
 * UnionAskingCardDBEntity, the player who gave it, and GiveTime. Only the key properties carry
 * protobuf tags, not the navigation properties.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using System;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("UnionPlayerDonateCard")]
    public class UnionPlayerDonateCardDBEntity
    {
        public UnionPlayerDonateCardDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ForeignKey("AskRecordKey")]
        public UnionAskingCardDBEntity askrecord { get; set; }

        [ProtoMember(20)]
        public int AskRecordKey { get; set; }

        [ForeignKey("DonatePlayerID")]
        public PlayerDBEntity member { get; set; }

        [StringLength(100)]
        [ProtoMember(30)]
        public string DonatePlayerID { get; set; }        

        [ProtoMember(60)]
        public DateTime GiveTime { get; set; }
    }
}
