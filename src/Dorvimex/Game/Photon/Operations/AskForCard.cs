/*
 * Defines the ask-for-card exchange as a protobuf-net request and response pair that report the
 * same AskForCard operation code. The request carries a card id and a count, and the response
 * returns only a result code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class AskForCardRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.AskForCard;}
		}

		/// <summary>
		/// Tags 10 and 20 identify these fields on the wire. Renumbering them breaks exchange with
		/// peers that still use the old numbers, while renaming the fields does not.
		/// </summary>
		[ProtoMember (10)]public int cardID;
		[ProtoMember (20)]public int numberOfCard;

		private AskForCardRequest() : base() {}

		public AskForCardRequest(int cardID, int numberOfCard)
		{
			this.cardID = cardID;
			this.numberOfCard = numberOfCard;
		}
	}

	[ProtoContract]
	public class AskForCardResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.AskForCard;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;

		private AskForCardResponse() : base() {}

		public AskForCardResponse(GameOPResultCode resultCode)
		{
			this.Result = resultCode;
		}
	}
}
