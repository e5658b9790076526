using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;

/// <summary>
/// One battle of the replay list (ReplayListPopup): its record key and end, its two players, and the
/// button that watches it.
/// </summary>
public class SingleReplayItem : MonoBehaviour {

    public Text txtReplayInfo;
    public PlayerDataInReplay player1;
    public PlayerDataInReplay player2;
    public Button btnWatch;

    public void SetData(SimpleBattleReplay replay, ReplayListPopup list)
    {
        // Copied to a local so the listener captures this replay's key.
        int replayRecordKey = replay.recordBase.key;

        txtReplayInfo.text = string.Format("#{0} {1:yyyy-MM-dd HH:mm}", replayRecordKey, replay.recordBase.finishTime);
        // players must hold at least two entries.
        player1.SetData(replay.players[0]);
        player2.SetData(replay.players[1]);

        // Clears earlier listeners so a reused item watches only the replay it was last given.
        btnWatch.onClick.RemoveAllListeners();
        btnWatch.onClick.AddListener(() => list.OnClick_Watch(replayRecordKey));
    }
}
