/*
 * Defines one granted reward as a type, an integer parameter and a quantity, serialized with
 * protobuf, and checks whether it can be granted. For SpecificCard the integer parameter is a card
 * ID; the other accepted types here do not read it.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
	/////////////////////////////////////////////////////////////////////////
	// REWARDS
	/////////////////////////////////////////////////////////////////////////
	[ProtoContract]
    public class SingleFinalRewardData
	{
		[ProtoMember(10)]
        public FinalRewardType rewardType;
        [ProtoMember(30)]
        public int intParam;
        [ProtoMember(40)]
		public int quantity;

        /// <summary>
        /// Returns false and logs when the card ID is not in the card table or the type is not one
        /// of the five listed; quantity is never checked, so zero or negative amounts pass.
        /// </summary>
        public bool CheckValid()
        {
            if (rewardType == FinalRewardType.SpecificCard)
            {	//Card of specific ID
                BaseCardExcelEntity card = BaseCardExcelManager.Instance.GetDataByID(this.intParam);
                if (card == null)
                {
                    DorvimexLogger.LogError(string.Format("GainSpecificRewardData:CheckValid: RewardType=Card with ID={0} not exist", this.intParam));
                    return false;
                }
            }
            else if (rewardType == FinalRewardType.Money || rewardType == FinalRewardType.Diamond || 
                       rewardType == FinalRewardType.MissionPoint || rewardType == FinalRewardType.Experience)
            {

            }
            else
            {
                DorvimexLogger.LogError("GainSpecificRewardData:CheckValid: Not register this type=" + rewardType);
                return false;
            }

            return true;
		}
	}
} 
