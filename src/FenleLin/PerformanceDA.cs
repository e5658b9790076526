/*
 * Holds what the view needs to play an effect or character animation: a character trigger, a list
 * of slots, a world position or a target player. Execute is empty, so the action changes nothing
 * in the battle model.
 */
using Dorvimex.Core.Libraries;
using System.Collections.Generic;
using UnityEngine;

namespace FenleLin
{
    public class PerformanceDA : DisplayActionBase
    {
        public string effectName;
        public float pos_x;
        public float pos_y;
        public float pos_z;
        public EPerformanceType performanceType;

        public PerformanceDA(int characterID, int casterIndex, string trigger, string effectName = null)
        {
            this.characterID = characterID;
            this.casterIndex = casterIndex;
            this.trigger = trigger;
            this.effectName = effectName;
        }

        /// <summary>
        /// Stores the event as its enum name, in the same string field that the string-trigger
        /// constructor fills.
        /// </summary>
        public PerformanceDA(int characterID, int casterIndex, CharacterEvent triggerEvent, string effectName = null)
        {
            this.characterID = characterID;
            this.casterIndex = casterIndex;
            this.trigger = triggerEvent.ToString();
            this.effectName = effectName;
        }

        public PerformanceDA(string effectName, List<MapGridSlot> slots)
        {
            this.effectName = effectName;

            this.slots = slots;
        }

        /// <summary>
        /// Only this constructor and the target-index one set performanceType; the others leave the
        /// enum's default value.
        /// </summary>
        public PerformanceDA(string effectName, float x, float y, float z)
        {
            this.effectName = effectName;
            this.pos_x = x;
            this.pos_y = y;
            this.pos_z = z;
            this.performanceType = EPerformanceType.Wonder;
        }

        /// <summary>
        /// Reuses casterIndex to hold the target player.
        /// </summary>
        public PerformanceDA(string effectName, int targetIndex)
        {
            this.effectName = effectName;
            this.casterIndex = targetIndex;
            this.performanceType = EPerformanceType.AbovePlayer;
        }

        public int characterID;
        public int casterIndex;
        public string trigger;

        /// <summary>
        /// Starts as an empty list, so slots is not null unless the slot-list constructor is given
        /// null.
        /// </summary>
        public List<MapGridSlot> slots = new List<MapGridSlot>();

        protected override void Execute(BattleModel dataModel)
        {
        }

        public override string GetDALog()
        {
            return base.GetDALog();
        }
    }
}
