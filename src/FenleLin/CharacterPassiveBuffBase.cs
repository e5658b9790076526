/*
 * A permanent positive passive buff tied to a card level row. The constructor takes the buff name
 * from the base card table using that row's cardID, so that card must exist there.
 * PassCharacterData is an empty hook for subclasses, and the description is returned unchanged.
 */
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public class CharacterPassiveBuffBase : AbilityBuffBase
    {
        public CardLevelExcelEntity passiveCardLevel;
        public string buffName;

        public CharacterPassiveBuffBase(CardLevelExcelEntity passiveCardLevel)
        {
            buffType = EBuffType.CharacterPassiveBuff;
            mBuffSustainRule = EBuffSustainRule.Infinity;
            this.passiveCardLevel = passiveCardLevel;
            this.utilityType = EBuffUtilityType.Positive;
            this.buffName = BaseCardExcelManager.Instance.GetDataByID(passiveCardLevel.cardID).cardName;
        }

        public virtual void PassCharacterData(CharacterCard card) { }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return desc;
        }
    }
}
