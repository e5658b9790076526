/*
 * Rebuilds the deck list from the player's decks on every show, which also clears any selection.
 * Selecting a deck stores its key and deselects the other rows. The start button then sends that
 * key to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;

/// <summary>
/// The older matchmaking page: the player's decks as DeckPanelInMatchPre, one of them selected,
/// and a button that starts matchmaking with the selected deck.
/// </summary>
public class MatchMakingPanel : UIPanelBase
{
    public Transform deckListTrans;
    public GameObject deckPanelInMatchPre;
    public ButtonAnimationComponent startMatchButton;

    private List<DeckPanelInMatchPre> deckPanels = new List<DeckPanelInMatchPre>();
    private int selectedDeckKey = -1;

    protected override void OnShow()
    {
        base.OnShow();
        InitDeckList();
    }

    void InitDeckList()
    {
        deckPanels.Clear();
        foreach (Transform child in deckListTrans)
        {
            Destroy(child.gameObject);
        }

        foreach (var pair in ClientDataController.Instance.fromServerData.playerData.playerDeck)
        {
            DeckPanelInMatchPre panel = Instantiate(deckPanelInMatchPre, deckListTrans).GetComponent<DeckPanelInMatchPre>();
            panel.Init(pair.Value, this);
            deckPanels.Add(panel);
        }

        // The page starts with no deck chosen and the start button disabled, so a rebuilt list
        // never keeps an old key.
        CancelDeck();
    }

    public void SelectNewDeck(int deckKey)
    {
        selectedDeckKey = deckKey;

        // only one deck is selected at a time
        for (int i = 0; i < deckPanels.Count; i++)
        {
            // Rows without deck data are skipped, and the row of the chosen deck is left as it is.
            if (deckPanels[i].deckDB != null && deckPanels[i].deckDB.Key != deckKey)
            {
                deckPanels[i].CancelSelect();
            }
        }
        startMatchButton.SetInteractable(true);
    }

    public void CancelDeck()
    {
        selectedDeckKey = -1;
        startMatchButton.SetInteractable(false);
    }

    public void OnClick_StartMatch()
    {
        // A key below zero means no deck is chosen, so nothing is sent.
        if (selectedDeckKey < 0)
            return;

        ConnectionController.Instance.SendStartMatchRequest(selectedDeckKey);
    }

    public void OnClick_Back()
    {
        OverlapUIManager.Instance.ShowPanel<MainPanel>();
    }
}
