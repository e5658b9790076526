/*
 * Database row for a card request inside a union. It records the union, the asking player, CardID,
 * ReceiveNumber against TargetNumber, and AskTime. UnionPlayerDonateCardDBEntity rows point back
 * to it through AskRecordKey.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using System;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("UnionAskingCard")]
    public class UnionAskingCardDBEntity
    {
        public UnionAskingCardDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ForeignKey("UnionKey")]
        public UnionDBEntity union { get; set; }

        [ProtoMember(20)]
        public int UnionKey { get; set; } 

        [ForeignKey("AskingPlayerID")]
        public PlayerDBEntity member { get; set; }

        /// <summary>
        /// StringLength caps AskingPlayerID at 100 characters in the database column.
        /// </summary>
        [StringLength(100)]
        [ProtoMember(30)]
        public string AskingPlayerID { get; set; }

        [ProtoMember(35)]
        public int CardID { get; set; }

        [ProtoMember(40)]
        public int ReceiveNumber { get; set; }

        [ProtoMember(50)]
        public int TargetNumber { get; set; }

        [ProtoMember(60)]
        public DateTime AskTime { get; set; }
    }
}
