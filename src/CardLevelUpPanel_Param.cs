/*
 * Shows one attribute row of a card level-up. Init looks up the attribute's icon, name, prefix and
 * suffix, then writes the starting value and the signed change. StartShow triggers the first
 * animation, and StartTick counts the value up from start to start plus diff before triggering
 * SecondShow. FinishAnim reports through finshCallback, which the list panel uses to move on to
 * the next row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
public class SingleAttributeInLevelUpPanel : MonoBehaviour
{
    public Action finshCallback;
    public Text titleText;
    public Text valueText;
    public Text LevelUpAttributeValueText;
    public Image image;
    public Animator anim;
    float startValue;
    float diff;
    AttrNameExtendExcelEntity attrNameExtendData;
    public void Init(string title, float value, float diff)
    {
        attrNameExtendData = DataWithIDManager<AttrNameExtendExcelEntity, string>.Instance.GetDataByID(title);
        startValue = value;
        this.diff = diff;
        image.sprite =StaticDataGetter.LoadAttrIconSprite(attrNameExtendData.iconName);
        titleText.text = attrNameExtendData.GetMetaName;
        valueText.text = attrNameExtendData.prefix + value.ToString() + attrNameExtendData.suffix;
        // The sign of diff picks the label: 5 shows "+5", 0 shows nothing, and -3 shows "-3"
        // because ToString already carries the minus; every case uses the same green.
        if (diff > 0)
        {
            LevelUpAttributeValueText.color = new Color32(100, 255, 6, 255);
            LevelUpAttributeValueText.text = string.Format("+{0}", diff.ToString());
        }
        else if (diff == 0)
        {
            LevelUpAttributeValueText.color = new Color32(100, 255, 6, 255);
            LevelUpAttributeValueText.text = string.Empty;
        }
        else
        {
            LevelUpAttributeValueText.color = new Color32(100, 255, 6, 255);
            LevelUpAttributeValueText.text = string.Format("{0}", diff.ToString());
        }
    }

    public void StartShow()
    {
        anim.SetTrigger("FirstShow");
    }

    void StartTick()
    {
        AudioManager.Instance.PlaySound(SoundEvent.LevelUpOneValue);
        StartCoroutine(Tick());
    }
    IEnumerator Tick()
    {
        // nowTime grows by twice the elapsed time and is clamped to 1, so the count takes about
        // half a second; e.g. start 10 and diff 5 at nowTime 0.5 shows 12 after truncating 12.5.
        float speed = 2;
        float nowTime = 0;
        float endTime = 1;
        while (nowTime < endTime)
        {
            nowTime += Time.deltaTime * speed;
            nowTime = Mathf.Clamp(nowTime, 0, 1);
            float nowValue = startValue + diff * nowTime;
            valueText.text = attrNameExtendData.prefix + ((int)nowValue).ToString() + attrNameExtendData.suffix;
            yield return new WaitForFixedUpdate();
        };
        // QuickEnd writes the final value, then a 0.1 s pause comes before the second animation
        // stage.
        QuickEnd();
        yield return new WaitForSeconds(0.1f);
        anim.SetTrigger("SecondShow");
    }

    void FinishAnim()
    {
        finshCallback();
    }

    public void QuickEnd()
    {
        // Only startValue is cast to int before diff is added, e.g. start 10.7 with diff 5 shows
        // 15, while diff 2.5 shows 12.5.
        valueText.text = attrNameExtendData.prefix + ((int)startValue + diff).ToString() + attrNameExtendData.suffix;
    }
}
