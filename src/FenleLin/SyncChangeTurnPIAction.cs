/*
 * Server-only action, kept out of replay records, that runs the general change-turn sequence for
 * the player whose turn it currently is, once the base execution succeeds.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace FenleLin
{
    [ProtoContract]
    public class SyncChangeTurnPIAction : PlayerInputActionBase
    {
        public override bool IsServerSendOnly => true;
        public override bool ShouldRecordInReplay => false;
		public SyncChangeTurnPIAction()
        {
        }

        public override GameOPResultCode ExecuteAction(BattleController controller)
        {
            var result = base.ExecuteAction(controller);
            if (!result.IsGeneralSuccsess())
                return result;
            PlayerBase playerChangeTurn = controller.dataModel.getCurrentPlayer();
            controller.MainSequence_GeneralChangeTurn(playerChangeTurn);
            return GameOPResultCode.Success;
        }

    }
}
