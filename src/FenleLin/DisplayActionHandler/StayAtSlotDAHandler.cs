/*
 * Ends a character's movement at a slot. It sets the character's direct speed to zero and counts
 * down the dice buffs on its step display. It then waits 0.4 seconds and finishes.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenleLin.DisplayActionHandler
{
    public class StayAtSlotDAHandler : ClientDAHandlerBase<StayAtSlotDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(StayAtSlotDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);

            BattleCharacter moveChar = controller.GetCharacter(cmd.playerIndex);
            if (moveChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }
            moveChar.SetDirectSpeed(0.0f);

            // 理論上Buff倒數應該做在這，維持所有位於棋步兩側的Buff骰子都在骰骰子時才倒數的概念。
            if (moveChar.diceStep != null)
            {
                // This is skipped when the character has no step display. Buff dice values are
                // passed in the queue's enumeration order; for example, buffs with values 2 and 5
                // give the list [2, 5].
                List<DiceBuff> buffList = player.diceBuffQueue.ToList();
                List<int> diceList = new List<int>();
                for (int i = 0; i < buffList.Count; ++i)
                {
                    diceList.Add(buffList[i].diceValue);
                }
                moveChar.diceStep.BuffTurnCountDown(diceList);
            }
            
            yield return new UnityEngine.WaitForSeconds(0.4f);

            FinishHandler(cmd);
        }
    }
}
