/*
 * Deck-selection screen shown before a match. On every show it clears the selected deck, hides the
 * player data bar, rebuilds the deck rows from the player's decks and shows the arena ELO and
 * level. Filled rows call SelectDeck, which records the key, sets a temporary flag and opens the
 * deck preview popup for that deck. Padding rows call SelectEmptyDeck, which only shows a timed
 * message. Every change of the selected key makes the tutorial recheck itself. Two coroutines wait
 * 0.3 seconds and then start a battle or a pretend AI match through the preview popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

public class NewMatchMakingPanel : UIPanelBase {
    public Transform deckListTrans;
    public GameObject newDeckPanelInMatchPre;
    public Text txtArenaLevelName;
    public Text txtArenaELO;

    bool inited = false;
    /// <summary>
    /// Maps a deck key to its row; only filled decks are added, padding rows are not.
    /// </summary>
    Dictionary<int, NewDeckPanelInMatchPre> deckDic = new Dictionary<int, NewDeckPanelInMatchPre>();

    /// <summary>
    /// -1 means no deck is selected.
    /// </summary>
    int mCurrentDeckKey = -1;

    #region getter setter

    public int currentDeckKey {
        get {
            return mCurrentDeckKey;
        }
        // Every assignment triggers a tutorial recheck, even one that writes the same value, so
        // OnShow triggers it twice: once directly and once through UnselectAllDeck.
        private set {
            mCurrentDeckKey = value;
            TutorialRuntimeManager.StaticRecheckTutorial();
        }
    }

    #endregion

    void Update() {
    }

    protected override void OnShow() {
        base.OnShow();

        currentDeckKey = -1;

        HideBar();

        InitDeckList();
        RefreshArenaRecord();

        UnselectAllDeck();
    }

    public void RefreshArenaRecord() {
        var elo = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ELO;
        var rank = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV;

        // The arena entry is looked up by the player's ArenaLV, and its arenaLv fills the
        // parameter of the localized level-name text.
        ArenaExcelEntity arenaExcel = ArenaExcelManager.Instance.GetDataByLv(rank);

        txtArenaELO.text = elo.ToString();
        txtArenaLevelName.GetComponent<LocalizationWithParam>().Init(new[] { arenaExcel.arenaLv.ToString() });
    }

    void InitDeckList() {
        // The dictionary is cleared and old rows destroyed before rebuilding, so rows don't pile
        // up across shows; Unity's Destroy takes effect only at the end of the frame.
        deckDic.Clear();
        foreach (Transform child in deckListTrans) {
            Destroy(child.gameObject);
        }

        // Row order follows the enumeration order of the player's deck dictionary values.
        var playerDeck = ClientDataController.Instance.fromServerData.playerData.playerDeck.Values.ToList();
        for (int i = 0; i < playerDeck.Count; i++) {
            var deck = Instantiate(newDeckPanelInMatchPre, deckListTrans).GetComponent<NewDeckPanelInMatchPre>();
            deck.Init(playerDeck[i]);
            deck.Del_OnClick_Select = SelectDeck;
            deckDic.Add(playerDeck[i].Key, deck);
        }

        // Pads the list to nine rows in all: 4 decks give 5 empty rows, and 9 or more decks give
        // none.
        for (int i = playerDeck.Count; i < 9; i++) {
            var deck = Instantiate(newDeckPanelInMatchPre, deckListTrans).GetComponent<NewDeckPanelInMatchPre>();
            deck.Del_OnClick_Select = SelectEmptyDeck;
            deck.Init_Empty(this);
        }
    }

    void HideBar() {
        OverlapUIManager.Instance.HideBar<NewPlayerDataBarPanel>();
    }

    public void SelectEmptyDeck(int deckKey, bool isValid) {
        string localContent = Localizer.GetLocalization("UITextCategory", "MM_EmptyDeck", true);
        OverlapUIManager.Instance.ShowLifeTimeMessage(localContent, 2.0f);
    }

    public void SelectDeck(int deckKey, bool isValid) {
        // The flag is written before the key changes, so the tutorial recheck fired by the setter
        // already sees it.
        ClientDataController.Instance.clientLocalData.tempFlagTable["SelectDeck"] = "1";
        currentDeckKey = deckKey;
        // The dictionary indexer throws KeyNotFoundException if the key isn't among the player's
        // decks.
        DeckDBEntity mDeckDBEntity = ClientDataController.Instance.fromServerData.playerData.playerDeck[currentDeckKey];
        // The preview popup is filled with player, deck and card data before it is shown.
        var preview = OverlapUIManager.Instance.GetPanel<DeckPreviewPopup>(EUIPanelType.Popup);
        preview.SetDeck(ClientDataController.Instance.fromServerData.playerData.playerDBEntity, mDeckDBEntity,
            ClientDataController.Instance.fromServerData.playerData.playerCard);
        OverlapUIManager.Instance.Popup<DeckPreviewPopup>();
    }

    public void UnselectAllDeck() {
        currentDeckKey = -1;
    }

    public void Onclick_BackToMain() {
        OverlapUIManager.Instance.ShowPanel<MainPanel>();
    }

    public void OnClick_EditDeck() {
        OverlapUIManager.Instance.ShowPanel<NewCardDeckPanel>();
    }

    /// <summary>
    /// Must be run through StartCoroutine; after a 0.3 second wait it calls into the preview popup
    /// instance fetched from the UI manager.
    /// </summary>
    public IEnumerator DirectlyToNextGame() {
        yield return new WaitForSeconds(0.3f);
        var popup = OverlapUIManager.Instance.GetPanel<DeckPreviewPopup>(EUIPanelType.Popup);
        popup.OnClick_StartBattle();
    }

    public IEnumerator DirectlyToNextPretendFight() {
        yield return new WaitForSeconds(0.3f);
        var popup = OverlapUIManager.Instance.GetPanel<DeckPreviewPopup>(EUIPanelType.Popup);
        popup.Onclick_MatchPrentendPvAI();
    }
}
