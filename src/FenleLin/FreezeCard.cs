/*
 * Applies a freeze effect to opposing players when the card is used. useThisCard handles every
 * player of a different race than the current player and returns display actions, adding the base
 * card's actions first. PreExecuteAtModel targets the single opponent on a BattleModel, builds the
 * same dice-buff and freeze-buff actions, then runs each action directly against the model.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class FreezeCard : AbstractRichCardBase
    {
        public FreezeCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            // Opponents are picked by race, not by index, so every player whose race differs from
            // the current player's is affected.
            List<PlayerBase> opponents = controller.dataModel.players.FindAll(x => x.info.belongRace != controller.dataModel.getCurrentPlayer().info.belongRace);
            foreach (PlayerBase op in opponents)
            {
                List<DisplayActionBase> awakenDABs;
                // The awakening check's actions are appended whether or not it returns true; only
                // a false result lets the freeze go ahead.
                bool flag = op.CheckAwakeCardTakePlace(input.casterIndex, out awakenDABs);
                dabsToReturn.AddRange(awakenDABs);
                if (flag == false)
                {
                    List<DiceBuff> diceBuff = new List<DiceBuff>();
                    diceBuff.Add(new DiceBuff(0));
                    dabsToReturn.Add(new ApplyDiceBuffDA(op.playerIndex, diceBuff));
                    // The freeze strength comes from the card level's param1, truncated to int.
                    List<DisplayActionBase> buffActions = op.buffCarrier.AddBuff(new FreezeBuff((int)cardLevelExcel.param1), controller.dataModel, int.MinValue);
                    dabsToReturn.AddRange(buffActions);
                    PerformanceDA pda = new PerformanceDA(op.characterCard.cardBaseExcel.ID, op.playerIndex, CharacterEvent.GetFreeze);
                    dabsToReturn.Add(pda);
                }
            }

            return dabsToReturn;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase opponent = battleModel.GetOpponentPlayer(battleModel.currentPlayerIndex);
            List<DisplayActionBase> dabsToReturn = new List<DisplayActionBase>();

            List<DiceBuff> diceBuff = new List<DiceBuff>();
            diceBuff.Add(new DiceBuff(0));
            dabsToReturn.Add(new ApplyDiceBuffDA(opponent.playerIndex, diceBuff));

            // The counter is fetched before the buff is added so the AddBuffDA carries the ID the
            // buff will take when it runs.
            int counterID = opponent.buffCarrier.GetNextCounter();
            AbilityBuffBase freezeBuff = new FreezeBuff((int)cardLevelExcel.param1);
            AddBuffDA addBuffDA = new AddBuffDA(opponent.playerIndex, counterID, freezeBuff);
            dabsToReturn.Add(addBuffDA);
            List<DisplayActionBase> checkAwakeDA;
            // If an awakening card takes place, its actions replace the dice and freeze actions
            // entirely rather than being added to them.
            if (opponent.CheckAwakeCardTakePlace(usecardInput.casterIndex, out checkAwakeDA))
            {
                dabsToReturn = checkAwakeDA;
            }


            // Actions run in list order against the model.
            for (int i = 0; i < dabsToReturn.Count; i++)
            {
                dabsToReturn[i].ExcuteOutside(battleModel);
            }
        }
    }
}
