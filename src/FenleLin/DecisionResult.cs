/*
 * Holds one decision's outcome: point and death-chance offsets, a cost, the chosen card inputs,
 * the cards used and the mana preserved.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public class DecisionResult
    {
        public float PointOffset;
        public float DieChanceOffset;
        /// <summary>
        /// Starts at int.MaxValue, the largest int, so a result that was never filled in carries
        /// the highest possible cost.
        /// </summary>
        public int DecisionCost = int.MaxValue;
        public List<UsingCardInput> ListOfActions;
        public List<AbstractRichCardBase> usedCard;
        public int manaPreserve;
        public DecisionResult()
        {
            this.ListOfActions = new List<UsingCardInput>();
            this.usedCard = new List<AbstractRichCardBase>();
        }

        /// <summary>
        /// Copies every field from the given result, but the two lists are shared by reference, so
        /// later changes through either object show in both.
        /// </summary>
        public void AbsorbData(DecisionResult decision)
        {
            this.PointOffset = decision.PointOffset;
            this.DieChanceOffset = decision.DieChanceOffset;
            this.ListOfActions = decision.ListOfActions;
            this.usedCard = decision.usedCard;
            this.DecisionCost = decision.DecisionCost;
            this.manaPreserve = decision.manaPreserve;
        }
    }
}
