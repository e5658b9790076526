/*
 * Draws the main screen's chest summary: up to four small icons, one per chest that is not
 * opening, plus a badge state. Refresh reads the player's chests from ClientDataController and
 * picks a lock, clock or chest icon for each one. It then sets the yellow background, the red dot
 * and the countdown panel. While the countdown panel is active, Update keeps its text in step with
 * the chest remembered by Refresh and switches to the ready look once that chest's time has run
 * out.
 */
using Dorvimex.Core.Utilities;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;
using Dorvimex.Core;

public class CrownChestInMain : MonoBehaviour {
    public GameObject YellowImage;
    public GameObject RedDotImage;
    public GameObject CountDownPanel;
    public GameObject flashCover;
    public List<Image> icons;
    public Text countDownText;
    TimeSpan requireTime;
    double remainingSeconds;

    /// <summary>
    /// Chest whose time is shown in the countdown panel. Refresh sets it and Update reads it every
    /// frame, so the panel must not be active before Refresh has set it.
    /// </summary>
    ChestDBEntity countDownChest;

    private void Update()
    {
        if (CountDownPanel.activeSelf)
        {
            // Time left is the chest type's duration minus the time since ChestStartTime,
            // recomputed from the clock each frame rather than counted down. Once it drops below
            // zero the panel hides itself and the ready badges appear, so Update does no more work
            // until a later Refresh.
            remainingSeconds = (requireTime - (TimeControl.GetNowTime() - countDownChest.ChestStartTime)).TotalSeconds;
            if(remainingSeconds >= 0)
            {
                TimeSpan time = requireTime - (TimeControl.GetNowTime() - countDownChest.ChestStartTime);
                countDownText.text = TimeControl.GetTimeFormatShort(time, true);
            }
            else
            {
                CountDownPanel.SetActive(false);
                YellowImage.SetActive(true);
                RedDotImage.SetActive(true);
            }
        }
    }

    public void Refresh()
    {
        bool haveCountDown = false;
        bool haveLock = false;
        bool haveLockButHaveTimePassed = false;
        bool haveJustFullTimePass = false;
        // Chests with IsOpening status are dropped, so the icon slots are filled from the first
        // one without gaps.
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

            // icons needs one entry per remaining chest and at least four in all, because the
            // padding loop below runs up to index 3.
            icons[index].enabled = true;
            ChestDBEntity chest = ClientDataController.Instance.fromServerData.playerData.playerChest[filterKeys[index]];
            if (chest.ActiveStatus == EChestActiveStatus.Cycle_Idle)
            {
                icons[index].sprite = StaticDataGetter.LoadMainChestIconSprite("IconWhiteLock");
                haveLock = true;
            }
            else
            {
                ChestMainExcelEntity closeChestEntity = ChestMainExcelManager.Instance.GetDataByID(chest.ChestTypeID);
                TimeSpan requireTime = closeChestEntity.requireTime;
                TimeSpan timePast = TimeControl.GetNowTime() - chest.ChestStartTime;
                // A counting chest whose full duration has passed is treated as ready to open.
                if (timePast >= requireTime)
                {
                    haveJustFullTimePass = true;
                    icons[index].sprite = StaticDataGetter.LoadMainChestIconSprite("IconWhiteChest");
                }
                else
                {
                    //show the time left of chest
                    countDownChest = chest;
                    // If several chests are counting, Update tracks the last one visited.
                    this.requireTime = requireTime;
                    icons[index].sprite = StaticDataGetter.LoadMainChestIconSprite("IconWhiteClock");
                    CountDownPanel.SetActive(true);
                    haveCountDown = true;
                }
            }
        }
        if (!haveCountDown && haveLock)
        {
            haveLockButHaveTimePassed = true;
        }
        for (; index < 4; index++)
        {
            icons[index].enabled = false;
        }

        // The red dot alone marks a set of chests that are all idle: at least one chest, none
        // counting and none ready. For example, a single locked chest gives a red dot; adding a
        // ready chest makes the yellow background take over instead.
        haveLockButHaveTimePassed = filterKeys.Count > 0 && !haveCountDown && !haveJustFullTimePass;
        // SetYellowBg also sets the red dot to its own value. The red dot call below therefore
        // runs only when nothing is ready, otherwise it would undo the dot that comes with the
        // yellow background.
        SetYellowBg(haveJustFullTimePass);
        if (!haveJustFullTimePass)
            SetRedDot(haveLockButHaveTimePassed);
        SetCountDownPanel(haveCountDown);

    }

    public void SetCountDownPanel(bool setting)
    {
        CountDownPanel.SetActive(setting);
    }

    public void SetRedDot(bool setting)
    {
        RedDotImage.SetActive(setting);
    }

    public void SetYellowBg(bool setting)
    {
        YellowImage.SetActive(setting);
        flashCover.SetActive(setting);
        SetPopAnimation(setting);
        SetRedDot(setting);
    }

    /// <summary>
    /// The opposite trigger is reset first, so a still pending one cannot fire after this call and
    /// flip the pop state back.
    /// </summary>
    public void SetPopAnimation(bool pop)
    {

        if (pop)
        {
            GetComponent<Animator>().ResetTrigger("StopPop");
            GetComponent<Animator>().SetTrigger("Pop");
        }
        else
        {
            GetComponent<Animator>().ResetTrigger("Pop");
            GetComponent<Animator>().SetTrigger("StopPop");
        }
    }
}
