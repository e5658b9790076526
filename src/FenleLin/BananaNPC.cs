/*
 * Models a single-use banana peel on the map. When a player moves through its slot,
 * OnPlayerMoveThrough returns a fixed sequence of display actions: trigger, removal, damage from
 * the stored DamageData, a step modification and a character performance. GetRealDesc fills a
 * description template with the damage value, scaled by the owner's current attack ratios or by
 * 100 percent when there is no owner.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 香蕉皮NPC
    /// </summary>
    public class BananaNPC : NPCBase
    {
        #region private fields
        /// <summary>
        /// Damage template for the peel. The same object is handed to ReceiveDamageDA, while
        /// GetRealDesc works on a clone so description previews never change it.
        /// </summary>
        private DamageData damageData;      // 伤害
        #endregion

        #region public properties
        public override ENPCType npcType
        {
            get { return ENPCType.Banana; }
        }
        #endregion

        public BananaNPC(DamageData damageData)
        {
            this.damageData = damageData;
        }
        #region public methods
        /// <summary>
        /// Builds the actions in the order trigger, removal, damage, step change, performance. The
        /// removal is placed at the passing player's current slot, because the peel sits on the
        /// slot being walked through.
        /// </summary>
        public override List<DisplayActionBase> OnPlayerMoveThrough(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            // NPC触发表现
            TriggerNPCDA triggerNPCDA = new TriggerNPCDA(player.playerIndex, this, true);
            actionList.Add(triggerNPCDA);
            //移除NPC表现
            NPCRemoveDA npcRemove = new NPCRemoveDA(player.currentSlot.x, player.currentSlot.y, npcID, ENPCRemoveMethod.Clear);
            actionList.Add(npcRemove);
            // 伤害表现Action
            ReceiveDamageDA receiveDamageDA = new ReceiveDamageDA(player.playerIndex, damageData, string.Empty);
            actionList.Add(receiveDamageDA);
            // 修改行动步数
            ModifyStepDA modifyStepDA = new ModifyStepDA(player.playerIndex, 1, true);
            actionList.Add(modifyStepDA);

            PerformanceDA performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.StepOnBanana);
            actionList.Add(performanceDA);
            return actionList;
        }

        public override string GetRealDesc(string desc)
        {
            // Cloned so that overwriting the percentages for the preview leaves the stored damage
            // untouched.
            DamageData copye = damageData.Clone();
            // With no owner, both percentages fall back to 100. For example, an owner whose ratio
            // reports attackPercentage 150 shows a larger value than an ownerless peel with the
            // same base damage.
            if (ownerPlayer != null)
            {
                copye.attackPercentage = ownerPlayer.GetAllRatio().attackPercentage;
                copye.baseAttackPercentage = ownerPlayer.GetAllRatio().baseAttackPercentage;
            }
            else
            {
                copye.attackPercentage = 100f;
                copye.baseAttackPercentage = 100f;
            }
            // The template's {0} receives the computed final damage.
            return string.Format(desc, copye.getFinalValue());
        }
        #endregion
    }
}
