/*
 * Database row for the PendingUnionMember table. It links a player, by the string SendPlayer, to a
 * union, by DesireUnionKey. protobuf-net serializes these keys but not the navigation properties.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("PendingUnionMember")]
    public class PendingUnionMemberDBEntity
    {
        public PendingUnionMemberDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [ForeignKey("SendPlayer")]
        public PlayerDBEntity player { get; set; }

        [StringLength(100)]
        [ProtoMember(20)]
        public string SendPlayer { get; set; }

        [ForeignKey("DesireUnionKey")]
        public UnionDBEntity union { get; set; }

        [ProtoMember(30)]
        public int DesireUnionKey { get; set; }
    }
}
