/*
 * Describes a replay-list query and its result. GetListReplaySetting carries the filter (limit,
 * own-replays switch, game mode, arena level) and can be copied and compared field by field. The
 * request sends one setting, and the response returns a list of SimpleBattleReplay items together
 * with a setting, which a caller can compare with IsEqual against the setting it sent.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetListReplaySetting
	{
		[ProtoMember (20)]public int limit;
		[ProtoMember (30)]public bool selfReplay;
		[ProtoMember (40)]public EGameMode gameMode;
		[ProtoMember (50)]public int arenaLv;

		/// <summary>
		/// gameMode starts as EGameMode.Normal; the other fields keep their type defaults (0 and
		/// false) until they are set or deserialized.
		/// </summary>
		public GetListReplaySetting()
		{
			gameMode = EGameMode.Normal;
		}

		public GetListReplaySetting Clone()
		{
			// MemberwiseClone copies each field value. With ints, a bool and gameMode as the only
			// fields, changing the clone's limit or arenaLv leaves the original unchanged.
			return (GetListReplaySetting)this.MemberwiseClone();
		}

		public bool IsEqual(GetListReplaySetting obj)
		{
			// Comparing with null yields false rather than throwing.
			if (obj == null)
			{
				return false;
			}

			// All four fields must match. For example, settings with limit 20 and arenaLv 1 versus
			// limit 20 and arenaLv 2 give false. This is a separate method, so Equals and == still
			// compare references.
			return (limit == obj.limit)
				&& (selfReplay == obj.selfReplay)
				&& (gameMode == obj.gameMode)
				&& (arenaLv == obj.arenaLv);
		}
	}

	[ProtoContract]
	public class GetListReplayRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetListReplay;}
		}

		[ProtoMember (10)]public GetListReplaySetting setting;

		private GetListReplayRequest() : base() {}

		public GetListReplayRequest(GetListReplaySetting setting)
		{
			this.setting = setting;
		}
	}

	[ProtoContract]
	public class GetListReplayResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetListReplay;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		[ProtoMember (20)]public List<SimpleBattleReplay> replayList;
		[ProtoMember (30)]public GetListReplaySetting setting;

		private GetListReplayResponse() : base() {}

		public GetListReplayResponse(GameOPResultCode result, List<SimpleBattleReplay> replayList, GetListReplaySetting setting)
		{
			Result = result;
			this.replayList = replayList;
			this.setting = setting;
		}
	}
}
