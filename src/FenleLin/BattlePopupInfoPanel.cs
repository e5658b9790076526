using UnityEngine;
using Dorvimex.Game.Entity;

namespace FenleLin
{
	/// <summary>
	/// The popup that describes what the player holds the pointer on: a card (BattleCardInfoPanel)
	/// or a board slot or wonder (BattleSlotInfoPanel).
	/// </summary>
	public class BattlePopupInfoPanel : UIPopupBase
	{
		public BattleCardInfoPanel cardInfoPanel;
		public BattleSlotInfoPanel slotInfoPanel;

		/// <summary>
		/// Screen offset of the slot popup from the pointer.
		/// </summary>
		public Vector2 slotPopupOffset = new Vector2(0f, 150f);

		/// <summary>
		/// Each flag is set by the matching SetData and cleared only in InitOnce. ShowPanel
		/// therefore shows a part once it has had data, even if that data is from an earlier hover.
		/// </summary>
		private bool hasCardData = false;
		private bool hasSlotData = false;

		public void InitOnce()
		{
			hasCardData = false;
			hasSlotData = false;
			HideAllPanel();
		}

		public void SetData(AbstractRichCardBase card, PlayerBase player)
		{
			cardInfoPanel.SetData(card, player);
			hasCardData = true;
		}

		public void SetData(MapGridSlot slot)
		{
			slotInfoPanel.SetData(slot);
			hasSlotData = true;
		}

		public void SetData(WonderSundry wonder, bool isAlly)
		{
			slotInfoPanel.SetData(wonder, isAlly);
			hasSlotData = true;
		}

		/// <summary>
		/// Shows the part of the given type, when it has data, and hides the other.
		/// </summary>
		public void ShowPanel(EBattlePopupType type)
		{
			// A part that has no data is treated as nothing to show, so the whole popup hides
			// instead of showing an empty part.
			bool showCard = type == EBattlePopupType.Card && hasCardData;
			bool showSlot = type == EBattlePopupType.Slot && hasSlotData;

			if (!showCard && !showSlot)
			{
				HideAllPanel();
				return;
			}

			container.SetActive(true);
			SetPartActive(cardInfoPanel, showCard);
			SetPartActive(slotInfoPanel, showSlot);
		}

		/// <summary>
		/// Puts the slot part next to the pointer, kept inside the screen.
		/// </summary>
		public void SetPosition()
		{
			// With no canvas the panel keeps its last position.
			if (OverlapUIManager.Instance == null || OverlapUIManager.Instance.myCanvas == null)
			{
				return;
			}

			Vector3 screenPosition = Input.mousePosition;
			// The clamp is applied to the offset anchor point, not the panel's extent. For
			// example, a pointer at y 1000 on a 1080-pixel screen with the 150 offset lands at
			// 1080.
			screenPosition.x = Mathf.Clamp(screenPosition.x + slotPopupOffset.x, 0f, Screen.width);
			screenPosition.y = Mathf.Clamp(screenPosition.y + slotPopupOffset.y, 0f, Screen.height);

			Canvas canvas = OverlapUIManager.Instance.myCanvas;
			Vector3 worldPosition;
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, screenPosition, canvas.worldCamera, out worldPosition))
			{
				slotInfoPanel.transform.position = worldPosition;
			}
		}

		public void HideAllPanel()
		{
			SetPartActive(cardInfoPanel, false);
			SetPartActive(slotInfoPanel, false);
			container.SetActive(false);
		}

		/// <summary>
		/// Show runs only when the container is inactive, so repeated ShowPanel calls don't replay
		/// it. Hiding turns off both the object and its container, so the next activation runs Show
		/// again.
		/// </summary>
		private void SetPartActive(UIPanelBase part, bool isActive)
		{
			if (isActive)
			{
				part.gameObject.SetActive(true);
				if (!part.container.activeSelf)
				{
					part.Show();
				}
			}
			else
			{
				part.gameObject.SetActive(false);
				part.container.SetActive(false);
			}
		}
	}
}
