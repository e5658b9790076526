/*
 * Fills card detail panels from a card record and its table data. The base class constructor loads
 * the current level, next level, level-up cost and base card entries. UICardInfo then writes basic
 * info, range icons, one attribute row per used parameter and per-row level-up differences into a
 * CardInfoPanel. SetCenterPanelTexts and SetLevelUpParamInfo build the same parameter order, with
 * mana cost added in front when absent and no-use names skipped. That way row i of the difference
 * pass lands on the row the center pass filled.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only the panel field matching the constructor used is set; the other stays null.
/// </summary>
public abstract class UICardInfoBase
{
    protected CardInfoPanel cardInfoPanel;
    protected CharCardInfoPanel charCardInfoPanel;

    protected CardDBEntity cardInfo;
    protected BaseCardExcelEntity baseCardExcel;
    protected CardLevelExcelEntity originLevelExcel;
    protected CardLevelExcelEntity nextLevelExcel;
    protected CardLevelUpExcelEntity levelUpExcel;

    public UICardInfoBase(CardInfoPanel theCardInfoPanel)
    {
        cardInfoPanel = theCardInfoPanel;
        cardInfo = cardInfoPanel.cardController.cardInfo;
        originLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardInfo.CardID, cardInfo.CardLevel);
        // When this is null, SetLevelUpParamInfo returns early and the piece bar is told no
        // level-up is possible.
        nextLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardInfo.CardID, cardInfo.CardLevel + 1);
        // When this is null, SetBasicCardInfo shows the MAX bar and "MAX" money instead of piece
        // and money requirements.
        levelUpExcel = CardLevelUpExcelManager.Instance.GetNextLevelDataByRarityLv(cardInfo.cardExcel.rarityType, cardInfo.CardLevel);
        baseCardExcel = BaseCardExcelManager.Instance.GetDataByID(cardInfo.CardID);
    }

    public UICardInfoBase(CharCardInfoPanel theCardInfoPanel)
    {
        charCardInfoPanel = theCardInfoPanel;
        cardInfo = charCardInfoPanel.cardController.cardInfo;
        originLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardInfo.CardID, cardInfo.CardLevel);
        nextLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardInfo.CardID, cardInfo.CardLevel + 1);
        levelUpExcel = CardLevelUpExcelManager.Instance.GetNextLevelDataByRarityLv(cardInfo.cardExcel.rarityType, cardInfo.CardLevel);
        baseCardExcel = BaseCardExcelManager.Instance.GetDataByID(cardInfo.CardID);
    }

    public abstract void SetBasicCardInfo(NewCardDeckPanel.CardDeckPanelState cardDeckPanelState);
    public abstract void SetStaticParamsInfo();
    public abstract void SetCenterPanelTexts();
    public abstract void SetLevelUpParamInfo();

    /// <summary>
    /// Fills as many panels as there are both panels and texts, passing each position for
    /// background striping. Panels past that count are left as they were, not hidden. Returns true
    /// when at least one row was set.
    /// </summary>
    protected virtual bool SetSingleAttributeList(List<SingleAttributePanel> attributeList, List<CardAttributeText> attributeTextList)
    {
        int minLength = attributeList.Count < attributeTextList.Count ? attributeList.Count : attributeTextList.Count;
        var index = 0;
        for (var i = 0; i < minLength; i++)
        {
            var panel = attributeList[index];
            
            panel.gameObject.SetActive(true);
            
            panel.SetAttribute(attributeTextList[i], index,true);

            ++index;
        }
        return index > 0? true: false;
    }
    
    /// <summary>
    /// Call this after the rows are set, since each panel keeps the callback only while its info
    /// button is active.
    /// </summary>
    public virtual void SetAttributeInfoCallback(List<SingleAttributePanel> attributeList, Action<string,string> infoButtonCallback)
    {
        foreach (var panel in attributeList)
        {
            panel.SetInfoButtonPressedCallBack(infoButtonCallback);
        }
    }

}

public class UICardInfo : UICardInfoBase
{
    public int totalIndex;
    public UICardInfo(CardInfoPanel theCardInfoPanel) : base(theCardInfoPanel)
    {
        totalIndex = 0;
    }
    public override void SetCenterPanelTexts()
    {
        List<string> paramNameListNoLoc = new List<string>(baseCardExcel.paramNameListNoLocalization);
        List<float> origParamList = new List<float>(originLevelExcel.paramList);
        string manaCostName = "manaCost";
        // When the card's own parameter names do not already list mana cost, it becomes the first
        // row, read from the level entity. Its value is inserted at the same spot so the value
        // list stays aligned with the names.
        if (!paramNameListNoLoc.Contains(manaCostName))
        {
            paramNameListNoLoc.Insert(0, manaCostName);
            origParamList.Insert(0, (float)originLevelExcel.manaCost);
        }
        var attributeTextList = AttributeTextHandler.GetAttributeTextList(paramNameListNoLoc, origParamList.Select(x => x.ToString()).ToList());

        var result = SetSingleAttributeList(cardInfoPanel.singleAttrList, attributeTextList);
    }

    public override void SetBasicCardInfo(NewCardDeckPanel.CardDeckPanelState cardDeckPanelState)
    {
        cardInfoPanel.LVLocalization.Init(new[] {cardInfo.CardLevel.ToString()});

        // The level-up button shows only in View state; whether it can be pressed comes from the
        // card controller.
        if (cardDeckPanelState == NewCardDeckPanel.CardDeckPanelState.View)
        {
            cardInfoPanel.cardLevelUpBtn.gameObject.SetActive(true);
        }
        else
        {
            cardInfoPanel.cardLevelUpBtn.gameObject.SetActive(false);
        }
        
        bool canLevelUp = cardInfoPanel.cardController.CanLevelUp();
        cardInfoPanel.cardLevelUpBtn.SetInteractable(canLevelUp);

        cardInfoPanel.cost.text          = originLevelExcel.manaCost.ToString();
        cardInfoPanel.cardName.text      = cardInfo.cardExcel.cardName;
        cardInfoPanel.cardBackImage.sprite = StaticDataGetter.LoadCardBack(cardInfo.cardExcel.rarityType.ToString());
        cardInfoPanel.cardImg.sprite     = StaticDataGetter.LoadUICardSprite(cardInfo.cardExcel.imageName);
        cardInfoPanel.desc.text          = cardInfo.GetDescWithLevel();
        cardInfoPanel.RarityLocalization.Init(new[] { baseCardExcel.rarityType.GetDisplayString() }); 
        cardInfoPanel.CardTypeLocalization.Init(new[] { baseCardExcel.cardType.ToString() });

        if (levelUpExcel != null)
        {
            // The third argument lets the full bar show its level-up arrow only when a next level
            // exists.
            cardInfoPanel.cardBar.UpdateBar(cardInfo.CardPiece, levelUpExcel.requireCardPiece, nextLevelExcel != null);
            cardInfoPanel.cardLevelUpMoney.text = levelUpExcel.requireMoney.ToString();
        }
        else
        {
            cardInfoPanel.cardBar.UpdateMaxBar();
            cardInfoPanel.cardLevelUpMoney.text = "MAX";     
        }
    }

    public override void SetStaticParamsInfo()
    {
        cardInfoPanel.cardIconPanel.SetIcon(baseCardExcel.distanceRule, baseCardExcel.distance, baseCardExcel.areaRule, baseCardExcel.areaDistance, baseCardExcel.targetType);
    }

    /// <summary>
    /// Adds one level-up row per used parameter. The difference between the next and current values
    /// goes to the matching attribute panel and is appended to listOfLevelUpAttrs, which is not
    /// cleared here, so repeated calls add more entries. singleAttrList must hold a panel for every
    /// used parameter.
    /// </summary>
    public override void SetLevelUpParamInfo()
    {
        List<string> paramNameListNoLoc = new List<string>(baseCardExcel.paramNameListNoLocalization);
        List<float> origParamList = new List<float>(originLevelExcel.paramList);
        if (nextLevelExcel == null)//已满级
            return;
        else
        {
            List<float> nextParamList = new List<float>(nextLevelExcel.paramList);
            var manaCostName = "manaCost";
            if (!paramNameListNoLoc.Contains(manaCostName))
            {
                paramNameListNoLoc.Insert(0, manaCostName);
                origParamList.Insert(0, (float)originLevelExcel.manaCost);
                nextParamList.Insert(0, (float)nextLevelExcel.manaCost);
            }
            // attributeCount advances only for used names, matching how GetAttributeTextList
            // skipped no-use names when the rows were filled.
            int attributeCount = 0;
            for (int i = 0; i < paramNameListNoLoc.Count; ++i)
            {
                if (paramNameListNoLoc[i] == GameDefinitions.Instance.CARD_PARAMETER_NO_USE)
                {
                    continue;
                }
                float diffParamValue = nextParamList[i] - origParamList[i];
                string localizationAttributeColorTag = GameDefinitions.Instance.CARD_INCREASE_COLOR;

                if(diffParamValue < 0)
                {
                    localizationAttributeColorTag = GameDefinitions.Instance.CARD_DECREASE_COLOR;
                }
                else if(diffParamValue == 0)
                {
                    localizationAttributeColorTag = "white";
                }
                
                // Example: 3 formats as "+3", -2 as "-2" and 0 as a space. The "#" digits round
                // away fractions, so 1.6 gives "+2".
                string localizationDiffParamValue = diffParamValue.ToString("+#;-#; ");
                string localizationAttributeValue = string.Format("<color={0}>{1}</color>", localizationAttributeColorTag, localizationDiffParamValue);

                cardInfoPanel.singleAttrList[attributeCount].SetLevelUpAttribute(diffParamValue);
                var levelUpAttr = new CardInfoPanel.LevelUpAttribute
                {
                    Title = paramNameListNoLoc[i],
                    OriginValue = origParamList[i],
                    Offset = diffParamValue
                };
                cardInfoPanel.listOfLevelUpAttrs.Add(levelUpAttr);
                ++attributeCount;
            }
        }
    }
}
