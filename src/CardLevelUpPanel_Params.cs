/*
 * Builds one SingleAttributeInLevelUpPanel row per level-up attribute and plays the rows one after
 * another. Each row's finish callback shows the next row, and ParamFinish fires after the last
 * one, or straight away in Init when there are no attributes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CardLevelUP_Params : MonoBehaviour
{
    public Action ParamFinish;
    public GameObject singleParamPre;
     List<SingleAttributeInLevelUpPanel> listOfAtr = new  List<SingleAttributeInLevelUpPanel>();
    private int nowIndex;
    // Use this for initialization
    void Awake()
    {

    }

    public void Init(List<CardInfoPanel.LevelUpAttribute> passInList)
    {
        nowIndex = 0;
        // Rows from an earlier Init are destroyed and dropped from the list before the new ones
        // are made.
        for (int i = 0; i < listOfAtr.Count; i++)
        {
            Destroy(listOfAtr[i].gameObject);
        }
        listOfAtr.Clear();
        for (int i = 0; i < passInList.Count; i++)
        {
            var singleParam = Instantiate(singleParamPre, transform);
            var singleData = singleParam.GetComponent<SingleAttributeInLevelUpPanel>();
            singleData.Init(passInList[i].Title, passInList[i].OriginValue, passInList[i].Offset);
            singleData.finshCallback = () =>
            {
                CheckAndShowNext();
            };
            listOfAtr.Add(singleData);
        }
        //如果没有属性播放了
        if (passInList.Count == 0)
        {
            // ParamFinish must be assigned before Init, because invoking a null delegate throws.
            ParamFinish();
        }
    }

    /// <summary>
    /// With two rows: StartShow plays row 0 and sets nowIndex to 1; row 0 finishing plays row 1 and
    /// sets 2; row 1 finishing sees 2 and fires ParamFinish.
    /// </summary>
    void CheckAndShowNext()
    {
        if (nowIndex < listOfAtr.Count)
        {
            StartShow();
        }
        else
        {
            ParamFinish();
        }
    }

    public void StartShow()
    {
        if (listOfAtr.Count == 0)
            return;
        listOfAtr[nowIndex].StartShow();
        nowIndex++;
    }

    public void AnimQuickEnd()
    {
        for (int i = 0; i < listOfAtr.Count; i++)
        {
            listOfAtr[i].QuickEnd();
            listOfAtr[i].anim.Play("SecondStepShow", -1, 1);
        }
    }

    /// <summary>
    /// Ends the row most recently started by StartShow by jumping its SecondStepShow state to the
    /// end.
    /// </summary>
    public void QuickSkipOne()
    {
        if (nowIndex > 0)
        {
            listOfAtr[nowIndex - 1].QuickEnd();
            listOfAtr[nowIndex - 1].anim.Play("SecondStepShow", -1, 1);
        }
    }

}
