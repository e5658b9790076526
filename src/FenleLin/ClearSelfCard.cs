/*
 * Removes buffs of six fixed types from the target player, choosing the utility by side. On the
 * caster's own race it removes Negative buffs; otherwise it removes Positive ones. useThisCard
 * also queues a RemoveDiceBuffDA. GetAllPossibleInput offers the base inputs only when at least
 * one matching buff exists. PreExecuteAtModel removes the same buffs directly through the
 * carrier's AI_ methods. The six-type list appears in all three methods and must change in all of
 * them together.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class ClearSelfCard : AbstractRichCardBase
    {
        public ClearSelfCard() : base()
        {

        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            PlayerBase targetPlayer = controller.dataModel.getPlayer(input.targetPlayerIndex);
            PlayerBase currentPlayer = controller.dataModel.getPlayer(input.casterIndex);
            // If targetPlayer is null, only the base class actions are returned.
            if (targetPlayer != null)
            {
                List<EBuffUtilityType> utilityTypes = new List<EBuffUtilityType>();
                // Same race as the caster removes Negative buffs; a different race removes
                // Positive ones.
                if (targetPlayer.info.belongRace == currentPlayer.info.belongRace)
                {
                    utilityTypes.Add(EBuffUtilityType.Negative);
                }
                else
                {
                    utilityTypes.Add(EBuffUtilityType.Positive);
                }
                // Each call handles one buff type, and the call order sets the order of the
                // resulting display actions.
                dabsToReturn.AddRange(targetPlayer.buffCarrier.RemoveCertainTypeBuff(EBuffType.SpiritCard, utilityTypes));
                dabsToReturn.AddRange(targetPlayer.buffCarrier.RemoveCertainTypeBuff(EBuffType.TacticCenter, utilityTypes));
                dabsToReturn.AddRange(targetPlayer.buffCarrier.RemoveCertainTypeBuff(EBuffType.ControlRelated, utilityTypes));
                dabsToReturn.AddRange(targetPlayer.buffCarrier.RemoveCertainTypeBuff(EBuffType.SleepWalk, utilityTypes));
                dabsToReturn.AddRange(targetPlayer.buffCarrier.RemoveCertainTypeBuff(EBuffType.JohnJoe, utilityTypes));
                dabsToReturn.AddRange(targetPlayer.buffCarrier.RemoveCertainTypeBuff(EBuffType.Freeze, utilityTypes));
                // The dice-buff removal is queued for either side, after all buff-type removals.
                dabsToReturn.Add(new RemoveDiceBuffDA(input.targetPlayerIndex));
            }
            return dabsToReturn;
        }

        /// <summary>
        /// Sums the matching buffs over the six types and returns the base inputs only if the total
        /// is above 0. Dice buffs are not part of this count.
        /// </summary>
        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            PlayerBase currentPlayer = battleModel.getPlayer(usecardInput.casterIndex);
            EBuffUtilityType type;
            if (targetPlayer.info.belongRace == currentPlayer.info.belongRace)
            {
                type = EBuffUtilityType.Negative;
            }
            else
            {
                type = EBuffUtilityType.Positive;
            }
            int countNumber = 0;
            countNumber += targetPlayer.buffCarrier.AI_CountCertainTypeBuff(EBuffType.SpiritCard, type);
            countNumber += targetPlayer.buffCarrier.AI_CountCertainTypeBuff(EBuffType.TacticCenter, type);
            countNumber += targetPlayer.buffCarrier.AI_CountCertainTypeBuff(EBuffType.ControlRelated, type);
            countNumber += targetPlayer.buffCarrier.AI_CountCertainTypeBuff(EBuffType.SleepWalk, type);
            countNumber += targetPlayer.buffCarrier.AI_CountCertainTypeBuff(EBuffType.JohnJoe, type);
            countNumber += targetPlayer.buffCarrier.AI_CountCertainTypeBuff(EBuffType.Freeze, type);
            if (countNumber > 0)
            {
                return base.GetAllPossibleInput(battleModel, usecardInput);
            }
            else
            {
                return new List<UsingCardInput>();
            }
        }

        /// <summary>
        /// Applies the removal directly on the model with the same race rule and buff types as
        /// useThisCard; no dice-buff removal is made here.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            PlayerBase currentPlayer = battleModel.getPlayer(usecardInput.casterIndex);
            EBuffUtilityType type;
            if (targetPlayer.info.belongRace == currentPlayer.info.belongRace)
            {
                type = EBuffUtilityType.Negative;
            }
            else
            {
                type = EBuffUtilityType.Positive;
            }
            targetPlayer.buffCarrier.AI_RemoveCertainTypeBuff(EBuffType.SpiritCard, type);
            targetPlayer.buffCarrier.AI_RemoveCertainTypeBuff(EBuffType.TacticCenter, type);
            targetPlayer.buffCarrier.AI_RemoveCertainTypeBuff(EBuffType.ControlRelated, type);
            targetPlayer.buffCarrier.AI_RemoveCertainTypeBuff(EBuffType.SleepWalk, type);
            targetPlayer.buffCarrier.AI_RemoveCertainTypeBuff(EBuffType.JohnJoe, type);
            targetPlayer.buffCarrier.AI_RemoveCertainTypeBuff(EBuffType.Freeze, type);
        }
    }
}
