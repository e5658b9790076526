using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    /// <summary>
    /// 玩家账户数据集
    /// </summary>
    [ProtoContract]
    [Table("SamplePlayer")]
    public class SamplePlayerDBEntity
    {
        public SamplePlayerDBEntity(){}

        [Key]
        [StringLength(100)]
        [ProtoMember(10)]
        public string accountName { get; set; }
    }
#endif
}
