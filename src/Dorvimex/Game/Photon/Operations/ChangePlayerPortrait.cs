/*
 * Pairs a request holding the portrait number to switch to with a response holding a result code.
 * Both are tagged with the ChangePlayerPortrait operation code and serialized by protobuf-net.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ChangePlayerPortraitRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.ChangePlayerPortrait;}
		}

		[ProtoMember (10)]public int portraitToChange;

		private ChangePlayerPortraitRequest() : base() {}

		public ChangePlayerPortraitRequest(int portraitToChange)
		{
			this.portraitToChange = portraitToChange;
		}
	}

	[ProtoContract]
	public class ChangePlayerPortraitResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.ChangePlayerPortrait;}
		}

		/// <summary>
		/// Only the result comes back and the portrait number is not echoed. A caller that needs
		/// the number after success has to keep the value it sent.
		/// </summary>
		[ProtoMember (10)]public GameOPResultCode Result;

		private ChangePlayerPortraitResponse() : base() {}

		public ChangePlayerPortraitResponse(GameOPResultCode result)
		{
			this.Result = result;
		}
	}
}
