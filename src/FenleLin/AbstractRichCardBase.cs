/*
 * Extends the base card with its spreadsheet rows, the base entity and the level entity, and holds
 * the shared battle flow for playing a card. init or initWithLevel picks the level row and resets
 * the sell ratio and deck flag. checkUsing then validates a play, PreExecuteAtModel deducts mana
 * on the model, and useThisCard builds the display-action list that subclass overrides extend.
 * Cost, sell value, targeting, distance and area are all read from the two rows and can be
 * overridden per card type.
 */
using Dorvimex.Core.Libraries;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Utilities;

namespace FenleLin
{
	/// <summary>
	/// 卡片主體共用基本邏輯
	/// </summary>
	public abstract class AbstractRichCardBase : AbstractCardBase
	{
		public ECardEnterDiscardReason cardEnterDiscardReason;
		//Excel filter
		public BaseCardExcelEntity cardBaseExcel;
		public CardLevelExcelEntity cardLevelExcel;
		// 賣價比例
		public int sellCardRatio;
		public bool isFromDeck;
		/// <summary>
		/// Constructor
		/// </summary>
		protected AbstractRichCardBase() { }

		/// <summary>
		/// Copies only the discard reason, the deck-origin flag and the sell ratio; the spreadsheet
		/// rows and base-class fields of this card stay as they are.
		/// </summary>
		public void CopyInfoFromOtherCard(AbstractRichCardBase inputCard)
		{
			cardEnterDiscardReason = inputCard.cardEnterDiscardReason;
			isFromDeck = inputCard.isFromDeck;
			sellCardRatio = inputCard.sellCardRatio;
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public virtual void init(PlayerBase playerBase, int forceMinLevel = 1, int forceMaxLevel = 100)
		{
			// Without a base row nothing else can be looked up, so the card is left with its level
			// row, sell ratio and deck flag untouched.
			if (cardBaseExcel == null)
			{
				DorvimexLogger.LogError("AbstractRichCardBase init => no CardBaseExcel");
				return;
			}

			// A level row that is already assigned is kept; only a missing one is resolved. The
			// player's level is replaced by the middle of the three values, e.g. level 7 with
			// range 1..5 gives 5.
			if (cardBaseExcel != null && cardLevelExcel == null)
			{
				int level = playerBase.GetCardLevelExcel(cardBaseExcel.id);
				// 最小不要大於玩家持有卡等級、最大也不要到超過玩家持有卡等級
				level = MathExtension.MiddleOfThree(level, forceMinLevel, forceMaxLevel); 

				cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardBaseExcel.id, level);
			}
			
			// 賣價比例
			sellCardRatio = (int)GameDefinitions.Instance.BATTLE_CARD_SELL_RATIO;
			// 這張卡有沒有從牌堆裡面來的
			isFromDeck = false;
		}

		/// <summary>
		/// Unlike init, this always replaces the level row. If no row exists for the requested
		/// level, it falls back to the card's lowest-level row.
		/// </summary>
		public void initWithLevel(int lv)
		{
			if (cardBaseExcel == null)
			{
				DorvimexLogger.LogError("AbstractRichCardBase init => no CardBaseExcel");
				return;
			}

			if (cardBaseExcel != null)
			{
				cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardBaseExcel.id, lv);
				if (cardLevelExcel == null)
				{
					cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_WithLeastLevel(cardBaseExcel.id);
				}
			}

			// 賣價比例
			sellCardRatio = (int)GameDefinitions.Instance.BATTLE_CARD_SELL_RATIO;
			// 這張卡有沒有從牌堆裡面來的
			isFromDeck = false;
		}
		/// <summary>
		/// 使用卡片前確認
		/// </summary>
		public virtual GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
		{
			// Checks run in a fixed order and the first failure returns its code, so a caller sees
			// one reason even when several apply.
			if (useCardInput == null)
				return GameOPResultCode.BattleCard_NoInput;
			if (useCardInput.casterIndex < 0)
				return GameOPResultCode.BattleCard_NoCaster;
			PlayerBase currentPlayer = controller.dataModel.getCurrentPlayer();
			if(currentPlayer == null)
				return GameOPResultCode.BattleCard_NoCaster;
      
            // 打牌時 判斷魔力足夠否
			if (GameDefinitions.Instance.MANA_COST_AT_PLAY_CARD && isFromDeck && currentPlayer.currentMana < cardLevelExcel.manaCost)
			{
				return GameOPResultCode.Battle_CannotPlayCard_ManaNotEnough;
			}

			//使用距離的可行性判斷            
			bool isDistanceViable = MapDistanceComputer.isViablePosition(controller.dataModel.mapData, currentPlayer.currentSlot.GetCoordinate, currentPlayer.currentDirection, GetDistance(), useCardInput.targetSlot);
			if (!isDistanceViable)
			{
				return GameOPResultCode.BattleCard_DistanceNotViable;
			}

			bool isTargetViable = MapTargetCompter.isViableTarget(controller.dataModel, useCardInput, GetTargetType());
			if (!isTargetViable)
			{
				return GameOPResultCode.BattleCard_TargetNotViable;
			}
			return GameOPResultCode.Success;
		}

