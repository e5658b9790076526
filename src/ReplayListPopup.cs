using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// The replays of the battles fought in the player's arena (MainPanel's TV button), as the server lists
/// them (GetListReplay). A battle chosen in the list is fetched whole (GetReplayDetail) and played
/// (BattleBridgeController.StartReplay); leaving the replay comes back to this list.
/// </summary>
public class ReplayListPopup : UIPopupBase {

    /// <summary>
    /// At most this many replays are requested.
    /// </summary>
    private const int REPLAY_LIST_LIMIT = 20;

    public Transform populateReplayPlace;
    public GameObject singleReplayItemPre;

    private List<SingleReplayItem> items = new List<SingleReplayItem>();

    protected override void OnShow()
    {
        base.OnShow();

        // Old entries are hidden until the new list arrives.
        foreach (SingleReplayItem item in items)
        {
            item.gameObject.SetActive(false);
        }

        // Lists other players' replays from the player's own arena level.
        GetListReplaySetting setting = new GetListReplaySetting()
        {
            limit = REPLAY_LIST_LIMIT,
            selfReplay = false,
            arenaLv = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV,
        };
        new GetListReplayRequestAndResponseHandler(setting, OnReceive_ReplayList).Send();
    }

    private void OnReceive_ReplayList(GetListReplayResponse response)
    {
        if (!response.Result.IsGeneralSuccsess())
        {
            return;
        }

        // an empty list comes as none
        List<SimpleBattleReplay> replays = response.replayList ?? new List<SimpleBattleReplay>();

        // The template stays hidden. The clones copy that state and are shown below.
        singleReplayItemPre.SetActive(false);
        // The item pool only grows. Items beyond the list are hidden, not destroyed.
        while (items.Count < replays.Count)
        {
            items.Add(Instantiate(singleReplayItemPre, populateReplayPlace).GetComponent<SingleReplayItem>());
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(i < replays.Count);
            if (i < replays.Count)
            {
                items[i].SetData(replays[i], this);
            }
        }
    }

    /// <summary>
    /// Watches the battle of this record key.
    /// </summary>
    public void OnClick_Watch(int replayRecordKey)
    {
        new GetReplayDetailRequestAndResponseHandler(replayRecordKey, OnReceive_ReplayDetail).Send();
    }

    private void OnReceive_ReplayDetail(GetReplayDetailResponse response)
    {
        // A failed, missing or invalid replay does nothing, and the list stays open.
        if (response.Result.IsGeneralSuccsess() && response.replay != null && response.replay.IsValid())
        {
            BattleBridgeController.Instance.StartReplay(response.replay);
        }
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<ReplayListPopup>();
    }
}
