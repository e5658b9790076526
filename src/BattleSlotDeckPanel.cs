/*
 * Shows the slot deck in battle. The first card of a list becomes a draggable top card, the next
 * ones fill a fixed row of card views that can be expanded or collapsed, and a label counts the
 * cards that do not fit. InitOnce wires the top card and finds the trash-can animator, while Init
 * and OnGameOver reset the deck to empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FenleLin;
using Dorvimex.Core.Libraries;

public class BattleSlotDeckPanel : UIPanelBase
{

	public BattleInputPanel1 inputPanel;
    public GameObject slotDeckTopCardContainer;
	public GameObject slotDeck;
	public GameObject trashCanPanel;
	public BattleCard1 slotDeckTopCard;
	public List<BattleCard1> slotDeckCards;

	public Text countText;
	public Image noCardImage;

	Animator anim_TrashCan;
	const string animBool_Active = "Active";
	public void InitOnce(Action<BattleCard1, GameObject> cardOperationCallBack)
	{
		// The caller's callback sees the top card and its container first. Afterwards, pressing
		// the card or starting to drag it collapses the expanded deck.
		cardOperationCallBack(slotDeckTopCard, slotDeckTopCardContainer);
		slotDeckTopCard.Del_OnPointerDown += (c)=>{
			HideDeck();
		};
		slotDeckTopCard.Del_BeginDragging += (c)=>{
			HideDeck();
		};
		slotDeckTopCard.Del_EndDragging += (c)=>{
		};
		anim_TrashCan = trashCanPanel.GetComponent<Animator>();
	}
	public void Init()
	{
		RefreshDeckCards(new List<AbstractRichCardBase>());
		this.HideDeck();
		trashCanPanel.SetActive(false);
	}
	public void WhenTimesUp()
	{
		trashCanPanel.SetActive(false);
	}
	public void OnGameOver()
	{
		RefreshDeckCards(new List<AbstractRichCardBase>());
		SetTrashCan(false);
		trashCanPanel.SetActive(false);
	}
	public void RefreshDeckCards(List<AbstractRichCardBase> cardDatas)
	{
		this.HideDeck();
		// 更新显示
		if(cardDatas.Count > 0)
		{
			slotDeckTopCard.SetCard(cardDatas[0], EBattleCard1Type.Slot);
			// If the input panel is currently using the top card, the card is not moved back. Its
			// raycasts are turned off and the trash can appears.
			if(inputPanel.currentUsingCard != slotDeckTopCard)
			{
				slotDeckTopCard.ShowCard_LocalPos(Vector3.zero);
				trashCanPanel.SetActive(false);
			}
			else
			{
				slotDeckTopCard.SetRaycastTarget(false);
				trashCanPanel.SetActive(true);
			}
		}
		else
		{
			slotDeckTopCard.SetCard(null, EBattleCard1Type.None);
			slotDeckTopCard.HideCard();
		}
		for(int i = 0; i < slotDeckCards.Count; i++)
		{
			if(i + 1 < cardDatas.Count)
			{
				slotDeckCards[i].SetCard(cardDatas[i + 1], EBattleCard1Type.Slot);
				slotDeckCards[i].gameObject.SetActive(true);
			}
			else
			{
				slotDeckCards[i].SetCard(null, EBattleCard1Type.None);
				slotDeckCards[i].gameObject.SetActive(false);
			}
		}
		// 更新底牌数显示
		this.noCardImage.gameObject.SetActive(cardDatas.Count == 0);
		// With 4 row views and 7 cards, 1 card on top and 4 in the row leave 2, so the label reads
		// "+2". With 5 or fewer cards the label is empty.
		this.countText.text = cardDatas.Count > slotDeckCards.Count + 1 ? "+" + (cardDatas.Count -(slotDeckCards.Count + 1)) : string.Empty;
	}
	// 切换底牌的显示
	public void OnClick_ToggleDeck()
	{
		slotDeck.SetActive(!slotDeck.activeInHierarchy);
	}
	public void HideDeck()
	{
		slotDeck.SetActive(false);
	}
	public void SetTrashCan(bool isEnabled)
	{
		// Before InitOnce has run the animator is unset, so this does nothing.
		if(this.anim_TrashCan != null)
		{
			this.anim_TrashCan.SetBool(animBool_Active, isEnabled);
		}
	}
}
