/*
 * Defines the self-introduction change exchange. The request sends the new text as one string
 * under tag 10, and the response returns a result code under the same ChangePlayerSelfIntroduction
 * operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ChangePlayerSelfIntroductionRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.ChangePlayerSelfIntroduction;}
		}

		/// <summary>
		/// Serialization identifies this field by tag 10 alone, so the C# name can change freely
		/// but the tag cannot.
		/// </summary>
		[ProtoMember (10)]public string selfInroductionToChange;

		private ChangePlayerSelfIntroductionRequest() : base() {}

		public ChangePlayerSelfIntroductionRequest(string selfInroductionToChange)
		{
			this.selfInroductionToChange = selfInroductionToChange;
		}
	}

	[ProtoContract]
	public class ChangePlayerSelfIntroductionResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.ChangePlayerSelfIntroduction;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;

		private ChangePlayerSelfIntroductionResponse() : base() {}

		public ChangePlayerSelfIntroductionResponse(GameOPResultCode result)
		{
			this.Result = result;
		}
	}
}
