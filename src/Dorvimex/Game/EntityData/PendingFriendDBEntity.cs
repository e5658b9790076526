using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("PendingFriend")]
	public class PendingFriendDBEntity
	{
        public PendingFriendDBEntity(){}

		[Key]
		[ProtoMember(10)]
		public int Key { get; set; }

		[ForeignKey("SendPlayer")]
		public PlayerDBEntity player { get; set; }

		[ProtoMember(20)]
		[StringLength(100)]
		public string SendPlayer{ get; set; }

		[ForeignKey("ReceivePlayer")]
		public PlayerDBEntity player2 { get; set; }

		[ProtoMember(30)]
		[StringLength(100)]
		public string ReceivePlayer{ get; set; }
	}
#endif
}
