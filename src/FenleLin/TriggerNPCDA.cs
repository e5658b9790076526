/*
 * Reports that an NPC was triggered for a player, given either as an NPC object or only by name.
 * Execute changes nothing beyond the base step. The history entry puts the player on the caster
 * side when isPositive is true and on the receiver side otherwise, with -1 on the other side.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    /// <summary>
    /// 某个npc被触发后的da，具体的动画由mapsloteffect去处理。
    /// 目前可用于镜子等东西
    /// </summary>
    public class TriggerNPCDA : DisplayActionBase
    {
        public int playerIndex;
        /// <summary>
        /// 触发的npc，可为空.如果为空需要num去做匹配。
        /// </summary>
        public NPCBase triggerNPC;
        /// <summary>
        /// Set only by the name constructor. That constructor leaves triggerNPC null, and the NPC
        /// constructor leaves this field null.
        /// </summary>
        public string NPCName;
        /// <summary>
        /// positive表示是对自己有好处的npc，negative则相反
        /// </summary>
        public bool isPositive;

        public TriggerNPCDA(int playerIndex, NPCBase triggerNPC, bool isPositive = true)
        {
            this.playerIndex = playerIndex;
            this.triggerNPC = triggerNPC;
            this.isPositive = isPositive;
        }
        public TriggerNPCDA(int playerIndex, string triggerNPCName, bool isPositive = true)
        {
            this.playerIndex = playerIndex;
            this.NPCName = triggerNPCName;
            this.isPositive = isPositive;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            var ret = new List<BattleHistory>();
            // Example: player 2 with isPositive false gives casterIndex -1 and receiverIndex 2.
            // The name travels in specialCase.
            var History = new BattleHistory
            {
                casterIndex = isPositive ? playerIndex : (-1),
                showCaster = false,
                triggerNPC = triggerNPC,
                specialCase = NPCName,
                receiverIndex = isPositive ? (-1) : playerIndex,
                showReceiver = true,
                DAname = GetType().Name
            };
            ret.Add(History);
            return ret;
        }
    }
}