		/// <summary>
		/// 使用卡片執行的邏輯
		/// </summary>
		public virtual List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
		{
			// The order of the list is the playback order: the play-card action first, then buff
			// reactions to the card, then the voice performance. Overrides call this first and
			// append their own actions after it.
			List<DisplayActionBase> das = new List<DisplayActionBase>();
			BattleModel dataModel = controller.dataModel;
			PlayerBase playerBase = dataModel.getCurrentPlayer();

			//0. 打牌演出
			das.Add(new PlayCardDA(input, this));

			//1. deal with usingCard effects for all buffs
			das.AddRange(playerBase.buffCarrier.OnUseCard(input.cardIndex, controller.dataModel,input.isFromDeck));

			// The performance is keyed by the caster's character card ID and player index, and
			// uses this card's voice name.
			PerformanceDA performance = new PerformanceDA(playerBase.characterCard.cardBaseExcel.ID, playerBase.playerIndex, cardBaseExcel.voiceName); //HK VO
			das.Add(performance);

			return das;
		}

		/// <summary>
		/// 複製一份此卡片物件
		/// </summary>
		public AbstractRichCardBase Clone()
		{
			// This hides rather than overrides the base Clone. The copy is shallow, so both cards
			// share the same spreadsheet entity objects.
			return (AbstractRichCardBase)this.MemberwiseClone();
		}
		/// <summary>
		/// 取得卡片名稱
		/// </summary>
		public string GetName()
		{
			if (cardBaseExcel != null)
				return cardBaseExcel.cardName;
			// Falls back to the runtime type name when no base row is set.
			return this.GetType().Name;
		}
		/// <summary>
		/// 取得卡片本身消費費用
		/// </summary>
		public virtual int GetCost()
		{
			if (cardLevelExcel != null)
			{
				return cardLevelExcel.manaCost;
			}
			// A missing level row is logged and treated as cost 0, which also makes the sell value
			// 0.
			DorvimexLogger.LogError(this.GetType() + " Level Excel == null");
			return 0;
		}

		/// <summary>
		/// 取得本體賣價
		/// </summary>
		public int GetSellValue()
		{
			// The sell price is cost × ratio percent, rounded up. For example, cost 3 at ratio 50
			// gives 1.5, which becomes 2.
			float value = GetCost();

			value = value * this.sellCardRatio * 0.01f;

			return (int)System.Math.Ceiling((double)value);
		}

		/// <summary>
		/// 取得卡片目標類型
		/// </summary>
		public virtual EBattleTargetType GetTargetType()
		{
			return cardBaseExcel.targetType;
		}

		/// <summary>
		/// 取得卡片規則距離
		/// </summary>
		public virtual DistanceStruct GetDistance()
		{
			DistanceStruct distance = new DistanceStruct();
			distance.rule = cardBaseExcel.distanceRule;
			distance.range = cardBaseExcel.distance;
			return distance;
		}
		/// <summary>
		/// 取得卡片規則AOE
		/// </summary>
		public virtual DistanceStruct GetArea()
		{
			DistanceStruct distance = new DistanceStruct();
			distance.rule = cardBaseExcel.areaRule;
			distance.range = cardBaseExcel.areaDistance;
			return distance;
		}
		/// <summary>
		/// 取得目標隨機選取數
		/// </summary>
		public virtual int getRandomRequireCount()
		{
			// By default a card needs no randomly chosen targets.
			return 0;
		}
		/// <summary>
		/// 轉成字串
		/// </summary>
		public override string ToString()
		{
			// The null-conditional leaves the level blank instead of throwing when no level row is
			// set.
			return "[Card Name = " + GetName() +", level = "+ cardLevelExcel?.cardLevel +", controlIndex = " + controlIndex + "]";
		}
		/// <summary>
		/// 在模型上預先執行：從牌堆打出時扣除魔力
		/// </summary>
		public virtual void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			// Mana is deducted only for cards from the deck. Covering the cost relies on
			// checkUsing when the mana setting is on.
			if (isFromDeck)
			{
				battleModel.getCurrentPlayer().currentMana -= cardLevelExcel.manaCost;
			}
		}
		/// <summary>
		/// 取得所有可能的輸入資訊
		/// </summary>
		public virtual List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
		{
			// By default the only candidate is the input that was given; overrides can enumerate
			// alternatives.
			List<UsingCardInput> results = new List<UsingCardInput>()
			{
				usecardInput
			};

			return results;
		}
	}
}
