/*
 * Opens the card attribute info popup with an info key and a value, and gives it a callback that
 * closes the same popup type, so the popup can close itself.
 */
using UnityEngine;

public class InfoPopupManager
{
    public void OnClickInfoButton(string infoIndex, string value)
    {
        PopupPanel(infoIndex, value);
    }
    private void PopupPanel(string infoIndex, string value)
    {
        CardAttributeInfoPanel cardPanel = OverlapUIManager.Instance.PopupDirectly<CardAttributeInfoPanel>(null, false);
        cardPanel.PreInit(infoIndex, value, ClosePanel);
    }
    private void ClosePanel()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<CardAttributeInfoPanel>();
    }


}
