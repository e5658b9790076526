/*
 * Defines a sample exchange and a sample event. The request carries two ints, the response returns
 * a result code and an int named PlusResult, and the event carries an int named MinusResult. The
 * request and response codes come from EOperation, while the event uses a fixed code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class SampleRequest : RequestBase
	{
		public override byte Code
		{
			get { return (byte)EOperation.Sample; }
		}

		[ProtoMember (10)]public int NumberOne;
		[ProtoMember (20)]public int NumberTwo;

		private SampleRequest() : base() {}

		public SampleRequest(int numberOne, int numberTwo)
		{
			NumberOne = numberOne;
			NumberTwo = numberTwo;
		}
	}

	[ProtoContract]
	public class SampleResponse : ResponseBase
	{
		public override byte Code
		{
			get { return (byte)EOperation.Sample; }
		}

		[ProtoMember (10)]public GameOPResultCode result;
		/// <summary>
		/// The constructor stores the plusResult it is given and computes nothing from NumberOne or
		/// NumberTwo.
		/// </summary>
		[ProtoMember (20)]public int PlusResult;

		private SampleResponse() : base() {}

		public SampleResponse(GameOPResultCode result, int plusResult)
		{
			this.result = result;
			PlusResult = plusResult;
		}
	}

	[ProtoContract]
	public class SampleEvent : EventBase
	{
		public override byte Code
		{
			get
			{
				// This event code is the literal 0 rather than a member of EEvent.
				return (byte)0;
			}
		}

		[ProtoMember (10)]public int MinusResult;

		private SampleEvent() : base() {}

		public SampleEvent(int minusResult)
		{
			MinusResult = minusResult;
		}
	}
}
