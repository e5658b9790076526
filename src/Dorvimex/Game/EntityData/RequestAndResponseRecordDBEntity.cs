/*
 * Database row for the Log table. It records an operation name, a string stating request or
 * response, the player ID and a date. ResourceLogDBEntity and StoredObjectRecordDBEntity refer to
 * it by key.
 */
namespace Dorvimex.Game.EntityData
{
    using Dorvimex.Core.Data;
    using System;
    using ProtoBuf;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;

    [ProtoContract]
    [Table("Log")]
    public class RequestAndResponseDBEntity
    {
        public RequestAndResponseDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        [Required]
        [ProtoMember(20)]
        public string OperationName { get; set; }

        [Required]
        [ProtoMember(25)]
        public string RequestOrResponse { get; set; }

        [Required]
        [ProtoMember(30)]
        public string RequestPlayerID { get; set; }

        [Required]
        [ProtoMember(60)]
        public DateTime RequestDate { get; set; }
    }
}
