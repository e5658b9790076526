/*
 * Defines the exchange for deciding on a pending union member. The request names one player by
 * string id together with a yes-or-no choice, and the response returns only a result code for the
 * DeterminePendingUnionMember operation.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class DeterminePendingUnionMemberRequest : RequestBase
	{
		public override byte Code 
		{
			get{ return (byte)EOperation.DeterminePendingUnionMember;}
		}

		[ProtoMember (10)]public string playerID;
		/// <summary>
		/// Holds the constructor's accept argument. Each request names a single player, so deciding
		/// on several pending members takes one request per player.
		/// </summary>
		[ProtoMember (20)]public bool AccectOrRefuse;

		private DeterminePendingUnionMemberRequest() : base() {}

		public DeterminePendingUnionMemberRequest(string player, bool accept)
		{
			playerID = player;
			AccectOrRefuse = accept;
		}
	}

	[ProtoContract]
	public class DeterminePendingUnionMemberResponse : ResponseBase
	{
		public override byte Code 
		{
			get{ return (byte)EOperation.DeterminePendingUnionMember;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;

		private DeterminePendingUnionMemberResponse() : base() {}

		public DeterminePendingUnionMemberResponse(GameOPResultCode resultCode)
		{
			this.Result = resultCode;
		}
	}
}
