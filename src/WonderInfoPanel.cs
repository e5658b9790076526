/*
 * Popup showing one wonder's details. Init sets the localized title from the wonder ID, the icon
 * and level 1. Every level change rewrites the description, shows the mana cost from the level row
 * for that ID and level, and highlights the chosen button. It then starts the coroutine that hides
 * and re-shows the description object. The same coroutine also runs once the show animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using FenleLin;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Core.Utilities;

/// <summary>
/// Note: This is a per-wonder data per-UI script
/// </summary>
public class WonderInfoPanel : UIPopupBase {
    //Propertys
    public Text title;
    public GameObject descriptionObject;
    public Image wonderIcon;
    public Text wonderInfo;
    public Text wonderCost;
    public List<Image> levelBtnImageList;

    WonderExcelEntity excel;

    /// <summary>
    /// Both the first level shown and the fixed second argument to GetDescWithLevel.
    /// </summary>
    const int wonderPowerShown = 1;

    Color inactiveColor = new Color(1, 1, 1, 0.5f);
    Color activeColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// The base handler runs first, then the description is toggled again once the popup has
    /// finished animating in.
    /// </summary>
    public override void OnShowAnimationOver() {
        base.OnShowAnimationOver();
        UpdatePanel();
    }

    public void Init(WonderExcelEntity excel) {
        this.excel = excel;
        title.text = Localizer.GetLocalization("WonderNameCategory", excel.ID, true);
        wonderIcon.sprite = StaticDataGetter.LoadWonderIcon(excel.iconName);

        Set(wonderPowerShown);
    }

    public void OnClick_Close() {
        // Closes through ClosePopupDirectly rather than ClosePopup.
        OverlapUIManager.Instance.ClosePopupDirectly<WonderInfoPanel>();
    }

    public void OnClick_LevelBtn(int level) {
        Set(level);
    }

    void Set(int level) {
        SetInfo(level);
        SetButtonColor(level);
    }

    void SetInfo(int level) {
        wonderInfo.text = excel.GetDescWithLevel(level, wonderPowerShown);

        // The mana cost comes from the level row keyed by this wonder's ID and the chosen level.
        WonderLevelExcelEntity wonderLvExcel = WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(excel.ID, level);
        wonderCost.text = wonderLvExcel.manaCost.ToString();

        EWonderType typeID;
        System.Enum.TryParse(excel.ID, out typeID);
        int requireLevel = ArenaExcelManager.Instance.GetWonderUnlockLevel(typeID);

        bool meetReq = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV >= requireLevel;

        // Each level change starts a new coroutine, so quick clicks can have several running; each
        // one ends with the description active.
        UpdatePanel();
    }

    void SetButtonColor(int level) {
        foreach (var img in levelBtnImageList) { img.color = inactiveColor; }

        // Levels are 1-based: level 1 lights index 0, and a level above the button count throws.
        levelBtnImageList[level - 1].color = activeColor;
    }

    public void UpdatePanel() {
        StartCoroutine(WaitAndUpdate());
    }

    IEnumerator WaitAndUpdate() {
        yield return new WaitForEndOfFrame();

        descriptionObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        descriptionObject.SetActive(true);
    }
}
