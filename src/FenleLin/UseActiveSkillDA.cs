/*
 * Records that a player used their character's active skill. Execute restarts the skill cooldown
 * from the current turn and adds one to the player's skill-use mission progress. GetDAHistorys
 * returns one entry that shows that player as caster.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class UseActiveSkillDA : DisplayActionBase
    {
        public int playerIndex;

        public UseActiveSkillDA(int playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            PlayerBase player = dataModel.players[playerIndex];
            // ResetCD receives the current turnCount, so the cooldown counts from the turn the
            // skill was used.
            player.activeSkillCard.ResetCD(dataModel.turnCount);

            // Each ExcuteOutside call runs Execute again, so each call adds another 1.
            dataModel.AddMissionProgress(playerIndex, EMissionRuleType.UseCharacterSkill, 1);  //使用角色技能任務進度
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            ///只有自己ID資訊
            tmpBattleHistory.casterIndex = playerIndex;
            // The entry has no receiver or damage; only the caster, a new skill card object and
            // the type name are set.
            tmpBattleHistory.showCaster = true;
            tmpBattleHistory.skill = new CharacterActiveSkillCardBase();   
            tmpBattleHistory.DAname = GetType().Name;
            newHistorys.Add(tmpBattleHistory);
            return (newHistorys);
        }
        #region Overrides
        #endregion
    }
}
