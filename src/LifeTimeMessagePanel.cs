using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one short message line of the UI (OverlapUIManager.ShowLifeTimeMessage):
/// shows a text for a while, then hides.
/// </summary>
public class LifeTimeMessagePanel : UIBase {
    public Text messageText;

    private bool isShowingMessage = false;

    private void Start() {
        // Start can run after ShowMessage has already shown the panel, so it hides only when
        // nothing is showing.
        if (!isShowingMessage && container != null)
            container.SetActive(false);
    }

    public IEnumerator ShowMessage(string message, float time) {
        isShowingMessage = true;
        messageText.text = message;
        // Moved last among its siblings so it draws over them.
        transform.SetAsLastSibling();
        Show();

        yield return new WaitForSeconds(time);

        Hide();
        isShowingMessage = false;
    }
}
