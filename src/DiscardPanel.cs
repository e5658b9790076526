using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the hand of a player who has to discard a card; the callback gets the control index of the chosen card.
/// </summary>
public class DiscardPanel : UIPopupBase
{
    public BattleCard1 cardTemplate;
    public Transform cardRoot;
    public Text descText;

    private List<BattleCard1> cardItems = new List<BattleCard1>();
    private List<int> selectableIndexes = new List<int>();
    private Action<int> onSelected;

    /// <summary>
    /// A card has to be discarded: a click on the background does not hide the popup.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public void SetData(List<AbstractRichCardBase> handCards, PlayerBase player, Action<int> callback)
    {
        onSelected = callback;
        selectableIndexes.Clear();

        // Items only grow and are reused across calls. Any extra items are hidden below.
        while (cardItems.Count < handCards.Count)
        {
            BattleCard1 item = Instantiate(cardTemplate, cardRoot);
            item.name = "DiscardCard_" + cardItems.Count;
            item.Del_OnPointerUp = OnCardClicked;
            cardItems.Add(item);
        }
        // Instances made after this start inactive because they copy the template, and the loop
        // activates the ones in use.
        cardTemplate.gameObject.SetActive(false);

        List<string> names = new List<string>();
        for (int i = 0; i < cardItems.Count; i++)
        {
            if (i < handCards.Count)
            {
                AbstractRichCardBase card = handCards[i];
                cardItems[i].SetCard(card, EBattleCard1Type.Hand);
                cardItems[i].gameObject.SetActive(true);
                // Selection is by the card's controlIndex, not its position in handCards.
                selectableIndexes.Add(card.controlIndex);
                names.Add(card.controlIndex + ": " + card.cardBaseExcel.cardName);
            }
            else
            {
                cardItems[i].SetCard(null, EBattleCard1Type.None);
                cardItems[i].gameObject.SetActive(false);
            }
        }

        if (descText != null)
        {
            // The text is the owner's account name, then one line per card such as "3: <card
            // name>".
            string owner = player != null ? player.info.playerAccountName + "\n" : string.Empty;
            descText.text = owner + string.Join("\n", names.ToArray());
        }
    }

    /// <summary>
    /// The player discards the hand card with this control index.
    /// </summary>
    public void OnClick_Discard(int cardIndex)
    {
        if (onSelected == null)
        {
            return;
        }
        if (!selectableIndexes.Contains(cardIndex))
        {
            DorvimexLogger.LogWarning("DiscardPanel: card " + cardIndex + " is not in the hand");
            return;
        }

        // The callback is cleared before it is called, so a second click or a re-entrant call does
        // nothing. Only the first choice counts until SetData is called again.
        Action<int> callback = onSelected;
        onSelected = null;
        selectableIndexes.Clear();
        callback(cardIndex);
    }

    private void OnCardClicked(BattleCard1 item)
    {
        // Hidden slots hold no card and ignore clicks.
        if (item.card != null)
        {
            OnClick_Discard(item.card.controlIndex);
        }
    }
}
