/*
 * Sets the model's turnCount to the given value after the base step. It does not increment the
 * count, so the caller supplies the new one.
 */
using Dorvimex.Core.Libraries;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin {
    public class TurnStartDA : DisplayActionBase {
        public int turnCount;

        public TurnStartDA(int turnCount) {
            this.turnCount = turnCount;
        }

        protected override void Execute(BattleModel dataModel) {
            base.Execute(dataModel);
            dataModel.turnCount = turnCount;
        }
    }
}
