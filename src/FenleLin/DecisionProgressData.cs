/*
 * Carries the working state of a decision search: a battle model, a next-check index, and the
 * inputs and cards gathered so far, with both lists starting empty.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using FenleLin;

namespace FenleLin
{
    public class DecisionProgressData
    {
        public BattleModel battleModel;
        public int nextCheckIndex;
        public List<UsingCardInput> culmulateInput;
        public List<AbstractRichCardBase> usedCard;

        public DecisionProgressData()
        {
            this.culmulateInput = new List<UsingCardInput>();
            this.usedCard = new List<AbstractRichCardBase>();
        }
    }
}
