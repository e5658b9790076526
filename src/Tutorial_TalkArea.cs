/*
 * Shows one tutorial dialogue line. RunFunctions hides the portrait, bubble, name and content,
 * looks up the entry by the trimmed tutorialId, and fills in the sprite, name and text. It then
 * starts Display. Display waits once, shows the content in a clear colour, and waits again while
 * the bubble's ContentSizeFitter is off. It then turns the text white and fades the portrait and
 * bubble in over displayTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

public class Tutorial_TalkArea : Tutorial_SubFunctionBase
{
    public string tutorialId = string.Empty;

    public Image imgPortrait;
    public Image imgDialogBubble;
    public Text txtName;
    public Text txtContent;

    public float displayTime = 0.4f;
    public float textWaitIntervalTime = 0.1f;

    private TutorialExcelEntity tutorialExcel;

    private int currentIndex;

    public override void RunFunctions(string param1, string param2, string param3)
    {
        imgPortrait.gameObject.SetActive(false);
        imgDialogBubble.gameObject.SetActive(false);
        txtName.gameObject.SetActive(false);
        txtContent.gameObject.SetActive(false);
        
        // If no entry matches, every element stays hidden and Display never starts.
        tutorialExcel = DataWithIDManager<TutorialExcelEntity, string>.Instance.GetDataByID(tutorialId.Trim());
        if (tutorialExcel != null)
        {
            imgPortrait.sprite = StaticDataGetter.LoadEmojiSprite(tutorialExcel.portraitPic);
            txtName.text = tutorialExcel.portraitName;
            txtContent.text = tutorialExcel.context;

            StartCoroutine(Display());
        }
    }

    public void OnClick_BG()
    {
    }

    IEnumerator Display()
    {
        string id = tutorialId.Trim();
        tutorialExcel = DataWithIDManager<TutorialExcelEntity, string>.Instance.GetDataByID(tutorialId.Trim());

        float time = 0f;

        imgPortrait.gameObject.SetActive(true);
        imgDialogBubble.gameObject.SetActive(true);
        imgPortrait.color = new Color(1f, 1f, 1f, 0f);
        imgDialogBubble.color = new Color(1f, 1f, 1f, 0f);

        ContentSizeFitter CSF = imgDialogBubble.GetComponent<ContentSizeFitter>();

        yield return new WaitForSeconds(textWaitIntervalTime);
        
        txtName.gameObject.SetActive(false);
        txtContent.gameObject.SetActive(true);
        txtContent.color = Color.clear;

        // Turning the fitter off and back on across a wait makes it lay out the bubble again for
        // the new text.
        if (CSF != null)
            CSF.enabled = false;

        yield return new WaitForSeconds(textWaitIntervalTime);

        if (CSF != null)
            CSF.enabled = true;

        txtContent.color = Color.white;
    
        // With displayTime zero or less the loop is skipped, leaving the portrait and bubble fully
        // transparent.
        while (time < displayTime)
        {
            time += Time.deltaTime;
            // For example, displayTime 0.4 with a 0.1 s frame gives alpha 0.25 after the first
            // frame. Clamp01 caps any overshoot at 1.
            float ratio = Mathf.Clamp01(time / displayTime);
            
            imgPortrait.color = new Color(1f, 1f, 1f, ratio);
            imgDialogBubble.color = new Color(1f, 1f, 1f, ratio);
       
            yield return null;
        }
        
    }
}
