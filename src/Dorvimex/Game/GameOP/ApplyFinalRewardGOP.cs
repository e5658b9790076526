/*
 * Applies a batch of rewards to one player's data in two passes. check walks the rewards and stops
 * at the first that fails its own validation, and execute applies them only if that pass succeeds,
 * so an invalid entry leaves the player unchanged. Each reward is sent by type to a card's pieces,
 * a balance on the player entity, or the experience loop that can raise the account level. A card
 * reward for a card the player lacks first creates that card in the player's card dictionary.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Gives final rewards to the player: card pieces (a new card is unlocked at its first level),
    /// money, diamonds, mission points, experience (with the account level-ups it brings)
    /// </summary>
    public class ApplyFinalRewardGOP : GameOPBase
    {
        public List<SingleFinalRewardData> rewards;

        /// <summary>
        /// Copies the entries into a new list, so later changes to the source list do not change
        /// this operation; a null source or null list gives an empty batch.
        /// </summary>
        public ApplyFinalRewardGOP(FinalRewardData finalReward)
        {
            rewards = new List<SingleFinalRewardData>();
            if (finalReward != null && finalReward.rewards != null) {
                rewards.AddRange(finalReward.rewards);
            }
        }

        public ApplyFinalRewardGOP(SingleFinalRewardData singleReward)
        {
            rewards = new List<SingleFinalRewardData>();
            if (singleReward != null) {
                rewards.Add(singleReward);
            }
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            // Null entries are skipped here and in execute, and an empty batch passes.
            foreach (SingleFinalRewardData reward in rewards) {
                if (reward == null) {
                    continue;
                }

                if (!reward.CheckValid()) {
                    // Only an invalid card reward gets the card-specific code; an invalid reward
                    // of any other type reports InvalidRewardError.
                    if (reward.rewardType == FinalRewardType.SpecificCard) {
                        return GameOPResultCode.CantFindCardError;
                    }
                    return GameOPResultCode.InvalidRewardError;
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                foreach (SingleFinalRewardData reward in rewards) {
                    if (reward != null) {
                        ApplySingleReward(playerData, reward);
                    }
                }
            }

            return result;
        }

        private void ApplySingleReward(PlayerData playerData, SingleFinalRewardData reward)
        {
            PlayerDBEntity player = playerData.playerDBEntity;

            // Types not listed here change nothing.
            switch (reward.rewardType) {
                case FinalRewardType.SpecificCard:
                    // The card is made first if missing, and a new card starts at 0 pieces, so it
                    // ends with exactly the reward quantity.
                    GetOrCreateCard(playerData, reward.intParam).CardPiece += reward.quantity;
                    break;
                case FinalRewardType.Money:
                    player.AccountMoney += reward.quantity;
                    break;
                case FinalRewardType.Diamond:
                    player.AccountDiamond += reward.quantity;
                    break;
                case FinalRewardType.MissionPoint:
                    player.MissionPoint += reward.quantity;
                    break;
                case FinalRewardType.Experience:
                    AddExperience(player, reward.quantity);
                    break;
            }
        }

        /// <summary>
        /// The player's card, made (at the first level of its rarity) when the player does not have it yet
        /// </summary>
        private CardDBEntity GetOrCreateCard(PlayerData playerData, int cardId)
        {
            CardDBEntity card;
            if (playerData.playerCard.TryGetValue(cardId, out card) && card != null) {
                return card;
            }

            BaseCardExcelEntity cardExcel = BaseCardExcelManager.Instance.GetDataByID(cardId);
            // Starting level: the lowest level-up entry for the card's rarity, else the lowest
            // level listed for this card id, else 1.
            int level = 1;
            CardLevelUpExcelEntity minLevelUp = CardLevelUpExcelManager.Instance.getMinLvDataByRarity(cardExcel.rarityType);
            if (minLevelUp != null) {
                level = minLevelUp.lv;
            }
            else {
                CardLevelExcelEntity minLevel = CardLevelExcelManager.Instance.GetDataBy_CardID_WithLeastLevel(cardId);
                if (minLevel != null) {
                    level = minLevel.cardLevel;
                }
            }

            card = new CardDBEntity() {
                CardID = cardId,
                CardLevel = level,
                PlayerKey = playerData.playerDBEntity.PlayerKey,
                CardPiece = 0,
                IsNew = true,
                RecentUseTimes = 0,
                UnlockTime = TimeControl.GetNowTime()
            };
            // Stored under its id so later card rewards in the same batch add to this card instead
            // of making another.
            playerData.playerCard[cardId] = card;
            return card;
        }

        /// <summary>
        /// Experience counts inside the current level: each time it reaches the next level's requirement,
        /// the account levels up and the requirement is spent
        /// </summary>
        private void AddExperience(PlayerDBEntity player, int exp)
        {
            player.AccountExp += exp;

            // Example: level 3 with 40 exp gains 100, giving 140; if level 4 needs 100, exp drops
            // to 40 and the level becomes 4; if level 5 needs 150 the loop stops. With no next
            // level the loop stops and exp keeps growing, and a requirement of 0 or less also
            // stops it, which keeps the loop from running forever.
            PlayerLevelUpExcelEntity nextLevel = PlayerLevelUpExcelManager.Instance.GetNextLevelDataByLv(player.AccountLevel);
            while (nextLevel != null && nextLevel.requireExp > 0 && player.AccountExp >= nextLevel.requireExp) {
                player.AccountExp -= nextLevel.requireExp;
                player.AccountLevel = nextLevel.lv;
                nextLevel = PlayerLevelUpExcelManager.Instance.GetNextLevelDataByLv(player.AccountLevel);
            }
        }
    }
}
