/*
 * Plays the character's SecretCounter performance, looked up by the character card's ID from
 * dataModel, and finishes right away without waiting for the performance to end.
 */
using System.Collections;
using FenleLin;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class AwakeBuffDAHandler : ClientDAHandlerBase<AwakeBuffDA>
    {
        protected override IEnumerator ExecuteDAInternal(AwakeBuffDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter battleCharacter = controller.GetCharacter(cmd.playerIndex);
            DisplayerHandler.Instance.PerformanceAll(controller.dataModel.getPlayer(cmd.playerIndex).characterCard.cardBaseExcel.ID,
                battleCharacter, CharacterEvent.SecretCounter);
            FinishHandler(cmd);
            yield return null;
        }
    }
}
