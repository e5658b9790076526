/*
 * Shows a popup that layers render-texture screenshots in RawImages and can hide the overlap UI
 * manager's panel parent and bar behind them. Callers set the layer count with SetNumberOfBlurs
 * and fill layers with SetRenderTexture before showing, and OnShow then enables that many layers.
 * Hiding re-enables the panel parent and bar and resets the count to zero, so the count must be
 * set again before each show.
 */
using Dorvimex.Game.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackPanel : UIPopupBase
{
    public Action OnClick_Callback;
    /// <summary>
    /// Number of leading screenShotObjects entries to enable; it must not exceed the list's Count,
    /// or the loops index past its end.
    /// </summary>
    private int numberOfBlurs;

    public List<RawImage> screenShotObjects;
    public Image blackColor;

    protected override void OnShow()
    {
        base.OnShow();
        // A positive count enables only the first entries and leaves the rest as they were; zero
        // or less disables every entry.
        if (numberOfBlurs > 0)
        {
            for (int i = 0; i < numberOfBlurs; i++)
            {
                screenShotObjects[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < screenShotObjects.Count; i++)
            {
                screenShotObjects[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetNumberOfBlurs(int number)
    {
        numberOfBlurs = number;
    }

    public void SwitchScreenShot()
    {
        if (numberOfBlurs > 0)
        {
            for (int i = 0; i < numberOfBlurs; i++)
            {
                screenShotObjects[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < screenShotObjects.Count; i++)
            {
                screenShotObjects[i].gameObject.SetActive(false);
            }
        }
    }

    IEnumerator WaitAndHide()
    {
        // Waits one fixed update, then hides the panel parent and bar, but only while at least one
        // layer is in use.
        yield return new WaitForFixedUpdate();
        if (numberOfBlurs > 0)
        {
            OverlapUIManager.Instance.panelParentTrans.gameObject.SetActive(false);
            OverlapUIManager.Instance.barPanelTrans.gameObject.SetActive(false);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        ReactivePanelAndBar();
    }


    public void ReactivePanelAndBar()
    {
        OverlapUIManager.Instance.panelParentTrans.gameObject.SetActive(true);
        OverlapUIManager.Instance.barPanelTrans.gameObject.SetActive(true);
        // Resetting here means a later show with no new SetNumberOfBlurs call disables every
        // screenshot.
        numberOfBlurs = 0;
    }

    public void OnClick_Whole()
    {
        // With no callback assigned, a click does nothing.
        if (OnClick_Callback != null)
            OnClick_Callback();
    }


    public void SetRenderTexture(RenderTexture renderTexture, int index)
    {
        screenShotObjects[index].texture = renderTexture;
        float targetSizeRatio = (float)GameDefinitions.Instance.TARGET_SCREEN_WIDTH / (float)GameDefinitions.Instance.TARGET_SCREEN_HEIGHT;
        float screenSizeRatio = (float)Screen.width / (float)Screen.height;
        // Keeps the target resolution on the narrower axis and stretches the other to the screen's
        // aspect. With a 1000 by 2000 target, a 1200 by 2000 screen takes the first branch and
        // gives 1200 by 2000, while a 1000 by 2500 screen takes the else branch and gives 1000 by
        // 2500; integer division drops any fraction.
        if (screenSizeRatio > targetSizeRatio)
        {
            int realWidth = (Screen.width * GameDefinitions.Instance.TARGET_SCREEN_HEIGHT) / Screen.height;
            screenShotObjects[index].rectTransform.sizeDelta = new Vector2(realWidth, GameDefinitions.Instance.TARGET_SCREEN_HEIGHT);
        }
        else
        {
            int realHeight = (Screen.height * GameDefinitions.Instance.TARGET_SCREEN_WIDTH) / Screen.width;
            screenShotObjects[index].rectTransform.sizeDelta = new Vector2(GameDefinitions.Instance.TARGET_SCREEN_WIDTH, realHeight);
        }
    }
}
