/*
 * Defines the donate-card exchange. The request identifies an asking record by its integer key,
 * and the response returns only a result code under the DonateCard operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class DonateCardRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.DonateCard;}
		}

		/// <summary>
		/// This integer key is the only input, so the card and count involved are not sent here and
		/// have to be resolved from the record it names.
		/// </summary>
		[ProtoMember (10)]public int askingRecordKey;

		private DonateCardRequest() : base() {}

		public DonateCardRequest(int askingRecordKey)
		{
			this.askingRecordKey = askingRecordKey;
		}
	}

	[ProtoContract]
	public class DonateCardResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.DonateCard;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;

		private DonateCardResponse() : base() {}

		public DonateCardResponse(GameOPResultCode resultCode)
		{
			this.Result = resultCode;
		}
	}
}
