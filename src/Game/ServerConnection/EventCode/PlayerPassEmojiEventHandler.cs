using System.Diagnostics;

using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.DLC.SceneLoader;
using Dorvimex.Game.Data;
using Dorvimex.PhotonClient.PhotonPerformanceWatch;
using Dorvimex.Core.Photon.Operations;
using FenleLin;
using Dorvimex.Config;
using Dorvimex.Game.Effect;




public class PlayerPassEmojiEventHandler : TemplateEventHandler<PlayerPassEmojiEvent>
{
    private BattleSetting battleSetting;


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.PassEmoji; }
    }


    public override void Handle(PlayerPassEmojiEvent Event)
    {

        UnityEngine.Debug.Log(string.Format("<color=orange> {0} {1}</color>", Event.playerIndex, Event.emoji_index));
        int playerIndex = int.Parse(Event.playerIndex);
        DisplayerHandler.Instance.SetEmojiWindow(playerIndex, Event.emoji_index);

    }

}
