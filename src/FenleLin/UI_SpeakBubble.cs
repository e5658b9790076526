/*
 * Shows a localized voice line in a bubble over a player for a fixed time. Initial hides the
 * bubble and loads the player's token as the head icon, SetAnchor picks the transform to follow,
 * and SetDialog fills in the text and shows the bubble. While the bubble is active, Update keeps
 * it over the anchor on the overlay canvas and hides it on timeout or when the anchor is gone.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class UI_SpeakBubble : MonoBehaviour
    {
        public GameObject GO;
        public Image headIcon;
        public Text dialogText;

        public Transform anchorPoint;
        /// <summary>
        /// Localization category for the lines; the dialog index, written as a string, is the key
        /// within it.
        /// </summary>
        static string s_CharVoiceTextCategory = "CharVoiceTextCategory";
        float maxSizeDelta;
        /// <summary>
        /// Seconds left before hiding; SetDialog resets it, and it only counts down while the
        /// bubble is active.
        /// </summary>
        float deleteTime;

        public void Initial(PlayerBase player)
        {
            this.gameObject.SetActive(false);
            headIcon.sprite = StaticDataGetter.LoadRoleToken(player.characterCard.cardBaseExcel.imageName);
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
        }

        public void SetAnchor(Transform anchor)
        {
            anchorPoint = anchor;
        }

        void Update()
        {
            if (anchorPoint != null)
            {
                // Converts the anchor's screen position to a point on the overlay canvas and back
                // to world space on that canvas, so the bubble tracks the player on screen.
                var tPos = Camera.main.WorldToScreenPoint(anchorPoint.position);
                tPos.z = 10;
                Vector2 localPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
                tPos, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
                tPos = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);
                transform.position = tPos;
            }

            deleteTime -= Time.deltaTime;
            if (deleteTime <= 0f || anchorPoint == null)
            {
                this.gameObject.SetActive(false);
            }
        }

        public void SetDialog(int dialogIndex)
        {
            // Nothing is shown while voice is turned off in the client's local data, and index 0
            // means there is no line.
            if (!ClientDataController.Instance.clientLocalData.voice_on) return;

            if (dialogIndex == 0)
            {
                return;
            }

            // Example: index 12 looks up the key "12" in that category.
            string text = Localizer.GetLocalization(s_CharVoiceTextCategory, dialogIndex.ToString(), true);

            // Positions the bubble before showing it, so its first visible frame is already over
            // the anchor.
            var tPos = Camera.main.WorldToScreenPoint(anchorPoint.position);
            tPos.z = 10;
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
                tPos, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
            tPos = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);
            transform.position = tPos;

            this.gameObject.SetActive(true);
            dialogText.text = text;
            deleteTime = GameDefinitions.Instance.DIALOG_CLOSE_TIME;
        }
    }
}
