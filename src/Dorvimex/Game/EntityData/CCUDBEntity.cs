using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("CCU")]
    public class CCUDBEntity
    {
        public CCUDBEntity(){}

        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        [Required]
        [ProtoMember(20)]
        public DateTime recordTime { get; set; }

        [Required]
        [ProtoMember(30)]
        public int onlinePlayerCount { get; set; }
    }
#endif
}
