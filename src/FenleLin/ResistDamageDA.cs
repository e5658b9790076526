/*
 * Carries a player index and reports death checks; its Execute is empty and skips the base call,
 * and its constructor never sets damage.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class ResistDamageDA : DisplayActionBase
    {
        public int playerIndex;
        public DamageData damage;

        public ResistDamageDA(int playerIndex)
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
        }
    }
}
