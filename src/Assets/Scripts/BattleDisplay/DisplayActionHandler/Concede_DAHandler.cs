/*
 * Plays the concede presentation. It hides the battle input panel and any cut-in, zooms the battle
 * camera toward the conceding character, waits out the zoom and then reports the action finished.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using System.Collections;
using UnityEngine;
using FenleLin;
using System.Collections.Generic;
using FenleLin.DisplayActionHandler;

namespace Assets.Scripts.BattleDisplay.DisplayActionHandler
{
    public class ConcedeDAHandler : ClientDAHandlerBase<ConcedeDA>
    {
        private const float ZOOMIN = 0.6f;

        public ConcedeDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ConcedeDA cmd, ClientBattleControllerBase controller)
        {
            BattleInputPanel1 panel1 = OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel);

            panel1.Anim_HidePanel();
            OverlapUIManager.Instance.HideCutIn<NewCutInPanel>();
            CameraManipulation deathCam = controller.battleCamera.GetComponent<CameraManipulation>();
            deathCam.InitCameras(controller.battleCamera);
            BattleCharacter character = controller.GetCharacter(cmd.concederIndex);
            // The target size is the current orthographic size times ZOOMIN. A size of 10 becomes
            // 6, so the view narrows onto the character's position.
            deathCam.StartCameraAnimation(controller.battleCamera.orthographicSize * ZOOMIN, character.transform.position);
            yield return new WaitForSeconds(deathCam.GetAnimationTime());
            FinishHandler(cmd);
        }
    }
}
