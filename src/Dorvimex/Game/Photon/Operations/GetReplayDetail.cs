/*
 * Defines the exchange that fetches one full replay. The request names a replay by its integer
 * record key, and the response returns a result code and a CompleteBattleReplay under the
 * GetReplayDetail operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetReplayDetailRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetReplayDetail;}
		}

		[ProtoMember (10)]public int replayRecordKey;

		private GetReplayDetailRequest() : base() {}

		public GetReplayDetailRequest(int replayRecordKey)
		{
			this.replayRecordKey = replayRecordKey;
		}
	}

	[ProtoContract]
	public class GetReplayDetailResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetReplayDetail;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		/// <summary>
		/// GetListReplay returns lighter SimpleBattleReplay entries, while this call returns the
		/// CompleteBattleReplay for a single key.
		/// </summary>
		[ProtoMember (20)]public CompleteBattleReplay replay;

		private GetReplayDetailResponse() : base() {}

		public GetReplayDetailResponse(GameOPResultCode result, CompleteBattleReplay replay)
		{
			this.Result = result;
			this.replay = replay;
		}
	}
}
