/*
 * Shows an emoji icon over a character for a fixed time. Initial hides the bubble and records the
 * character's image name, SetAnchor picks the transform to follow, and SetEmoji loads the icon and
 * shows the bubble. While the bubble is active, Update keeps it over the anchor on the overlay
 * canvas. It hides the bubble when the timer runs out or the anchor is gone, so the bubble can be
 * shown again later.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class UI_EmojiBubble : MonoBehaviour
    {
        public GameObject GO;
        public Image headIcon;
        public Text dialogText;

        public Transform anchorPoint;
        public string char_name;
        /// <summary>
        /// Seconds left before hiding; it only counts down while the object is active, because
        /// Update does not run when the object is inactive.
        /// </summary>
        float deleteTime;

        public void Initial(BattleCharacter character)
        {
            PlayerBase playerData = character.playerBaseData;
            this.gameObject.SetActive(false);
            transform.localScale = Vector3.one;
            char_name = playerData.characterCard.cardBaseExcel.imageName;
        }

        public void SetAnchor(Transform anchor)
        {
            anchorPoint = anchor;
        }

        void Update()
        {
            if (anchorPoint != null)
            {
                // Projects the anchor to the screen with the main camera, converts that point into
                // the overlay canvas, then back to world space on that canvas so the bubble sits
                // over the character.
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

        public void SetEmoji(int playerIndex, string dialogIndex)
        {
            // The emoji type from the table row and the stored image name together pick the
            // sprite.
            string temp = EmojiRelatedExcelManager.Instance.GetDataByID(dialogIndex).emojiType;
            headIcon.sprite = StaticDataGetter.LoadEmojiSprite(this.char_name, temp);

            // Positions the bubble at once, before Update next runs, so it appears over the anchor
            // in its first visible frame.
            var tPos = Camera.main.WorldToScreenPoint(anchorPoint.position);
            tPos.z = 10;
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
            tPos, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
            tPos = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);
            transform.position = tPos;

            this.gameObject.SetActive(true);
            deleteTime = GameDefinitions.Instance.DIALOG_CLOSE_TIME;
        }
    }
}
