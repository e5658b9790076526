/*
 * Base for the battle input panel's states: it returns refusal codes for turn actions, has empty
 * selection callbacks, and holds the shared card-drag and map-hover behaviour. BeginDragging
 * records the card on the panel and computes its cast range into targetSlots. Dragging then
 * follows the pointer and, while the panel reports the card inside its use zone, raycasts for
 * slots or wonders and repaints their highlights; EndDragging undoes all of this. When no card is
 * in use, Update shows slot or wonder details after a held press. The raycasts keep the hovered
 * slot and wonder in fields that subclasses read when a card is dropped.
 */
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FenleLin
{
    /// <summary>
    /// 玩家可進行的輸入操作
    /// </summary>
    public class BattleInputPanel1StateBase
    {
        /// <summary>
        /// Panel that owns this state; subclasses replace the state through Panel.SetState.
        /// </summary>
        protected BattleInputPanel1 Panel;

        /// <summary>
        /// Reused buffer for the UI raycast in GetObjectUnderMouse.
        /// </summary>
        protected List<RaycastResult> hitObjects = new List<RaycastResult>();
        /// <summary>
        /// Cast range of the dragged card, written by CalculateValidSlots and read by
        /// RefreshSlot_Slot and by ActionState's fallback player search.
        /// </summary>
        protected List<MapGridSlot> targetSlots = new List<MapGridSlot>();

        /// <summary>
        /// Slot and wonder under the pointer, set only by the two raycast methods and cleared on
        /// release in Update.
        /// </summary>
        protected MapSlotBehavior currentTargetSlotBeh;
        protected WonderBehavior currentWonderBeh;
        /// <summary>
        /// Seconds the pointer has been held on the map, reset to zero on release.
        /// </summary>
        float holdTime;

        /// <summary>
        /// True only while the last Dragging frame found the card in the use zone; ActionState
        /// ignores a drop made while it is false.
        /// </summary>
        protected bool isDragging = false;
        private GameObject EffectArea; private GameObject castArea;

        public BattleInputPanel1StateBase(BattleInputPanel1 Panel)
        {
            this.Panel = Panel;
        }

        /// <summary>
        /// 當輸入進入等待輸入用時呼叫
        /// </summary>
        public virtual void OnWaitingAction()
        {

        }

        /// <summary>
        /// 等待玩家進入骰子上下限數字輸入。
        /// </summary>
        public virtual GameOPResultCode RollDice()
        {

            // States that do not allow turn actions refuse them with this code; ActionState
            // overrides RollDice and BuyCardFromDeck.
            return GameOPResultCode.Battle_NotThisPlayersTurn;
        }

        public virtual GameOPResultCode BuyCardFromDeck()
        {
            return GameOPResultCode.Battle_NotThisPlayersTurn;
        }

        public virtual GameOPResultCode UseSkill()
        {
            return GameOPResultCode.Battle_NotThisPlayersTurn;
        }

        /// <summary>
        /// 等待玩家進入角色選擇
        /// </summary>
        public virtual void OnPlayerSelected(int idx)
        {

        }

        /// <summary>
        /// 等待玩家進入奇蹟選擇。
        /// </summary>
        /// <param name="wonderType"></param>
        public virtual void OnWonderSelected(EWonderType wonderType)
        {

        }

        /// <summary>
        /// 等待玩家進入快轉格數
        /// </summary>
        /// <param name="step"></param>
        public virtual void OnStepControlled(int step)
        {

        }

        public virtual void OnDiscardSelected(int idx)
        {
        }


        public virtual void BeginDragging(BattleCard1 cardBeh)
        {
            // Empty card holders carry no card and ignore drag and pointer events.
            if (cardBeh.card == null) { return; }

            Panel.currentUsingCard = cardBeh;
            // worldPositionStays true keeps the card at its on-screen position while it moves
            // under the container.
            Panel.currentUsingCard.transform.SetParent(Panel.container.transform, true);
            Panel.popupInfoPanel.SetData(cardBeh.card, Panel.inputExecutor.ownPlayer);
            // Running tweens on the card are stopped so they do not move it against the drag.
            iTween.Stop(cardBeh.gameObject);

            // Reads Panel.currentUsingCard, so it must follow the assignment above.
            CalculateValidSlots();
        }


        public virtual void Dragging(BattleCard1 cardBeh)
        {
            if (cardBeh.card == null) { return; }

            Vector3 mousePos;
            // The pointer is mapped onto the canvas plane through the canvas camera so the card
            // follows it in world space.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(
                OverlapUIManager.Instance.myCanvas.transform as RectTransform, Input.mousePosition,
                OverlapUIManager.Instance.myCanvas.worldCamera, out mousePos);
            Panel.currentUsingCard.transform.position = mousePos;

            // Highlights show only while the panel reports the pointer in the use zone; outside it
            // the card info is shown again and all highlights are cleared.
            if (Panel.IsUsing(mousePos, cardBeh.runtimeType))
            {
                isDragging = true;
                Panel.popupInfoPanel.HideAllPanel();

                Camera.main.GetComponent<FatFingerCamera>().CheckAndSetCameraFirstTime();
                Panel.currentUsingCard.Trigger_Using(true);

                // Wonder cards highlight wonders; every other distance rule highlights slots.
                if (Panel.currentUsingCard.card.GetDistance().rule == EDistanceRule.Wonders)
                {
                    RaycastForWonders();
                    // The raycast repaints only when the hovered wonder changes, so this call
                    // repaints every frame as well.
                    RefreshWonder();
                }
                else
                {
                    RaycastForSlots();
                    // Same as for wonders: the raycast repaints only on a change, and this call
                    // repaints every frame.
                    RefreshSlot(Panel.currentUsingCard.card.GetTargetType());
                }
            }
            else
            {
                Panel.popupInfoPanel.ShowPanel(EBattlePopupType.Card);
                isDragging = false;

                Panel.currentUsingCard.Trigger_Using(false);
                ResetAllSlots();
            }
        }

        public virtual void EndDragging(BattleCard1 cardBeh)
        {
            // The fat-finger camera may have been triggered on entering the use zone, so it is
            // reset when enabled.
            if (Camera.main.GetComponent<FatFingerCamera>().isFatFingerEnable)
            {
                Camera.main.GetComponent<FatFingerCamera>().ResetCamera();
            }

            isDragging = false;
            ResetAllSlots();
            cardBeh.ResetPosition();
            // Clearing the current card returns Update to hover-inspection mode.
            Panel.currentUsingCard = null;
            Panel.RefreshUI(EUIType.Hands);
        }

        public virtual void OnPointerHold(BattleCard1 cardBeh)
        {
            if (cardBeh.card == null)
            {
                return;
            }

            // The info popup stays hidden while the card is in the use zone.
            if (!isDragging)
            {
                Panel.popupInfoPanel.SetData(cardBeh.card, Panel.inputExecutor.ownPlayer);
                Panel.popupInfoPanel.ShowPanel(EBattlePopupType.Card);
            }
        }

        public virtual void OnPointerUp(BattleCard1 cardBeh)
        {
            if (cardBeh.card == null)
            {
                return;
            }

            Panel.popupInfoPanel.HideAllPanel();
        }

        public virtual void Update()
        {
            //Slot彈窗

            if (Panel.currentUsingCard == null)
            {
                // 非使用卡片狀態
                if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    // 短暫觸控停頓顯示彈出
                    if (holdTime >= GameDefinitions.Instance.BATTLE_HOLD_THRESHOLD)
                    {
                        // Once the hold reaches BATTLE_HOLD_THRESHOLD, both raycasts run every
                        // frame; e.g. with a threshold of 0.5 the popup can appear on the first
                        // frame after half a second of holding.
                        RaycastForSlots();
                        RaycastForWonders();

                        if (currentTargetSlotBeh != null || currentWonderBeh != null)
                        {
                            Panel.popupInfoPanel.ShowPanel(EBattlePopupType.Slot);
                            Panel.popupInfoPanel.SetPosition();
                        }
                    }
                    else
                    {
                        // Time is added only below the threshold, so holdTime stops growing once
                        // it is reached.
                        holdTime += Time.deltaTime;
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Release clears the hold and the hovered targets, so the next press starts
                    // fresh.
                    holdTime = 0f;
                    Panel.popupInfoPanel.HideAllPanel();
                    currentTargetSlotBeh = null;
                    currentWonderBeh = null;
                }
            }
        }

        /// <summary>
        /// 偵測是否有UI物件在滑鼠下方
        /// </summary>
        /// <returns>返回true代表有物件被點到，否則返回false</returns>
        protected bool GetObjectUnderMouse(out GameObject result)
        {
            Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current) { position = position };

            // Results fill the shared hitObjects list, and only its first entry is returned.
            EventSystem.current.RaycastAll(pointerEventData, hitObjects);

            if (hitObjects.Count > 0)
            {
                result = hitObjects.First().gameObject;
                return true;
            }

            result = null;
            return false;
        }

        // 復位Slot顯示狀態
        protected void ResetAllSlots()
        {
            // slotBehaTable nests one dictionary inside each entry, so both levels are walked to
            // reach every slot.
            foreach (Dictionary<int, MapSlotBehavior> beaTable in ClientBattleControllerBase.Instance.slotBehaTable.Values)
            {
                foreach (MapSlotBehavior beh in beaTable.Values)
                {
                    beh.SetNotBlink();
                }
            }

            foreach (WonderBehavior beh in ClientBattleControllerBase.Instance.wonderBehaTable.Values)
            {
                beh.SetNotBlink();
            }
        }

        // 計算卡片影響範圍與施放格
        protected void CalculateValidSlots()
        {
            // The range starts from the player's own coordinate and facing and is shaped by the
            // card's distance settings.
            DistanceStruct cardDistance = Panel.currentUsingCard.card.GetDistance();
            targetSlots = MapDistanceComputer.GetAllowPosition(
                            Panel.inputExecutor.controller.dataModel.mapData,
                            Panel.inputExecutor.ownPlayer.currentSlot.GetCoordinate,
                            Panel.inputExecutor.ownPlayer.currentDirection,
                            cardDistance);
        }

        // 取得滑鼠指向之格子
        protected void RaycastForSlots()
        {
            MapSlotBehavior preTargetSlotBeh = currentTargetSlotBeh;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Only the BattleMapSlot layer is tested, so other colliders neither block the ray nor
            // count as slots.
            bool isHit = Physics.Raycast(ray, out hit, float.MaxValue, GameobjectLayer.GetSingleLayerIndex(LayerIndex.BattleMapSlot));

            if (isHit)
            {
                currentTargetSlotBeh = hit.transform.gameObject.GetComponent<MapSlotBehavior>();
            }
            else
            {
                currentTargetSlotBeh = null;
            }

            // Work is done only when the hovered slot changes: with a card in use the highlights
            // are repainted, otherwise the popup gets the new slot's data.
            if (preTargetSlotBeh != currentTargetSlotBeh)
            {
                if (Panel.currentUsingCard != null)
                {
                    RefreshSlot(Panel.currentUsingCard.card.GetTargetType());
                }
                else if (currentTargetSlotBeh != null)
                {
                    Panel.popupInfoPanel.SetData(currentTargetSlotBeh.SlotData);
                }
            }
        }

        // 當滑鼠懸停之格子改變時刷新顯示狀態
        protected void RefreshSlot(EBattleTargetType targetType)
        {
            // Every target type is painted with the slot highlighting.
            RefreshSlot_Slot();
        }

        // 當滑鼠懸停之格子改變時刷新顯示狀態
        protected void RefreshSlot_Player()
        {
            List<MapGridSlot> targetSlotsList = new List<MapGridSlot>();
            List<MapGridSlot> inDistanceSlotsList = new List<MapGridSlot>();
            List<MapGridSlot> inCasterSlotsList = new List<MapGridSlot>();
        }

        // 當滑鼠懸停之格子改變時刷新顯示狀態
        // 包含三種樣態
        // 1.存活之Slot(死去的Slot不刷新)
        // 2.此次可能被施展的Slot（道具施展之終點、範圍皆算入內）
        // 3.此次施展後範圍內的Slot
        protected void RefreshSlot_Slot()
        {
            List<MapGridSlot> targetSlotsList = new List<MapGridSlot>();
            List<MapGridSlot> inDistanceSlotsList = new List<MapGridSlot>();
            List<MapGridSlot> inCasterSlotsList = new List<MapGridSlot>();
            // Set when the hovered slot is one of the range slots; without it no area is drawn.
            bool isHitInAllow = false;

            // 1. 存活之Slot
            foreach (Dictionary<int, MapSlotBehavior> beaTable in ClientBattleControllerBase.Instance.slotBehaTable.Values)
            {
                foreach (MapSlotBehavior beh in beaTable.Values)
                {
                    targetSlotsList.Add(beh.SlotData);
                }
            }

            // 2. 此次可能被施展的Slot 
            foreach (MapGridSlot slot in targetSlots)
            {
                // A range slot with no display object, or whose data is not among the live slots,
                // is left out of the range highlight.
                MapSlotBehavior targetSlotBeh = ClientBattleControllerBase.Instance.GetDisplaySlot(slot.x, slot.y);

                // 檢查格子是否存活
                if (targetSlotBeh != null && targetSlotsList.Contains(targetSlotBeh.SlotData))
                {
                    inDistanceSlotsList.Add(slot);
                }

                // With nothing hovered and a range slot lacking a display object, both sides are
                // null; the null check before the area step stops that from drawing an area.
                if (currentTargetSlotBeh == targetSlotBeh)
                {
                    isHitInAllow = true;
                }
            }

            // 3. 此次施展後範圍內的Slot 
            if (currentTargetSlotBeh != null && isHitInAllow == true)
            {
                // The area is centred on the hovered slot, not the caster, but uses the caster's
                // facing.
                DistanceStruct cardArea = Panel.currentUsingCard.card.GetArea();
                inCasterSlotsList = MapDistanceComputer.GetAllowPosition(
                                Panel.inputExecutor.controller.dataModel.mapData,
                                currentTargetSlotBeh.SlotData.GetCoordinate,
                                Panel.inputExecutor.ownPlayer.currentDirection,
                                cardArea);
            }

            // 依優先度刷新格子： inCaster > inDistance > targetSlots
            foreach (MapGridSlot slot in targetSlotsList)
            {
                // Painting runs in three passes, and later passes override earlier ones; e.g. a
                // hovered slot inside a five-slot range ends with blink 02, the other range slots
                // keep blink 01, and every other live slot is off.
                MapSlotBehavior slotBeh = ClientBattleControllerBase.Instance.GetDisplaySlot(slot.x, slot.y);
                if (slotBeh != null)
                {
                    slotBeh.SetNotBlink();
                }
            }

            foreach (MapGridSlot slot in inDistanceSlotsList)
            {
                MapSlotBehavior slotBeh = ClientBattleControllerBase.Instance.GetDisplaySlot(slot.x, slot.y);
                if (slotBeh != null)
                {
                    slotBeh.SetBlink_01();
                }
            }

            foreach (MapGridSlot slot in inCasterSlotsList)
            {
                MapSlotBehavior slotBeh = ClientBattleControllerBase.Instance.GetDisplaySlot(slot.x, slot.y);
                if (slotBeh != null)
                {
                    slotBeh.SetBlink_02();
                }
            }
        }


        private void newSlotDistance()
        {
            if (EffectArea == null)
            {
                EffectArea = GameObject.Find("Distance_OutLine");
            }

            if (castArea == null)
            {
                castArea = GameObject.Find("Distance_OutLine");
            }

            if (currentTargetSlotBeh == null)
            {
                EffectArea.SetActive(false);
                castArea.SetActive(false);

            }
            else
            {
                EffectArea.SetActive(true);

                MapSlotBehavior targetslot = currentTargetSlotBeh;
                EffectArea.transform.position = targetslot.transform.position;

                // The area spans the hovered slot plus areaDistance on each side; e.g.
                // areaDistance 2 gives length 5 and a 50 by 50 sprite.
                int length = 1 + 2 * Panel.currentUsingCard.card.cardBaseExcel.areaDistance;

                EffectArea.transform.GetComponent<SpriteRenderer>().size = new Vector2(10 * length, 10 * length);
            }

        }

        /// <summary>
        /// 取得滑鼠指向之奇蹟
        /// </summary>
        protected void RaycastForWonders()
        {
            WonderBehavior preTargetWonderBeh = currentWonderBeh;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only the BattleWonders layer is tested.
            bool isHit = Physics.Raycast(ray, out hit, float.MaxValue, GameobjectLayer.GetSingleLayerIndex(LayerIndex.BattleWonders));

            if (isHit)
            {
                currentWonderBeh = hit.transform.gameObject.GetComponent<WonderBehavior>();
            }
            else
            {
                currentWonderBeh = null;
            }

            if (preTargetWonderBeh != currentWonderBeh)
            {
                // With a wonder card in use the highlights are repainted; otherwise the popup gets
                // the hovered wonder's data.
                if (Panel.currentUsingCard != null && Panel.currentUsingCard.card.GetDistance().rule == EDistanceRule.Wonders)
                {
                    RefreshWonder();
                }
                else if (currentWonderBeh != null)
                {
                    try
                    {
                        // The flag passed below is true when the wonder's owner shares the local
                        // player's belongRace; if resolving the owner throws, false is passed
                        // instead.
                        PlayerBase owner = Panel.inputExecutor.controller.runtimeModel.getPlayer(currentWonderBeh.wonder.ownerPlayer);
                        // SetData( 奇蹟資料、此奇蹟是否為敵人? )
                        Panel.popupInfoPanel.SetData(currentWonderBeh.wonder, owner.info.belongRace == Panel.inputExecutor.ownPlayer.info.belongRace);

                    }
                    catch
                    {
                        // SetData( 奇蹟資料、無主屬性 )
                        Panel.popupInfoPanel.SetData(currentWonderBeh.wonder, false);
                    }
                }
            }
        }

        protected void RefreshWonder()
        {
            foreach (WonderBehavior beh in ClientBattleControllerBase.Instance.wonderBehaTable.Values)
            {
                // Each wonder is tested with a minimal request holding only the caster and the
                // wonder index, with no card or slot fields.
                UsingCardInput input = new UsingCardInput()
                {
                    casterIndex = Panel.inputExecutor.ownPlayer.playerIndex,
                    otherParam1 = beh.wonder.index, // otherParam1 規範為奇蹟索引值
                };

                // Reads Panel.currentUsingCard, which each caller sets before calling.
                bool isViableTarget = MapTargetCompter.isViableTarget(Panel.inputExecutor.controller.runtimeModel, input, Panel.currentUsingCard.card.GetTargetType());

                // Viable wonders blink, and the hovered one gets the stronger blink 02; wonders
                // that are not viable are switched off.
                if (isViableTarget)
                {
                    if (beh == currentWonderBeh)
                    {
                        beh.SetBlink_02();
                    }
                    else
                    {
                        beh.SetBlink_01();
                    }
                }
                else
                {
                    beh.SetNotBlink();
                }

            }
        }
    }
}
