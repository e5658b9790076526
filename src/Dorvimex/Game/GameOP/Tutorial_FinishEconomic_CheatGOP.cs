/*
 * Finishes the economy tutorial in one fixed sequence. It takes the player's first chest and
 * removes it, charges diamonds for the chest's open time, and applies the inherited firstReward
 * entries. It then levels up a card, rewrites the first deck, adds money and rebuilds the
 * last-battle deck from the changed deck. The later steps rely on targetChest or on the deck state
 * left by earlier ones. ExecuteFromResponse repeats execute locally rather than reading data from
 * the response, which carries no chest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;


namespace Dorvimex.Game.GameOP {
	/**
	 * @brief <<チュートリアル>>経済設定完了チートGOP
	 */
	public class Tutorial_FinishEconomic_CheatGOP : TutorialCheatGOPBase {
		protected PlayerFlagDBEntity newFlag;
		protected ChestDBEntity targetChest;
		public const int MISSILE_LEVELUP_COST = 25;

		public Tutorial_FinishEconomic_CheatGOP() {
		}

		public static string FLAG_NAME {
			get {
				return "FinishEconomic_Skip";
			}
		}

		public override GameOPResultCode check(PlayerData playerData) {
			if (playerData.playerFlag.ContainsKey(FLAG_NAME)) {
				return GameOPResultCode.FlagIsExist;
			}
			return GameOPResultCode.Success;
		}

		/// <summary>
		/// 報酬は「ステップチェストをミサイル1個分の時間でオープン（開く時点でオープン時間が経過しているように同期）＋ミサイル用の石を与える」
		/// </summary>
		public override GameOPResultCode execute(PlayerData playerData) {
			result = check(playerData);
			if (!result.IsGeneralSuccsess()) {
				return result;
			}
			// First throws if playerChest is empty, so a chest must exist before this runs.
			// RemoveChest and GainResourcesFromChest both read this field.
			targetChest = playerData.playerChest.First().Value;

			AddFlag(playerData);
			RemoveChest(playerData);
			GainResourcesFromChest(playerData);
			LevelupCard(playerData);
			ModifyDeck(playerData);
			AddMoney(playerData);
			ResetLastBattleDeck(playerData);
			return result;
		}

		public override TutorialCheatResponse GenerateResponse() {
			TutorialCheatResponse res = new TutorialCheatResponse(result, FLAG_NAME, null, false);
			return res;
		}

		public override GameOPResultCode ExecuteFromResponse(PlayerData playerData, TutorialCheatResponse res) {
			if (res.result.IsGeneralSuccsess()) {
				// The rerun goes through check, so it changes nothing if the flag is already
				// present locally. The response's result is returned either way.
				this.execute(playerData);
			}
			return res.result;
		}

		protected virtual void AddMoney(PlayerData playerData) {
			// Adds MISSILE_LEVELUP_COST; for example, 100 becomes 125.
			playerData.playerDBEntity.AccountMoney = playerData.playerDBEntity.AccountMoney + MISSILE_LEVELUP_COST;
		}

		protected virtual void AddFlag(PlayerData playerData) {
			newFlag = new PlayerFlagDBEntity() {
				playerKey = playerData.playerDBEntity.PlayerKey,
				flagName = FLAG_NAME,
				flagValue = "true"
			};
			playerData.playerFlag.Add(newFlag.flagName, newFlag);
		}

		protected virtual ChestDBEntity RemoveChest(PlayerData playerData) {
			playerData.playerChest.Remove(targetChest.Key);
			return targetChest;
		}

		protected virtual void GainResourcesFromChest(PlayerData playeData) {
			// The cost rounds up. For example, a 45-minute open time at 10 minutes per diamond
			// costs ceil(4.5) = 5 diamonds.
			int diamondReq = (int)Math.Ceiling(targetChest.mainExcel.requireTime.TotalMinutes / GameDefinitions.Instance.ONE_DIAMOND_FOR_MINUTE);
			playeData.playerDBEntity.AccountDiamond -= diamondReq;

			foreach (SingleFinalRewardData data in this.firstReward) {
				ApplyFinalRewardGOP applyReward = new ApplyFinalRewardGOP(data);
				applyReward.execute(playeData);
			}
		}

		protected virtual CardDBEntity LevelupCard(PlayerData playerData) {
			LevelUpCardGOP levelUpCard = new LevelUpCardGOP(2);
			levelUpCard.execute(playerData);
			return levelUpCard.ownCard;
		}

		protected virtual DeckDBEntity ModifyDeck(PlayerData playerData) {
			// The first deck is changed in place before ModifyDeckGOP runs on it.
			DeckDBEntity tmpDeck = playerData.playerDeck.First().Value;
			tmpDeck.CharacterCardId = 1011;
			List<int> list = new List<int>(){1, 2, 4, 6, 10, 12, 15, 22};
			tmpDeck.StoreCardList(list);

			ModifyDeckGOP modifyDeckGOP = new ModifyDeckGOP(tmpDeck);
			modifyDeckGOP.execute(playerData);
			return tmpDeck;
		}

		protected virtual void ResetLastBattleDeck(PlayerData playerData) {
			// This runs after ModifyDeck, so the last-battle deck is built from the rewritten
			// first deck.
			DeckDBEntity tmpDeck = playerData.playerDeck.FirstOrDefault().Value;
			LastBattleDeckDBEntity lastDeck = new LastBattleDeckDBEntity(tmpDeck);
			playerData.playerLastBattleDeck = lastDeck;
		}
	} 
}
