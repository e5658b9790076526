/*
 * Lays out the local player's hand as a fan of pooled card views and keeps it in step with the
 * game's hand list. InitOnce creates the pool and the map of shown cards. Init returns every shown
 * card and computes each fan slot's position and angle, so it must run before RefreshHand.
 * RefreshHand compares the incoming hand with the shown cards by controlIndex, fades out the
 * removed ones and takes new ones from the pool at the deck top. It then moves every card into its
 * slot in ascending index order. The deck-top card and the empty-deck image are updated
 * separately.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public class HandPanel : UIPanelBase
    {
        /// <summary>
        /// Supplies the card setup routine, the local player's cards and mana, and the card
        /// currently in use.
        /// </summary>
        public BattleInputPanel1 Panel;

        // prefab object
        public GameObject battleCard1Prefab;

        /// <summary>
        /// 扇入扇出原点参考
        /// </summary>
        public Transform origin;

        /// <summary>
        /// 扇入扇出中心点参考
        /// </summary>
        public Transform center;
        /// <summary>
        /// 卡牌旋转的角度
        /// </summary>
        public float gapAngle = 12.5f;

        /// <summary>
        /// 卡牌位移的系数
        /// </summary>
        [Range(0.5f, 3f)]
        public float adjustCoefficient = 2f;

        /// <summary>
        /// 牌堆顶牌背面朝上展示显示牌堆剩余信息
        /// </summary>
        public BattleCard1 deckTopCard;
        /// <summary>
        /// 展示牌堆已经没有牌的图片
        /// </summary>
        public GameObject emptyDeckObj;

        /// <summary>
        /// 计算出来的每个索引位置对应的位置和角度
        /// </summary>
        private Dictionary<int, Tuple<Vector3, Vector3>> handTransformDic;

        //current on display battlecard
        private SortedDictionary<int, BattleCard1> currentCards;

        //Card object pool
        private Queue<BattleCard1> pool;

        public bool testing;

        /// <summary>
        /// Must run once before Init or any refresh, because both the pool and the shown-card map
        /// are created here.
        /// </summary>
        public void InitOnce()
        {
            InitObjectPool();
            currentCards = new SortedDictionary<int, BattleCard1>();
        }

        public void Init()
        {
            // Every shown card goes back to the pool before the map is cleared. The slot table is
            // then rebuilt, because it depends on the camera's current projection.
            foreach (var card in currentCards.Values)
            {
                BackToPool(card);
            }
            currentCards.Clear();
            InitHandTransform();
        }

        public void OnGameOver()
        {
            // Shows the empty-deck image whatever the deck holds.
            emptyDeckObj.SetActive(true);
            foreach (var card in currentCards.Values)
            {
                BackToPool(card);
            }
            currentCards.Clear();
        }

        private void InitObjectPool()
        {
            pool = new Queue<BattleCard1>();
            // Pre-creates a fixed number of card views. Each is set up by the panel and parked,
            // hidden, in the queue.
            for (int i = 0; i < GameDefinitions.Instance.BATTLE_CARDS_OBJECT_COUNT; i++)
            {
                var cardObj = UnityEngine.Object.Instantiate(battleCard1Prefab, container.transform);
                var card = cardObj.GetComponent<BattleCard1>();
                Panel.InitBattleCard1(card, container);
                BackToPool(card);
            }
        }

        private void InitHandTransform()
        {
            handTransformDic = new Dictionary<int, Tuple<Vector3, Vector3>>();
            // Slots are computed in screen space. The radius is the screen distance from origin to
            // center, so the fan lies on a circle around origin that passes through center.
            var centerScreenPos = OverlapUIManager.Instance.myCanvas.worldCamera.WorldToScreenPoint(center.position);
            var originScreenPos = OverlapUIManager.Instance.myCanvas.worldCamera.WorldToScreenPoint(origin.position);
            var radius = Vector3.Magnitude(centerScreenPos - originScreenPos);
            var gapRadian = gapAngle * Mathf.PI / 180f;
            var startRadian = 0f - (GameDefinitions.Instance.STARTING_DRAW_CARDS_COUNT - 1) / 2f * gapRadian;
            // A non-positive coefficient falls back to 1, so the divisor is never zero. A larger
            // coefficient tilts the cards less than their spacing.
            var rotateStep = gapAngle / (adjustCoefficient <= 0f ? 1f : adjustCoefficient);
            var startRotation = (GameDefinitions.Instance.STARTING_DRAW_CARDS_COUNT - 1) / 2f * rotateStep;
            // Slots spread evenly on both sides of straight up. With gapAngle 12.5, coefficient 2
            // and a count of 5, slot 0 sits at -25 degrees (about -0.42, 0.91 times the radius)
            // tilted 12.5. Slot 2 sits directly above origin with no tilt, and slot 4 sits at +25
            // degrees tilted -12.5.
            for (int i = 0; i < GameDefinitions.Instance.STARTING_DRAW_CARDS_COUNT; i++)
            {
                var x = Mathf.Sin(startRadian + i * gapRadian);
                var y = Mathf.Cos(startRadian + i * gapRadian);
                var position = originScreenPos + radius * new Vector3(x, y, 0f);
                var rotation = new Vector3(0f, 0f, startRotation - i * rotateStep);
                if (!handTransformDic.ContainsKey(i))
                {
                    handTransformDic.Add(i, new Tuple<Vector3, Vector3>(position, rotation));
                }
                else
                {
                    handTransformDic[i] = new Tuple<Vector3, Vector3>(position, rotation);
                }
            }
        }

        /// <summary>
        /// Same cleanup as Init, but the slots are not rebuilt.
        /// </summary>
        public void ForceClearHand()
        {
            foreach (var card in currentCards.Values)
            {
                BackToPool(card);
            }
            currentCards.Clear();
        }

        public void RefreshHand(List<AbstractRichCardBase> hand, bool keepCurrentCard = true)
        {
            // The comparison has to run first so that FitCards sees the updated map.
            CalculateCards(hand);
            FitCards(keepCurrentCard);
        }

        private void CalculateCards(List<AbstractRichCardBase> hand)
        {
            var handDic = new Dictionary<int, AbstractCardBase>();
            foreach (var card in hand)
            {
                // Keys are controlIndex; two hand cards with the same index make Add throw.
                handDic.Add(card.controlIndex, card);
            }

            // For example, with shown cards {1, 3, 4} and hand {3, 4, 7}, 7 is new, 1 is removed,
            // and 3 and 4 stay.
            var newIndexes = new List<int>();
            foreach (var index in handDic.Keys)
            {
                if (!currentCards.ContainsKey(index))
                {
                    newIndexes.Add(index);
                }
            }

            var removedIndexes = new List<int>();
            foreach (var index in currentCards.Keys)
            {
                if (!handDic.ContainsKey(index))
                {
                    removedIndexes.Add(index);
                }
            }

            // Removed cards leave the map at once, but they return to the pool only when their
            // fade-out completes.
            foreach (var index in removedIndexes)
            {
                if (currentCards.ContainsKey(index))
                {
                    currentCards[index].FadeOut(card1 =>
                    {
                        BackToPool(card1);
                    });
                    currentCards.Remove(index);
                }
            }

            foreach (var index in newIndexes)
            {
                // The view binds to the player's card at that index rather than to the list entry.
                // A null lookup is logged, but the view is still kept in the map.
                var cardBeh = Panel.inputExecutor.ownPlayer.cardControl.allCards[index];
                // New views start at the deck-top card's position.
                var battleCard = GetPooledInstance(deckTopCard.transform.position);
                battleCard.SetCard(cardBeh, EBattleCard1Type.Hand);
                currentCards.Add(index, battleCard);
                if (cardBeh == null)
                {
                    DorvimexLogger.LogError("HandPanel: cardBeh == null (" + index + ")");
                }
            }

            // Mana is pushed to every shown card, not only to new ones.
            foreach (var battleCard in currentCards.Values)
            {
                battleCard.RefreshMana(Panel.inputExecutor.ownPlayer.currentMana);
            }
        }

        private void FitCards(bool keepCurrentCard)
        {
            if (currentCards.Count == 0)
            {
                return;
            }
            int handIndex = 0;
            // currentCards is sorted, so slots follow ascending controlIndex. The fan has only
            // STARTING_DRAW_CARDS_COUNT slots, so the hand must hold no more cards than that.
            foreach (var pair in currentCards)
            {
                var index = pair.Key;
                var card = pair.Value;
                // The card in use keeps its place but still takes up a slot, so its neighbours do
                // not close the gap.
                if (card == Panel.currentUsingCard && keepCurrentCard)
                {
                    handIndex++;
                    continue;
                }
                var position = handTransformDic[handIndex].Item1;
                var rotation = handTransformDic[handIndex].Item2;
                if (card.card != null)
                {
                    // Cards that did not come from the deck fade in at their slot. Cards from the
                    // deck move there from where they are, which is the deck top for newly added
                    // ones.
                    if (currentCards.ContainsKey(card.card.controlIndex) && !card.card.isFromDeck)
                    {
                        card.FadeIn(position, rotation);
                    }
                    else
                    {
                        card.MoveTo(position, rotation);
                    }
                }
                else
                {
                    DorvimexLogger.LogError("HandPanel: card.card == null (" + index + ")");
                }
                // Reorders siblings in slot order, so later slots draw above earlier ones.
                card.transform.SetAsLastSibling();
                handIndex++;
            }
        }

        public void RefreshDeckTopCard(AbstractRichCardBase deckTopCard)
        {
            this.deckTopCard.SetCard(deckTopCard, EBattleCard1Type.Deck);
            // A null top card shows the empty-deck image.
            emptyDeckObj.SetActive(deckTopCard == null);
        }

        private BattleCard1 GetPooledInstance(Vector3 originPosition)
        {
            // Reuses the oldest parked view first. A new view is created only when the queue is
            // empty, and it is set up the same way as the pre-created views.
            if (pool.Count > 0)
            {
                var pooledCard = pool.Dequeue();
                pooledCard.ShowCard_GlobalPos(originPosition);
                return pooledCard;
            }
            var cardObj = UnityEngine.Object.Instantiate(battleCard1Prefab, container.transform);
            var card = cardObj.GetComponent<BattleCard1>();
            card.transform.position = Vector3.zero;
            Panel.InitBattleCard1(card, container);
            return card;
        }

        private void BackToPool(BattleCard1 card)
        {
            // Clears the binding before hiding, so a parked view holds no card.
            card.SetCard(null, EBattleCard1Type.None);
            pool.Enqueue(card);
            card.HideCard();
        }
    }
}
