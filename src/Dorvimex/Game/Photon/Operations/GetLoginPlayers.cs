/*
 * Defines the exchange that asks for the number of logged-in players. The request carries a single
 * int, and the response returns a result code and the count under the GetLoginPlayers operation
 * code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetLoginPlayersRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetLoginPlayers;}
		}

		[ProtoMember (10)]public int dummy;

		private GetLoginPlayersRequest() : base() {}

		public GetLoginPlayersRequest(int dummy)
		{
			this.dummy = dummy;
		}
	}

	[ProtoContract]
	public class GetLoginPlayersResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetLoginPlayers;}
		}

		[ProtoMember (10)]public GameOPResultCode result;
		/// <summary>
		/// A plain int count. The response name uses a lowercase result field, but only tag 10
		/// matters on the wire.
		/// </summary>
		[ProtoMember (20)]public int loginPlayerCount;

		private GetLoginPlayersResponse() : base() {}

		public GetLoginPlayersResponse(GameOPResultCode result, int loginPlayerCount)
		{
			this.result = result;
			this.loginPlayerCount = loginPlayerCount;
		}
	}
}
