/*
 * Base game operation that builds a fixed first-reward list at construction, refuses to run once
 * the player already holds the FLAG_NAME flag, and leaves the response step to subclasses. The
 * constructor fills firstReward through the virtual PrepareFirstReward, and check tests the
 * player's flags. By default GenerateResponse reports ThisFunctionIsNotExist and
 * ExecuteFromResponse only echoes the response's result.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Data;

namespace Dorvimex.Game.GameOP
{
    public class TutorialCheatGOPBase : GameOPBase
    {
        public const int STARTING_DIAMOND = 20;
        public const int LEVEL_UP_CARD_ID = 2;

        /// <summary>
        /// The constructor fills this once per instance; any further PrepareFirstReward call
        /// appends a second copy of every entry.
        /// </summary>
        public List<SingleFinalRewardData> firstReward = new List<SingleFinalRewardData>();

        /// <summary>
        /// PrepareFirstReward is virtual and runs here, so an override executes before the body of
        /// any derived constructor.
        /// </summary>
        public TutorialCheatGOPBase()
        {
            PrepareFirstReward();
        }

        public static string FLAG_NAME
        {
            get
            {
                return "FLAG_NAME";
            }
        }


        /// <summary>
        /// The base list, in order, holds 75 money, 5 of card LEVEL_UP_CARD_ID, then one each of
        /// cards 22 and 1011.
        /// </summary>
        virtual protected void PrepareFirstReward()
        {
            SingleFinalRewardData singleFinalReward = new SingleFinalRewardData
            {
                rewardType = FinalRewardType.Money,
                intParam = 0,
                quantity = 75
            };
            firstReward.Add(singleFinalReward);

            SingleFinalRewardData singleFinalReward2 = new SingleFinalRewardData
            {
                rewardType = FinalRewardType.SpecificCard,
                intParam = LEVEL_UP_CARD_ID,
                quantity = 5
            };
            firstReward.Add(singleFinalReward2);

            SingleFinalRewardData singleFinalReward3 = new SingleFinalRewardData
            {
                rewardType = FinalRewardType.SpecificCard,
                intParam = 22,
                quantity = 1
            };
            firstReward.Add(singleFinalReward3);

            SingleFinalRewardData singleFinalReward4 = new SingleFinalRewardData
            {
                rewardType = FinalRewardType.SpecificCard,
                intParam = 1011,
                quantity = 1
            };
            firstReward.Add(singleFinalReward4);

        }



        /// <summary>
        /// Returns FlagIsExist when playerFlag already has the FLAG_NAME key and Success otherwise;
        /// playerData and its playerFlag must be non-null.
        /// </summary>
        public override GameOPResultCode check(PlayerData playerData)
        {
            if (playerData.playerFlag.ContainsKey(FLAG_NAME))
            {
                return GameOPResultCode.FlagIsExist;
            }

            return GameOPResultCode.Success;


        }

        virtual public TutorialCheatResponse GenerateResponse()
        {
            return new TutorialCheatResponse(GameOPResultCode.ThisFunctionIsNotExist, FLAG_NAME, null, false);
        }

        /// <summary>
        /// The base version leaves playerData untouched and hands back res.result as it is.
        /// </summary>
        virtual public GameOPResultCode ExecuteFromResponse(PlayerData playerData, TutorialCheatResponse res)
        {
            return res.result;
        }











    }

}
