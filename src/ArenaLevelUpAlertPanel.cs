/*
 * Popup announcing an arena level-up: Init fills the two level texts, and the button replaces this
 * popup with the arena level-up info popup, handing over the old level and the callback.
 */
using Dorvimex.Game.Entity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArenaLevelUpAlertPanel : UIPopupBase {
    public Text beforeArenaLvText;
    public Text afterArenaLvText;

    private int beforeLv;
    private int afterLv;
    private Action Callback;

    /// <summary>
    /// Returns false, so a click on the black background in OverlapUIManager never closes this
    /// popup; the player has to use the button.
    /// </summary>
    public override bool AutoHideByBlackBackground {
        get { return false; }
    }

    public void Init(int beforeLv, int afterLv, Action Callback) {
        this.Callback = Callback;
        this.beforeLv = beforeLv;
        this.afterLv = afterLv;

        // Each text is optional; when present it must carry a LocalizationWithParam, which gets
        // the level as its only parameter.
        if (beforeArenaLvText != null)
            beforeArenaLvText.GetComponent<LocalizationWithParam>()
                                .Init(new[] { beforeLv.ToString() });

        if (afterArenaLvText != null)
            afterArenaLvText.GetComponent<LocalizationWithParam>()
                                .Init(new[] { afterLv.ToString() });
    }

    public void OnClick_ShowArenaLevelUpInfoPanel() {
        

        OverlapUIManager.Instance.ClosePopupDirectly<ArenaLevelUpAlertPanel>();
        OverlapUIManager.Instance.GetPanel<ArenaLevelUpInfoPanel>(EUIPanelType.Popup)
                                    .InitData(beforeLv, Callback);
        OverlapUIManager.Instance.PopupDirectly<ArenaLevelUpInfoPanel>();
    }
}
