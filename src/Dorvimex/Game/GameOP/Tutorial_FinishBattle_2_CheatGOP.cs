/*
 * Finishes the second tutorial battle through a flag-guarded operation. check refuses when the
 * FLAG_NAME flag is already in playerFlag; otherwise execute optionally writes that flag and runs
 * the chest step. GenerateResponse packs result, flag name, targetChest and addSkipFlag.
 * ExecuteFromResponse applies such a response to local PlayerData by adding its chest on success.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;


namespace Dorvimex.Game.GameOP {
	/**
	 * @brief <<チュートリアル>>戦闘（2）終了チーとGOP
	 */
	public class Tutorial_FinishBattle_2_CheatGOP : TutorialCheatGOPBase {
		/// <summary>
		/// When false, no flag is written, so check still passes on a later call.
		/// </summary>
		public bool addSkipFlag;

		public const string PARAM_NAME_CHEST = "Chest";
		public ChestDBEntity targetChest;

		protected PlayerFlagDBEntity newFlag;

		public Tutorial_FinishBattle_2_CheatGOP(bool addSkipFlag) {
			this.addSkipFlag = addSkipFlag;
		}

		public static string FLAG_NAME {
			get {
				return "FinishBattle_2_Skip";
			}
		}

		public override GameOPResultCode check(PlayerData playerData) {
			// Returning early here keeps AddFlag's Dictionary.Add from throwing on a second run.
			if (playerData.playerFlag.ContainsKey(FLAG_NAME)) {
				return GameOPResultCode.FlagIsExist;
			}
			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute(PlayerData playerData) {
			result = check(playerData);
			if (!result.IsGeneralSuccsess()) {
				return result;
			}

			if (addSkipFlag) {
				AddFlag(playerData);
			}
			AddChest(playerData);

			return result;
		}

		public override TutorialCheatResponse GenerateResponse() {
			var param = new Dictionary<string, object>();
			param.Add(PARAM_NAME_CHEST, targetChest);
			// Reads the result field, so call this after execute.
			TutorialCheatResponse res = new TutorialCheatResponse(result, FLAG_NAME, targetChest, addSkipFlag);
			return res;
		}

		public override GameOPResultCode ExecuteFromResponse(PlayerData playerData, TutorialCheatResponse res) {
			// A null chest is skipped, so a success response without a chest changes nothing.
			if (res.result.IsGeneralSuccsess() && res.chest != null) {
				playerData.playerChest.Add(res.chest.Key, res.chest);
			}
			return res.result;
		}

		protected virtual void AddFlag(PlayerData playerData) {
			newFlag = new PlayerFlagDBEntity() {
				playerKey = playerData.playerDBEntity.PlayerKey,
				flagName = FLAG_NAME,
				flagValue = "true"
			};
			playerData.playerFlag.Add(newFlag.flagName, newFlag);
		}

		protected virtual void AddChest(PlayerData playerData) {
		}
	}
}
