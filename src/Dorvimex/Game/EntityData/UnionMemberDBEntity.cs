/*
 * Database row linking a player, by MemberKey, to a union, by UnionKey. It holds a UnionTitle, a
 * daily donation-point count and the time of the member's last card request.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using System;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;
    using Dorvimex.Game.Utilities;

    [ProtoContract]
    [Table("UnionMember")]
    public class UnionMemberDBEntity
    {
        public UnionMemberDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ForeignKey("UnionKey")]
        public UnionDBEntity union { get; set; }

        [ProtoMember(20)]
        public int UnionKey { get; set; }

        [ForeignKey("MemberKey")]
        public PlayerDBEntity member { get; set; }

        [StringLength(100)]
        [ProtoMember(30)]
        public string MemberKey { get; set; }

        [ProtoMember(40)]
        public UnionTitle Title { get; set; }

        /// <summary>
        /// NotMapped keeps MemberName out of the UnionMember table while ProtoMember still sends
        /// it. Its value therefore exists only in memory and in protobuf messages.
        /// </summary>
        [NotMapped]
        [ProtoMember(50)]
        public string MemberName { get; set; }

        //捐贈統計
        [ProtoMember(60)]
        public int DonationPointAcquiredDaily { get; set; }

        //最後請卡的時間(避免洗Db)
        [ProtoMember(70)]
        public DateTime LastAskCardTime { get; set; }
    }
}
