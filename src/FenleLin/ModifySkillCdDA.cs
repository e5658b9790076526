/*
 * Passes skillTurn to the OnTurnStart method of one player's active skill card. Execute throws
 * when the index is out of range or the player has no active skill card. There is no history
 * override, so the base null is returned.
 */
using System;

namespace FenleLin
{
    public class ModifySkillCdDA : DisplayActionBase
    {
        public int playerIndex;
        public int skillTurn;

        public ModifySkillCdDA(int playerIndex, int skillTurn)
        {
            this.playerIndex = playerIndex;
            this.skillTurn = skillTurn;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            PlayerBase player = dataModel.getPlayer(playerIndex);

            if (player.activeSkillCard == null)
            {
                throw new DAExecuteExcetion(this, "Player has not active skill");
            }

            player.activeSkillCard.OnTurnStart(skillTurn);
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}, Value = {1}]", playerIndex, skillTurn);
        }
    }
}
