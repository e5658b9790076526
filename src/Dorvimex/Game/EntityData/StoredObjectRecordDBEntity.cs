/*
 * Database row for the Log_Detail table. It holds one argument name, its value as text and a
 * ParentClassName, and attaches to a Log row through ReqResKey.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("Log_Detail")]
    public class StoredObjectRecordDBEntity
    {
        public StoredObjectRecordDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        [ForeignKey("ReqResKey")]
        public RequestAndResponseDBEntity ReqResEntity { get; set; }

        [ProtoMember(20)]
        public int ReqResKey { get; set; }
        
        [Required]
        [ProtoMember(30)]
        public string ArgumentName { get; set; }

        /// <summary>
        /// Unlike ArgumentName, ArgumentValue and ParentClassName carry no Required attribute, so
        /// they may be null.
        /// </summary>
        [ProtoMember(40)]
        public string ArgumentValue { get; set; }

        [ProtoMember(50)]
        public string ParentClassName { get; set; } 
    }
}
