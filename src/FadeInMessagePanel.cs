using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message made for one use (OverlapUIManager.ShowMessage): it shows its text
/// for lifeTime seconds, then removes itself.
/// </summary>
public class FadeInMessagePanel : UIBase {
    public Text messageText;
    public float lifeTime = 2f;

    public void SetText(string message) {
        messageText.text = message;
    }

    public override void OnShowOver() {
        base.OnShowOver();
        // The timer starts once the show animation has finished, so lifeTime counts only time
        // fully shown.
        StartCoroutine(WaitAndDestroy());
    }

    private IEnumerator WaitAndDestroy() {
        yield return new WaitForSeconds(lifeTime);
        // The object is destroyed after the hide has finished; a panel is never reused.
        Hide(() => Destroy(gameObject));
    }
}
