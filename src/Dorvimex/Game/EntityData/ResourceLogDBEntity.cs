/*
 * Database row for the Log_Resource table, tied to one Log row through ReqResKey. It records a
 * ResourceType and cardID together with BeforeQ, ChangedQ and AfterQ.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using System;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("Log_Resource")]
    public class ResourceLogDBEntity
    {
        public ResourceLogDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        /// <summary>
        /// ForeignKey names ReqResKey as the column behind this navigation property. The navigation
        /// itself has no protobuf tag, so only ReqResKey is serialized.
        /// </summary>
        [ForeignKey("ReqResKey")]
        public RequestAndResponseDBEntity ReqResEntity { get; set; }

        [ProtoMember(20)]
        public int ReqResKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public DateTime RequestDate { get; set; }

        [Required]
        [ProtoMember(40)]
        public string ResourceType { get; set; }

        [Required]
        [ProtoMember(45)]
        public int cardID { get; set; }

        [Required]
        [ProtoMember(50)]
        public int BeforeQ { get; set; } 

        [Required]
        [ProtoMember(60)]
        public int ChangedQ { get; set; }

        [Required]
        [ProtoMember(70)]
        public int AfterQ { get; set; }
    }
}
