/*
 * Shows an emoji sent during battle by passing the sender's player index and the emoji index to
 * the displayer.
 */
using System.Diagnostics;

using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;




public class PlayerPassEmojiEventHandler : TemplateEventHandler<PlayerPassEmojiEvent>
{
    private BattleSetting battleSetting;


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.PassEmoji; }
    }


    public override void Handle(PlayerPassEmojiEvent Event)
    {

        // Logged with Unity rich-text colour tags so it stands out in the console.
        UnityEngine.Debug.Log(string.Format("<color=orange> {0} {1}</color>", Event.playerIndex, Event.emoji_index));
        // The index arrives as a string: "1" becomes 1, and int.Parse throws on text that is not
        // an integer.
        int playerIndex = int.Parse(Event.playerIndex);
        DisplayerHandler.Instance.SetEmojiWindow(playerIndex, Event.emoji_index);

    }

}
