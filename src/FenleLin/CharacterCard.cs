/*
 * A character card identified by cardId and cardLevel, with the character's level and extend rows
 * loaded from data managers on first access. GetPassiveBuffsDA builds the character's passive buff
 * from the passive skill named in its level row.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public class CharacterCard : AbstractRichCardBase
    {
        public int cardId;
        public int cardLevel;

        private CharCardLevelExcelEntity mCharCardLevel;

        /// <summary>
        /// Loaded once from cardId and cardLevel; the cached row is kept even if those fields
        /// change afterwards.
        /// </summary>
        public CharCardLevelExcelEntity charCardLevel
        {
            get
            {
                if (mCharCardLevel == null)
                {
                    mCharCardLevel = CharCardLevelExcelManager.Instance.GetDataByIdLevel(cardId, cardLevel);
                }
                return mCharCardLevel;
            }
        }

        private CharCardExtendExcelEntity mCharCardExcel;
        public CharCardExtendExcelEntity charCardExcel
        {
            get
            {
                if (mCharCardExcel == null)
                {
                    mCharCardExcel = DataWithIDManager< CharCardExtendExcelEntity,int >.Instance.GetDataByID(cardId);
                }
                return mCharCardExcel;
            }
        }


        public CharacterCard()
        {
        }
        public CharacterCard(int cardId, int cardLevel)
        {
            this.cardId = cardId;
            this.cardLevel = cardLevel;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the cached data rows with the original.
        /// </summary>
        public CharacterCard Clone()
        {
            CharacterCard card = (CharacterCard)this.MemberwiseClone();
            return card;
        }

        public virtual List<AbilityBuffBase> GetPassiveBuffsDA()
        {
            List<AbilityBuffBase> buffs = new List<AbilityBuffBase>();
            CharacterPassiveBuffBase buff;
            // The level row names the passive skill's card ID and level; the base row gives its
            // function ID and the level row its values.
            int tmpPassiveID = charCardLevel.PassiveSkillID;
            var passiveSkillExcel = BaseCardExcelManager.Instance.GetDataByID(tmpPassiveID);
            var passiveSkillLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(tmpPassiveID, charCardLevel.PassiveSkillLv);

            // CardDataParser picks the buff class from the function ID; the buff is then linked to
            // this character.
            buff = CardDataParser.Instance.GetPassiveClassByName(passiveSkillExcel.cardFunctionID, passiveSkillLevelExcel);
            buff.PassCharacterData(this);
            buffs.Add(buff);

            // The list always holds exactly one buff.
            return buffs;
        }
    }
}
