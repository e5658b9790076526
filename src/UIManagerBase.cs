using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the UI prefabs on first use (Resources "UI/" + type name), keeps one instance per type,
/// and shows or hides the panels. The current panel is tracked by the subclass (OverlapUIManager),
/// which also keeps the back stack.
/// </summary>
public class UIManagerBase : MonoBehaviour {

    /// <summary>
    /// Panels go under this parent, or under one made here when none is set in the inspector.
    /// </summary>
    public Transform panelParentTrans;
    public Transform popupPanelTrans;
    public Transform barPanelTrans;

    [NonSerialized]
    public UIPanelBase currentPanel = null;
    [NonSerialized]
    public UIPopupBase currentPopup = null;
    [NonSerialized]
    public UICutInBase currentCutIn = null;

    /// <summary>
    /// One UI per type. A destroyed entry still compares equal to null in Unity, and GetPanel then
    /// loads and stores a new one.
    /// </summary>
    protected Dictionary<Type, UIBase> uiTable = new Dictionary<Type, UIBase>();
    protected List<UIBase> comebackPanelList = new List<UIBase>();

    // Safe to call more than once: the loaded panels are kept.
    public void Init() {
        if (uiTable == null)
            uiTable = new Dictionary<Type, UIBase>();
        if (comebackPanelList == null)
            comebackPanelList = new List<UIBase>();

        // The destroyed entries are collected first because removing from a Dictionary inside its
        // foreach throws.
        List<Type> destroyed = new List<Type>();
        foreach (var pair in uiTable) {
            if (pair.Value == null)
                destroyed.Add(pair.Key);
        }
        foreach (Type type in destroyed) {
            uiTable.Remove(type);
        }

        // Parents made here sit under this manager.
        if (panelParentTrans == null)
            panelParentTrans = CreateParent("PanelParent");
        if (barPanelTrans == null)
            barPanelTrans = CreateParent("BarParent");
        if (popupPanelTrans == null)
            popupPanelTrans = CreateParent("PopupParent");
    }

    // The only public method of this name: OverlapUIManager.LoadAllMainPanel finds it by name.
    // One instance per type, whatever kind the caller passes.
    public T GetPanel<T>(EUIPanelType type = EUIPanelType.Panel) where T : UIBase {
        UIBase ui;
        // A stored instance that was destroyed is loaded again and overwritten below.
        if (uiTable.TryGetValue(typeof(T), out ui) && ui != null)
            return (T)ui;

        GameObject source = StaticDataGetter.LoadUI(typeof(T).Name);
        GameObject obj = Instantiate(source, GetParentTrans(typeof(T), type));
        obj.name = typeof(T).Name;

        T panel = obj.GetComponent<T>();
        // A new UI starts with its container hidden, so it shows nothing until Show is called.
        if (panel.container != null)
            panel.container.SetActive(false);

        uiTable[typeof(T)] = panel;
        return panel;
    }

    public bool IsPanelExist<T>() where T : UIBase {
        UIBase ui;
        return uiTable.TryGetValue(typeof(T), out ui) && ui != null;
    }

    public virtual T ShowPanel<T>(Action onFinishCallback = null) where T : UIPanelBase {
        T panel = GetPanel<T>(EUIPanelType.Panel);

        // Showing the panel that is already current only calls Show again on it; it is not hidden
        // first.
        if (currentPanel != null && currentPanel != panel)
            currentPanel.Hide();

        panel.Show(onFinishCallback);
        return panel;
    }

    public virtual T HidePanel<T>(Action onFinishCallback = null) where T : UIPanelBase {
        // A type that was never loaded is instantiated here just so it can be hidden.
        T panel = GetPanel<T>(EUIPanelType.Panel);

        // Hiding a panel that is not current leaves currentPanel as it was.
        if (currentPanel == panel)
            currentPanel = null;

        panel.Hide(onFinishCallback);
        return panel;
    }

    public void SetCurrentPanelNull() {
        currentPanel = null;
    }

    // The kind of the class decides where it goes; the kind passed by the caller
    // only counts for a class that derives from UIBase directly.
    private Transform GetParentTrans(Type uiType, EUIPanelType type) {
        // For example, GetPanel<WaitingPanel>(EUIPanelType.Panel) still goes under
        // popupPanelTrans, because WaitingPanel derives from UIPopupBase.
        if (typeof(UIPanelBase).IsAssignableFrom(uiType))
            type = EUIPanelType.Panel;
        else if (typeof(UIPopupBase).IsAssignableFrom(uiType))
            type = EUIPanelType.Popup;
        else if (typeof(UIBarBase).IsAssignableFrom(uiType))
            type = EUIPanelType.Bar;
        else if (typeof(UICutInBase).IsAssignableFrom(uiType))
            type = EUIPanelType.CutIn;

        switch (type) {
            case EUIPanelType.Popup:
            // Cut-ins share the popup parent.
            case EUIPanelType.CutIn:
                return popupPanelTrans;
            case EUIPanelType.Bar:
                return barPanelTrans;
            default:
                return panelParentTrans;
        }
    }

    private Transform CreateParent(string parentName) {
        GameObject parent = new GameObject(parentName);
        // With false, the new parent keeps identity local position, rotation and scale under this
        // manager.
        parent.transform.SetParent(transform, false);
        return parent.transform;
    }
}
