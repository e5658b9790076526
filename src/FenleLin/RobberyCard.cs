/*
 * Takes cards from the target player's draw pile and gives them to the caster, unless the target's
 * anti-robbery check stops it. It takes a run of param1 card ids from a random start, wrapping at
 * the end of the pile, and swaps some ids for other cards before granting them. useThisCard fills
 * the shared robCardsIdx field through CheckAbleToRob and reads it back, so CheckAbleToRob must
 * run first. PreExecuteAtModel repeats the selection with a local list and executes the actions on
 * the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;

namespace FenleLin
{
    /// <summary>
    /// 類似夢工廠 - 隨機搶卡
    /// </summary>
    public class RobberyCard : AbstractRichCardBase
    {
        public override int getRandomRequireCount()
        {
            return 1; // 擲一次亂數，隨機搶卡
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            List<DisplayActionBase> checkAntiRobDA;
            // Must run before the loop below, because it clears and refills robCardsIdx and
            // produces any anti-robbery actions.
            bool notAntiRobedYet = CheckAbleToRob(controller, input.casterIndex, input.targetPlayerIndex, input, out checkAntiRobDA);
            if (checkAntiRobDA.Count > 0)
            {
                displayActionList.AddRange(checkAntiRobDA);
            }

            if (notAntiRobedYet)
            {
                PlayerBase casterPlayer = controller.dataModel.getPlayer(input.casterIndex);
                int originCount = casterPlayer.cardControl.hands.Count;

                // Card levels are read from the target's cards before ids are replaced, so a
                // replaced card is granted at the robbed card's level.
                foreach (int cardId in robCardsIdx)
                {
                    int cardLevel = controller.dataModel.getPlayer(input.targetPlayerIndex).GetPlayerCardByID(cardId).cardLevelExcel.cardLevel;
                    GainOneCardDA gainOneCardDA = new GainOneCardDA(input.casterIndex, input.targetPlayerIndex, cardLevel,
                        CheckToReplaceCard(cardId), ECardGetType.Robber);
                    displayActionList.Add(gainOneCardDA);
                }
            }

            return displayActionList;
        }

        private bool CheckAbleToRob(BattleController controller, int casterIndex, int targetIndex, UsingCardInput input, out List<DisplayActionBase> checkAntiRobDA)
        {
            PlayerBase targetPlayer = controller.dataModel.getPlayer(targetIndex);
            // param1 from the card's level data sets how many cards are taken.
            int robberyCount = (int)cardLevelExcel.param1;

            List<int> targetCards = targetPlayer.GetDeckCardIdList();
            int randomIndex = (int)System.Math.Floor(targetCards.Count * input.randomValues[0]);
            DorvimexLogger.LogError("randomIndex=" + randomIndex + ",randomValue=" + input.randomValues[0] + ", DeckCount=" + targetCards.Count);

            // Cleared on every call so ids from an earlier use do not carry over. With an empty
            // pile it stays empty, and Floor(0 * r) keeps randomIndex at 0.
            robCardsIdx.Clear();
            if (targetCards.Count > 0)
            {
                for (int i = 0; i < robberyCount; i++)
                {
                    // Indices wrap around the pile. Example: 10 cards, randomValues[0] = 0.85 and
                    // a count of 3 give start 8 and indices 8, 9, 0. If the count exceeds the pile
                    // size, ids repeat.
                    int index = (randomIndex + i) % targetCards.Count;
                    robCardsIdx.Add(targetCards[index]);
                }
            }
            bool checkAntiRobbery = targetPlayer.CheckAntiRobbery(casterIndex, out checkAntiRobDA);

            // Robbing fails when no ids were chosen or the anti-robbery check fires. In both cases
            // checkAntiRobDA still holds whatever actions the check produced.
            if (robCardsIdx.Count == 0 || checkAntiRobbery)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a robbed card id to the id the caster receives; ids not listed pass through
        /// unchanged.
        /// </summary>
        Dictionary<int, int> replaceIdDic = new Dictionary<int, int>()
        {
            { 2001, 24 },//對方為 倒楣事件1 使用者獲得 DiceLess
            { 2002, 2 },//對方為 倒楣事件2 使用者獲得 BadLuckCard
            { 2003, 21 },//對方為 倒楣事件3 使用者獲得 Robbery
            { 2004, 2 },//對方為 倒楣事件4 使用者獲得 BadLuckCard
            { 2005, 21 },//對方為 倒楣事件5 使用者獲得 Robbery
        };

        private int CheckToReplaceCard(int cardId)
        {
            if (replaceIdDic.ContainsKey(cardId))
            {
                return replaceIdDic[cardId];
            }
            return cardId;
        }

        /// <summary>
        /// Shared between CheckAbleToRob and useThisCard. PreExecuteAtModel declares its own local
        /// list and leaves this one alone.
        /// </summary>
        private List<int> robCardsIdx = new List<int>();

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> displayActionList = new List<DisplayActionBase>();
            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            int robCount = (int)cardLevelExcel.param1;
            List<int> robCardsIdx = new List<int>();
            // 抽牌堆數的卡
            List<int> targetCards = targetPlayer.GetDeckCardIdList();
            int randomIndex = (int)System.Math.Floor(targetCards.Count * usecardInput.randomValues[0]);
            if (targetCards.Count > 0)
            {
                for (int i = 0; i < robCount; i++)
                {
                    int index = (randomIndex + i) % targetCards.Count;
                    robCardsIdx.Add(targetCards[index]);
                }
            }

            PlayerBase casterPlayer = battleModel.getPlayer(usecardInput.casterIndex);
            List<DisplayActionBase> checkAntiRobDA;
            // If the target blocks the robbery, the chosen ids are dropped and only the
            // anti-robbery actions run. Otherwise those actions run first, followed by one
            // GainOneCardDA per id.
            if (targetPlayer.CheckAntiRobbery(usecardInput.casterIndex, out checkAntiRobDA))
            {
                robCardsIdx.Clear();
            }
            displayActionList.AddRange(checkAntiRobDA);

            for (int i = 0; i < robCardsIdx.Count; i++)
            {
                int cardLevel = battleModel.getPlayer(usecardInput.targetPlayerIndex).GetPlayerCardByID(robCardsIdx[i]).cardLevelExcel.cardLevel;
                GainOneCardDA gainOneCardDA = new GainOneCardDA(usecardInput.casterIndex, usecardInput.targetPlayerIndex, cardLevel,
                    CheckToReplaceCard(robCardsIdx[i]), ECardGetType.Robber);
                displayActionList.Add(gainOneCardDA);
            }
            // All collected actions are executed on the model in list order.
            for (int i = 0; i < displayActionList.Count; i++)
            {
                displayActionList[i].ExcuteOutside(battleModel);
            }
        }
    }
}
