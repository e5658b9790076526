/*
 * Turns a stored chest's rewards into final rewards, using the player's selections where needed.
 * Specific cards take their first stored card. Selectable and changeable cards take the entry the
 * player chose for that slot, and the reward is dropped when no valid choice exists. Money,
 * diamond and mission-point rewards keep their quantity and only get the matching final type.
 */
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Data
{
    public static class FinalRewardFunction
    {
        /// <summary>
        /// Returns null for a null chest. A null selection is replaced by a new default object, so
        /// only rewards that need no player choice can be resolved.
        /// </summary>
        public static FinalRewardData GetFromChest(ChestEssentialRewardData chest, PlayerSeleteOrChangeForChest playerSelect)
        {
            if (chest == null)
            {
                return null;
            }

            if (playerSelect == null)
            {
                playerSelect = new PlayerSeleteOrChangeForChest();
            }

            FinalRewardData finalRewardData = new FinalRewardData() { rewards = new List<SingleFinalRewardData>() };

            // The quantity is copied first, and the branches below only set the type and card ID.
            // A branch that finds no card sets the entry to null, so it is skipped.
            foreach (var singleIntermediateReward in chest.chestRewardDBTable.Values)
            {
                SingleFinalRewardData singleFinalReward = new SingleFinalRewardData()
                {
                    quantity = singleIntermediateReward.rewardData.NumberOfData
                };

                if (singleIntermediateReward.rewardData.TypeOfReward == IntermediateRewardType.specificCard)
                {
                    if (singleIntermediateReward.selectableCardTable != null && singleIntermediateReward.selectableCardTable.Count > 0)
                    {
                        // A specific card has no choice to make, so the first stored entry is
                        // taken.
                        singleFinalReward.intParam = singleIntermediateReward.selectableCardTable.First().Value.CardID;
                        singleFinalReward.rewardType = FinalRewardType.SpecificCard;
                    }
                    else
                    {
                        singleFinalReward = null;
                    }
                }
                else if (singleIntermediateReward.rewardData.TypeOfReward == IntermediateRewardType.changeableCard)
                {
                    bool isValid = false;
                    int slotIndex = singleIntermediateReward.rewardData.Key;
                    // changeData maps a slot key to the index the player picked in that slot's
                    // changeableCardTable. A missing slot or an index that does not exist drops
                    // the reward.
                    if (playerSelect.changeData.ContainsKey(slotIndex))
                    {
                        int changeIndex = playerSelect.changeData[slotIndex];
                        if (singleIntermediateReward.changeableCardTable.ContainsKey(changeIndex))
                        {
                            singleFinalReward.intParam = singleIntermediateReward.changeableCardTable[changeIndex].CardID;
                            singleFinalReward.rewardType = FinalRewardType.SpecificCard;
                            isValid = true;
                        }
                    }

                    if (!isValid)
                    {
                        singleFinalReward = null;
                    }
                }
                else if (singleIntermediateReward.rewardData.TypeOfReward == IntermediateRewardType.selectableCard)
                {
                    bool isValid = false;
                    int slotIndex = singleIntermediateReward.rewardData.Key;
                    // Works the same way as the changeable case, but reads selectData and
                    // selectableCardTable.
                    if (playerSelect.selectData.ContainsKey(slotIndex))
                    {
                        int selectIndex = playerSelect.selectData[slotIndex];
                        if (singleIntermediateReward.selectableCardTable.ContainsKey(selectIndex))
                        {
                            singleFinalReward.intParam = singleIntermediateReward.selectableCardTable[selectIndex].CardID;
                            singleFinalReward.rewardType = FinalRewardType.SpecificCard;
                            isValid = true;
                        }
                    }

                    if (!isValid)
                    {
                        singleFinalReward = null;
                    }
                }
                else if (singleIntermediateReward.rewardData.TypeOfReward == IntermediateRewardType.money)
                {
                    singleFinalReward.rewardType = FinalRewardType.Money;
                }
                else if (singleIntermediateReward.rewardData.TypeOfReward == IntermediateRewardType.diamond)
                {
                    singleFinalReward.rewardType = FinalRewardType.Diamond;
                }
                else if (singleIntermediateReward.rewardData.TypeOfReward == IntermediateRewardType.missionPoint)
                {
                    singleFinalReward.rewardType = FinalRewardType.MissionPoint;
                }

                if (singleFinalReward != null)
                {
                    finalRewardData.rewards.Add(singleFinalReward);
                }
            }

            return finalRewardData;
        }

        /// <summary>
        /// Maps a final reward type back to its intermediate type. Every final card reward becomes
        /// specificCard, and any type not listed falls back to money.
        /// </summary>
        public static IntermediateRewardType GetIntermediateRewardType(FinalRewardType final)
        {
            if (final == FinalRewardType.Money)
            {
                return IntermediateRewardType.money;
            }
            else if (final == FinalRewardType.Diamond)
            {
                return IntermediateRewardType.diamond;
            }
            else if (final == FinalRewardType.MissionPoint)
            {
                return IntermediateRewardType.missionPoint;
            }
            else if (final == FinalRewardType.SpecificCard)
            {
                return IntermediateRewardType.specificCard;
            }

            //! TRUONG HOP LOI
            return IntermediateRewardType.money;
        }
    }
}
