/*
 * Shows a cut-in between caster and receiver. Ordinary cut-ins are handed to DisplayerHandler and
 * finish at once. The Ultimate type fills two overlay panels, shows the ultimate cut-in and
 * finishes after a fixed wait.
 */
using System.Collections;
using UnityEngine;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class CutInDAHandler : ClientDAHandlerBase<CutInDA>
    {
        /// <summary>
        /// Stored so OnCutInOver, which takes no arguments, can finish the same command.
        /// </summary>
        private CutInDA cmd;
        protected override IEnumerator ExecuteDAInternal(CutInDA cmd, ClientBattleControllerBase controller)
        {
            this.cmd = cmd;
            BattleCharacter caster = controller.GetCharacter(cmd.casterIndex);
            BattleCharacter reciever = controller.GetCharacter(cmd.receiverIndex);
            yield return null;

            if (cmd.cutInType != ECutInType.Ultimate)
            {
                DisplayerHandler.Instance.SetCutIn(cmd, caster, reciever);
                FinishHandler(cmd);
            }
            else
            {
                OverlapUIManager.Instance.GetPanel<NewCutInPanel>(EUIPanelType.Panel).AddCutIn(cmd, caster, reciever);
                var UltCutIn = OverlapUIManager.Instance.GetPanel<UltimateCutInPanel>(EUIPanelType.CutIn);
                UltCutIn.Init(caster);
                OverlapUIManager.Instance.CutIn<UltimateCutInPanel>();
                // The wait is the configured show time plus one second; with
                // CUTIN_ULTIMATE_SHOW_TIME at 2.5, the action ends after 3.5 seconds.
                float callbackTime = GameDefinitions.Instance.CUTIN_ULTIMATE_SHOW_TIME + 1.0f;
                yield return new WaitForSeconds( callbackTime);
                FinishHandler(cmd);
            }
        }

        private void OnCutInOver()
        {
            FinishHandler(cmd);
        }
    }
}
