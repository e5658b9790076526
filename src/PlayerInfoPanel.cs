/*
 * Fills the profile popup from the server's player data and sends change requests for the name,
 * the introduction and the portrait. SetData closes the portrait picker, refreshes every field and
 * rebuilds the deck view. UpdatePlayerData rewrites every text and resets the input fields and the
 * portrait selection to the stored values, so any unsent edits are lost. The change handlers only
 * check the input locally and send a request; nothing here changes the stored data. The picker
 * keeps a local selection in selectedPortraitID, which is sent only on confirm.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;

/// <summary>
/// The player's profile (MainPanel's portrait): name, portrait, self introduction, level, arena and
/// records, and the deck last used. The name, the introduction and the portrait can be changed;
/// the change handlers call UpdatePlayerData when the server has accepted them.
/// </summary>
public class PlayerInfoPanel : UIPopupBase
{
    // PlayerDBEntity: AccountName and SelfIntroduction are StringLength(100)
    private const int MAX_TEXT_LENGTH = 100;

    public Image portraitImage;
    public Text portraitNameText;
    public Text nameText;
    public Text selfIntroductionText;
    public Text levelText;
    public Text arenaText;
    public Text eloText;
    public Text highestEloText;
    public Text winCountText;
    public Text totalPlayCountText;

    public InputField nameInputField;
    public InputField selfIntroductionInputField;

    public GameObject changePortraitArea;
    public Transform populatePortraitPlace;
    public GameObject changePortraitPre;

    public Text deckNameText;
    public Transform populateDeckCardPlace;
    public GameObject cardInPlayerInfoPre;

    /// <summary>
    /// -1 means no portrait chosen.
    /// </summary>
    private int selectedPortraitID = -1;
    /// <summary>
    /// Built by CreatePortraitItems and empty until the picker is first opened, so
    /// RefreshPortraitSelection does nothing before that.
    /// </summary>
    private List<ChangePortraitPrefab> portraitItems = new List<ChangePortraitPrefab>();

    public void SetData()
    {
        changePortraitArea.SetActive(false);
        UpdatePlayerData();
        ShowUsedDeck();
    }

    public void UpdatePlayerData()
    {
        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        PlayerDBEntity player = playerData.playerDBEntity;

        nameText.text = player.AccountName;
        nameInputField.text = player.AccountName;
        selfIntroductionText.text = player.SelfIntroduction;
        selfIntroductionInputField.text = player.SelfIntroduction;

        // With no table row for the id, the old sprite stays and the name text is cleared.
        CharCardExtendExcelEntity portrait = DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetDataByID(player.PortraitID);
        if (portrait != null)
        {
            portraitImage.sprite = StaticDataGetter.LoadUIPortraitForPlayerProfile(portrait.modelName, "01");
        }
        portraitNameText.text = portrait != null ? portrait.modelName : string.Empty;

        levelText.text = player.AccountLevel.ToString();
        // The arena is derived from the ELO; when no arena matches, the text is left empty.
        ArenaExcelEntity arena = ArenaExcelManager.Instance.GetDataByELO(player.ELO);
        arenaText.text = arena != null ? arena.arenaName + " - " + arena.arenaStyleName : string.Empty;
        eloText.text = player.ELO.ToString();
        highestEloText.text = player.HighestELO.ToString();
        winCountText.text = player.WinCount.ToString();
        totalPlayCountText.text = player.TotalPlayCount.ToString();

        selectedPortraitID = player.PortraitID;
        RefreshPortraitSelection();
    }

    public void OnClick_ChangeName()
    {
        string newName = nameInputField.text == null ? string.Empty : nameInputField.text.Trim();
        PlayerDBEntity player = ClientDataController.Instance.fromServerData.playerData.playerDBEntity;

        // Example: "  Hero  " is sent as "Hero". An empty name, one over 100 characters or the
        // current name is not sent, and the field goes back to the stored name.
        if (newName.Length == 0 || newName.Length > MAX_TEXT_LENGTH || newName == player.AccountName)
        {
            nameInputField.text = player.AccountName;
            return;
        }

        ConnectionController.Instance.SendChangePlayerNameRequest(newName);
    }

    public void OnClick_ChangeSelfIntroduction()
    {
        string newIntroduction = selfIntroductionInputField.text == null ? string.Empty : selfIntroductionInputField.text.Trim();
        PlayerDBEntity player = ClientDataController.Instance.fromServerData.playerData.playerDBEntity;

        // Unlike the name, an empty introduction is allowed. A null stored introduction counts as
        // empty, so clearing an already empty one sends nothing.
        if (newIntroduction.Length > MAX_TEXT_LENGTH || newIntroduction == (player.SelfIntroduction ?? string.Empty))
        {
            selfIntroductionInputField.text = player.SelfIntroduction;
            return;
        }

        ConnectionController.Instance.SendChangePlayerSelfIntroductionRequest(newIntroduction);
    }

    public void OnClick_OpenPortraitList()
    {
        CreatePortraitItems();
        changePortraitArea.SetActive(true);
    }

    public void OnClick_SelectPortrait(int charCardId)
    {
        // Only the highlight changes; nothing is sent until OnClick_ConfirmPortrait.
        selectedPortraitID = charCardId;
        RefreshPortraitSelection();
    }

    public void OnClick_ConfirmPortrait()
    {
        changePortraitArea.SetActive(false);

        int current = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PortraitID;
        // Only a chosen id that differs from the stored one is sent, so -1 is never sent.
        if (selectedPortraitID >= 0 && selectedPortraitID != current)
        {
            ConnectionController.Instance.SendChangePlayerPortraitRequest(selectedPortraitID);
        }
    }

    public void OnClick_CancelPortrait()
    {
        changePortraitArea.SetActive(false);
        // Cancel drops the local choice and highlights the stored portrait again.
        selectedPortraitID = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PortraitID;
        RefreshPortraitSelection();
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<PlayerInfoPanel>();
    }

    /// <summary>
    /// A portrait can be any character of the game (CharCardExtend).
    /// </summary>
    void CreatePortraitItems()
    {
        portraitItems.Clear();
        // The list is rebuilt on every open. Destroy takes effect at the end of the frame, so
        // looping over the children while destroying them is not disturbed.
        foreach (Transform child in populatePortraitPlace)
        {
            Destroy(child.gameObject);
        }

        foreach (CharCardExtendExcelEntity character in DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetList)
        {
            ChangePortraitPrefab item = Instantiate(changePortraitPre, populatePortraitPlace).GetComponent<ChangePortraitPrefab>();
            // Copied for each item so each button's callback keeps its own character id.
            int charCardId = character.charCardId;
            item.SetData(character, () => OnClick_SelectPortrait(charCardId));
            portraitItems.Add(item);
        }

        RefreshPortraitSelection();
    }

    void RefreshPortraitSelection()
    {
        for (int i = 0; i < portraitItems.Count; i++)
        {
            // Items whose id equals selectedPortraitID are highlighted and all others are cleared.
            portraitItems[i].ShowSelectedImg(portraitItems[i].character.charCardId == selectedPortraitID);
        }
    }

    /// <summary>
    /// The deck used last (or the first deck) with the cards as the player owns them.
    /// </summary>
    void ShowUsedDeck()
    {
        foreach (Transform child in populateDeckCardPlace)
        {
            Destroy(child.gameObject);
        }

        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        DeckDBEntity deck = null;
        // If the last used deck id is not a key, the first deck the dictionary enumerates is shown
        // instead.
        if (!playerData.playerDeck.TryGetValue(playerData.playerDBEntity.LastUsedDeckID, out deck))
        {
            foreach (var pair in playerData.playerDeck)
            {
                deck = pair.Value;
                break;
            }
        }

        // A player with no decks gets an empty deck name and no cards.
        if (deck == null)
        {
            deckNameText.text = string.Empty;
            return;
        }

        deckNameText.text = deck.DeckName;

        List<int> cardIds = new List<int>();
        // The character card comes first, then the deck's cards in list order, one view per entry,
        // so repeated ids show more than once.
        cardIds.Add(deck.CharacterCardId);
        foreach (DeckCardDBEntity deckCard in deck.GetCardsList())
        {
            cardIds.Add(deckCard.CardId);
        }

        foreach (int cardId in cardIds)
        {
            CardDBEntity card;
            // Ids the player does not own in playerCard are skipped.
            if (!playerData.playerCard.TryGetValue(cardId, out card))
                continue;

            CardInPlayerInfo cardInfo = Instantiate(cardInPlayerInfoPre, populateDeckCardPlace).GetComponent<CardInPlayerInfo>();
            cardInfo.InitData(card);
        }
    }
}
