/*
 * Defines a test exchange for advancing time by days. The request sends a day count, and the
 * response returns a result code and an integer diamondGain under the Test_DayPass operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class Test_DayPassRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_DayPass;}
		}

		[ProtoMember (10)]public int day;

		private Test_DayPassRequest() : base() {}

		public Test_DayPassRequest(int day)
		{
			this.day = day;
		}
	}

	[ProtoContract]
	public class Test_DayPassResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_DayPass;}
		}

		[ProtoMember (10)]public GameOPResultCode result;
		/// <summary>
		/// The constructor only stores the diamondGain value it is given; the day count from the
		/// request is not echoed back.
		/// </summary>
		[ProtoMember (20)]public int diamondGain;

		private Test_DayPassResponse() : base() {}

		public Test_DayPassResponse(GameOPResultCode result, int diamondGain)
		{
			this.result = result;
			this.diamondGain = diamondGain;
		}
	}
}
