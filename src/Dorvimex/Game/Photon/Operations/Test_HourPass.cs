/*
 * Defines a test exchange for advancing time by hours. The request sends an hour count, and the
 * response echoes an hour value with a result code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class Test_HourPassRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_HourPass;}
		}

		[ProtoMember (10)]public int hour;

		private Test_HourPassRequest() : base() {}

		public Test_HourPassRequest(int hour)
		{
			this.hour = hour;
		}
	}

	[ProtoContract]
	public class Test_HourPassResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_HourPass;}
		}

		/// <summary>
		/// Tag 5 is lower than the result's tag 10, and the constructor likewise takes hour first;
		/// the wire is keyed by these tags, not by declaration order.
		/// </summary>
		[ProtoMember (5)]public int hour;
		[ProtoMember (10)]public GameOPResultCode result;

		private Test_HourPassResponse() : base() {}

		public Test_HourPassResponse(int hour, GameOPResultCode result)
		{
			this.hour = hour;
			this.result = result;
		}
	}
}
