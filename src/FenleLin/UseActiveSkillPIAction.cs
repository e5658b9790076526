/*
 * Validates and runs the current player's active skill. CheckAction caches the caster and the
 * skill card on the instance. ExecuteAction and getRecord dereference targetCard, which only
 * CheckAction assigns, so that check must have run on this instance first. DetermineRandomValue
 * runs the check and then fills useCardInput with as many random doubles as the skill asks for, so
 * the values travel with the serialized input. A record stores the player index, the skill's id
 * and the input string, and AbsorbRecord restores only the index and the input.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class UseActiveSkillPIAction : PlayerInputActionBase
    {
        [ProtoMember(30)]
        public UsingCardInput useCardInput;
        PlayerBase caster;
        CharacterActiveSkillCardBase targetCard;
        UseActiveSkillPIAction() { }

        public UseActiveSkillPIAction(int playerIndex, UsingCardInput useCardInput) : base(playerIndex)
        {
            this.useCardInput = useCardInput;
        }
        public override bool requirePlayerIndex => true;

        public override void DetermineRandomValue(BattleController controller)
        {
            base.DetermineRandomValue(controller);
            this.CheckAction(controller);
            // targetCard is null when CheckAction stopped before assigning it, and in that case no
            // values are drawn.
            if (this.targetCard != null)
            {
                int rndCount = targetCard.getRandomRequireCount();
                // A count of 2 replaces any existing list with two fresh doubles, while a count of
                // 0 leaves useCardInput.randomValues untouched.
                if (rndCount > 0)
                {
                    useCardInput.randomValues = new List<double>();
                    for (int l = 0; l < rndCount; l++)
                    {
                        useCardInput.randomValues.Add(RandomGenerator.nextDouble(0d, 1d));
                    }
                }
            }
        }

        public override Dorvimex.Game.Utilities.GameOPResultCode CheckAction(BattleController controller)
        {
            // Logged at error level on every check, before any validation runs.
            DorvimexLogger.LogError("<UseActiveSkillPIAction> " + useCardInput.ToString());
            int playerTurnInsControllerArray = controller.dataModel.currentPlayerIndex;
            if (this.playerIndex != playerTurnInsControllerArray)
            {
                return Dorvimex.Game.Utilities.GameOPResultCode.Battle_NotThisPlayersTurn;
            }

            this.caster = controller.dataModel.getCurrentPlayer();
            if (this.caster == null)
            {
                return Dorvimex.Game.Utilities.GameOPResultCode.Battle_PlayerNotExist;
            }
            if (!caster.GetAbleToControlChar())
                return GameOPResultCode.BattlePIA_CannotControlCharacter;
            // The index must name a card the caster controls, but the skill that is then used is
            // activeSkillCard, not the card at that index.
            if (!caster.cardControl.allCards.ContainsKey(useCardInput.cardIndex))
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.Battle_CardDoesNotExist;
                }
                //Check if activeSkill
                this.targetCard = caster.activeSkillCard;
                
                if (this.targetCard == null)
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.Battle_ActiveSkillIsNull;
                }

                // Skill-specific validation receives the same input that carries the drawn random
                // values.
                GameOPResultCode checkResult =  this.targetCard.checkUsing(controller, useCardInput);
                if (!checkResult.IsGeneralSuccsess())
                {
                    return checkResult;
                }

            return Dorvimex.Game.Utilities.GameOPResultCode.Success;
        }


        public override Dorvimex.Game.Utilities.GameOPResultCode ExecuteAction(BattleController controller)
        {
            var result = base.ExecuteAction(controller);
            if (!result.IsGeneralSuccsess())
                return result;
            //Execute ActiveSkill skill effects
            List<DisplayActionBase> displayActions = this.targetCard.UseActiveSkill(controller, useCardInput);
            bool anyDisplayActionExecuted = controller.EnqueueDisplayActionList(displayActions);

            

            if (anyDisplayActionExecuted)
            {
                PlayerBase currentturnPlayer = controller.dataModel.getPlayer(playerIndex);
                // A caster killed by their own skill hands the turn on at once.
                if (currentturnPlayer.status == EPlayerStatus.Death)
                {
                    //玩家死亡移交turn
                    controller.MainSequence_GeneralChangeTurn(currentturnPlayer);
                }
            }
            return result;
        }

        /// <summary>
        /// Combines the base log prefix with the player index and the cached skill, which is null
        /// until CheckAction has assigned it.
        /// </summary>
        public override string ToString()
        {
            string text;
            try
            {
                text = $"[player = {this.playerIndex}, ActiveSkill = {this.targetCard}]";
            }
            catch
            {
                text = "UseActiveSkillPIAction log error";
            }
            return base.GetPIALog() + text;
        }

        public override Dorvimex.Game.EntityData.BattleRecordPIADBEntity getRecord()
        {
            var entity = base.getRecord();
            entity.intParam1 = playerIndex;
            entity.intParam2 = this.targetCard.cardBaseExcel.id;
            entity.otherParam1 = this.useCardInput.ToRecordString();
            return entity;
        }

        public override void AbsorbRecord(Dorvimex.Game.EntityData.BattleRecordPIADBEntity record)
        {
            base.AbsorbRecord(record);
            this.playerIndex = record.intParam1;
            this.useCardInput = new UsingCardInput();
            this.useCardInput.AbsorbReocrdString(record.otherParam1);
        }
    }
}
