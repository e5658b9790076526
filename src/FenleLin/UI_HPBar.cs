/*
 * Keeps a character's life bar on the overlay canvas over its head. InitHPBar colours it for ally
 * or rival and places it, SetHPValue redraws the fill and the number, and LateUpdate moves it each
 * frame after the anchor has moved. SetEnable(false) drops the anchor, which stops the following
 * until the next InitHPBar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    /// <summary>
    /// The life bar that follows a character's head on the battle screen.
    /// </summary>
    public class UI_HPBar : MonoBehaviour
    {
        public Image HPImage;
        public Image HPPanelImage;
        public Text nameText;
        public Text HPText;

        public Transform anchorPoint;

        public void SetEnable(bool isEnable)
        {
            gameObject.SetActive(isEnable);
            if (!isEnable)
            {
                anchorPoint = null;
            }
        }

        public void InitHPBar(PlayerBase player, Transform anchor, bool isSelf)
        {
            anchorPoint = anchor;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;

            if (nameText != null)
            {
                nameText.text = player.info.playerAccountName;
                nameText.color = isSelf ? BattleDisplayUtilities.BATTLE_ALLY_HP_NAME : BattleDisplayUtilities.BATTLE_RIVAL_HP_NAME;
            }
            if (HPImage != null)
            {
                HPImage.color = isSelf ? BattleDisplayUtilities.BATTLE_ALLY_HP_BAR : BattleDisplayUtilities.BATTLE_RIVAL_HP_BAR;
            }
            if (HPPanelImage != null)
            {
                HPPanelImage.color = isSelf ? BattleDisplayUtilities.BATTLE_ALLY_HP_PANEL : BattleDisplayUtilities.BATTLE_RIVAL_HP_PANEL;
            }

            SetHPValue(player);
            // Placing the bar now keeps it from showing at its old spot until the next LateUpdate.
            FollowAnchor();
        }

        public void SetHPValue(PlayerBase player)
        {
            int maxLife = player.info.maxLife;
            // Life is clamped to the range 0 to maxLife: life -5 of 100 shows 0 and an empty bar,
            // and 120 of 100 shows 100 and a full bar. With maxLife 0 the bar is empty and life is
            // not capped.
            int life = player.currentLife < 0 ? 0 : player.currentLife;
            if (maxLife > 0 && life > maxLife)
            {
                life = maxLife;
            }

            if (HPImage != null)
            {
                HPImage.fillAmount = maxLife > 0 ? (float)life / maxLife : 0f;
            }
            if (HPText != null)
            {
                HPText.text = life.ToString();
            }
        }

        private void LateUpdate()
        {
            FollowAnchor();
        }

        private void FollowAnchor()
        {
            // Without an anchor, a main camera or the overlay canvas, the bar simply stays where
            // it is.
            if (anchorPoint == null || Camera.main == null || OverlapUIManager.Instance == null || OverlapUIManager.Instance.myCanvas == null)
            {
                return;
            }

            var tPos = Camera.main.WorldToScreenPoint(anchorPoint.position);
            tPos.z = 10;
            Vector2 localPoint;
            // The head's screen point becomes a point on the canvas, seen through the canvas
            // camera, and then a world position the bar can take.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
                tPos, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
            transform.position = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);
        }
    }
}
