/*
 * Sets the card views of a deck panel and shows or hides it, toggling by whether its container is
 * currently active.
 */
using System.Collections.Generic;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

public class BattleDeckPanel : UIBase
{

    public List<BattleCard1> deckCards;

    public void SetDeckCards(List<AbstractRichCardBase> deckCardDatas)
    {
        // deckCards must hold at least as many views as there are cards; views past the data count
        // keep their earlier content.
        for (int i = 0; i < deckCardDatas.Count; i++)
        {
            deckCards[i].SetCard(deckCardDatas[i], EBattleCard1Type.Deck);
        }
    }

    public void OnClick_ToggleDeck()
    {
        if (container.activeInHierarchy)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void ShowDeck()
    {
        Show();
    }

    public void HideDeck()
    {
        Hide();
    }
}
