using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;

#if USE_DATABASE
namespace Dorvimex.Game.EntityData
{
    [ProtoContract]
    [Table("PlayerKeySerialNumber")]
    public class PlayerKeySerialNumberDBEntity
    {
        public PlayerKeySerialNumberDBEntity() { }

        /// <summary>
        /// 序列号Key
        /// </summary>
        [Key]
        [ProtoMember(1)]
        public int Key { get; set; }

        [Required]
        [ProtoMember(5)]
        public LoginType LoginMethod { get; set; }

        /// <summary>
        /// 目前最大的序列号
        /// </summary>
        [Required]
        [ProtoMember(10)]
        public int NowMaxNumber { get; set; }
    }
}
#endif
