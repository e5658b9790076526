/*
 * Turns a completed mission's reward list into grants: chest entries become generated chest
 * groups, and all other entries become final rewards such as cards, diamonds, coins and mission
 * points. GetFromMission walks the mission's content IDs and looks each up in the reward content
 * table. It then either hands the entry to ChestRewardFunction or copies its fields into a
 * GainGeneralRewardData for GenerateMissionRewards, collecting results into two out lists. Card
 * rewards draw from RandomGenerator, so repeated calls can differ.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
	/////////////////////////////////////////////////////////////////////////
	// REWARD GENERATION IN DIFFERENT CASES
	/////////////////////////////////////////////////////////////////////////	
	public static class MissionRewardFunction
	{

		/// <summary>
		/// Generates the mission rewards.
        /// Mission reward is generated when complete a mission at fixed condition. (contain list of reward)
		/// </summary>
		/// <returns>Whether the mission rewards were generated.</returns>
        public static bool GetFromMission(PlayerData playerData, PlayerMissionDBEntity mission,
                                          out FinalRewardData finalReward, out List<IntermediateChestDBGroup> chestRewards) 
        {
            //init output data
            finalReward = new FinalRewardData() {rewards = new List<SingleFinalRewardData>()};
            // Both outputs are created before any check, so a caller gets empty, non-null lists
            // even when the method returns false.
            chestRewards = new List<IntermediateChestDBGroup>();
            // A missing content list is the only case that returns false; an empty list returns
            // true with nothing granted.
            if (mission.rewardExcelEntity.contentList == null)
            {
                DorvimexLogger.LogError("Cannot GenerateMissionRewards");
                return false;
            }

            foreach (var contentID in mission.rewardExcelEntity.contentList)
            {
                RewardContentExcelEntity each = DataWithIDManager<RewardContentExcelEntity, string>.Instance.GetDataByID(contentID);
                // Unknown content IDs are logged and skipped rather than failing the whole
                // mission, so the result can be partial while still returning true.
                if (each == null)
                {
                    DorvimexLogger.LogError("RewardContentExcelEntity id=[" + contentID + "] not exist");
                    continue;
                }

                //if chest, create new chest
                if (each.rewardType == RewardType.chest)
                {
                    // Chests use the mission's own arena level, whereas random cards in
                    // GenerateMissionRewards use the player's current arena level.
                    int arenaLv = mission.rewardArenaLv;
                    IntermediateChestDBGroup chestGroup = ChestRewardFunction.CreateNewChest_FromPreset(each.chestType, arenaLv,
                                                                                                        playerData, true);
                    chestRewards.Add(chestGroup);
                }
                    else    //others generate final reward
                {
                    var rewardStruct = new GainGeneralRewardData() {
                        rewardType = each.rewardType,   chestType = each.chestType, cardType = each.cardType,
                        specificCardId = each.specificCardId, rewardQuantity = each.rewardQuantity
                    };
                    var missionReward = GenerateMissionRewards(playerData, rewardStruct);
                    // GenerateMissionRewards yields zero or one reward per call, so each non-chest
                    // entry adds at most one item, and unsupported types add nothing.
                    finalReward.rewards.AddRange(missionReward.rewards);
                }
            }

            return true;
		}

        /// <summary>
        /// Maps one general reward description to a FinalRewardData with zero or one entry.
        /// Example: rewardType coin with rewardQuantity 50 gives a single Money reward of quantity
        /// 50; diamond, missionPoint and specificCard map the same way, while chest and any other
        /// type only log an error and return an empty list.
        /// </summary>
        public static FinalRewardData GenerateMissionRewards(PlayerData playerData, GainGeneralRewardData rewardStruct)
        {
            List<SingleFinalRewardData> rewardOutput = new List<SingleFinalRewardData>();
			if (rewardStruct.rewardType == RewardType.card)	//Random card
			{
                //create card according to random
                var candidateCards = BaseCardExcelManager.Instance.getDataListLvRarity(playerData.playerDBEntity.ArenaLV, rewardStruct.cardType);
                // Candidates are filtered by the player's arena level and the requested card type;
                // if none exist, nothing is added and no error is logged.
                if (candidateCards != null && candidateCards.Count > 0)
                {
                    // One candidate is picked by index, and its card ID becomes intParam with the
                    // requested quantity.
                    int ranResult = RandomGenerator.nextInt(0, candidateCards.Count);
                    int cardId = candidateCards[ranResult].id;
                    SingleFinalRewardData singleReward = new SingleFinalRewardData() {rewardType = FinalRewardType.SpecificCard, intParam = cardId, quantity = rewardStruct.rewardQuantity};
                    rewardOutput.Add(singleReward);
                }
            }
            else if (rewardStruct.rewardType == RewardType.specificCard)  //Card with fixed ID
            {
                SingleFinalRewardData singleReward = new SingleFinalRewardData() {rewardType = FinalRewardType.SpecificCard, intParam = rewardStruct.specificCardId, quantity = rewardStruct.rewardQuantity};
                rewardOutput.Add(singleReward);
            }
            else if (rewardStruct.rewardType == RewardType.diamond)   //gem
            {
                SingleFinalRewardData singleReward = new SingleFinalRewardData() {rewardType = FinalRewardType.Diamond, quantity = rewardStruct.rewardQuantity};
                rewardOutput.Add(singleReward);
            }
            else if (rewardStruct.rewardType == RewardType.coin)   //gold
            {
                SingleFinalRewardData singleReward = new SingleFinalRewardData() {rewardType = FinalRewardType.Money, quantity = rewardStruct.rewardQuantity};
                rewardOutput.Add(singleReward);
            }
            else if (rewardStruct.rewardType == RewardType.missionPoint)  //mission point
            {
                SingleFinalRewardData singleReward = new SingleFinalRewardData() {rewardType = FinalRewardType.MissionPoint, quantity = rewardStruct.rewardQuantity};
                rewardOutput.Add(singleReward);
            }
			else if (rewardStruct.rewardType == RewardType.chest)	//chest
			{
                // Chests are handled by GetFromMission through ChestRewardFunction, so this branch
                // only logs.
                DorvimexLogger.LogError(string.Format("Reward is not support for type={0}.", rewardStruct.rewardType));
			}
			else	//others
			{
				DorvimexLogger.LogError(string.Format("Reward is not support for type={0}.", rewardStruct.rewardType));
			}

            FinalRewardData missionRewardData = new FinalRewardData() {rewards = rewardOutput};
            return missionRewardData;
        }


	}
} 
