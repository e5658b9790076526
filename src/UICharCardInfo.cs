/*
 * Fills a character card's info panel from table data. The constructor loads the character's level
 * row for the card's current level, then the active and passive skill entries and their level
 * rows. When the base's nextLevelExcel is non-null it also loads the matching next-level rows.
 * SetBasicCardInfo fills names, images, descriptions, the level-up button and the piece bar, and
 * SetStaticParamsInfo sets the active skill's range icon. SetCenterPanelTexts builds attribute
 * rows for the character, active and passive sections. SetLevelUpParamInfo writes the
 * next-minus-current offsets into the same row lists and appends them to listOfLevelUpAttrs.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

public class UICharCardInfo : UICardInfoBase {
    private CharCardLevelExcelEntity charCardLevelExcel;
    /// <summary>
    /// Stays null when there is no next level; that null is what makes SetLevelUpParamInfo skip the
    /// character block.
    /// </summary>
    private CharCardLevelExcelEntity charCardNextLevelExcel;

    private BaseCardExcelEntity activeSkill;
    private BaseCardExcelEntity passiveSkill;

    private CardLevelExcelEntity activeOriginLevelExcel;
    private CardLevelExcelEntity passiveOriginLevelExcel;

    /// <summary>
    /// Both next-level skill rows stay null at the top level, just like charCardNextLevelExcel.
    /// </summary>
    private CardLevelExcelEntity activeNextLevelExcel;
    private CardLevelExcelEntity passiveNextLevelExcel;

    public int totalAttr;
    public int totalActiveAttr;
    public int totalPassiveAttr;

    /// <summary>
    /// The base constructor runs first, so cardInfo and nextLevelExcel are already set here. Skill
    /// level rows are keyed by skill ID plus the skill level stored in the character's level row,
    /// not by the card's own level.
    /// </summary>
    public UICharCardInfo(CharCardInfoPanel theCardInfoPanel) : base(theCardInfoPanel) {
        totalActiveAttr = 0;
        totalPassiveAttr = 0;

        //Get Excels
        charCardLevelExcel = CharCardLevelExcelManager.Instance.GetDataByIdLevel(cardInfo.CardID, cardInfo.CardLevel);
        activeSkill = BaseCardExcelManager.Instance.GetDataByID(charCardLevelExcel.ActiveSkillID);
        passiveSkill = BaseCardExcelManager.Instance.GetDataByID(charCardLevelExcel.PassiveSkillID);
        activeOriginLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(charCardLevelExcel.ActiveSkillID, charCardLevelExcel.ActiveSkillLv);
        passiveOriginLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(charCardLevelExcel.PassiveSkillID, charCardLevelExcel.PassiveSkillLv);
        // Next-level rows are loaded only when the base has a next level, using CardLevel + 1; for
        // example, level 3 loads the level 4 row.
        if (nextLevelExcel != null) {
            charCardNextLevelExcel = CharCardLevelExcelManager.Instance.GetDataByIdLevel(cardInfo.CardID, cardInfo.CardLevel + 1);
            activeNextLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(charCardNextLevelExcel.ActiveSkillID, charCardNextLevelExcel.ActiveSkillLv);
            passiveNextLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(charCardNextLevelExcel.PassiveSkillID, charCardNextLevelExcel.PassiveSkillLv);
        }
    }

    public override void SetBasicCardInfo(NewCardDeckPanel.CardDeckPanelState cardDeckPanelState) {
        //Set active/passive selection
        charCardInfoPanel.LVLocalization.Init(new[] { cardInfo.CardLevel.ToString() });

        // Only the show state displays the bottom panel; every other state hides it.
        switch (cardDeckPanelState) {
            case NewCardDeckPanel.CardDeckPanelState.show: {
                    charCardInfoPanel.bottomPanel.SetActive(true);
                    break;
                }
            default: {
                    charCardInfoPanel.bottomPanel.SetActive(false);
                    break;
                }
        }

        //SetButtons
        if (charCardInfoPanel.cardController.CanLevelUp()) {
            charCardInfoPanel.cardLevelUpBtn.SetInteractable(true);
        } else {
            charCardInfoPanel.cardLevelUpBtn.SetInteractable(false);
        }

        //Get extend excels
        CharCardExtendExcelEntity charCardExtendExcel =
            DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetDataByID(cardInfo.cardExcel.ID);

        //Set Texts
        charCardInfoPanel.charName.text = cardInfo.cardExcel.cardName;
        charCardInfoPanel.charImg.sprite = StaticDataGetter.LoadUIPortraitCharCard(baseCardExcel.imageName, "01");
        charCardInfoPanel.charTokenImg.sprite = StaticDataGetter.LoadRoleToken(baseCardExcel.imageName);
        charCardInfoPanel.charActiveImg.sprite = StaticDataGetter.LoadActiveSkillIcon(charCardExtendExcel.activeSkillIconName);
        charCardInfoPanel.charDesc.text = baseCardExcel.cardDesc;
        charCardInfoPanel.charActiveName.text = activeSkill.cardName;
        // Skill descriptions take the skill level from the skill's level row, not the character
        // card level.
        charCardInfoPanel.charActiveDesc.text = activeSkill.GetDescWithLevel(activeOriginLevelExcel.cardLevel);

        charCardInfoPanel.charPassiveImg.sprite = StaticDataGetter.LoadPassiveSkillIcon(charCardExtendExcel.passiveSkillIconName);
        charCardInfoPanel.charPassiveName.text = passiveSkill.cardName;
        charCardInfoPanel.charPassiveDesc.text = passiveSkill.GetDescWithLevel(passiveOriginLevelExcel.cardLevel);

        //Set Level and Exp
        if (levelUpExcel != null) {
            charCardInfoPanel.charBar.UpdateBar(cardInfo.CardPiece,
                levelUpExcel.requireCardPiece, nextLevelExcel != null);
            charCardInfoPanel.cardLevelUpMoney.text = levelUpExcel.requireMoney.ToString();
        } else {
            charCardInfoPanel.charBar.UpdateMaxBar();
            charCardInfoPanel.cardLevelUpMoney.text = "MAX";
        }
    }

    /// <summary>
    /// Only the active skill gets the distance, area and target icon; the passive skill has none.
    /// </summary>
    public override void SetStaticParamsInfo() {
        charCardInfoPanel.charActiveIconPanel.SetIcon(
            activeSkill.distanceRule,
            activeSkill.distance,
            activeSkill.areaRule,
            activeSkill.areaDistance,
            activeSkill.targetType
        );
    }

    public override void SetCenterPanelTexts() {
        //Set character parameter
        var attrList = AttributeTextHandler.GetCharCardAttributeList(baseCardExcel, charCardLevelExcel);
        // Each section's container is hidden when SetSingleAttributeList returns false.
        bool isAttrExist = SetSingleAttributeList(charCardInfoPanel.listCharacterSinglePanel, attrList);
        charCardInfoPanel.populateCharParamPlace.gameObject.SetActive(isAttrExist);


        //Set Active Skill
        var paramNameList = new List<string>(activeSkill.paramNameListNoLocalization);
        // Copies are taken so the cooldown insert below doesn't change the table's own lists.
        var paramValueList = new List<string>(activeOriginLevelExcel.paramList.Select(x => x.ToString()).ToList());

        string cdName = "coolDown";
        // Cooldown goes first unless the skill already lists a coolDown parameter, and names and
        // values are inserted together so indices stay aligned. For example, names [dmg] and
        // values [30] with cooldown 5 become [coolDown, dmg] and [5, 30].
        if (!paramNameList.Contains(cdName)) {
            paramNameList.Insert(0, cdName);
            paramValueList.Insert(0, activeOriginLevelExcel.coolDown.ToString());
        }
        var activeUIEntities = AttributeTextHandler.GetAttributeTextList(paramNameList, paramValueList);
        bool isActiveExist = SetSingleAttributeList(charCardInfoPanel.listActiveSinglePanel, activeUIEntities);
        charCardInfoPanel.populateCharActiveParamPlace.gameObject.SetActive(isActiveExist);

        
        //Set Passive Skill
        var passiveParamNameList = passiveSkill.paramNameListNoLocalization;
        var passiveParamValueList = passiveOriginLevelExcel.paramList.Select(x => x.ToString()).ToList();
        var passiveUIEntities = AttributeTextHandler.GetAttributeTextList(passiveParamNameList, passiveParamValueList);
        bool isPassiveExist = SetSingleAttributeList(charCardInfoPanel.listPassiveSinglePanel, passiveUIEntities);
        charCardInfoPanel.populateCharPassiveParamPlace.gameObject.SetActive(isPassiveExist);
    }

    public override void SetLevelUpParamInfo() {
        //Character
        if (charCardNextLevelExcel != null && charCardNextLevelExcel.cardLevel != charCardLevelExcel.cardLevel) {
            var paramNameList = new List<string>(charCardLevelExcel.paramNameListNoLocalization);
            var paramValueList = new List<float>(charCardLevelExcel.paramList);
            var paramNextValueList = new List<float>(charCardNextLevelExcel.paramList);
            // j walks every parameter while i counts only used ones, so row i pairs with the i-th
            // parameter not named CARD_PARAMETER_NO_USE. For names [atk, NO_USE, hp], j=0 goes to
            // row 0 and j=2 to row 1.
            int i = 0;
            for (int j = 0; j < paramNameList.Count; j++) {
                if (paramNameList[j] != GameDefinitions.Instance.CARD_PARAMETER_NO_USE) {
                    // The offset is next minus current: 120 next and 100 now give 20, and a drop
                    // gives a negative value.
                    float offset = paramNextValueList[j] - paramValueList[j];
                    string offsetColor = GameDefinitions.Instance.CARD_INCREASE_COLOR;
                    if (offset < 0) {
                        offsetColor = GameDefinitions.Instance.CARD_DECREASE_COLOR;
                    }

                    string offsetText = offset.ToString("+#;-#; ");
                    string offsetWithColorString = string.Format("<color={0}>{1}</color>", offsetColor, offsetText);
                    // The row gets the raw float offset.
                    charCardInfoPanel.listCharacterSinglePanel[i++].SetLevelUpAttribute(offset);


                    var paramData = new CardInfoPanel.LevelUpAttribute {
                        Title = paramNameList[j],
                        OriginValue = paramValueList[j],
                        Offset = offset
                    };


                    // Entries are appended in the order character, active, passive, each section
                    // in its parameter order.
                    charCardInfoPanel.listOfLevelUpAttrs.Add(paramData);
                }
            }
        }

        //Active
        if (activeNextLevelExcel != null && activeNextLevelExcel.cardLevel != activeOriginLevelExcel.cardLevel) {
            // Copies again, because coolDown may be inserted into all three lists below.
            var paramNameList = new List<string>(activeSkill.paramNameListNoLocalization);
            var paramValueList = new List<float>(activeOriginLevelExcel.paramList);
            var paramNextValueList = new List<float>(activeNextLevelExcel.paramList);

            string cdName = "coolDown";
            if (!paramNameList.Contains(cdName)) {
                // The current and next cooldowns are inserted at the same front position as in
                // SetCenterPanelTexts, so the cooldown change lines up with the first active row.
                paramNameList.Insert(0, cdName);
                paramValueList.Insert(0, activeOriginLevelExcel.coolDown);
                paramNextValueList.Insert(0, activeNextLevelExcel.coolDown);
            }

            int i = 0;
            for (int j = 0; j < paramNameList.Count; j++) {
                if (paramNameList[j] != GameDefinitions.Instance.CARD_PARAMETER_NO_USE) {
                    float offset = paramNextValueList[j] - paramValueList[j];
                    string offsetColor = GameDefinitions.Instance.CARD_INCREASE_COLOR;
                    if (offset < 0) {
                        offsetColor = GameDefinitions.Instance.CARD_DECREASE_COLOR;
                    }

                    string offsetText = offset.ToString("+#;-#; ");
                    string offsetWithColorString = string.Format("<color={0}>{1}</color>", offsetColor, offsetText);
                    charCardInfoPanel.listActiveSinglePanel[i++].SetLevelUpAttribute(offset);


                    var paramData = new CardInfoPanel.LevelUpAttribute {
                        Title = paramNameList[j],
                        OriginValue = paramValueList[j],
                        Offset = offset
                    };


                    charCardInfoPanel.listOfLevelUpAttrs.Add(paramData);
                }
            }
        }

        //Passive
        if (passiveNextLevelExcel != null && passiveNextLevelExcel.cardLevel != passiveOriginLevelExcel.cardLevel) {
            // These lists are only read, so the table's own lists are used without copying.
            var paramNameList = passiveSkill.paramNameListNoLocalization;
            var paramValueList = passiveOriginLevelExcel.paramList;
            var paramNextValueList = passiveNextLevelExcel.paramList;
            int i = 0;
            for (int j = 0; j < paramNameList.Count; j++) {
                if (paramNameList[j] != GameDefinitions.Instance.CARD_PARAMETER_NO_USE) {
                    // Index j has to exist in both value lists, so the next-level row needs at
                    // least as many values as there are names.
                    float offset = paramNextValueList[j] - paramValueList[j];
                    string offsetColor = GameDefinitions.Instance.CARD_INCREASE_COLOR;
                    if (offset < 0) {
                        offsetColor = GameDefinitions.Instance.CARD_DECREASE_COLOR;
                    }

                    string offsetText = offset.ToString("+#;-#; ");
                    string offsetWithColorString = string.Format("<color={0}>{1}</color>", offsetColor, offsetText);
                    charCardInfoPanel.listPassiveSinglePanel[i++].SetLevelUpAttribute(offset);


                    var paramData = new CardInfoPanel.LevelUpAttribute {
                        Title = paramNameList[j],
                        OriginValue = paramValueList[j],
                        Offset = offset
                    };


                    charCardInfoPanel.listOfLevelUpAttrs.Add(paramData);
                }
            }
        }
    }
}
