/*
 * A character passive that, when offered a buff, replaces any TimeBomb-type buff with the result
 * of its TransferToPS_TimeBombBuff and leaves other buffs unchanged.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class PrincessSarah_PassiveBuff : CharacterPassiveBuffBase
    {
        public PrincessSarah_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
        }

        public override bool CheckToReplaceBuff(AbilityBuffBase buff, out AbilityBuffBase outputBuff)
        {
            outputBuff = buff;
            // A buff of TimeBomb type must be a TimeBombBuff, or the cast throws.
            if (buff.BuffType == EBuffType.TimeBomb)
            {
                outputBuff = ((TimeBombBuff)buff).TransferToPS_TimeBombBuff();
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
