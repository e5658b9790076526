/*
 * Offers the wonder types that may be built on one slot and returns the player's choice through a
 * callback at most once. Init makes a button for each allowed type ahead of time. Each SetData
 * variant works out the level to report, the level kept on cancel and the list of types.
 * ShowChoices then shows those buttons, records which types are offered and affordable, and writes
 * the description. OnClick_Build checks a type against those lists, and OnClick_Cancel gives Empty
 * with the kept level. Finish clears the callback before calling it, so later clicks are ignored
 * until the next SetData.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.SevenSouls.Utilities.Localization;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player choose the wonder to build (or upgrade, or rebuild) on a wonder slot.
/// The callback gets (wonder index, chosen type, level); EWonderType.Empty means "do not build".
/// </summary>
public class BattleWonderBuildPanel : UIPopupBase
{
    /// <summary>
    /// This is the localization category for wonder names. GetWonderName falls back to the enum
    /// name when the category gives nothing.
    /// </summary>
    private const string WONDER_NAME_CATEGORY = "BattleWonderBuild";

    public Button wonderButtonTemplate;
    public Transform wonderButtonRoot;
    public Button cancelButton;
    public Text descText;

    private Dictionary<EWonderType, Button> wonderButtons = new Dictionary<EWonderType, Button>();
    private List<EWonderType> offeredTypes = new List<EWonderType>();
    /// <summary>
    /// This list is filled only when the player can pay. OnClick_Build checks it as well as the
    /// button's interactable flag.
    /// </summary>
    private List<EWonderType> affordableTypes = new List<EWonderType>();
    private Action<int, EWonderType, int> onSelected;

    private int wonderIndex;
    /// <summary>
    /// This level goes to the callback on a choice; cancelLevel goes with Empty on a cancel.
    /// </summary>
    private int targetLevel;
    private int cancelLevel;
    /// <summary>
    /// When false, the cancel button is hidden and OnClick_Cancel does nothing, including when it
    /// comes from a background click. The player must then pick a type.
    /// </summary>
    private bool canCancel;

    /// <summary>
    /// The choice must be made here: a click on the background cancels it instead of hiding the popup.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public override void OnHide_ByBlackBackground()
    {
        OnClick_Cancel();
    }

    /// <summary>
    /// Makes a button for each wonder type the arena allows.
    /// </summary>
    public void Init(List<EWonderType> allowWonderTypes)
    {
        foreach (EWonderType type in allowWonderTypes)
        {
            if (type != EWonderType.Empty)
            {
                GetOrCreateButton(type);
            }
        }
        HideAllButtons();
    }

    /// <summary>
    /// A player stops on a wonder slot: build a new wonder or upgrade the own one to the next level.
    /// </summary>
    public void SetData(SelectBuildWonderDA da, Action<int, EWonderType, int> callback)
    {
        wonderIndex = da.targetWonderIndex;
        // Building or upgrading goes one level above the slot's current level. For example,
        // originLevel 2 reports 3 on a choice and stays 2 on a cancel.
        targetLevel = da.originLevel + 1;
        cancelLevel = da.originLevel;
        canCancel = da.canCancel;

        // With no controller, or no such player, mana counts as int.MaxValue, so every type is
        // treated as affordable.
        int currentMana = int.MaxValue;
        if (ClientBattleControllerBase.Instance != null)
        {
            PlayerBase player = ClientBattleControllerBase.Instance.runtimeModel.getPlayer(da.controllerPlayerIndex);
            if (player != null)
            {
                currentMana = player.currentMana;
            }
        }
        // There is one cost per level whatever the type, so the player can afford either all
        // offered types or none.
        int cost = WonderActionGetter.Instance.GetCostOfLevelUpWonder(targetLevel);

        List<EWonderType> types = new List<EWonderType>();
        if (da.allowWonderType != null)
        {
            foreach (EWonderType type in da.allowWonderType)
            {
                // Empty is dropped because it is the cancel value, and duplicates are dropped so
                // each type is offered once.
                if (type != EWonderType.Empty && !types.Contains(type))
                {
                    types.Add(type);
                }
            }
        }

        ShowChoices(types, currentMana >= cost, callback, cost);
    }

    /// <summary>
    /// A reconstruction card is used on a wonder: choose its new type, the level stays.
    /// </summary>
    public void SetData(int wonderIndex, int wonderLevel, List<EWonderType> allowWonderTypes, Action<int, EWonderType, int> callback, bool isIncludeSelf)
    {
        this.wonderIndex = wonderIndex;
        // A reconstruction keeps the level, so a choice and a cancel both report the current
        // level.
        targetLevel = wonderLevel;
        cancelLevel = wonderLevel;
        canCancel = true;

        // If the wonder is not found, currentType stays Empty. Empty is skipped anyway, so no type
        // is removed as the current one.
        EWonderType currentType = EWonderType.Empty;
        if (ClientBattleControllerBase.Instance != null)
        {
            WonderBehavior wonderBeh = ClientBattleControllerBase.Instance.getWonder(wonderIndex);
            if (wonderBeh != null && wonderBeh.wonder != null)
            {
                currentType = wonderBeh.wonder.wonderType;
            }
        }

        List<EWonderType> types = new List<EWonderType>();
        foreach (EWonderType type in allowWonderTypes)
        {
            if (type == EWonderType.Empty || types.Contains(type))
            {
                continue;
            }
            // Without isIncludeSelf, the wonder's present type is left out, so the reconstruction
            // must change it.
            if (type == currentType && !isIncludeSelf)
            {
                continue;
            }
            types.Add(type);
        }

        // Every type is affordable here, and a cost of -1 keeps the price out of the description.
        ShowChoices(types, true, callback, -1);
    }

    /// <summary>
    /// The player chooses this wonder type (the name of an EWonderType).
    /// </summary>
    public void OnClick_Build(string wonderType)
    {
        if (onSelected == null)
        {
            return;
        }

        EWonderType type;
        if (!Enum.TryParse(wonderType, out type) || !offeredTypes.Contains(type))
        {
            DorvimexLogger.LogWarning("BattleWonderBuildPanel: " + wonderType + " cannot be chosen");
            return;
        }
        // If mana is below the level cost, the offered types are still listed, but none of them
        // can be chosen.
        if (!affordableTypes.Contains(type))
        {
            DorvimexLogger.LogWarning("BattleWonderBuildPanel: not enough mana for " + wonderType);
            return;
        }
        Finish(type, targetLevel);
    }

    /// <summary>
    /// The player chooses not to build.
    /// </summary>
    public void OnClick_Cancel()
    {
        if (onSelected == null || !canCancel)
        {
            return;
        }
        Finish(EWonderType.Empty, cancelLevel);
    }

    private void ShowChoices(List<EWonderType> types, bool isAffordable, Action<int, EWonderType, int> callback, int cost)
    {
        onSelected = callback;
        offeredTypes.Clear();
        affordableTypes.Clear();
        // The last offer is reset first, so buttons of types missing from this list stay hidden.
        HideAllButtons();

        List<string> names = new List<string>();
        foreach (EWonderType type in types)
        {
            Button button = GetOrCreateButton(type);
            button.gameObject.SetActive(true);
            button.interactable = isAffordable;

            offeredTypes.Add(type);
            if (isAffordable)
            {
                affordableTypes.Add(type);
            }
            names.Add(type + ": " + GetWonderName(type));
        }

        if (cancelButton != null)
        {
            cancelButton.gameObject.SetActive(canCancel);
        }
        if (descText != null)
        {
            // For example, target level 3 with cost 40 gives "Lv 3 (40)", followed by one "Type:
            // name" line for each offered type.
            string head = "Lv " + targetLevel + (cost >= 0 ? " (" + cost + ")" : string.Empty);
            descText.text = head + "\n" + string.Join("\n", names.ToArray());
        }
    }

    private void Finish(EWonderType type, int level)
    {
        // The callback is cleared before it runs, so a click during or after it returns at the
        // null check. A SetData called from inside the callback can still set a new callback.
        Action<int, EWonderType, int> callback = onSelected;
        onSelected = null;
        offeredTypes.Clear();
        affordableTypes.Clear();

        if (callback != null)
        {
            callback(wonderIndex, type, level);
        }
    }

    private void HideAllButtons()
    {
        foreach (Button button in wonderButtons.Values)
        {
            button.gameObject.SetActive(false);
        }
        wonderButtonTemplate.gameObject.SetActive(false);
    }

    private Button GetOrCreateButton(EWonderType type)
    {
        Button button;
        if (wonderButtons.TryGetValue(type, out button))
        {
            return button;
        }

        button = Instantiate(wonderButtonTemplate, wonderButtonRoot);
        button.name = "Wonder_" + type;

        if (button.image != null)
        {
            // The icon comes from the wonder table row whose ID is the type's name.
            button.image.sprite = StaticDataGetter.LoadWonderIcon(WonderExcelManager.Instance.GetDataByID(type.ToString()).iconName);
        }
        Text nameText = button.GetComponentInChildren<Text>();
        if (nameText != null)
        {
            nameText.text = GetWonderName(type);
        }

        string typeName = type.ToString();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => OnClick_Build(typeName));

        wonderButtons.Add(type, button);
        return button;
    }

    private string GetWonderName(EWonderType type)
    {
        string name = Localizer.GetLocalization(WONDER_NAME_CATEGORY, type.ToString(), false);
        return string.IsNullOrEmpty(name) ? type.ToString() : name;
    }
}
