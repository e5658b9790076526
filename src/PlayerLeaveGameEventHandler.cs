/*
 * Reacts to a player leaving the current game. It closes the battle options popup and hides the
 * battle input panel and every bar and cut-in. Then it tells BattleBridgeController to finish the
 * battle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;




public class PlayerLeaveGameEventHandler : TemplateEventHandler<PlayerLeaveGameEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.PlayerLeaveGameEvent; }
    }


    public override void Handle(PlayerLeaveGameEvent incomeEvent)
    {

        DorvimexLogger.Log("Someone leave your game!");

        OverlapUIManager.Instance.ClosePopupDirectly<BattleOptionPanel>();
        OverlapUIManager.Instance.HidePanel<BattleInputPanel1>();
        OverlapUIManager.Instance.HideAllUIBase<UIBarBase>();
        OverlapUIManager.Instance.HideAllUIBase<UICutInBase>();
        // The battle UI is put away first, then the battle is finished.
        BattleBridgeController.Instance.FinishBattle();

    }


}
