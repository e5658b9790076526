/*
 * Handles the local player's action turn: rolling dice, buying cards, selling cards into the trash
 * can and playing dragged cards on players, map slots or wonders. A drop runs EndDragging, which
 * tries the trash can first and otherwise calls CheckTargetType. That method routes by target type
 * to CheckPlayer, a slot check or CheckWonder, and each of these leads to CheckCardUsage. When a
 * choice is still open, the panel is asked for a player, wonder type or step count, and the
 * matching callback adds it to the kept input before finishing. A successful dice roll hands
 * control to BlockInputState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Dorvimex.Game;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;


/// <summary>
/// 玩家行动回合時的處理狀態
/// </summary>
namespace FenleLin
{
    public class ActionState : BattleInputPanel1StateBase
    {
        /// <summary>
        /// Tag the UI object under the pointer must carry for a dropped card to be sold instead of
        /// played.
        /// </summary>
        private const string UI_TRASHCAN_TAG = "UI_TrashCan";

        /// <summary>
        /// Hovered slot and wonder captured at drop time; EndDragging clears both after its checks,
        /// so they only hold values during drop handling.
        /// </summary>
        private MapSlotBehavior targetSlot;
        private WonderBehavior targetWonder;
        /// <summary>
        /// Card being played; it is kept after the drop so later selection callbacks can still
        /// reach CheckCardUsage for it.
        /// </summary>
        private AbstractRichCardBase targetCardBeh;
        /// <summary>
        /// Partly filled request built in CheckTargetType and kept across the panel's prompts;
        /// OnPlayerSelected, OnWonderSelected and OnStepControlled each add their field to it
        /// before it is used.
        /// </summary>
        private UsingCardInput input;


        public ActionState(BattleInputPanel1 Panel) : base(Panel)
        {
            // Entering the action turn re-enables dice and skill cards, which StartState and
            // BlockInputState disable.
            Panel.SetDice(true);
            Panel.SetSkillCard(true);


            // If a card is already being dragged when this state begins, its highlights are
            // rebuilt at once instead of waiting for the next drag frame.
            if (Panel.currentUsingCard != null)
            {
                if (Panel.currentUsingCard.card.GetDistance().rule == EDistanceRule.Wonders)
                {
                    RefreshWonder();
                    RaycastForWonders();
                }
                else
                {
                    CalculateValidSlots();
                    RaycastForSlots();
                }
            }
        }

        public override GameOPResultCode RollDice()
        {
            // On success, input for the turn is closed by switching to BlockInputState; on failure
            // the state stays and the text found under the code's enum name is shown for one
            // second.
            GameOPResultCode resultCode = Panel.inputExecutor.RollDice();
            if (resultCode.IsGeneralSuccsess() == true)
            {
                Panel.SetState(new BlockInputState(Panel));
            }
            else
            {
                OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);
            }


            return resultCode;
        }

        public override GameOPResultCode BuyCardFromDeck()
        {
            // Unlike RollDice, a successful purchase keeps this state so more actions can follow.
            GameOPResultCode resultCode = Panel.inputExecutor.BuyCardFromDeck();
            if (resultCode.IsGeneralSuccsess() == false)
            {
                OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);
            }

            return resultCode;
        }

        public override void BeginDragging(BattleCard1 cardBeh)
        {
            base.BeginDragging(cardBeh);

            // 若為地圖物件，則顯示垃圾桶，供玩家丟棄物件道具。
            if (cardBeh.runtimeType == EBattleCard1Type.Slot)
            {
                // Only slot-type cards reveal the trash can; for other cards it stays hidden.
                Panel.slotCardDeckPanel.trashCanPanel.SetActive(true);
            }
        }

        public override void EndDragging(BattleCard1 cardBeh)
        {
            // 第一次檢查：即將打出物件丟棄至垃圾桶
            if (!CheckRecycle(cardBeh.card))
            {
                // Reached only when the card was not sold; the drop is then treated as an attempt
                // to play it.
                CheckTargetType(cardBeh.card);
            }

            // Trash can and captured targets are cleared whatever the outcome, but input and
            // targetCardBeh stay for any pending prompt.
            Panel.slotCardDeckPanel.trashCanPanel.SetActive(false);
            targetSlot = null;
            targetWonder = null;

            // base.EndDragging clears isDragging and the panel's current card, so it must run
            // last; CheckTargetType returns at once when isDragging is false.
            base.EndDragging(cardBeh);
        }

        /// <summary>
        /// 第二次檢查：玩家對卡片執行的指令有被點擊的玩家。
        /// 再次進入取的 target/ wonder 進行最後檢查。
        /// </summary>
        /// <param name="idx">若為-1則代表沒點擊到玩家或時間到</param>
        public override void OnPlayerSelected(int idx)
        {
            base.OnPlayerSelected(idx);

            if (idx == -1) 
            { 
                return; 
            }

            // The chosen player's own slot becomes the target coordinate, replacing the slot that
            // was hovered at the drop.
            input.targetPlayerIndex = idx;
            input.targetSlot = Panel.inputExecutor.controller.dataModel.getPlayer(idx).currentSlot.GetCoordinate;

            CheckCardUsage(input);
        }

        /// <summary>
        /// 第二次檢查：玩家對卡片執行的指令有被點擊的奇蹟。
        /// </summary>
        /// <param name="wonderType"></param>
        public override void OnWonderSelected(EWonderType wonderType)
        {
            base.OnWonderSelected(wonderType);

            // Empty means no choice was made, so the pending card is dropped without a message.
            if (wonderType == EWonderType.Empty)
            {
                return;
            }

            // otherParam2 carries the chosen wonder type; otherParam1 already holds the wonder set
            // by CheckWonder.
            input.otherParam2 = (int)wonderType;
            CheckCardUsage(input);
        }

        /// <summary>
        /// 當卡片為遙控骰子時，前進格數需在此設定
        /// </summary>
        /// <param name="step"></param>
        public override void OnStepControlled(int step)
        {
            base.OnStepControlled(step);

            // -1 means no step was chosen, and the card is not used.
            if (step == -1)
            {
                return;
            }

            input.otherParam1 = step;
            // The remote dice card was already validated in CheckCardUsage before the step prompt,
            // so it is used directly with the step in otherParam1.
            GameOPResultCode resultCode = Panel.inputExecutor.UseCard(input);
            DorvimexLogger.LogError("resultCode = " + resultCode);
        }

        public override void OnDiscardSelected(int idx)
        {
            base.OnDiscardSelected(idx);
            // The result is only logged; no message is shown to the player.
            GameOPResultCode resultCode = Panel.inputExecutor.Discard(idx, false);
            DorvimexLogger.LogError("resultCode = " + resultCode);
        }


        private bool CheckRecycle(AbstractRichCardBase cardBeh)
        {
            GameObject result;
            // Only the first UI object under the pointer is checked, so the trash can must be the
            // first raycast hit.
            if (GetObjectUnderMouse(out result))
            {
                // Cards marked isFromDeck are never sold this way.
                if (result.tag == UI_TRASHCAN_TAG && cardBeh.isFromDeck == false) 
                {
                    GameOPResultCode resultCode = Panel.inputExecutor.SellCardFromHands(cardBeh.controlIndex, true);
                    
                    // A failed sale returns false, so the drop falls through to CheckTargetType as
                    // a normal play.
                    if (resultCode.IsGeneralSuccsess())
                    {                        
                        Panel.RefreshUI(EUIType.Hands);
                        
                        return true;
                    }
                }
            }

            return false;
        }

        private void CheckTargetType(AbstractRichCardBase cardBeh)
        {
            // Ignores drops made outside the use zone, where Dragging left isDragging false.
            if (isDragging == false) { return; }

            //道具判斷
            if (cardBeh.cardBaseExcel.cardType == ECardType.StandardCard && cardBeh.isFromDeck == true && Panel.inputExecutor.ownPlayer.currentMana < cardBeh.cardLevelExcel.manaCost) 
            {
                // The mana check applies only to standard cards from the deck; e.g. with 3 mana
                // and a card costing 4, the drop is refused here before any target is examined.
                GameOPResultCode resultCode = GameOPResultCode.Battle_CannotPlayCard_ManaNotEnough;
                OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);

   
                return;
            }

            //玩家是否可控制角色
            if (Panel.inputExecutor.ownPlayer.GetAbleToControlChar() == false)
            {
                // Refused for every card type while the player cannot control their character.
                GameOPResultCode resultCode = GameOPResultCode.BattlePIA_CannotControlCharacter;
                OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);

   
                return;
            }

            // The hover state from the last raycast is copied here, because EndDragging nulls
            // these copies after this call returns.
            targetCardBeh = cardBeh;
            targetSlot = currentTargetSlotBeh;
            targetWonder = currentWonderBeh;

            // 必要輸入（施展方、卡片）
            input = new UsingCardInput()
            {
                cardIndex = targetCardBeh.controlIndex,
                isFromDeck = targetCardBeh.isFromDeck,
                casterIndex = Panel.inputExecutor.ownPlayer.playerIndex,
            };

            // Target types fall into bands: values below MAX_OF_PLAYER aim at players, values from
            // MAX_OF_PLAYER up to MAX_OF_SLOT aim at slots, and the rest aim at wonders.
            if (cardBeh.GetTargetType() < EBattleTargetType.MAX_OF_PLAYER)
            {
                if (targetSlot != null) 
                {
                    // The hovered slot is recorded first; CheckPlayer overwrites it with the
                    // chosen player's slot when it picks a player.
                    input.targetSlot = currentTargetSlotBeh.SlotData.GetCoordinate; 
                }

                CheckPlayer(input);
            }
            else if (cardBeh.GetTargetType() >= EBattleTargetType.MAX_OF_PLAYER && cardBeh.GetTargetType() < EBattleTargetType.MAX_OF_SLOT)
            {
                if (targetSlot != null) 
                {
                    input.targetSlot = currentTargetSlotBeh.SlotData.GetCoordinate;
                    // Slot cards require a hovered slot; without one the drop fails with
                    // TargetNotViable.
                    CheckCardUsage(input);
                }
                else
                {
                    //FAIL
                    GameOPResultCode resultCode = GameOPResultCode.BattleCard_TargetNotViable;
                    OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);

   
                }
            }
            else if (cardBeh.GetTargetType() >= EBattleTargetType.MAX_OF_SLOT)
            {
                CheckWonder(input);
            }
        }

        /// <summary>
        /// 檢查卡片類型是否為奇蹟，是則檢查玩家所選取的 targetWonder 是否符合卡片目標條件
        /// </summary>
        /// <param name="input"></param>
        private void CheckWonder(UsingCardInput input)
        {
            // With no hovered wonder, the castCardDirectly option lets the wonder linked to the
            // player's current slot be used; without that option the drop fails.
            if (targetWonder == null)
            {
                if (ClientDataController.Instance.clientLocalData.castCardDirectly)
                {
                    // 檢查棋盤格是否為所指向的宣告奇蹟卡牌格子
                    if (Panel.inputExecutor.ownPlayer.currentSlot.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
                    {
                        // The type test is exact, so a subclass of MapSlotEffect_Wonder is treated
                        // like any other slot effect and refused.
                        MapSlotEffect_Wonder slotEffect = (MapSlotEffect_Wonder)Panel.inputExecutor.ownPlayer.currentSlot.slotEffect;
                        targetWonder = ClientBattleControllerBase.Instance.getWonder(slotEffect.linkWonderId);

                        // 取得的奇蹟不為Empty && 目標的棋盤格即為該奇蹟格 時
                        input.otherParam1 = slotEffect.linkWonderId;
                        
                    }
                    else
                    {
                        // 焦點為奇蹟卡牌，但棋盤格並不是宣告奇蹟卡牌   
                        GameOPResultCode resultCode = GameOPResultCode.BattleWonder_WonderNotSuitable;
                        OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);

   
                        return;
                    }                   
                }
                else
                {
                    GameOPResultCode resultCode = GameOPResultCode.BattleWonder_WonderNotSuitable;
                    OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);


                    return;
                }
            }
            else
            {
                // otherParam1 carries the target wonder, the same field RefreshWonder fills when
                // testing viability.
                input.otherParam1 = targetWonder.wonder.index;
            }

            // Reconstruction cards are only checked here: the panel asks for a wonder type, and
            // OnWonderSelected completes the request.
            if (targetCardBeh.GetType() == typeof(ReconstructionCard))
            {
                if (MapTargetCompter.isViableTarget(Panel.inputExecutor.controller.runtimeModel, input, targetCardBeh.GetTargetType()))
                {
                    Panel.OnWaitingWonderTypeSelectionInput(targetWonder, targetCardBeh);
                }
                else
                {
                    GameOPResultCode resultCode = GameOPResultCode.BattleWonder_WonderNotSuitable;
                    OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);
                    
                }
            }
            else
            {
                CheckCardUsage(input);
            }
        }

        private void CheckPlayer(UsingCardInput input)
        {
            // Both passes filter the same way: Both takes anyone, EnemyPlayer a different
            // belongRace, AllyPlayer the same race (the caster included), and Self only the caster
            // by reference; any other target type adds nobody.
            EBattleTargetType targetType = targetCardBeh.GetTargetType();
            // The caster is fetched from the controller's data model by index, and the Self test
            // compares references against it.
            PlayerBase ownPlayer = Panel.inputExecutor.controller.dataModel.getPlayer(Panel.inputExecutor.ownPlayer.playerIndex);
            List<PlayerBase> players = new List<PlayerBase>();

            // 第一次檢查：是否剛好判斷的格子都指向唯一一位玩家
            if (targetSlot != null)
            {
                List<PlayerBase> onSlotPlayers = targetSlot.SlotData.GetPlayersOnSlot(Panel.inputExecutor.controller.dataModel);
  
                // 第一次篩選：確認卡片目標類型是否符合
                // 檢查剛好指向的格子是否為玩家
                foreach (PlayerBase player in onSlotPlayers)
                {
                    // Enemy || Self
                    if (targetType == EBattleTargetType.Both)
                    {
                        players.Add(player);
                    }
                    else if (targetType == EBattleTargetType.EnemyPlayer)
                    {
                        if (ownPlayer.info.belongRace != player.info.belongRace) 
                        {
                            players.Add(player);

                        }
                    }
                    else if (targetType == EBattleTargetType.AllyPlayer)
                    {
                        if (ownPlayer.info.belongRace == player.info.belongRace) 
                        {
                            players.Add(player);

                        }
                    }
                    else if (targetType == EBattleTargetType.Self)
                    {
                        if (ownPlayer == player) 
                        {
                            players.Add(player);

                        }
                    }
                }

                // Exactly one match on the hovered slot is used without asking; e.g. an
                // EnemyPlayer card over a slot holding one enemy and one ally matches only the
                // enemy and is cast at once.
                if (players.Count == 1)
                {
                    input.targetPlayerIndex = players.First().playerIndex;
                    input.targetSlot = players.First().currentSlot.GetCoordinate;

                    CheckCardUsage(input);
                }
                else if (players.Count > 1)
                {
                    // Several matches on the hovered slot go to the selection prompt, and the
                    // second pass is skipped because players is not empty.
                    Panel.OnWaitingPlayerSelectionInput(players);

                }  
            }

            // 第二次檢查：點到的格子不是玩家，檢查施展範圍內是否只有一個玩家
            if (targetSlot == null || players.Count == 0)
            {
                // Fallback pass: each player standing on any slot of the cast range from
                // CalculateValidSlots is collected with the same filter.
                foreach (MapGridSlot slot in targetSlots)
                {
                    foreach (PlayerBase player in Panel.inputExecutor.controller.dataModel.players)
                    {
                        if (slot.GetCoordinate == player.currentSlot.GetCoordinate)
                        {
                            // Enemy || Self
                            if (targetType == EBattleTargetType.Both)
                            {
                                players.Add(player);
                            }
                            else if (targetType == EBattleTargetType.EnemyPlayer && ownPlayer.info.belongRace != player.info.belongRace)
                            {
                                players.Add(player);
                            }
                            else if (targetType == EBattleTargetType.AllyPlayer && ownPlayer.info.belongRace == player.info.belongRace)
                            {
                                players.Add(player);
                            }
                            else if (targetType == EBattleTargetType.Self && ownPlayer == player)
                            {
                                players.Add(player);
                            }
                        }
                    }
                }

                if (players.Count == 1)
                {
                    // A single match in range is cast directly only when castCardDirectly is set;
                    // otherwise the player still confirms through the prompt.
                    if(ClientDataController.Instance.clientLocalData.castCardDirectly)
                    {
                        input.targetPlayerIndex = players.First().playerIndex;
                        input.targetSlot = players.First().currentSlot.GetCoordinate;

                        CheckCardUsage(input);
                    }
                    else
                    {
                        Panel.OnWaitingPlayerSelectionInput(players);
                    }
                }
                else if (players.Count > 1)
                {
                    Panel.OnWaitingPlayerSelectionInput(players);
                }
                else
                {
                    //FAIL
                    GameOPResultCode resultCode = GameOPResultCode.BattleCard_TargetNotViable;

                    // Missing message text falls back to the code's name plus an error log.
                    if (Panel.gameOPCodeDic.ContainsKey(resultCode.ToString()))
                    {
                        OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);
                    }
                    else
                    {
                        OverlapUIManager.Instance.ShowLifeTimeMessage(resultCode.ToString(), 1f);
                        DorvimexLogger.LogError("resultCode has No TEXT");
                    }


                }
            }
        }

        private void CheckCardUsage(UsingCardInput input)
        {
            GameOPResultCode resultCode;

            // Remote dice cards are only validated here; on success the panel asks for a step
            // count and OnStepControlled performs the use.
            if (targetCardBeh.GetType() == typeof(RemoteDiceCard))
            {
                resultCode = targetCardBeh.checkUsing(Panel.inputExecutor.controller, input);
                DorvimexLogger.LogError("resultCode = " + resultCode);
                if (resultCode.IsGeneralSuccsess())
                {
                    Panel.OnWaitingStepControlInput();
                    return;
                }
            }
            else
            {
                if (targetCardBeh.cardBaseExcel.cardType == ECardType.ActiveSkill)
                {
                    // Active skills go through UseActiveSkill and are not added to either
                    // used-this-turn list.
                    resultCode = Panel.inputExecutor.UseActiveSkill(input);
                }
                else if (targetCardBeh.cardBaseExcel.cardType == ECardType.StandardCard)
                {
                    resultCode = Panel.inputExecutor.UseCard(input);

                    if (resultCode.IsGeneralSuccsess())
                    {
                        //檢查目標是否已經執行過，
                        if (targetCardBeh.isFromDeck == true)
                        {
                            // Successful standard cards are recorded by index, with deck cards and
                            // other cards in separate lists.
                            Panel.cardIdxUsedThisTurn.Add(input.cardIndex);
                        }
                        else
                        {
                            Panel.slotCardIdxUsedThisTurn.Add(input.cardIndex);
                        }

                    }



                }
                else
                {
                    // Any other card type is refused with Battle_UnknownError.
                    resultCode = GameOPResultCode.Battle_UnknownError;
                }
            }

            // A failed remote dice check also reaches this point, and its code is shown.
            if (resultCode.IsGeneralSuccsess() == false)
            {
                if (Panel.gameOPCodeDic.ContainsKey(resultCode.ToString()))
                {
                    OverlapUIManager.Instance.ShowLifeTimeMessage(Panel.gameOPCodeDic[resultCode.ToString()], 1f);
                }
                else
                {
                    OverlapUIManager.Instance.ShowLifeTimeMessage(resultCode.ToString(), 1f);
                    DorvimexLogger.LogError("resultCode has No TEXT");
                }

            }


            // Runs on every path except a successful remote dice check, which returns before this
            // refresh.
            Panel.RefreshUI(EUIType.All);
        }
    }
}
