/*
 * Handles the server's notice that a game can be resumed by handing the UI work to
 * connectionController instead of doing it directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;




public class ResumeGameEventHandler : TemplateEventHandler<ResumeGameEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.ResumeGameEvent; }
    }


    public override void Handle(ResumeGameEvent Event)
    {
        DorvimexLogger.Log("resumeEvent");
        // Shows the main panel, starts the main music, initialises the chest list and passes the
        // event's roomId to the resuming panel; the lambda captures Event, so it can run after
        // Handle returns.
        System.Action todo = () => {

            OverlapUIManager.Instance.ShowPanel<MainPanel>();
            AudioManager.Instance.PlayMainMusic();
            connectionController.InitChestList();
            OverlapUIManager.Instance.GetPanel<ResumingGamePanel>(EUIPanelType.Popup).SetRoomID(Event.roomId);

        };




        // StoreActionOrExecuteRightAway decides whether the action runs now or later.
        connectionController.StoreActionOrExecuteRightAway(new System.Tuple<int, System.Action>(1, todo));
    }


}
