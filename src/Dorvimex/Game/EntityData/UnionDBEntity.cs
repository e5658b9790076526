/*
 * Database row for a union with a name, a description and MaxMember. It also carries four
 * in-memory collections that NotMapped excludes from the table but protobuf-net still serializes.
 * The constructor creates all four empty, so they are non-null on a newly constructed object.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using System.Collections.Generic;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("Union")]
    public class UnionDBEntity
    {
        public UnionDBEntity()
        {
            unionMembers = new List<UnionMemberDBEntity>();
            pendingMember = new HashSet<string>();
            nowUnionAskingCards = new Dictionary<int, UnionAskingCardDBEntity>();
            donateRecord = new Dictionary<int, Dictionary<string, int>>();
        }

        [Key]
        [ProtoMember(10)]
        public int Key { get; set; }

        [Required]
        [ProtoMember(20)]
        public string UnionName { get; set; }

        [ProtoMember(22)]
        public string UnionDescription { get; set; }

        [ProtoMember(30)]
        public int MaxMember { get; set; }

        [NotMapped]
        [ProtoMember(35)]
        public List<UnionMemberDBEntity> unionMembers;

        /// <summary>
        /// A HashSet, so adding the same string twice keeps only one entry.
        /// </summary>
        [NotMapped]
        [ProtoMember(40)]
        public HashSet<string> pendingMember;

        [NotMapped]
        [ProtoMember(50)]
        public Dictionary<int, UnionAskingCardDBEntity> nowUnionAskingCards;

        /// <summary>
        /// Two levels of keys: an int key, then a string key, each pair mapping to an int.
        /// </summary>
        [NotMapped]
        [ProtoMember(60)]
        public Dictionary<int, Dictionary<string, int>> donateRecord;
    }
}
