/*
 * Builds a new player's starting state in one pass. execute calls check and, on success, resets
 * the account counters, fills the card dictionary from the base card table, creates one deck and
 * leaves emoji empty. The card, deck and emoji steps each assign a new collection, so running this
 * on existing data discards the earlier contents. Cards and decks take PlayerKey from
 * playerDBEntity, which must already be set and is not reset here. Every step is virtual, so a
 * subclass can replace any one of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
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
	

	public class NewPlayerDataGOP_Starting : GameOPBase{

		/** GOPをインスタンス化：特に必要な引数はなし */
		public NewPlayerDataGOP_Starting() {
		}

		/** executeの前に判定する処理 */
		public override GameOPResultCode check(PlayerData playerData) {
			return GameOPResultCode.Success;
		}

		/** 処理実行 */
		// 流れ：①プレイヤーデータを作る②カードを作る③デッキを作る④エモーションを作る⑤ミッションを作る
		public override GameOPResultCode execute(PlayerData playerData) {
			// check always returns Success here, so the steps below always run. The outcome is
			// kept in the inherited result field.
			result = check(playerData);
			if (result.IsGeneralSuccsess()) {
				InitPlayerData(playerData);
				CreatePlayerCards(playerData);
				CreatePlayerDeck(playerData);
				CreatePlayerEmoji(playerData);
				CreateMissions(playerData);
			}
			return result;
		}

		/** 開始時はトロフィー：0、獲得数：0、お金：0、ダイアモンド：0から始まる */
		protected virtual void InitPlayerData(PlayerData playerData){
			playerData.playerDBEntity.AccountDiamond = 0;
			playerData.playerDBEntity.AccountMoney = 0;
			playerData.playerDBEntity.ELO = 0;
			playerData.playerDBEntity.HighestELO = 0;
			playerData.playerDBEntity.WinCount = 0;
			playerData.playerDBEntity.TotalPlayCount = 0;
		}

		/**はじめから作っておくカード
		 * 通常カードのうち下記のIDのカードのみ
		 * レアリティごとの最小レベルで登録
		 */
		protected virtual void CreatePlayerCards(PlayerData playerData){
			playerData.playerCard = new Dictionary<int, CardDBEntity> ();
			foreach (BaseCardExcelEntity tmpExcel in BaseCardExcelManager.Instance.GetList) {
				// The list is rebuilt on every pass of the loop. A card is kept only if its type
				// is Normal and its id is one of these eight.
				List<int> showCardID = new List<int>() { 1,2,4,6,10,12,15,1051
				};

				if(tmpExcel.functionalType != ECardFunctionalType.Normal)continue;//カード選択時はない
				if(showCardID.Contains(tmpExcel.id) == false)continue;//初期カードのみ

				CardRarityType rarity = tmpExcel.rarityType;
				// The level is the lowest one the level-up table lists for the card's rarity, so
				// cards of the same rarity start at the same level.
				int reqLv = CardLevelUpExcelManager.Instance.getMinLvDataByRarity(rarity).lv;//初期レベル

				// Cards are stored as not new and with zero pieces. The unlock time is taken once
				// per card as the loop runs.
				CardDBEntity tmp = new CardDBEntity (){CardID = tmpExcel.id, 			//カードExcel参照
													CardLevel = reqLv,
													PlayerKey = playerData.playerDBEntity.PlayerKey,
													CardPiece = 0,
													IsNew = false,
													RecentUseTimes = 0,
													UnlockTime = TimeControl.GetNowTime()};  
				// Dictionary.Add throws if the base card table yields the same id twice.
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
					// When no list is passed, ids cycle through 0..40. For example, a minimum deck
					// size of 8 gives 0..7, and 45 gives 0..40 then 0..3.
					cardList.Add(i%(39+2));
				}
			}
			tmpResultDeck.StoreCardList(cardList);
			return tmpResultDeck;
		}

		/**	はじめからセットしておくデッキ
		    今はデッキに下記のカード
				*/
		protected virtual void CreatePlayerDeck(PlayerData playerData){
			playerData.playerDeck = new SortedDictionary<int, DeckDBEntity> ();

			List<int> direct = new List<int> (){10, 2, 4, 6, 1, 12, 15};
			// 1051 is in the starting card set above, so the character card this deck names is one
			// the player owns.
			DeckDBEntity tmp = CreateDeck (playerData, 1051, direct, "First");
			playerData.playerDeck.Add(0, tmp);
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
