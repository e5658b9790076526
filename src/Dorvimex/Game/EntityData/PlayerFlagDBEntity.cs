using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
    [ProtoContract]
    [Table("Player_Flag")]
	public class PlayerFlagDBEntity
	{
        public PlayerFlagDBEntity() {
            lastUpdateTime = DateTime.Now;
        }

        [Key]
		[ProtoMember(5)]
		public int PlayerFlagKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

		[ProtoMember(10)]
		[StringLength(100)]
		public string playerKey { get; set; }

		[ProtoMember(20)]
		[StringLength(100)]
		public string flagName { get; set; }

		[ProtoMember(30)]
		[StringLength(100)]
		public string flagValue { get; set; }

		[ProtoMember(40)]
		public DateTime lastUpdateTime { get; set; }

		public override string ToString()
		{
			return string.Format ("p={0},name={1},value={2}",playerKey,flagName,flagValue);
		}
	}
#endif
}
