using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("Sample")]
	public class SampleDBEntity
	{
		public SampleDBEntity(){}

		[Key]
		[ProtoMember(10)]
		public int key { get; set; }

		[ForeignKey("playerKey")]
		public SamplePlayerDBEntity player { get; set; }

		[ProtoMember(20)]
		[StringLength(100)]
		public string playerKey { get; set; }

		[Required]
		[ProtoMember(30)]
		public int number1 { get; set; }
		
		[Required]
		[ProtoMember(40)]
		public int number2 { get; set; }

		[Required]
		[ProtoMember(50)]
		public int plusResult { get; set; }

		[NotMapped]
		[ProtoMember(60)]
		public int someInt { get; set; }
	}
#endif
}
