/*
 * Defines the set-player-flag exchange. The request sends a string key, a string value and a clear
 * switch, and the response returns only a result code under the SetPlayerFlag operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class SetPlayerFlagRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.SetPlayerFlag;}
		}

		[ProtoMember (10)]public string flagKeyName;
		[ProtoMember (20)]public string flagValue;
		/// <summary>
		/// The key and value are always sent alongside this switch, so a request with isClearFlag
		/// set still carries whatever flagValue the caller passed.
		/// </summary>
		[ProtoMember (30)]public bool isClearFlag;

		private SetPlayerFlagRequest() : base() {}

		public SetPlayerFlagRequest(string flagKeyName, string flagValue, bool isClearFlag)
		{
			this.flagKeyName = flagKeyName;
			this.flagValue = flagValue;
			this.isClearFlag = isClearFlag;
		}
	}

	[ProtoContract]
	public class SetPlayerFlagResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.SetPlayerFlag;}
		}

		[ProtoMember (10)]public GameOPResultCode result;

		private SetPlayerFlagResponse() : base() {}

		public SetPlayerFlagResponse(GameOPResultCode result)
		{
			this.result = result;
		}
	}
}
