using System;

/// <summary>
/// The see-through background behind a popup shown with showWithTransparentPanel:
/// a click on it calls OnClick_Callback (OverlapUIManager.OnClick_TransparentBackground).
/// </summary>
public class TransparentPanel : UIPopupBase {
    public Action OnClick_Callback;

    /// <summary>
    /// With no callback set, a click on the background does nothing.
    /// </summary>
    public void OnClick_Whole() {
        if (OnClick_Callback != null)
            OnClick_Callback();
    }
}
