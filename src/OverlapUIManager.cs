/*
 * Central UI controller that tracks one current panel, one current popup and one current cut-in,
 * and sets their draw order. ShowPanel pushes the previous panel onto previousPanelStack and
 * HidePanel pops it back. Popups go two ways: Popup waits in a queue behind an open popup and the
 * queue drains as each one closes, while PopupDirectly stacks the open popup and
 * ClosePopupDirectly restores it. Each backdropped popup gets a black or transparent backdrop five
 * canvas orders below it. SaveComebackUIPanel moves all of this state aside and
 * LoadComebackUIPanel puts it back, so a Load relies on a prior Save.
 */
using Dorvimex.Core;
using Dorvimex.Game;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class OverlapUIManager : UIManagerBase {

    /// <summary>
    /// Canvas-order gap between a popup and its backdrop: a popup at order 20 puts the backdrop at
    /// 15.
    /// </summary>
    private const int bLACK_PANEL_REMOVE_ORDER = 5;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null outside that lifetime.
    /// </summary>
    private static OverlapUIManager mInstance = null;

    public static OverlapUIManager Instance {
        get { return mInstance; }
    }

    private LifeTimeMessagePanel lifeTimePanel;

    public Canvas myCanvas;

    /// <summary>
    /// Panels to return to, newest on top; ShowPanel pushes and HidePanel pops.
    /// </summary>
    private Stack<UIPanelBase> previousPanelStack = new Stack<UIPanelBase>();
    /// <summary>
    /// The comeback collections hold state moved out by SaveComebackUIPanel until
    /// LoadComebackUIPanel restores it.
    /// </summary>
    private Stack<UIPanelBase> comebackPanelStack = new Stack<UIPanelBase>();

    /// <summary>
    /// Popups covered by PopupDirectly, restored from the top by ClosePopupDirectly and by
    /// background clicks.
    /// </summary>
    private Stack<UIPopupBase> previousPopUpStack = new Stack<UIPopupBase>();
    private Stack<UIPopupBase> comebackPopUpStack = new Stack<UIPopupBase>();
    /// <summary>
    /// Popups requested through Popup while another was open; each is shown when the current one
    /// closes through HidePopup_Inner.
    /// </summary>
    private Queue<UIPopupBase> popupQueue = new Queue<UIPopupBase>();
    private Queue<UIPopupBase> comebackPopupQueue = new Queue<UIPopupBase>();

    private Queue<UICutInBase> cutInQueue = new Queue<UICutInBase>();

    public string GetCurrentPanel() {
        // Returns the full type name, including any namespace, or the text null when there is no
        // panel.
        return currentPanel != null
            ? currentPanel.GetType().ToString()
            : "null";
    }

    //For Clear Cache Canvas
    public string GetTopUI() {
        // Priority is cut-in, then popup, then panel; only the short type name is returned.
        if (currentCutIn != null)
            return currentCutIn.GetType().Name;
        if (currentPopup != null)
            return currentPopup.GetType().Name;
        if (currentPanel != null)
            return currentPanel.GetType().Name;

        return "null";
    }

    private void Awake() {
        mInstance = this;
        // Multi-touch is switched off for the whole app here.
        Input.multiTouchEnabled = false;

        GameObject source = StaticDataGetter.LoadUI(
                                typeof(LifeTimeMessagePanel).Name);
        // The life-time message panel is created once and reused by every ShowLifeTimeMessage
        // call.
        lifeTimePanel = Instantiate(source, popupPanelTrans)
                            .GetComponent<LifeTimeMessagePanel>();

        myCanvas = GetComponent<Canvas>();
    }

    private void Start() {
    }

    void OnDestroy() {
        mInstance = null;
    }

    public void PrintPreviousStack() {
        Debug.Log("ui stack.count = " + previousPanelStack.Count);
        if (previousPanelStack.Count > 0) {
            Debug.Log("top of ui stack = " + previousPanelStack.Peek());
            foreach (UIBase ui in previousPanelStack) {
                Debug.Log("ui = " + ui.GetType().ToString());
            }
        }
    }

    public void PrintCurrentPanel() {
        Debug.Log("show " + currentPanel.GetType().ToString());
        // Besides logging, this also calls Show on the current panel, so it needs a non-null
        // currentPanel.
        currentPanel.Show();
    }

    public void PrintUiTable() {
        Debug.Log("uitable.count = " + uiTable.Count);
        foreach (var pair in uiTable) {
            Debug.Log("key = " + pair.Key);
            Debug.Log("value = " + pair.Value);
        }
    }

    /// <summary>
    /// Hides every stacked popup, the current popup, every stacked panel and the black backdrop;
    /// the current panel and the popup queue are left as they are.
    /// </summary>
    public void ClearStack() {
        foreach (UIBase ui in previousPopUpStack) {
            if (ui != null)
                ui.Hide();
        }
        previousPopUpStack.Clear();

        if (currentPopup != null) {
            currentPopup.Hide();
            currentPopup = null;
        }

        foreach (UIBase ui in previousPanelStack) {
            if (ui != null)
                ui.Hide();
        }
        previousPanelStack.Clear();

        HideBlackPanel();
    }

    public void DeleteUiPanel(Type type) {
        // References are dropped before the object is destroyed; a deleted current popup is
        // replaced by the top stacked popup, without showing it again.
        if (currentPanel?.GetType() == type) {
            currentPanel = null;
        }

        if (currentPopup?.GetType() == type) {
            if (previousPopUpStack.Count > 0) {
                currentPopup = previousPopUpStack.Pop();
            }
            else {
                currentPopup = null;
            }
        }

        // Types not in uiTable are skipped, so deleting the same type twice has no further effect.
        if (uiTable.ContainsKey(type)) {
            Destroy(uiTable[type].gameObject);
            uiTable.Remove(type);
        }
    }

    /// <summary>
    /// Only the back stack is searched; currentPanel itself is not checked.
    /// </summary>
    public Boolean IsInPanelStack(Type toFind) {
        foreach (UIBase ui in previousPanelStack) {
            if (ui != null && ui.GetType() == toFind) {
                return true;
            }
        }
        return false;
    }

    public void ShowMessage(string message) {
        // Each call creates a new message instance under the popup layer and puts it last so it
        // draws on top.
        GameObject source = StaticDataGetter.LoadUI(
                                typeof(FadeInMessagePanel).Name);
        FadeInMessagePanel obj = Instantiate(source)
                                    .GetComponent<FadeInMessagePanel>();
        obj.transform.SetParent(popupPanelTrans);
        obj.SetText(message);
        obj.transform.SetAsLastSibling();
        obj.Show();
    }

    public void ShowLifeTimeMessage(string message, float time) {
        // Stopping the running coroutine and hiding first lets a new message replace one still on
        // screen instead of running two timers.
        lifeTimePanel.StopAllCoroutines();
        lifeTimePanel.Hide();
        lifeTimePanel.StartCoroutine(lifeTimePanel.ShowMessage(message, time));
    }

    /// <summary>
    /// Shows the popup on top without a backdrop and without setting currentPopup, so the queue and
    /// stack logic never sees it.
    /// </summary>
    public T FadeIn<T>(Action onFinishCallback = null) where T : UIPopupBase {
        T ui = GetPanel<T>(EUIPanelType.Popup);
        ui.transform.SetAsLastSibling();
        ui.Show(onFinishCallback);
        return ui;
    }

    public T Popup<T>(Action onFinishCallback = null, bool showWithTransparentPanel = false) where T : UIPopupBase {
        T ui = GetPanel<T>(EUIPanelType.Popup);

        // With a popup already open the new one waits in popupQueue; onFinishCallback and
        // showWithTransparentPanel are then not used, since the queue later shows it through
        // ShowPopup.
        if (currentPopup != null) {
            popupQueue.Enqueue(ui);
        }
        else {
            if (showWithTransparentPanel)
                ShowPopup_WithTransparentPanel(ui, onFinishCallback);
            else
                ShowPopup(ui, onFinishCallback);
        }
        return ui;
    }

    private void ShowPopup(UIPopupBase panel, Action onFinishCallback = null) {
        // The backdrop is moved to the end of the sibling list before the popup, so the popup ends
        // up directly above it.
        BlackPanel blackpanel = GetPanel<BlackPanel>(EUIPanelType.Popup);
        blackpanel.SetNumberOfBlurs(panel.blackPanelNumberOfBlurs);
        blackpanel.OnClick_Callback = OnClick_BlackBackground;
        blackpanel.Show();
        blackpanel.transform.SetAsLastSibling();
        panel.transform.SetAsLastSibling();
        panel.Show(onFinishCallback);
        currentPopup = panel;
        // The popup keeps its own canvas order and the backdrop goes bLACK_PANEL_REMOVE_ORDER
        // below it, e.g. 20 and 15.
        int panelOrder = panel.getCanvasOrder();
        blackpanel.setCanvasOrder(panelOrder - bLACK_PANEL_REMOVE_ORDER);
        panel.setCanvasOrder(panelOrder);
    }

    private void ShowPopup_WithTransparentPanel(UIPopupBase panel, Action onFinishCallback = null) {
        // Same as ShowPopup but with the transparent backdrop, no blur setting and the transparent
        // click handler.
        TransparentPanel blackpanel = GetPanel<TransparentPanel>(EUIPanelType.Popup);
        blackpanel.OnClick_Callback = OnClick_TransparentBackground;
        blackpanel.Show();
        blackpanel.transform.SetAsLastSibling();
        panel.transform.SetAsLastSibling();
        panel.Show(onFinishCallback);
        currentPopup = panel;
        int panelOrder = panel.getCanvasOrder();
        blackpanel.setCanvasOrder(panelOrder - bLACK_PANEL_REMOVE_ORDER);
        panel.setCanvasOrder(panelOrder);
    }

    public T ClosePopup<T>(Action onFinishCallback = null) where T : UIPopupBase {
        T panel = GetPanel<T>(EUIPanelType.Popup);

        // Closing a popup whose container is inactive returns it untouched.
        if (!panel.container.activeSelf)
            return panel;

        if (panel.GetComponent<Animator>() != null) {
            // Clearing a pending PopUp trigger keeps the animator from playing the open animation
            // again after this close.
            panel.GetComponent<Animator>().ResetTrigger("PopUp");
        }

        HidePopup_Inner(panel, onFinishCallback);
        return panel;
    }

    public T CutIn<T>(Action onFinishCallback = null) where T : UICutInBase {
        T ui = GetPanel<T>(EUIPanelType.CutIn);
        ShowCutIn(ui, onFinishCallback);
        return ui;
    }

    public void ShowCutIn(UICutInBase panel, Action onFinishCallback = null) {
        panel.transform.SetAsLastSibling();
        panel.Show(onFinishCallback);
        // Only the latest cut-in is tracked; showing another replaces the reference.
        currentCutIn = panel;
    }

    public T HideCutIn<T>(Action callBack = null) where T : UICutInBase {
        T ui = GetPanel<T>(EUIPanelType.CutIn);
        ui.Hide(callBack);
        // currentCutIn is cleared whichever cut-in type is hidden.
        currentCutIn = null;
        return ui;
    }

    public void OnClick_BlackBackground() {
        if (currentPopup != null) {
            // The popup is told about the click first; currentPopup is read again afterwards so a
            // handler that changed it is respected.
            currentPopup.OnHide_ByBlackBackground();
            if (currentPopup != null && currentPopup.AutoHideByBlackBackground) {
                // With no stacked popups the close drains the queue; otherwise the top stacked
                // popup is restored.
                if (previousPopUpStack.Count == 0) {
                    HidePopup_Inner(currentPopup);
                }
                else {
                    HidePopupDirectly_Inner(currentPopup);
                }
            }
        }
    }

    public void OnClick_TransparentBackground() {
        if (currentPopup != null) {
            // Mirror of OnClick_BlackBackground that passes true so the transparent backdrop is
            // the one hidden.
            currentPopup.OnHide_ByBlackBackground();
            if (currentPopup != null && currentPopup.AutoHideByBlackBackground) {
                if (previousPopUpStack.Count == 0) {
                    HidePopup_Inner(currentPopup, null, true);
                }
                else {
                    HidePopupDirectly_Inner(currentPopup, null, true);
                }
            }
        }
    }

    private void HidePopup_Inner(UIPopupBase popup, Action onFinishCallback = null, bool showWithTransparentPanel = false) {
        // All follow-up work waits for the hide callback: backdrop hidden, caller callback run,
        // then the next queued popup shown or currentPopup cleared.
        popup.Hide(() => {
            if (showWithTransparentPanel)
                HideTransparentPanel();
            else
                HideBlackPanel();

            if (onFinishCallback != null) {
                onFinishCallback();
            }

            if (popupQueue.Count > 0) {
                ShowPopup(popupQueue.Dequeue());
            }
            else {
                currentPopup = null;
            }
        });
    }

    private void HidePopupDirectly_Inner(UIPopupBase popup, Action onFinishCallback = null, bool showWithTransparentPanel = false) {
        // Unlike HidePopup_Inner, the state below changes at once and only the caller's callback
        // waits for the hide.
        popup.Hide(() => {
            if (onFinishCallback != null) {
                onFinishCallback();
            }
        });

        // The top stacked popup becomes current: with B stacked under current C, closing C makes B
        // current.
        if (previousPopUpStack.Count > 0) {
            currentPopup = previousPopUpStack.Pop();
        }
        else {
            currentPopup = null;
        }

        // A restored popup is brought back to front, the black backdrop is moved just below it or
        // the transparent one hidden, and its OnShowAnimationOver runs again instead of a new
        // Show.
        if (currentPopup != null && popup != currentPopup) {
            currentPopup.transform.SetAsLastSibling();

            int panelOrder = currentPopup.getCanvasOrder();

            if (showWithTransparentPanel) {
                TransparentPanel transparentpanel = GetPanel<TransparentPanel>(EUIPanelType.Panel);
                transparentpanel.setCanvasOrder(panelOrder - bLACK_PANEL_REMOVE_ORDER);
                transparentpanel.Hide();
            }
            else {
                BlackPanel blackpanel = GetPanel<BlackPanel>(EUIPanelType.Panel);
                blackpanel.SetNumberOfBlurs(currentPopup.blackPanelNumberOfBlurs);
                blackpanel.SwitchScreenShot();
                blackpanel.setCanvasOrder(panelOrder - bLACK_PANEL_REMOVE_ORDER);
            }
            currentPopup.setCanvasOrder(panelOrder);

            currentPopup.OnShowAnimationOver();
        }
        else if (popupQueue.Count > 0) {
            ShowPopup(popupQueue.Dequeue());
        }
        else {
            if (showWithTransparentPanel)
                HideTransparentPanel();
            else
                HideBlackPanel();
        }
    }

    public T PopupDirectly<T>(Action onFinishCallback = null, bool showWithTransparentPanel = false) where T : UIPopupBase {
        T ui = GetPanel<T>(EUIPanelType.Popup);

        // Asking for the popup that is already current only runs OnShowAnimationOver again.
        if (currentPopup == ui) {
            ui.OnShowAnimationOver();
            return ui;
        }

        if (currentPopup != null) {
            // The open popup is kept on previousPopUpStack, still shown, beneath the new one.
            previousPopUpStack.Push(currentPopup);
        }

        if (showWithTransparentPanel)
            ShowPopup_WithTransparentPanel(ui, onFinishCallback);
        else
            ShowPopup(ui, onFinishCallback);
        return ui;
    }

    public T ClosePopupDirectly<T>(Action onFinishCallback = null) where T : UIPopupBase {
        T panel = GetPanel<T>(EUIPanelType.Popup);

        // Returns null, not the panel, when it is inactive or being deleted, so callers need to
        // check the result.
        if (!panel.container.activeSelf || panel.isDeleting)
            return null;

        HidePopupDirectly_Inner(panel, onFinishCallback);

        return panel;
    }

    public void HideBlackPanel() {
        BlackPanel blackPanel = GetPanel<BlackPanel>(EUIPanelType.Popup);
        blackPanel.Hide();
    }

    public void HideTransparentPanel() {
        TransparentPanel TransparentPanel = GetPanel<TransparentPanel>(EUIPanelType.Popup);
        TransparentPanel.Hide();
    }

    public void SetBlackPanelAfterHide() {
        // Shows the black backdrop again and puts currentPopup above it; currentPopup must not be
        // null.
        BlackPanel blackpanel = GetPanel<BlackPanel>(EUIPanelType.Popup);
        blackpanel.Show();
        blackpanel.transform.SetAsLastSibling();

        currentPopup.transform.SetAsLastSibling();
    }

    public override T ShowPanel<T>(Action onFinishCallback = null) {
        // Showing the panel that is already current returns it without running the base show
        // again.
        if (currentPanel == GetPanel<T>(EUIPanelType.Panel))
            return GetPanel<T>(EUIPanelType.Panel);

        // A main panel from NewBottomBar.NewMainPanels, matched by type name, or the login panel
        // starts a fresh navigation root, so all stacks are hidden and cleared first.
        if (Enum.TryParse<NewBottomBar.NewMainPanels>(typeof(T).ToString(), out var _ )
            || typeof(T) == typeof(LoginPanelNew))
            ClearStack();

        T targetPanel = base.ShowPanel<T>(onFinishCallback);

        if (targetPanel != null) {
            targetPanel.transform.SetAsLastSibling();

            // The old panel is pushed so HidePanel can return to it; showing the same panel again
            // does not push it onto itself.
            if(currentPanel != null && currentPanel != targetPanel)
            {
                previousPanelStack.Push(currentPanel);
            }
            currentPanel = targetPanel;
        }

        return targetPanel;
    }



    public override T HidePanel<T>(Action onFinishCallback = null) {
        // Pops the previous panel before hiding, then shows it in the hide callback; with an empty
        // stack no panel becomes current. The panel hidden is T, whether or not T is currentPanel.
        T targetPanel = GetPanel<T>(EUIPanelType.Panel);

        if (previousPanelStack.Count > 0) {
            currentPanel = previousPanelStack.Pop();
            Debug.Log("current = " + currentPanel.ToString());
        }
        else {
            currentPanel = null;
        }
        targetPanel.Hide(() => {
            if (onFinishCallback != null) {
                onFinishCallback();
            }
            currentPanel?.Show();
            Debug.Log("hideover animation fin callback");
        });

        return targetPanel;
    }

    public T ShowBar<T>(Action onFinishCallback = null) where T : UIBarBase {
        T ui = GetPanel<T>(EUIPanelType.Bar);
        ui.Show(onFinishCallback);
        return ui;
    }

    public T HideBar<T>(Action onFinishCallback = null) where T : UIBarBase {
        T ui = GetPanel<T>(EUIPanelType.Bar);
        ui.Hide(onFinishCallback);
        return ui;
    }

    public void SaveComebackUIPanel(bool hide = true) {
        // Everything from any earlier save is dropped first.
        comebackPopUpStack.Clear();
        comebackPopupQueue.Clear();
        comebackPanelList.Clear();
        comebackPanelStack.Clear();

        // Popping into another stack reverses order; LoadComebackUIPanel reverses it again, so the
        // original order comes back.
        while (previousPopUpStack.Count > 0) {
            comebackPopUpStack.Push(previousPopUpStack.Pop());
        }
        // currentPopup goes on top of the comeback stack if any popups were stacked, else at the
        // head of the comeback queue, where Load looks for it first; it is stored even when null.
        // Example: stack B over A with C current saves as C, A, B, and Load makes C current with B
        // over A again.
        if (comebackPopUpStack.Count > 0) {
            comebackPopUpStack.Push(currentPopup);
        }
        else {
            comebackPopupQueue.Enqueue(currentPopup);
        }
        currentPopup = null;

        while (popupQueue.Count > 0) {
            comebackPopupQueue.Enqueue(popupQueue.Dequeue());
        }

        // Every UI in uiTable whose container is active is remembered, and hidden unless hide is
        // false.
        foreach (var item in uiTable) {
            if (item.Value.container.activeSelf) {
                comebackPanelList.Add(item.Value);
                if (hide)
                    item.Value.container.SetActive(false);
                Debug.Log("save panel " + item.Value);
            }
        }

        while (previousPanelStack.Count > 0) {
            comebackPanelStack.Push(previousPanelStack.Pop());
        }
        previousPanelStack.Clear();

        // currentPopup and currentPanel are both null after saving.
        currentPanel = null;
    }

    public void LoadComebackUIPanel() {
        if (comebackPopUpStack.Count > 0) {
            currentPopup = comebackPopUpStack.Pop();
        }
        else {
            // Save always leaves an entry here or on the stack, so Load after Save never dequeues
            // from an empty queue; a second Load without a new Save throws
            // InvalidOperationException.
            currentPopup = comebackPopupQueue.Dequeue();
        }

        while (comebackPopUpStack.Count > 0) {
            previousPopUpStack.Push(comebackPopUpStack.Pop());
        }

        while (comebackPopupQueue.Count > 0) {
            popupQueue.Enqueue(comebackPopupQueue.Dequeue());
        }

        // currentPanel ends as the last UIPanelBase in the saved list, which follows uiTable's
        // enumeration order at save time.
        foreach (UIBase item in comebackPanelList) {
            item.container.SetActive(true);

            if (typeof(UIPanelBase).IsAssignableFrom(item.GetType())) {
                UIPanelBase temp = (UIPanelBase)item;
                currentPanel = temp;
            }

            // OnShowOver is called only for strict subclasses of UIPanelBase; other restored UIs
            // are just reactivated.
            if (item.GetType().IsSubclassOf(typeof(UIPanelBase)))
            {
                item.OnShowOver();
            }
        }

        while (comebackPanelStack.Count > 0) {
            previousPanelStack.Push(comebackPanelStack.Pop());
        }

        // Without a restored popup no backdrop is shown.
        if (currentPopup == null)
            return;

        currentPopup.transform.SetAsLastSibling();
        // The black backdrop is shown under the restored popup even if that popup had been opened
        // with the transparent one.
        BlackPanel blackPanel = GetPanel<BlackPanel>(EUIPanelType.Panel);
        blackPanel.setCanvasOrder(currentPopup.getCanvasOrder() - bLACK_PANEL_REMOVE_ORDER);
        blackPanel.Show();
    }

    public bool CheckSomeChestIsCounting()
    {
        // True if any chest is in Cycle_Countdown and its elapsed time is under its type's
        // required time: started 100 s ago with 300 s required counts, 300 s ago does not.
        bool chestIsCounting = false;
        foreach (var item in ClientDataController.Instance.fromServerData.playerData.playerChest.Values)
        {
            TimeSpan timeDiff = TimeControl.GetNowTime() - item.ChestStartTime;
            double resultSec = timeDiff.TotalSeconds;

            double limitSec = ChestMainExcelManager.Instance.GetDataByID(item.ChestTypeID).requireTime.TotalSeconds;

            if (item.ActiveStatus == EChestActiveStatus.Cycle_Countdown && resultSec < limitSec)
            {
                chestIsCounting = true;
            }
        }

        return chestIsCounting;
    }

    public void LoadAllMainPanel() {
        // Each enum member name is resolved with Type.GetType, so it must be a type name the
        // runtime can find without an assembly qualifier.
        Array panelArray = Enum.GetValues(typeof(NewBottomBar.NewMainPanels));

        foreach (var panel in panelArray) {
            Type T = Type.GetType(panel.ToString());
            // GetPanel is called by reflection because the type is only known at runtime; the
            // returned panel is discarded, only the effect of GetPanel on each main panel is
            // wanted.
            MethodInfo method = typeof(OverlapUIManager).GetMethod("GetPanel");
            MethodInfo generic = method.MakeGenericMethod(T);
            object[] parameters = new object[] { EUIPanelType.Panel };
            var uiPage = generic.Invoke(Instance, parameters);
        }
    }

    public void DeleteAllMainPanel() {
        Array panelArray = Enum.GetValues(typeof(NewBottomBar.NewMainPanels));

        foreach (var panel in panelArray) {
            // Types resolved from the enum names go through DeleteUiPanel, which clears matching
            // references and destroys the instance.
            Type T = Type.GetType(panel.ToString());

            DeleteUiPanel(T);
        }
    }

    public void Init(bool shouldLoadMain = true) {
        base.Init();

        // With shouldLoadMain, the main panels and three info popups are fetched right after base
        // initialization.
        if (shouldLoadMain) {
            LoadAllMainPanel();

            GetPanel<CardInfoPanel>(EUIPanelType.Popup);
            GetPanel<CharCardInfoPanel>(EUIPanelType.Popup);
            GetPanel<DescriptionPopup>(EUIPanelType.Popup);
        }
    }

    public void ShowNotFinishPanel() {
        // Shows a fixed 1.5-second message through the life-time panel.
        ShowLifeTimeMessage("Coming Soon!!", 1.5f);
    }

    public void SetBlackPanelToBlur(BlurEffect blurEffect, int indexToApply) {
        blurEffect.SetBlurAndShot(indexToApply);
    }

    public void InitPanelAtGameStart(FenleLin.BattleModel dataModel) {
        // Hands the battle model's players and allowed wonder types to their popups before a
        // battle starts.
        GetPanel<PlayerSelectPanel>(EUIPanelType.Popup).InitPlayersData(dataModel.players);
        GetPanel<BattleWonderBuildPanel>(EUIPanelType.Popup).Init(dataModel.arenaData.GetAllowWonderType());
    }

    public void HideAllUIBase<T>(List<T> excepts = null) where T : UIBase {
        foreach (var item in uiTable.Values) {
            // Deactivates every registered UI of type T except those whose exact runtime type
            // appears in excepts; current references and stacks are left unchanged.
            if (typeof(T).IsAssignableFrom(item.GetType())) {
                var executed = false;
                if(excepts != null)
                    for (var i = 0; i < excepts.Count; i++)
                    {
                        if (excepts[i].GetType() == item.GetType())
                        {
                            executed = true;
                        }
                    }

                if (!executed)
                    item.container.SetActive(false);
            }
        }
    }

    public void ClearCurrentRef() {
        // Drops the current references and the panel stack without hiding anything; the popup
        // stack and queues are kept.
        currentPopup = null;
        currentPanel = null;
        previousPanelStack.Clear();
    }
}
