/*
 * Defines a test battle exchange. The request sends a win flag and a deck index. The response
 * reports the result, the win flag, mission progress entries, the Elo after the battle, final
 * reward data, and a chest with its post-battle status.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class Test_BattleRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_Battle;}
		}

		[ProtoMember (10)]public bool isWin;
		[ProtoMember (20)]public int deckIndex;

		private Test_BattleRequest() : base() {}

		public Test_BattleRequest(bool isWin, int deckIndex)
		{
			this.isWin = isWin;
			this.deckIndex = deckIndex;
		}
	}

	[ProtoContract]
	public class Test_BattleResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_Battle;}
		}

		[ProtoMember (10)]public GameOPResultCode result;
		[ProtoMember (20)]public bool isWin;

		/// <summary>
		/// Each entry pairs an EMissionRuleType with a string and an int. The list is stored as
		/// passed, so it may be null or empty.
		/// </summary>
		[ProtoMember (30)]public List<DorvimexTuple<EMissionRuleType, string, int>> missions;
		[ProtoMember (40)]public int afterElo;
		[ProtoMember (50)]public FinalRewardData final;
		[ProtoMember (60)]public ChestDBEntity chest;
		/// <summary>
		/// chest and chestStatus travel as separate fields at tags 60 and 70, so the status can
		/// still be read when chest is null.
		/// </summary>
		[ProtoMember (70)]public EAfterBattleChestStatus chestStatus;

		private Test_BattleResponse() : base() {}

		public Test_BattleResponse(GameOPResultCode result, bool isWin, 
		                           List<DorvimexTuple<EMissionRuleType, string, int>> missions,
		                           int afterElo, FinalRewardData final,
		                           ChestDBEntity chest, EAfterBattleChestStatus chestStatus)
		{
			this.result = result;
			this.isWin = isWin;
			this.missions = missions;
			this.afterElo = afterElo;
			this.final = final;
			this.chest = chest;
			this.chestStatus = chestStatus;
		}
	}
}
