/*
 * Builds a new player's base state with the rating starting at 1000. execute calls check and, on
 * success, resets the account counters, creates one card for every Normal entry of the base card
 * table, and replaces the emoji dictionary with an empty one. Card records take PlayerKey from
 * playerDBEntity, which must be set beforehand and is left untouched. Each step is virtual so a
 * subclass can swap it out, and CreateMissions does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Data;
using FenleLin;


namespace Dorvimex.Game.GameOP {
	/**
	 * @brief 基本データを作成するNewPlayerDataGOP
	 * @detail
	 */
	

	public class NewPlayerDataGOP_Standard : GameOPBase{

		/** GOPをインスタンス化：特に必要な引数はなし */
		public NewPlayerDataGOP_Standard() {
		}

		/** executeの前に判定する処理 */
		public override GameOPResultCode check(PlayerData playerData) {
			return GameOPResultCode.Success;
		}

		/** 処理実行 */
		// 流れ：①プレイヤーデータを作る②カードを作る③エモーションを作る④ミッションを作る
		public override GameOPResultCode execute(PlayerData playerData) {
			// check always returns Success here, so the steps run whenever execute is called.
			result = check(playerData);
			if (result.IsGeneralSuccsess()) {
				InitPlayerData(playerData);
				CreatePlayerCards(playerData);
				CreatePlayerEmoji(playerData);
				CreateMissions(playerData);
			}
			return result;
		}

		/** 開始時はトロフィー：1000、獲得数：0、お金：0、ダイアモンド：0から始まる */
		protected virtual void InitPlayerData(PlayerData playerData){
			playerData.playerDBEntity.AccountDiamond = 0;
			playerData.playerDBEntity.AccountMoney = 0;
			// ELO and HighestELO start equal, so at creation the highest-rating record matches the
			// current rating.
			playerData.playerDBEntity.ELO = 1000;
			playerData.playerDBEntity.HighestELO = 1000;
			playerData.playerDBEntity.WinCount = 0;
			playerData.playerDBEntity.TotalPlayCount = 0;
		}

		/**はじめから作っておくカード
		 * 基本的には通常かつカード選択時はないカード
		 * レアリティごとの標準レベルで登録
		 */
		protected virtual void CreatePlayerCards(PlayerData playerData){
			playerData.playerCard = new Dictionary<int, CardDBEntity> ();
			// No id list filters the table here, so every Normal card is granted, unlike the
			// starting variant.
			foreach (BaseCardExcelEntity tmpExcel in BaseCardExcelManager.Instance.GetList) {
				if(tmpExcel.functionalType != ECardFunctionalType.Normal)continue;//カード選択時はない

				CardRarityType rarity = tmpExcel.rarityType;
				// The starting level comes from the rarity table's standardLevel, not the level-up
				// table's minimum. For example, a rarity whose standardLevel is 3 puts all of its
				// cards at level 3.
				int reqLv = CardRarityExcelManager.Instance.GetDataByRarity (tmpExcel.rarityType).standardLevel;

				// Cards are marked new here, whereas the starting variant marks them not new.
				CardDBEntity tmp = new CardDBEntity (){CardID = tmpExcel.id, 			//カードExcel参照
													CardLevel = reqLv,
													PlayerKey = playerData.playerDBEntity.PlayerKey,
													CardPiece = 0,
													IsNew = true,
													RecentUseTimes = 0,
													UnlockTime = TimeControl.GetNowTime()};
				// Dictionary.Add throws on a duplicate card id from the table.
				playerData.playerCard.Add (tmp.CardID, tmp);
			}
		}

		private DeckDBEntity CreateDeck(PlayerData playerData, int CharacterID , List<int> cardList = null, string DeckName= "") {
			DeckDBEntity tmpResultDeck = new DeckDBEntity() { DeckName = DeckName,
															  PlayerKey = playerData.playerDBEntity.PlayerKey};
			tmpResultDeck.CharacterCardId = CharacterID;

			if (cardList == null) {
				int reqNum = PlayerLevelUpExcelManager.Instance.GetDataByLv(1).minNumberOfDeck;
				cardList = new List<int>();

				//適当にカード残しておく
				for (int i = 0; i<reqNum; i++){
					cardList.Add(i%(39+2));
				}
			}
			tmpResultDeck.StoreCardList(cardList);
			return tmpResultDeck;
		}

		/**	はじめからセットしておくデッキ
				*/
		protected virtual void CreatePlayerDeck(PlayerData playerData){
			playerData.playerDeck = new SortedDictionary<int, DeckDBEntity> ();

			List<int> direct = new List<int> (){8, 6, 38, 21, 26, 44, 2, 12};
			DeckDBEntity tmp = CreateDeck (playerData, 1011, direct, "Direct");
			playerData.playerDeck.Add(0, tmp);

			List<int> Indirect = new List<int> (){6, 10, 9, 13, 12, 15, 11, 0};
			tmp = CreateDeck (playerData, 1111, Indirect, "Indirect");
			playerData.playerDeck.Add(1, tmp);

			List<int> Wonder = new List<int> (){8, 6, 9, 12, 23, 5, 7, 4};
			tmp = CreateDeck (playerData, 1041, Wonder, "Wonder");
			playerData.playerDeck.Add(2, tmp);
		}

		/**はじめから作っておく感情表現
		 * とりあえず登録しない
		 */
		protected virtual void CreatePlayerEmoji(PlayerData playerData){
			playerData.playerEmoji = new Dictionary<string, EmojiDBEntity> ();
		}

		/** ミッションの作成（基本何もないから登録なし */
		protected virtual void CreateMissions(PlayerData playerData) {

		}
	}

}
