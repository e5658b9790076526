/*
 * Writes a list of dice buffs onto the front of one player's dice-buff queue, keeping any older
 * entries that lie beyond the new list's length. The history entry names that player as the
 * receiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    public class ApplyDiceBuffDA : DisplayActionBase
    {
        public List<DiceBuff> diceBuffs;

        public int playerIndex = -1;

        public ApplyDiceBuffDA(int playerIndex, List<DiceBuff> diceBuffs)
        {
            this.playerIndex = playerIndex;
            this.diceBuffs = diceBuffs;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase player = dataModel.players[playerIndex];
            // When the new list is at least as long as the queue, every old entry would be
            // overwritten, so the queue is simply replaced.
            if (player.diceBuffQueue.Count <= diceBuffs.Count)
            {
                player.diceBuffQueue.Clear();
                foreach (var diceBuff in diceBuffs)
                {
                    player.diceBuffQueue.Enqueue(diceBuff);
                }
            }
            else
            {
                List<DiceBuff> tempDiceBuffs = new List<DiceBuff>();
                tempDiceBuffs.AddRange(diceBuffs);
                var tempCount = player.diceBuffQueue.Count;
                // Drains the old queue and appends only entries at positions at or past
                // diceBuffs.Count after the new buffs. Example: queue [a,b,c,d] with new [x,y]
                // gives [x,y,c,d].
                for (int i = 0; i < tempCount; i++)
                {
                    var diceBuff = player.diceBuffQueue.Dequeue();
                    if (i >= diceBuffs.Count)
                    {
                        tempDiceBuffs.Add(diceBuff);
                    }
                }
                player.diceBuffQueue = new Queue<DiceBuff>(tempDiceBuffs);
            }
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> tempHisory = new List<BattleHistory>();
            BattleHistory tempBattleHisory = new BattleHistory
            {
                receiverIndex = playerIndex,
                showReceiver = true,
                DAname = this.GetType().Name,
            };
            tempHisory.Add(tempBattleHisory);
            return tempHisory;
        }
    }
}
