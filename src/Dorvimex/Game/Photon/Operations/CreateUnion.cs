/*
 * Defines the create-union exchange. The request sends the desired union name, and the response
 * returns a result code together with the UnionData under the CreateUnion operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class CreateUnionRequest : RequestBase
	{
		public override byte Code 
		{
			get{ return (byte)EOperation.CreateUnion;}
		}

		[ProtoMember (10)]public string unionName;

		private CreateUnionRequest() : base() {}

		public CreateUnionRequest(string unionName)
		{
			this.unionName = unionName;
		}
	}

	[ProtoContract]
	public class CreateUnionResponse : ResponseBase
	{
		public override byte Code 
		{
			get{ return (byte)EOperation.CreateUnion;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		/// <summary>
		/// The constructor stores whatever UnionData it receives, so nothing here stops a response
		/// from carrying null next to a failing result.
		/// </summary>
		[ProtoMember (20)]public UnionData unionData;

		private CreateUnionResponse() : base() {}

		public CreateUnionResponse(GameOPResultCode resultCode, UnionData unionData)
		{
			this.Result = resultCode;
			this.unionData = unionData;
		}
	}
}
