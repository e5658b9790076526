/*
 * Holds the active-skill state that character cards share: a usable flag that init clears and
 * OnTurnStart sets on cool-down turns. checkUsing rejects use while the flag is false, and
 * useThisCard routes every use to UseActiveSkill.
 */
using System.Collections.Generic;
using Dorvimex.Game.GameOP;

namespace FenleLin
{
    public class CharacterCardBase : AbstractRichCardBase
    {
        /// <summary>
        /// Backing field for IsSkillUsable. It stays false until OnTurnStart reaches a cool-down
        /// turn.
        /// </summary>
        private bool mIsSkillUsable = false;

        /// <summary>
        /// The last turn number passed to OnTurnStart.
        /// </summary>
        public int turnCount = 0;

        public bool IsSkillUsable
        {
            get
            {
                return this.mIsSkillUsable;
            }
            set
            {
                this.mIsSkillUsable = value;
            }
        }

        /// <summary>
        /// Extra character data looked up by card ID in init. It is left unchanged when
        /// cardBaseExcel is null.
        /// </summary>
        public Dorvimex.Game.Entity.CharCardExtendExcelEntity charCardExcel;

        public override void init(PlayerBase playerBase, int forceMinLevel = 1, int forceMaxLevel = 100)
        {
            base.init(playerBase, forceMinLevel, forceMaxLevel);
            if (this.cardBaseExcel != null)
            {
                charCardExcel = Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.Entity.CharCardExtendExcelEntity, int>.Instance.GetDataByID(cardBaseExcel.id);
            }
            this.mIsSkillUsable = false;

        }

        /// <summary>
        /// The cool-down check runs before the base checks, so an unusable skill reports
        /// Battle_ActiveSkillIsInCD even if other checks would also fail. Otherwise the base result
        /// is returned as it is.
        /// </summary>
        public override Dorvimex.Game.Utilities.GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            if (this.IsSkillUsable == false)
            {
                return Dorvimex.Game.Utilities.GameOPResultCode.Battle_ActiveSkillIsInCD;
            }
            Dorvimex.Game.Utilities.GameOPResultCode resultCode = base.checkUsing(controller, useCardInput);
            if (!resultCode.IsGeneralSuccsess())
            {
                return resultCode;
            }
            return resultCode;
        }

        /// <summary>
        /// Sealed, so subclasses change card behaviour only by overriding UseActiveSkill.
        /// </summary>
        public override sealed List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            return this.UseActiveSkill(controller, input);
        }

        /// <summary>
        /// By default there are no passive buffs, and a new empty list is returned.
        /// </summary>
        public virtual List<AbilityBuffBase> GetPassiveBuffsDA()
        {
            List<AbilityBuffBase> list = new List<AbilityBuffBase>();
            return list;
        }

        /// <summary>
        /// Returns null while the skill is on cool-down. Otherwise it returns a fresh list holding
        /// a UseActiveSkillDA for the caster, then an Ultimate CutInDA carrying the card ID as
        /// text, the caster, the target and the card level.
        /// </summary>
        public virtual List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            if(this.IsSkillUsable == false)
            {
                return null;
            }
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            list.Add(new UseActiveSkillDA(input.casterIndex));
            CutInDA item = new CutInDA(ECutInType.Ultimate,this.cardBaseExcel.ID.ToString(), input.casterIndex,input.targetPlayerIndex, this.cardLevelExcel.cardLevel);
            list.Add(item);
            return list;
        }

        public virtual void OnTurnStart(int turnCount)
        {
            this.turnCount = turnCount;
            // With a cool-down of 3, for example, turns 0, 3 and 6 make the skill usable. Other
            // turns leave the flag as it is and never clear it.
            if (turnCount % Dorvimex.Game.Utilities.GameDefinitions.Instance.PLAYER_ACTIVE_SKILL_COOL_DOWN_TURN ==0)
            {
                this.mIsSkillUsable = true;

            }
        }

        /// <summary>
        /// Hides the base Clone and casts its result, which must be a CharacterCardBase.
        /// </summary>
        new public CharacterCardBase Clone()
        {
            return (CharacterCardBase)base.Clone();
        }

    }
}
