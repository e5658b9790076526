/*
 * Builds the daily free gift panel. SetData places one DailyGiftItem per mission into giftSlots
 * and hides each filled slot's own Image. It marks the first unfinished mission as the one whose
 * timer runs. When every mission is finished, the items are destroyed and the refresh area is
 * shown, and Update then writes the time left until refresh each frame.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyFreePanel : QuestPanelBase
{
    public List<Transform> giftSlots;
    public List<DailyGiftItem> gifts = new List<DailyGiftItem>();
    public GameObject giftPre;
    public GameObject refresh_ob;

    public Text nextRefreshTimeText;

    private bool isAllFinish = false;
    #region override

    /// <summary>
    /// The gifts list is emptied at once while Destroy is deferred to the end of the frame, so the
    /// next SetData instantiates fresh items. Each slot's Image is re-enabled as a placeholder.
    /// </summary>
    public override void ClearData()
    {
        foreach (Transform trans in giftSlots)
        {
            foreach (Transform item in trans)
            {
                Destroy(item.gameObject);
            }
            gifts.Clear();
            trans.GetComponent<Image>().enabled = true;
        }
       
    }

    public override void SetData(SortedDictionary<int, PlayerMissionDBEntity> missionDic)
    {
        int index = 0;
        bool first = true;

        //兩者數量不同，解決移除&增加任務也能執行
        if (gifts.Count < missionDic.Count)
        {
            ClearData();
        }

        isAllFinish = CheckIsAllFinish(missionDic);
        // The refresh time text is visible only when every mission is finished.
        nextRefreshTimeText.gameObject.SetActive(isAllFinish);

        if (!isAllFinish)
        {
            foreach (KeyValuePair<int, PlayerMissionDBEntity> pair in missionDic)
            {
                // Items are created only while the list is shorter than the mission count. For
                // example, after ClearData with three missions, items 0, 1 and 2 are created in
                // order. Later calls with the same count reuse them.
                if (gifts.Count < missionDic.Count)
                {
                    gifts.Add(Instantiate(giftPre, giftSlots[index]).GetComponent<DailyGiftItem>());
                    giftSlots[index].GetComponent<Image>().enabled = false;
                }

                // Only the first unfinished mission in key order receives isObtain true, which
                // lets its item show the countdown.
                if (first && !pair.Value.isFinish)
                {
                    gifts[index].Set(pair.Value,true);
                    first = false;
                }
                else
                {
                    gifts[index].Set(pair.Value);
                }
                index++;
            }
            refresh_ob.SetActive(false);
        }

        else
        {
            ClearData();
            refresh_ob.SetActive(true);
        }
    }

    #endregion

    #region other

    private bool CheckIsAllFinish(SortedDictionary<int, PlayerMissionDBEntity> missionDic)
    {
        foreach (KeyValuePair<int, PlayerMissionDBEntity> pair in missionDic)
        {
            if (pair.Value.isFinish == false)
            {
                return false;
            }
        }
        return true;
    }

    void Update()
    {
        if(isAllFinish)
        {
            string timeFormatResource = Localizer.GetLocalization("UIMainQuest", "NextRefreshTimeText", true);
            // This shows the all-complete time left and is recomputed every frame while
            // isAllFinish holds.
            string timeFormat = Dorvimex.Core.TimeControl.GetTimeFormatShort(MainQuestPanel.Instance.GetDailyFreeLeftTime(isAllFinish), true);
            nextRefreshTimeText.text = timeFormat;
        }
    }

    #endregion
}
