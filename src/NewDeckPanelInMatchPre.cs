/*
 * Fills one slot of the match deck list, either by Init from a saved deck or by Init_Empty as a
 * placeholder. OnClick_Select reports the slot to whatever set Del_OnClick_Select, and only an
 * empty slot can open the deck editor. A deck is valid when its card count fits the limits for the
 * account's level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;

/// <summary>
/// One slot of the deck list of NewMatchMakingPanel: a deck of the player, or an empty slot.
/// Clicking it calls Del_OnClick_Select(deck key, deck is valid); an empty slot passes -1 and false.
/// </summary>
public class NewDeckPanelInMatchPre : MonoBehaviour
{
    public Image charImage;
    public Text deckNameText;
    public Text cardCountText;
    public TruncateTextToEllipsis truncate;
    public GameObject deckObject;
    public GameObject emptyObject;
    public GameObject invalidMark;

    public Action<int, bool> Del_OnClick_Select;

    private DeckDBEntity deckDB = null;
    private NewMatchMakingPanel matchMakingPanel = null;
    private bool isValid = false;

    public void Init(DeckDBEntity deckDB)
    {
        this.deckDB = deckDB;
        // Cleared so the create-deck button does nothing on a slot that holds a deck.
        this.matchMakingPanel = null;

        deckObject.SetActive(true);
        emptyObject.SetActive(false);

        BaseCardExcelEntity charExcel = BaseCardExcelManager.Instance.GetDataByID(deckDB.CharacterCardId);
        if (charExcel != null)
        {
            charImage.sprite = StaticDataGetter.LoadUIPortraitCharCard(charExcel.imageName, "01");
        }

        string name = deckDB.DeckName ?? string.Empty;
        deckNameText.text = truncate != null ? truncate.Truncate(name) : name;

        int cardCount = deckDB.GetCardsList().Count;
        cardCountText.text = cardCount.ToString();

        // Validity is fixed here and is not checked again when the slot is clicked.
        isValid = CheckDeckSize(cardCount);
        invalidMark.SetActive(!isValid);
    }

    public void Init_Empty(NewMatchMakingPanel matchMakingPanel)
    {
        this.deckDB = null;
        this.matchMakingPanel = matchMakingPanel;
        isValid = false;

        deckObject.SetActive(false);
        emptyObject.SetActive(true);
        invalidMark.SetActive(false);
    }

    public void OnClick_Select()
    {
        if (Del_OnClick_Select == null)
            return;

        if (deckDB != null)
        {
            Del_OnClick_Select(deckDB.Key, isValid);
        }
        else
        {
            Del_OnClick_Select(-1, false);
        }
    }

    /// <summary>
    /// The "+" of an empty slot: go and build a deck.
    /// </summary>
    public void OnClick_CreateDeck()
    {
        if (matchMakingPanel != null)
        {
            matchMakingPanel.OnClick_EditDeck();
        }
    }

    bool CheckDeckSize(int cardCount)
    {
        int accountLevel = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountLevel;
        PlayerLevelUpExcelEntity levelExcel = PlayerLevelUpExcelManager.Instance.GetDataByLv(accountLevel);
        // With no level row for the account level, any deck with at least one card passes.
        if (levelExcel == null)
            return cardCount > 0;

        // Both limits are inclusive: with a minimum of 30 and a maximum of 40, 30 and 40 cards
        // pass, but 29 and 41 do not.
        return cardCount >= levelExcel.minNumberOfDeck && cardCount <= levelExcel.maxNumberOfDeck;
    }
}
