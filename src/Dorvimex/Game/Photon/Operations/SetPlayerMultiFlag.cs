/*
 * Defines the multi-flag update exchange. The request sends one string key and one string value,
 * and the response returns a result code under the SetPlayerMultiFlag operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class SetPlayerMultiFlagRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.SetPlayerMultiFlag;}
		}

		/// <summary>
		/// This request has no clear switch, so it can only send a key and a value, unlike
		/// SetPlayerFlagRequest, which also carries isClearFlag.
		/// </summary>
		[ProtoMember (10)]public string flagKeyName;
		[ProtoMember (20)]public string flagValue;

		private SetPlayerMultiFlagRequest() : base() {}

		public SetPlayerMultiFlagRequest(string flagKeyName, string flagValue)
		{
			this.flagKeyName = flagKeyName;
			this.flagValue = flagValue;
		}
	}

	[ProtoContract]
	public class SetPlayerMultiFlagResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.SetPlayerMultiFlag;}
		}

		[ProtoMember (10)]public GameOPResultCode result;

		private SetPlayerMultiFlagResponse() : base() {}

		public SetPlayerMultiFlagResponse(GameOPResultCode result)
		{
			this.result = result;
		}
	}
}
