/*
 * Keeps the room of a running battle, opens the panel and shows the seconds left, one per second.
 * When they run out, or the player resumes at once, it closes the panel and sends the resume
 * request for that room.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after login when the player still has a battle running (ResumeGameEvent):
/// counts down, then asks the server to resume that battle.
/// </summary>
public class ResumingGamePanel : UIPopupBase {
    public Text countDownText;
    public int countDownSeconds = 3;

    private int roomID;
    private Coroutine countDownCoroutine = null;

    public override bool AutoHideByBlackBackground {
        get { return false; }
    }

    public void SetRoomID(int roomID) {
        this.roomID = roomID;

        OverlapUIManager.Instance.PopupDirectly<ResumingGamePanel>();

        // Stops the countdown of an earlier call; without this, two countdowns could each send a
        // resume request.
        StopCountDownRunning();
        countDownCoroutine = StartCoroutine(CountDown());
    }

    public void StopCountDownRunning() {
        if (countDownCoroutine != null) {
            StopCoroutine(countDownCoroutine);
            countDownCoroutine = null;
        }
    }

    public void OnClick_ResumeNow() {
        StopCountDownRunning();
        ResumeGame();
    }

    private IEnumerator CountDown() {
        // With countDownSeconds 3 the text shows 3, 2, 1; at zero or less the request goes out at
        // once.
        for (int secondsLeft = countDownSeconds; secondsLeft > 0; secondsLeft--) {
            countDownText.text = secondsLeft.ToString();
            yield return new WaitForSeconds(1f);
        }

        countDownCoroutine = null;
        ResumeGame();
    }

    private void ResumeGame() {
        OverlapUIManager.Instance.ClosePopupDirectly<ResumingGamePanel>();
        ConnectionController.Instance.SendResumeGameRequst(roomID);
    }
}
