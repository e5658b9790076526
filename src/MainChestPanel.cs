/*
 * Popup that lists the player's chests as ChestScript slots and reports whether some chest is
 * counting down. Once the show animation ends, it makes sure the chest dictionary exists and
 * clears the slot container. It then builds one slot per chest not in IsOpening status and pads
 * with empty slots up to four. ChestInfoPanel calls CheckSomeChestIsCounting to decide whether an
 * idle chest may start its countdown.
 */
using Dorvimex.Core.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dorvimex.Game.EntityData;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Dorvimex.Game;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core;

public class MainChestPanel : UIPopupBase
{
    public Transform populateChestPlace;
    public GameObject chestPre;

    public override void OnShowAnimationOver()
    {
        base.OnShowAnimationOver();
        PopulateChests();
    }

    void PopulateChests()
    {
        // A missing dictionary is replaced with an empty SortedDictionary, so later code reading
        // playerChest finds no chests instead of null.
        if (ClientDataController.Instance.fromServerData.playerData.playerChest == null)
        {
            ClientDataController.Instance.fromServerData.playerData.playerChest = new SortedDictionary<int, ChestDBEntity>();
        }
        UpdateChestList();
    }

    public void UpdateChestList()
    {
        ClearChest();
        List<int> originKeys = ClientDataController.Instance.fromServerData.playerData.playerChest.Keys.ToList();
        List<int> filterKeys = new List<int>();
        for (int i = 0; i < originKeys.Count; i++)
        {
            // filter out opening
            if (ClientDataController.Instance.fromServerData.playerData.playerChest[originKeys[i]].ActiveStatus != EChestActiveStatus.IsOpening)
            {
                filterKeys.Add(originKeys[i]);
            }
        }
        int index = 0;
        for (; index < filterKeys.Count; index++)
        {
            GameObject chest = Instantiate(chestPre, populateChestPlace);
            chest.GetComponent<ChestScript>().Init(ClientDataController.Instance.fromServerData.playerData.playerChest[filterKeys[index]]);
        }
        // Empty slots get Init(null); with four or more chests no padding is added.
        for (; index < 4; index++)
        {
            GameObject chest = Instantiate(chestPre, populateChestPlace);
            chest.GetComponent<ChestScript>().Init(null);
        }
    }

    public void ClearChest()
    {
        foreach (Transform trans in populateChestPlace)
        {
            Destroy(trans.gameObject);
        }
    }

    /// <summary>
    /// Returns true when any chest is in Cycle_Countdown and its elapsed time, held in
    /// remainingSeconds, is still under its type's duration. A countdown chest whose time has run
    /// out does not stop another chest from starting. Idle and IsOpening chests never count.
    /// </summary>
    public bool CheckSomeChestIsCounting()
    {
        bool haveCounting = false;
        foreach (var playerChest in ClientDataController.Instance.fromServerData.playerData.playerChest.Values)
        {
            var timespan = TimeControl.GetNowTime() - playerChest.ChestStartTime;
            double remainingSeconds = timespan.TotalSeconds;

            var requireEntity = ChestMainExcelManager.Instance.GetDataByID(playerChest.ChestTypeID);
            double totalSeconds = requireEntity.requireTime.TotalSeconds;
            if (playerChest.ActiveStatus == EChestActiveStatus.Cycle_Countdown
                && remainingSeconds < totalSeconds)
            {
                haveCounting = true;
            }
        }
        return haveCounting;
    }

    public void Onclick_HidePanel()
    {
        OverlapUIManager.Instance.ClosePopup<MainChestPanel>();
    }

}
