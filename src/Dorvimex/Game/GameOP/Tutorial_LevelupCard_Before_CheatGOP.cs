/*
 * Prepares the card level-up tutorial step. Once check finds no FLAG_NAME flag, execute writes
 * that flag and adds MISSILE_LEVELUP_COST to the money balance. GenerateResponse reports the
 * result with the skip flag argument true and no chest. ExecuteFromResponse repeats execute
 * locally on success.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;


namespace Dorvimex.Game.GameOP {
	/**
	 * @brief <<チュートリアル>>カードレベルアップ前チートGOP
	 */
	public class Tutorial_LevelupCard_Before_CheatGOP : TutorialCheatGOPBase {
		public const int MISSILE_LEVELUP_COST = 25;
		protected PlayerFlagDBEntity newFlag;

		public Tutorial_LevelupCard_Before_CheatGOP() {
		}

		public static string FLAG_NAME {
			get {
				return "LevelupCard_Before";
			}
		}

		public override GameOPResultCode check(PlayerData playerData) {
			// Guards against a second grant: after one success the flag exists, and later calls
			// return FlagIsExist without adding money.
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

			AddFlag(playerData);
			AddMoney(playerData);

			return result;
		}

		public override TutorialCheatResponse GenerateResponse() {
			TutorialCheatResponse res = new TutorialCheatResponse(result, FLAG_NAME, null, true);
			return res;
		}

		public override GameOPResultCode ExecuteFromResponse(PlayerData playerData, TutorialCheatResponse res) {
			if (res.result.IsGeneralSuccsess()) {
				// The local rerun repeats check, so it adds money only if the flag isn't yet
				// present locally.
				this.execute(playerData);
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

		protected virtual void AddMoney(PlayerData playerData) {
			// For example, a balance of 0 becomes 25.
			playerData.playerDBEntity.AccountMoney = playerData.playerDBEntity.AccountMoney + MISSILE_LEVELUP_COST;
		}
	}
}
