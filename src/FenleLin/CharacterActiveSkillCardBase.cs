/*
 * Base class for character active skills: cards that become usable only after a cooldown and are
 * played through UseActiveSkill. Cooldown data comes from the character's level row and the
 * skill's card level row, either for a given level or, in init, for forceMinLevel. OnTurnStart
 * counts the cooldown down and ResetCD restarts it; IsSkillUsable gates checkUsing and every
 * UseActiveSkill. The cooldown counts either by turns since reset or by the global turn number, as
 * set by ActiveSkill_COOL_DOWN_BY_TURN.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// Ultimate Skill is belong to Character
    /// </summary>
    public class CharacterActiveSkillCardBase : AbstractRichCardBase
    {
        private bool mIsSkillUsable;

        public bool IsSkillUsable
        {
            get { return mIsSkillUsable; }
            set { mIsSkillUsable = value; }
        }

        /// <summary>
        /// Turns left before the skill is usable; held at 0 once it is.
        /// </summary>
        public int turnLeft { get; protected set; }
        public int CD { get; protected set; }

        public CharCardExtendExcelEntity charCardExcel = null;

        public CharacterActiveSkillCardBase() : base()
        {
        }


        /// <summary>
        /// Resolves the skill's card level row through the character's level row; if that row is
        /// missing, CD and the usable flag are left as they were.
        /// </summary>
        public void initAsActiveSkill(PlayerBase playerBase, int charId, int level)
        {
            var charcardExcel = CharCardLevelExcelManager.Instance.GetDataByIdLevel(charId, level);
            cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(charcardExcel.ActiveSkillID, charcardExcel.ActiveSkillLv);
            if (cardLevelExcel != null)
            {
                CD = cardLevelExcel.coolDown;
                turnLeft = CD;
                mIsSkillUsable = false;
            }
        }

        public override void init(PlayerBase playerBase, int forceMinLevel = 1, int forceMaxLevel = 100)
        {
            base.init(playerBase, forceMinLevel, forceMaxLevel);
            if (cardBaseExcel != null)
            {
                // The extend row is looked up by this card's base ID and gives the character ID
                // used for the level lookup.
                charCardExcel = DataWithIDManager< CharCardExtendExcelEntity,int >.Instance.GetDataByID(cardBaseExcel.id);
                var charcardExcel = CharCardLevelExcelManager.Instance.GetDataByIdLevel(charCardExcel.charCardId, forceMinLevel);
                cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(charcardExcel.ActiveSkillID, charcardExcel.ActiveSkillLv);
                CD = cardLevelExcel.coolDown;
            }
            turnLeft = CD;
            mIsSkillUsable = false;
        }

        public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            // Checks run in this order and the first failure decides the result, so a cooling
            // skill reports CD before any input problem.
            if (!IsSkillUsable)
            {
                return GameOPResultCode.Battle_ActiveSkillIsInCD;
            }
            if (useCardInput == null)
            {
                return GameOPResultCode.BattleCard_NoInput;
            }
            if (useCardInput.casterIndex < 0)
            {
                return GameOPResultCode.BattleCard_NoCaster;
            }
            // The caster is the battle's current player, not the player at casterIndex, which is
            // only checked for being non-negative.
            PlayerBase caster = controller.dataModel.getCurrentPlayer();
            if (caster == null)
            {
                return GameOPResultCode.BattleCard_NoCaster;
            }
            // The target slot must lie within GetDistance() from the caster's slot, facing its
            // current direction.
            bool isViable = MapDistanceComputer.isViablePosition(controller.dataModel.mapData, caster.currentSlot.GetCoordinate, caster.currentDirection, GetDistance(), useCardInput.targetSlot);
            if (!isViable)
            {
                return GameOPResultCode.BattleCard_DistanceNotViable;
            }
            bool isTargetViable = MapTargetCompter.isViableTarget(controller.dataModel, useCardInput, GetTargetType());
            if (!isTargetViable)
            {
                return GameOPResultCode.BattleCard_TargetNotViable;
            }
            return GameOPResultCode.Success;
        }

        /// <summary>
        /// Sealed so every use of a skill card goes through UseActiveSkill, which subclasses
        /// override instead.
        /// </summary>
        public sealed override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            return UseActiveSkill(controller, input);
        }
        /// <summary>
        /// Subclasses call this first and append to the returned list; a null result means the
        /// skill was not usable.
        /// </summary>
        public virtual List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            if (!IsSkillUsable)
            {
                return null;
            }
            List<DisplayActionBase> das = new List<DisplayActionBase>();
            das.Add(new UseActiveSkillDA(input.casterIndex));
            das.Add(new CutInDA(ECutInType.Ultimate, cardBaseExcel.ID.ToString(), input.casterIndex, input.targetPlayerIndex, cardLevelExcel.cardLevel));
            return das;
        }

        public virtual void OnTurnStart(int turn)
        {
            // Once usable, the skill stays usable and the counter stays frozen until ResetCD.
            if (mIsSkillUsable)
            {
                return;
            }
            if (GameDefinitions.Instance.ActiveSkill_COOL_DOWN_BY_TURN)
            {
                turnLeft = turnLeft - 1;
            }
            else
            {
                //equal 0 is when  finish 1st CD cycle. it should be skiped an reset to CD.
                //if just turnLef %= CD, it will be  equal 0 after CD turns. and than mIsSkillUsable will be true and this skill can use on CD+1 turn.It should be CD.
                turnLeft = CD - turn % CD;
                if (turnLeft == CD)
                {
                    turnLeft = 0;
                }

            }
            if (turnLeft <= 0)
            {
                turnLeft = 0;
                mIsSkillUsable = true;
            }

        }

        /// <summary>
        /// In turn-number mode the counter stays aligned to the global turn: with CD 3, a reset on
        /// turn 4 sets 3 - 1 = 2.
        /// </summary>
        public virtual void ResetCD(int turn)
        {
            mIsSkillUsable = false;
            if (GameDefinitions.Instance.ActiveSkill_COOL_DOWN_BY_TURN)
            {
                turnLeft = CD;
            }
            else
            {
                turnLeft = CD - turn % CD;
            }
        }

        public new CharacterActiveSkillCardBase Clone()
        {
            return (CharacterActiveSkillCardBase)base.Clone();
        }

        /// <summary>
        /// Does nothing by default; skills that alter a BattleModel directly override this.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {

        }
    }
}
