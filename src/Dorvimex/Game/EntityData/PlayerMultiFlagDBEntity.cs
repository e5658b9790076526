using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.EntityData
{
#if USE_DATABASE
	[ProtoContract]
    [Table("player_multi_flag")]
	public class PlayerMultiFlagDBEntity
	{
        public PlayerMultiFlagDBEntity() {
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

        public void check()
        {
            if (flagName == null)
                flagName = "NULL";

            if (flagValue == null)
                flagValue = "NULL";

            lastUpdateTime = DateTime.Now;
        }
	}
#endif
}
