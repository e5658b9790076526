/*
 * Builds a deck-building screen from the card table and the player's server data, and lets the
 * player browse cards, edit decks and save them to the server. Each table card of normal
 * functional type gets one reused NewCardController, which is split into owned and not-owned sets,
 * sorted, and shown eight per page in pooled slots. The panel switches between three states:
 * Normal shows the deck list, EditDeck edits one deck, and ChooseChar picks the deck's character.
 * While editing, currentCards, currentCardObjects, the two counters and nowDeckCost must change
 * together, and drag previews give the insert positions. A save, copy or delete sends a server
 * request; callbackState records which one, and the server's reply is handled by
 * CallBackWhenSaveFinish. Start must run first, because loading data sorts with the comparisons
 * that Start builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.SevenSouls.Utilities;
using FenleLin;
using Localization = Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// Start assigns Instance, so other components can reach this panel through the static field.
/// OnShow reloads all data, and OnShowOver then puts the panel into Normal state.
/// </summary>
public class NewCardDeckPanel : UIPanelBase
{
    /// <summary>
    /// Normal, View and show share the value 0, so any of them compares equal to Normal. EditDeck
    /// follows as 1 and ChooseChar as 2.
    /// </summary>
    public enum CardDeckPanelState
    {
        Normal,//預設 可以拖曳已經擁有的卡片
        View = Normal,
        show = Normal,
        EditDeck,//進入編輯牌組 始可拖曳
        ChooseChar
    }
    /// <summary>
    /// 卡片在牌組編輯狀態中無法拖曳的原因
    /// </summary>
    public enum CantDragCardReason
    {
        /// <summary>
        /// OK and NoReason are both 0. CheckCardAllowInDeck returns OK, NotEditDeckMode,
        /// ExceedSingleCardCapacity or ExceedSingleCategoryCapacity.
        /// </summary>
        OK,
        NoReason = OK,
        NotEditDeckMode,
        ExceedDeckCapacity,
        ExceedSingleCardCapacity,
        ExceedSingleCategoryCapacity,
    }
    /// <summary>
    /// UI卡片種類
    /// </summary>
    public enum EUICardType
    {
        OwnedCard,
        NotOwnedCard,
        EmptyCard,
        OwnedCharacter,
        NotOwnedCharacter
    }

    /// <summary>
    /// Set just before a server request goes out, and read when the reply arrives so
    /// CallBackWhenSaveFinish knows which follow-up to run. SetToNormalState resets it to Edit.
    /// </summary>
    public enum CallBackState
    {
        Edit,
        Copy,
        Delete
    }

    public enum BlockReason
    {
        ArenaLevelRequired,
        NotHaveCard
    }

    /// <summary>
    /// This flag, pressSeconds, nowDragIndex and isOperating are all reset in SetToEditDeckState,
    /// so every editing session starts with no press or drag in progress.
    /// </summary>
    public bool isMouseDown = false;

    public float pressSeconds = 0f;

    public bool isOperating = false;

    private CallBackState callbackState = CallBackState.Edit;

    /// <summary>
    /// Stays null until this component's Start runs.
    /// </summary>
    public static NewCardDeckPanel Instance;

    public CardDeckPanelState panelState = CardDeckPanelState.Normal;
    [Header("Edit")] public GameObject editPanelOB;

    public OnclickShowInputField nameEditor;

    public Image share_img;

    /// <summary>
    /// UpdateDeckInfo puts this material on share_img when the deck size is outside the legal
    /// range, and clears it when the size is legal.
    /// </summary>
    [SerializeField] private Material gray_Mat = default;

    private Dorvimex.Game.Data.PlayerData mPlayerData;

    public Dorvimex.Game.Data.PlayerData playerData
    {
        get { return mPlayerData; }
        set { mPlayerData = value; }
    }

    /// <summary>
    /// When false, AddNewCardPreview must reread each deck entry's anchoredPosition before
    /// hit-testing. Every change to the deck list or its order sets it back to false.
    /// </summary>
    private bool isSetAnchor = false;

    [Header("Prefab")]
    public GameObject preViewLinePrefab;

    public GameObject cardInAllPrefab;

    public GameObject cardInDeckPrefab;

    public GameObject decksPrefab;

    public GameObject characterPrefab;

    public GameObject newdeckPre;

    public GameObject emptyCardPrefab;

    public GameObject wonderPrefab;

    public GameObject leftPageBtn;

    public GameObject rightPageBtn;

    public GameObject sortingBtn;

    public TabButtonInCardDeck cardButton;

    public TabButtonInCardDeck charButton;

    public TabButtonInCardDeck wonderButton;

    [Header("Place")] public RectTransform checkIsLeftPanelPlace;

    public RectTransform checkIsRightPanelPlace;

    public Transform populateAllCardPlace;

    public Transform populateAllCharCardPlace;

    public Transform populateEmptyCardPlace;

    public Transform populateAllWonderPlace;

    public Transform populateDeckPlace;

    public Transform populateAllDecksPlace;

    public Transform populateDeckTitlePlace;

    public Transform allDeckPanel;

    public Transform singleDeckPanel;

    public Transform chooseCharPanel;

    public Transform populateAllCharCardPlaceForChooseCharPanel;

    /// <summary>
    /// A sorted dictionary, so PopulateDeckPre lays out deck panels in ascending key order.
    /// LoadPlayerData points it at the player data's own deck dictionary.
    /// </summary>
    private SortedDictionary<int, DeckDBEntity> playerDecks = new SortedDictionary<int, DeckDBEntity>();

    /// <summary>
    /// Card table keyed by card id. CreateAllUICard iterates it to create one controller per normal
    /// card.
    /// </summary>
    private Dictionary<int, BaseCardExcelEntity> cardDataDic = new Dictionary<int, BaseCardExcelEntity>();

    /// <summary>
    /// 記錄所有卡牌 cardID, NewCardController
    /// </summary>
    public Dictionary<int, NewCardController> allCards = new Dictionary<int, NewCardController>();

    /// <summary>
    /// 記錄所有角色 cardID, NewCardController
    /// </summary>
    public Dictionary<int, NewCardController> allCharacter = new Dictionary<int, NewCardController>();

    /// <summary>
    /// 記錄已經擁有的卡牌 cardID, NewCardController
    /// </summary>
    private Dictionary<int, NewCardController> ownedCards = new Dictionary<int, NewCardController>();

    /// <summary>
    /// 記錄未擁有的卡牌 cardID, NewCardController
    /// </summary>
    private Dictionary<int, NewCardController> notOwnedCards = new Dictionary<int, NewCardController>();

    /// <summary>
    /// 記錄已經擁有的角色 cardID, NewCardController
    /// </summary>
    private Dictionary<int, NewCardController> ownedCharacters = new Dictionary<int, NewCardController>();

    /// <summary>
    /// 記錄未擁有的角色 cardID, NewCardController
    /// </summary>
    private Dictionary<int, NewCardController> notOwnedCharacters = new Dictionary<int, NewCardController>();

    /// <summary> 記錄當前牌組中的卡牌 </summary>
    public List<int> currentCards = new List<int>();

    /// <summary> 記錄當前牌組中的卡牌 cardID,Amount</summary>
    private Dictionary<int, int> currentCardNumberDic = new Dictionary<int, int>();

    /// <summary> 記錄當前牌組中的各種類型卡牌 cardType,Amount</summary>
    private Dictionary<CardRarityType, int> currentCardTypeNumber = new Dictionary<CardRarityType, int>();

    /// <summary> 記錄當前牌組中的卡牌GameObject </summary>
    private List<DraggableObjectDeleteCard> currentCardObjects = new List<DraggableObjectDeleteCard>();
    /// <summary> 記錄需要顯示在卡牌頁面中的卡牌(已經排序)</summary>
    private List<NewCardController> sortedCard = new List<NewCardController>();
    /// <summary> 記錄需要顯示在角色頁面中的卡牌(已經排序)</summary>
    private List<NewCardController> sortedCharCard = new List<NewCardController>();
    /// <summary> 記錄當前在卡牌頁面中所有的卡牌</summary>
    private List<CreatePrefabWhilePressAndMove> pageOfAllCardList = new List<CreatePrefabWhilePressAndMove>();
    /// <summary> 記錄當前在角色頁面中所有的卡牌</summary>
    private List<CreatePrefabWhilePressAndMove> pageOfAllCharList = new List<CreatePrefabWhilePressAndMove>();

    private List<WonderInAllPanel> wonderInAllPanels = new List<WonderInAllPanel>();

    /// <summary> 記錄當前在卡牌選擇角色頁面中所有的卡牌</summary>
    private List<CreatePrefabWhilePressAndMove> pageOfAllCharListAtChar = new List<CreatePrefabWhilePressAndMove>();


    private List<Image> listOfEmptyCard = new List<Image>();

    /// <summary>
    /// -10 is the reset value that SetToEditDeckState writes when entering edit mode.
    /// </summary>
    [HideInInspector] public int nowDragIndex = -10;

    /// <summary>
    /// Zero-based page of the card tab. Page p shows sortedCard entries 8p through 8p+7.
    /// </summary>
    [HideInInspector] public int nowShowingPage = 0;

    /// <summary>
    /// Shared by the character tab and the choose-character panel, so paging one of them changes
    /// the page the other reopens on.
    /// </summary>
    [HideInInspector] public int nowShowingPageInChar = 0;

    public Toggle showAllToggle;

    public Text NumberOfCardInDeckText;

    public Text TotalCostText;

    public Text sortButtonText;

    private GameObject newDeckButton;

    private List<NewCardController> sortingCard = new List<NewCardController>();

    private List<DeckPanelPre> listOfExistingPanel = new List<DeckPanelPre>();

    /// <summary>
    /// Filled once by CreateSortingMethod. UpdateSortingCard indexes it by sort type, so a missing
    /// key throws.
    /// </summary>
    private Dictionary<CardSortingType, System.Comparison<NewCardController>> sortingMethod =
        new Dictionary<CardSortingType, System.Comparison<NewCardController>>();

    /// <summary>
    /// Position in sortingMethod's key list. NextSortingMethod increments it and wraps it modulo
    /// the dictionary's count.
    /// </summary>
    public int sortingMethodNum = 0;

    public Animator animatorAllCard;
    public Animator animatorAllChar;
    public Animator animatorAllCardInDeck;
    public Animator animatorAllWonder;

    public Transform toShowTabPoint;
    public Transform toHideTabPoint;

    /// <summary>
    /// True while the card tab is the one last shown. The page buttons use it to decide which list
    /// to page.
    /// </summary>
    private bool isCardPage = true;

    public DeckTitlePanel DeckNameText;

    /// <summary>
    /// Per-rarity deck rules: singleCardAllowInDeck caps copies of one card, and allCardAllowInDeck
    /// caps the total of that rarity.
    /// </summary>
    private Dictionary<CardRarityType, CardRarityExcelEntity> checkDic;

    /// <summary>
    /// Together with deckMinNum this gives the inclusive legal deck size. Both come from the level
    /// table row for the account level.
    /// </summary>
    private int deckMaxNum;

    private int deckMinNum;

    private const int notInDeckSlot = -1;

    /// <summary>
    /// Null while the edited deck has never been saved. SaveDeckData then builds a new deck with
    /// Key -1.
    /// </summary>
    private DeckDBEntity currentDeck;

    private GameObject preViewLine;

    /// <summary>
    /// Decides where leaving the choose-character panel goes: true returns to deck editing, false
    /// cancels back to the deck list.
    /// </summary>
    private bool BeforeChoosePageIsEdit = false;

    public bool allowSameCardInDeck = false;

    /// <summary>
    /// Sum of manaCost over the cards in the deck. AddCardEffect and RemoveCardFromDeck keep it in
    /// step and write it to TotalCostText.
    /// </summary>
    private int nowDeckCost = 0;

    protected override void OnShow()
    {
        // Rebuilds every controller and slot each time the panel opens, so owned cards and levels
        // match the latest server data.
        LoadALLData();
    }

    public override void OnShowOver()
    {
        SetToNormalState();
    }

    private void Start()
    {
        // Card table, rarity rules and sorting comparisons are cached here, so they exist before
        // any data load sorts cards. The preview line is created once under the single-deck panel
        // and is shown or hidden from then on.
        Instance = this;
        GetCardsDataFromExcel();
        checkDic = CardRarityExcelManager.Instance.GetAllDic();
        isSetAnchor = false;
        CreateSortingMethod();
        preViewLine = Instantiate(preViewLinePrefab, singleDeckPanel);
    }


    /// <summary> 從Excel取得卡片資料 </summary>
    private void GetCardsDataFromExcel()
    {
        cardDataDic = BaseCardExcelManager.Instance.GetTable;
    }

    /// <summary> 從Server端取得的卡片資料 </summary>
    private void LoadPlayerData()
    {
        // Deck and player data are read from the latest server snapshot. playerDecks holds the
        // same dictionary object, not a copy.
        mPlayerData = ClientDataController.Instance.fromServerData.playerData;

        playerDecks = mPlayerData.playerDeck;

        // With no account entity, the deck size limits keep their previous values (0 before the
        // first successful load). LoadALLData checks the same condition and stops.
        if (mPlayerData.playerDBEntity == null)
            return;

        deckMaxNum = PlayerLevelUpExcelManager.Instance.GetDataByLv(mPlayerData.playerDBEntity.AccountLevel)
            .maxNumberOfDeck;

        deckMinNum = PlayerLevelUpExcelManager.Instance.GetDataByLv(mPlayerData.playerDBEntity.AccountLevel)
            .minNumberOfDeck;
    }


    /// <summary> 重新Load所有卡片資訊 </summary>
    public void LoadALLData()
    {
        // The order matters. Controllers must exist before PopulateCardSlot and the Load methods
        // read them, and PopulateCardSlot needs deckMinNum from LoadPlayerData to size the empty
        // placeholders. ClearLocalDatas empties only the card split, so it has to come before
        // LoadCardData.
        LoadPlayerData();
        if (mPlayerData.playerDBEntity == null)
            return;
        CreateAllUICard();
        LoadCharacterData();
        PopulateCardSlot();
        ClearLocalDatas();
        LoadCardData();
    }


    /// <summary> 套用卡片圖 </summary>
    private void PopulateCardSlot()
    {
        // Clears the slot lists and destroys the old slot objects, then creates hidden pools:
        // eight slots for each card or character page, three wonder entries, and deckMinNum
        // empty-card placeholders. Unity destroys the old objects at the end of the frame, and the
        // new ones are added after them.
        pageOfAllCharList.Clear();
        pageOfAllCardList.Clear();
        pageOfAllCharListAtChar.Clear();
        wonderInAllPanels.Clear();
        listOfEmptyCard.Clear();

        foreach (Transform child in populateAllCardPlace)
            Destroy(child.gameObject);
        foreach (Transform child in populateAllCharCardPlace)
            Destroy(child.gameObject);
        foreach (Transform child in populateAllCharCardPlaceForChooseCharPanel)
            Destroy(child.gameObject);
        foreach (Transform child in populateEmptyCardPlace)
            Destroy(child.gameObject);
        foreach (Transform child in populateAllWonderPlace)
            Destroy(child.gameObject);


        // Eight slots match the eight-per-page arithmetic used by every paging method.
        for (int i = 0; i < 8; ++i)
        {
            pageOfAllCardList.Add(Instantiate(cardInAllPrefab, populateAllCardPlace)
                .GetComponent<CreatePrefabWhilePressAndMove>());
            pageOfAllCardList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 8; ++i)
        {
            pageOfAllCharList.Add(Instantiate(characterPrefab, populateAllCharCardPlace)
                .GetComponent<CreatePrefabWhilePressAndMove>());
            pageOfAllCharList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 8; ++i)
        {
            pageOfAllCharListAtChar.Add(Instantiate(characterPrefab, populateAllCharCardPlaceForChooseCharPanel)
                .GetComponent<CreatePrefabWhilePressAndMove>());
            pageOfAllCharListAtChar[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 3; ++i)
        {
            GameObject wonderObject = Instantiate(wonderPrefab, populateAllWonderPlace);
            wonderInAllPanels.Add(wonderObject.GetComponent<WonderInAllPanel>());
            wonderObject.SetActive(false);
        }

        // hide far more slot
        for (int i = 0; i < deckMinNum; ++i)
        {
            // One placeholder per minimum deck card. UpdateDeckInfo enables placeholder i only
            // when i is at least the current card count. For example, with a minimum of 20 and 12
            // cards, placeholders 12 to 19 show.
            listOfEmptyCard.Add(Instantiate(emptyCardPrefab, populateEmptyCardPlace).GetComponent<Image>());
            listOfEmptyCard[i].enabled = false;
        }
    }


    /// <summary>
    /// One-argument form for UI events that supply only a page. It always plays the tab sound.
    /// </summary>
    public void ShowCardPage(int page = 0)
    {
        ShowCardPage(page, true);
    }

    /// <summary> Show CardPage </summary>
    public void ShowCardPage(int page = 0, bool playSound = true)
    {
        populateAllCardPlace.gameObject.SetActive(true);
        populateAllCharCardPlace.gameObject.SetActive(false);
        populateAllWonderPlace.gameObject.SetActive(false);
        // Animates unless the card tab was already showing page 0. Coming from the character tab,
        // or from card page 2, both trigger the shift.
        bool shouldAnimate = isCardPage == false || nowShowingPage != 0;
        isCardPage = true;

        // The current panel state is passed down so each slot knows whether dragging into a deck
        // is allowed.
        ShowCardAtPage(this.panelState, page);

        ShowTab(cardButton);
        ShowButtons(true);
        if (shouldAnimate)
            animatorAllCard.SetTrigger("Shift");
        if (playSound)
            AudioManager.Instance.PlaySound(SoundEvent.TabClick);
    }

    public void ShowCharPage(int page)
    {
        ShowCharPage(page, true);
    }

    /// <summary> Show CharPage </summary>
    public void ShowCharPage(int page = 0, bool playSound = true)
    {
        populateAllCardPlace.gameObject.SetActive(false);
        populateAllCharCardPlace.gameObject.SetActive(true);
        populateAllWonderPlace.gameObject.SetActive(false);
        // Same rule as the card tab: no animation only when the character tab was already on page
        // 0.
        bool shouldA = isCardPage == true || nowShowingPageInChar != 0;
        isCardPage = false;

        ShowCharCardAtPage(page);
        ShowTab(charButton);
        ShowButtons(true);
        if (shouldA)
            animatorAllChar.SetTrigger("Shift");
        if (playSound)
            AudioManager.Instance.PlaySound(SoundEvent.TabClick);
    }

    /// <summary>
    /// The wonder tab has a single fixed set of three entries, so it always opens the same view.
    /// </summary>
    public void ShowWonderPage(int page)
    {
        ShowWonderPage(0, true);
    }

    /// <summary> Show WonderPage </summary>
    public void ShowWonderPage(int page = 0, bool playSound = true)
    {
        populateAllCardPlace.gameObject.SetActive(false);
        populateAllCharCardPlace.gameObject.SetActive(false);
        populateAllWonderPlace.gameObject.SetActive(true);
        ShowWonders();
        ShowTab(wonderButton);
        // Paging and sorting buttons are hidden because the wonder view has no pages to flip or
        // sort.
        ShowButtons(false);
        animatorAllWonder.SetTrigger("Shift");
        if (playSound)
            AudioManager.Instance.PlaySound(SoundEvent.TabClick);
    }

    /// <summary>
    /// The chosen tab is moved to the last sibling so it draws above the other two. Each tab is
    /// then toggled on only if it is the target.
    /// </summary>
    private void ShowTab(TabButtonInCardDeck targetButton)
    {
        targetButton.transform.SetAsLastSibling();
        charButton.Toggle(charButton == targetButton);
        cardButton.Toggle(cardButton == targetButton);
        wonderButton.Toggle(wonderButton == targetButton);
    }

    private void ShowButtons(bool isShow)
    {
        leftPageBtn.SetActive(isShow);
        rightPageBtn.SetActive(isShow);
        sortingBtn.SetActive(isShow);
    }

    public void ShowNextPageData()
    {
        // Wraps to page 0 once the next page would start past the end. With 19 cards, page 2
        // covers 16 to 18; next is 3, 24 >= 19, so it goes back to 0. An empty list also stays on
        // 0.
        if (isCardPage)
        {
            int next = nowShowingPage + 1;
            if (next * 8 >= sortedCard.Count)
                next = 0;
            ShowCardAtPage(this.panelState, next);
            animatorAllCard.SetTrigger("Shift");
        }
        else
        {
            int next = nowShowingPageInChar + 1;
            if (next * 8 >= sortedCharCard.Count)
                next = 0;
            ShowCharCardAtPage(next);
            animatorAllChar.SetTrigger("Shift");
        }

        AudioManager.Instance.PlaySound(SoundEvent.PageClick);
    }

    public void ShowLastPageData()
    {
        if (isCardPage)
        {
            int last = nowShowingPage - 1;
            // From page 0 it wraps to the last page, (count - 1) / 8. With 19 cards that is 18 / 8
            // = 2. With none, C# truncation gives (-1) / 8 = 0.
            if (last < 0)
                last = (sortedCard.Count - 1) / 8;
            ShowCardAtPage(this.panelState, last);
            animatorAllCard.SetTrigger("Shift");
        }
        else
        {
            int last = nowShowingPageInChar - 1;
            if (last < 0)
                last = (sortedCharCard.Count - 1) / 8;
            ShowCharCardAtPage(last);
            animatorAllChar.SetTrigger("Shift");
        }

        AudioManager.Instance.PlaySound(SoundEvent.PageClick);
    }

    private void ShowCardAtPage(CardDeckPanelState panelState, int page)
    {
        nowShowingPage = page;
        // Clamps the page to the list end. For page 2 of 19 cards, min is 16 and 16 + 7 >= 19, so
        // max is 18; slots 0 to 2 are filled and 3 to 7 are hidden. A page starting past the end
        // hides all eight slots.
        int min = page * 8;
        int max = min + 7 >= sortedCard.Count ? sortedCard.Count - 1 : min + 7;
        int i = 0;
        for (int index = min; i < 8 && index <= max; i++, index++)
        {
            pageOfAllCardList[i].InitData(sortedCard[index], this, i, panelState);
            pageOfAllCardList[i].gameObject.SetActive(true);
        }

        for (; i < 8; i++)
        {
            pageOfAllCardList[i].gameObject.SetActive(false);
        }

        // Re-evaluates drag permission and remaining copies for the slots that now hold different
        // cards.
        CheckAndChangeInteractable();
    }

    private void ShowCharCardAtPage(int page)
    {
        // Same paging as the card tab, but over sortedCharCard and the character slot pool.
        nowShowingPageInChar = page;
        int min = page * 8;
        int max = min + 7 >= sortedCharCard.Count ? sortedCharCard.Count - 1 : min + 7;
        int i = 0;
        for (int index = min; i < 8 && index <= max; i++, index++)
        {
            pageOfAllCharList[i].InitData(sortedCharCard[index], this, i, panelState);
            pageOfAllCharList[i].gameObject.SetActive(true);
        }

        for (; i < 8; i++)
        {
            pageOfAllCharList[i].gameObject.SetActive(false);
        }

        CheckAndChangeInteractable();
    }

    private void ShowWonders()
    {
        // The three fixed wonder ids fill the three pooled entries in a fixed order. Any other
        // wonder has no slot.
        for (int i = 0; i < 3; ++i)
        {
            wonderInAllPanels[i].gameObject.SetActive(true);
        }

        wonderInAllPanels[0].Init(WonderExcelManager.Instance.GetDataByID("MissileBase"));
        wonderInAllPanels[1].Init(WonderExcelManager.Instance.GetDataByID("FinancialCenter"));
        wonderInAllPanels[2].Init(WonderExcelManager.Instance.GetDataByID("TacticCenter"));

        foreach (var panel in wonderInAllPanels)
        {
            panel.UpdatePanel();
        }
    }

    /// <summary> 卡片被升級，更新卡片資訊 </summary>
    public void UpdateCardInfo()
    {
        // Re-initialises the existing controllers with fresh levels and pieces. The owned and
        // not-owned dictionaries and the sorted lists are left as they are, so cards keep their
        // positions.
        LoadPlayerData();
        if (mPlayerData.playerDBEntity == null)
            return;
        CreateAllUICard();
    }

    /// <summary> Clear Local-datas </summary>
    private void ClearLocalDatas()
    {
        ownedCards.Clear();
        notOwnedCards.Clear();
    }

    /// <summary> Create -> all UICard </summary>
    private void CreateAllUICard()
    {
        // Only cards of Normal functional type are used: Spell cards go to allCards and Character
        // cards to allCharacter. A controller already stored for an id is reused, so references
        // held by slots stay valid.
        foreach (var item in cardDataDic)
        {
            if (item.Value.functionalType == ECardFunctionalType.Normal)
            {
                var newCard = new NewCardController();
                if (item.Value.cardType == ECardType.Spell)
                {
                    if (!allCards.Keys.Contains(item.Key))
                    {
                        allCards.Add(item.Key, newCard);
                    }

                    // A card the player lacks is initialised from a level-0, zero-piece record.
                    // One the player has uses the server record.
                    var cardDBEntity = new CardDBEntity() { CardID = item.Value.ID, CardLevel = 0, CardPiece = 0 };
                    if (playerData.playerCard.Keys.Contains(item.Key))
                    {
                        cardDBEntity = playerData.playerCard[item.Key];
                    }

                    allCards[item.Key].InitData(cardDBEntity);
                }
                else if (item.Value.cardType == ECardType.Character)
                {
                    if (!allCharacter.Keys.Contains(item.Key))
                    {
                        allCharacter.Add(item.Key, newCard);
                    }

                    var cardDBEntity = new CardDBEntity() { CardID = item.Value.ID, CardLevel = 0, CardPiece = 0 };
                    if (playerData.playerCard.Keys.Contains(item.Key))
                    {
                        cardDBEntity = playerData.playerCard[item.Key];
                    }

                    allCharacter[item.Key].InitData(cardDBEntity);
                }
            }
        }
    }


    /// <summary> Load -> all UICard </summary>
    private void LoadCardData()
    {
        // Files each card by uICardType into the owned or not-owned set, adding only ids not
        // already present. Any other type is logged and left out of both sets.
        foreach (var item in allCards)
        {
            if (item.Value.uICardType == EUICardType.OwnedCard)
            {
                if (!ownedCards.Keys.Contains(item.Key))
                {
                    ownedCards.Add(item.Key, item.Value);
                }
            }
            else if (item.Value.uICardType == EUICardType.NotOwnedCard)
            {
                if (!notOwnedCards.Keys.Contains(item.Key))
                {
                    notOwnedCards.Add(item.Key, item.Value);
                }
            }
            else
            {
                DorvimexLogger.LogError("EUICardType error!!");
            }
        }

        // The card tab list is built from every card, not only owned ones, until the show-all
        // toggle or sorting rebuilds it.
        UpdateSortingCard(true, allCards);
    }

    /// <summary> Load -> all UICharacter </summary>
    private void LoadCharacterData()
    {
        // Same split for characters. These dictionaries are not cleared by LoadALLData, so an id
        // stays in the set it first entered.
        foreach (var item in allCharacter)
        {
            if (item.Value.uICardType == EUICardType.OwnedCharacter)
            {
                if (!ownedCharacters.Keys.Contains(item.Key))
                {
                    ownedCharacters.Add(item.Key, item.Value);
                }
            }
            else if (item.Value.uICardType == EUICardType.NotOwnedCharacter)
            {
                if (!notOwnedCharacters.Keys.Contains(item.Key))
                {
                    notOwnedCharacters.Add(item.Key, item.Value);
                }
            }
            else
            {
                DorvimexLogger.LogError("EUICardType error!!");
            }
        }

        UpdateSortingCard(false, allCharacter);
    }


    /// <summary> 塞入牌組 PRE</summary>
    private void PopulateDeckPre()
    {
        // Reuses existing deck panels in key order, creates more if needed, appends the server's
        // unverified decks after the saved ones, and destroys any surplus. The new-deck button is
        // then placed last if the limit allows it. Each loop declares deckDB inside its body, so
        // every click handler captures its own deck.
        List<int> keyList = playerDecks.Keys.ToList();
        int tar = 0;
        for (int i = 0; i < listOfExistingPanel.Count && tar < keyList.Count; i++,tar++)
        {
            var deckDB = playerDecks[keyList[tar]];
            DeckPanelPre panel = listOfExistingPanel[i];
            panel.GetComponent<Button>().onClick.RemoveAllListeners();
            panel.GetComponent<Button>().onClick.AddListener(() => EditDeck(deckDB));
            panel.Set(deckDB);
        }

        for (; tar < keyList.Count; tar++)
        {
            var deckDB = playerDecks[keyList[tar]];
            DeckPanelPre panel = Instantiate(decksPrefab, populateAllDecksPlace).GetComponent<DeckPanelPre>();
            panel.GetComponent<Button>().onClick.RemoveAllListeners();
            panel.GetComponent<Button>().onClick.AddListener(() => EditDeck(deckDB));
            panel.Set(deckDB);
            listOfExistingPanel.Add(panel);
        }

        for (int i = 0; i < ClientDataController.Instance.fromServerData.notVerifyDeck.Count; i++)
        {
            var deckDB = ClientDataController.Instance.fromServerData.notVerifyDeck.ElementAt(i);
            // Unverified decks take the slots after the saved ones. With 3 saved and 2 unverified
            // decks, they use slots 3 and 4.
            int slot = keyList.Count + i;
            bool isNew = slot >= listOfExistingPanel.Count;
            DeckPanelPre panel = isNew
                ? Instantiate(decksPrefab, populateAllDecksPlace).GetComponent<DeckPanelPre>()
                : listOfExistingPanel[slot];
            panel.GetComponent<Button>().onClick.RemoveAllListeners();
            panel.GetComponent<Button>().onClick.AddListener(() => EditDeck(deckDB));
            panel.Set(deckDB);
            if (isNew)
                listOfExistingPanel.Add(panel);
        }

        int tar2 = keyList.Count + ClientDataController.Instance.fromServerData.notVerifyDeck.Count;
        // RemoveAt shifts later panels down, so removing at the same index repeatedly clears the
        // whole tail.
        while (tar2 < listOfExistingPanel.Count)
        {
            Destroy(listOfExistingPanel[tar2].gameObject);
            listOfExistingPanel.RemoveAt(tar2);
        }

        // The button is always recreated, even when one exists, so that it is the last child after
        // any newly added deck panels.
        if (listOfExistingPanel.Count < GameDefinitions.Instance.MAX_DECK)
        {
            if (newDeckButton == null)
            {
                newDeckButton = Instantiate(newdeckPre, populateAllDecksPlace);
                newDeckButton.GetComponent<ButtonAnimationComponent>().CallBackFunction
                    .AddListener(() => OnClick_AddNewDeck());
            }
            else
            {
                Destroy(newDeckButton);
                newDeckButton = Instantiate(newdeckPre, populateAllDecksPlace);
                newDeckButton.GetComponent<ButtonAnimationComponent>().CallBackFunction
                    .AddListener(() => OnClick_AddNewDeck());
            }
        }
        else
        {
            // At or above MAX_DECK panels, the add-deck button is removed.
            if (newDeckButton != null)
                Destroy(newDeckButton);
        }
    }

    /// <summary> 切換到編輯牌組畫面 </summary>
    private void ShowDeckPanel()
    {
        allDeckPanel.gameObject.SetActive(false);
        singleDeckPanel.gameObject.SetActive(true);
    }


    /// <summary> 切換到顯示牌組畫面 </summary>
    private void HideDeckPanel()
    {
        allDeckPanel.gameObject.SetActive(true);
        singleDeckPanel.gameObject.SetActive(false);
    }


    /// <summary> 編輯牌組 </summary>
    private void EditDeck(DeckDBEntity editDeck)
    {
        // Resets cost and clears the deck children and all four deck collections before rebuilding
        // from the saved list. This keeps the parallel lists and the counters aligned.
        // SetToEditDeckState runs first, so card slots are refreshed in edit mode.
        this.BeforeChoosePageIsEdit = true;
        nowDeckCost = 0;
        foreach (Transform child in populateDeckPlace)
        {
            Destroy(child.gameObject);
        }

        currentCards.Clear();
        currentCardObjects.Clear();
        currentCardNumberDic.Clear();
        currentCardTypeNumber.Clear();

        SetToEditDeckState();

        ShowDeckPanel();
        currentDeck = editDeck;
        List<DeckCardDBEntity> currentCardEntityList = currentDeck.GetCardsList();
        for (int i = 0; i < currentCardEntityList.Count; i++)
        {
            // Every card id in the saved deck must be in ownedCards, or the indexer throws. The
            // loop index becomes the entry's myIndex, so it matches its list position.
            AddCardToDeckLast(ownedCards[currentCardEntityList[i].CardId], i);
        }

        // A character id of 0 means none is set. A nonzero id the player does not own is only
        // logged, and the deck title keeps its previous character.
        int charID = currentDeck.CharacterCardId;
        if (ownedCharacters.Keys.Contains(charID))
        {
            SetCurrentCharacter(currentDeck);
        }
        else if (charID != 0)
        {
            DorvimexLogger.LogError("No Character " + charID);
        }

        // Normalized position (0, 1) scrolls the deck list to its top.
        checkIsRightPanelPlace.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 1);
        // Runs after the whole deck is rebuilt, so remaining counts and legality reflect the final
        // card counters.
        CheckAndChangeInteractable();
        animatorAllCardInDeck.SetTrigger("Pop");
    }

    private void ShowCharCardChoosePanelAtPage(int page)
    {
        // Pages the choose-character panel's own slot pool with the same 8-per-page arithmetic.
        // Unlike the tabs, it does not refresh drag state.
        nowShowingPageInChar = page;
        int min = page * 8;
        int max = min + 7 >= sortedCharCard.Count ? sortedCharCard.Count - 1 : min + 7;
        int i = 0;
        for (int index = min; i < 8 && index <= max; i++, index++)
        {
            pageOfAllCharListAtChar[i].GetComponent<CreatePrefabWhilePressAndMove>()
                .InitData(sortedCharCard[index], this, i, panelState);
            pageOfAllCharListAtChar[i].gameObject.SetActive(true);
        }

        for (; i < 8; i++)
        {
            pageOfAllCharListAtChar[i].gameObject.SetActive(false);
        }
    }

    public  void ShowChooseCharPanel()
    {
        chooseCharPanel.gameObject.SetActive(true);
        // Reopens on whatever page the character tab last showed, because both share
        // nowShowingPageInChar.
        ShowCharCardChoosePanelAtPage(nowShowingPageInChar);
    }

    public  void HideChooseCharPanel()
    {
        chooseCharPanel.gameObject.SetActive(false);
    }

    public void LastPageChooseCharPane()
    {
        // Same wraparound as ShowLastPageData, applied to the choose-character pool.
        int last = nowShowingPageInChar - 1;
        if (last < 0)
            last = (sortedCharCard.Count - 1) / 8;
        ShowCharCardChoosePanelAtPage(last);
        AudioManager.Instance.PlaySound(SoundEvent.PageClick);
    }

    public void NextPageChooseCharPane()
    {
        // Same wraparound as ShowNextPageData, applied to the choose-character pool.
        int next = nowShowingPageInChar + 1;
        if (next * 8 >= sortedCharCard.Count)
            next = 0;
        ShowCharCardChoosePanelAtPage(next);
        AudioManager.Instance.PlaySound(SoundEvent.PageClick);
    }

    public void CancelEdit()
    {
        // SetToNormalState rebuilds the deck panels first, so the animations below run on the
        // fresh list. The panel whose key matches the edited deck plays the finish animation, and
        // the others play the not-me variant.
        SetToNormalState();
        if (this.currentDeck != null)
        {
            for (int i = 0; i < listOfExistingPanel.Count; i++)
            {
                if (listOfExistingPanel[i].deckDB.Key == this.currentDeck.Key)
                {
                    listOfExistingPanel[i].ShowEndFinishEditAnim();
                }
                else
                {
                    listOfExistingPanel[i].ShowEndFinishEditAnimNotMe();
                }
            }
        }
        else
        {
            for (int i = 0; i < listOfExistingPanel.Count; i++)
            {
                listOfExistingPanel[i].ShowEndFinishEditAnimNotMe(); 
            }
        }
    }
    public void ConfirmEdit()
    {
        // The new-card-flag request goes out with currentCards whether SaveDeckData sent the deck
        // or opened its warning popup.
        this.SaveDeckData();
        ConnectionController.Instance.SendCancelNewCardFlagRequest(this.currentCards);
    }

    public void OnClick_QuitCardPanel()
    {
        OverlapUIManager.Instance.HidePanel<NewCardDeckPanel>();
    }

    public void OnClick_BackFromChooseChar()
    {
        // Returns to editing when the choose page was opened from an existing edit. Otherwise, as
        // for a brand-new deck, it backs out entirely.
        if (this.BeforeChoosePageIsEdit)
        {
            this.SetToEditDeckState();
        }
        else
        {
            this.CancelEdit();
        }
    }

    private void OnClick_AddNewDeck()
    {
        // A new deck starts with currentDeck null and no cards, and goes to character selection
        // first. BeforeChoosePageIsEdit is false, so backing out of that page cancels.
        this.BeforeChoosePageIsEdit = false;
        nowDeckCost = 0;

        currentDeck = null;
        foreach (Transform child in populateDeckPlace)
        {
            Destroy(child.gameObject);
        }

        currentCards.Clear();
        currentCardObjects.Clear();
        currentCardNumberDic.Clear();
        currentCardTypeNumber.Clear();


        ShowDeckPanel();

        SetToChooseCharState();

        DeckNameText.SetDeckName("NewDeck");
    }

    public void OnClick_DeleteDeck()
    {
        TwoButtonPopUpPanel panel =
            OverlapUIManager.Instance.PopupDirectly<TwoButtonPopUpPanel>();
        panel.SetText(Localization.Localizer.GetLocalization("UITextCategory","DeleteDeckPopUpMessage"));
        // The first button deletes and closes the edit menu; the second only closes it.
        panel.ButtonOneDel = () =>
        {
            FunctionDeleteDeck();
            editPanelOB.SetActive(false);
        };
        panel.ButtonTwoDel = () =>
        {
            editPanelOB.SetActive(false);
        };
    }

    private void FunctionDeleteDeck()
    {
        // A deck that was never saved has nothing on the server, so deleting it just leaves edit
        // mode.
        if (currentDeck == null)
        {
            CancelEdit();
            return;
        }

        // Marks the pending reply as a delete, so CallBackWhenSaveFinish will leave edit mode when
        // the server confirms.
        callbackState = CallBackState.Delete;
        ConnectionController.Instance.SendDeleteDeckRequest(currentDeck.Key);
    }

    public void OnClick_ShareDeck()
    {
        // Only a deck of legal size can be shared. Its cards and selected character are packed
        // into a temporary entity and turned into a URL string for the native share sheet.
        if (CheckLegalDeck())
        {
            DeckDBEntity deck = new DeckDBEntity();
            List<int> cardIDList = new List<int>();
            for (int i = 0; i < this.currentCards.Count; ++i)
            {
                cardIDList.Add(currentCards[i]);
            }

            deck.StoreCardList(cardIDList);
            deck.CharacterCardId = DeckNameText.CharID;
            string url = deck.CreateUrlFromDeck();

            TwoButtonPopUpPanel panel =
                OverlapUIManager.Instance.PopupDirectly<TwoButtonPopUpPanel>();
            panel.SetText(Localization.Localizer.GetLocalization("UITextCategory","ShareDeckPopUpMessage"));
            panel.ButtonOneDel = () =>
            {
                NativeShare nativeshare = new NativeShare();
                // The subject and title templates are filled with the account name.
                nativeshare.SetSubject(string.Format(
                    Localization.Localizer.GetLocalization("UITextCategory", "ShareDeckSubject") ,
                    ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountName));
                nativeshare.SetTitle(string.Format(
                    Localization.Localizer.GetLocalization("UITextCategory", "ShareDeckTitle") ,
                    ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountName));
                nativeshare.SetText(url);
                nativeshare.Share();
                Debug.LogError(url);
            };
            panel.ButtonTwoDel = () => { };
        }
        else
        {
            OneButtonPopUpPanel panel =
                OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
            panel.SetText(string.Format(  Localization.Localizer.GetLocalization("UITextCategory","CantShareDeck")));
            panel.ButtonDel = () => { };
        }
    }

    public void OnClick_DuplicateDeck()
    {
        TwoButtonPopUpPanel panel =
            OverlapUIManager.Instance.PopupDirectly<TwoButtonPopUpPanel>();
        panel.SetText(Localization.Localizer.GetLocalization("UITextCategory","DuplicateDeckPopUpMessage"));
        panel.ButtonOneDel = () =>
        {
            FunctionDuplicateDeck();
        };
        panel.ButtonTwoDel = () => { };
    }

    private void FunctionDuplicateDeck()
    {
        // A new unsaved deck needs playerDecks.Count < MAX_DECK - 1, while a saved one needs Count
        // < MAX_DECK. For example, if MAX_DECK were 5, a new deck could be copied with at most 3
        // saved decks, and a saved deck with at most 4.
        if (playerDecks.Count < GameDefinitions.Instance.MAX_DECK - 1 ||
            (playerDecks.Count < GameDefinitions.Instance.MAX_DECK && currentDeck != null))
        {
            // The request saves the current cards and name. The Copy reply then clears
            // currentDeck, so the same cards stay on screen as an unsaved deck that a later save
            // creates with Key -1.
            callbackState = CallBackState.Copy;
            DeckDBEntity deck = null;
            if (currentDeck == null)
            {
                deck = new DeckDBEntity();
                deck.Key = -1;
                deck.PlayerKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey;
            }
            else
            {
                deck = new DeckDBEntity(currentDeck);
            }

            deck.DeckName = DeckNameText.DeckName;
            List<int> cardIDList = new List<int>();
            for (int i = 0; i < this.currentCards.Count; ++i)
            {
                cardIDList.Add(currentCards[i]);
            }

            deck.StoreCardList(cardIDList);
            deck.CharacterCardId = DeckNameText.CharID;
            ConnectionController.Instance.SendModifyDeckRequest(deck);
        }
        else
        {
            OneButtonPopUpPanel panel =
                OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
            panel.SetText(string.Format(  Localization.Localizer.GetLocalization("UITextCategory","DeckLimitPopUpMessage")));
            panel.ButtonDel = () => { };
        }
    }

    public void OnClick_ShowEdit()
    {
        editPanelOB.SetActive(true);
    }

    public void OnClick_CloseEdit()
    {
        editPanelOB.SetActive(false);
    }

    public void OnClick_Rename()
    {
        // Opens the deck-name editor by invoking its click handler directly, then closes the edit
        // menu.
        nameEditor.OnPointerClick(null);
        editPanelOB.SetActive(false);
    }

    private void SetCurrentCharacter(DeckDBEntity deck)
    {
        // Takes both name and character from a saved deck, and marks the choose page as entered
        // from editing.
        DeckNameText.Set(deck);
        this.BeforeChoosePageIsEdit = true;
    }

    private void SetCurrentCharacter(int charID)
    {
        DeckNameText.Set(charID);
    }

    public  void ChangeCharButton()
    {
        // Reopens character selection for the current deck and closes the edit menu.
        SetToChooseCharState();
        editPanelOB.SetActive(false);
        AudioManager.Instance.PlaySound(SoundEvent.ButtonClick);
    }

    public void FinishChooseChar(int charID)
    {
        // After a character is picked the flow always returns to editing, and a later back from
        // the choose page will also return to editing.
        this.BeforeChoosePageIsEdit = true;
        SetCurrentCharacter(charID);
        SetToEditDeckState();
    }

    /// <summary> 移除卡片 </summary>
    public void RemoveCardFromDeck(int index)
    {
        // The id and rarity keys are already in the counters because AddCardEffect created them
        // when the card was added. Later entries have myIndex moved down by one, so each object's
        // index keeps matching its list position. The GameObject itself is not destroyed here.
        NewCardController temp = currentCardObjects[index].myController;
        currentCardNumberDic[temp.cardExcel.id]--;
        currentCardTypeNumber[temp.cardExcel.rarityType]--;
        nowDeckCost -= temp.cardLevelExcel.manaCost;
        TotalCostText.text = nowDeckCost.ToString();
        for (int i = index + 1; i < currentCardObjects.Count; i++)
        {
            currentCardObjects[i].myIndex--;
        }

        currentCards.RemoveAt(index);
        currentCardObjects.RemoveAt(index);
        this.isSetAnchor = false;
        CheckAndChangeInteractable();
    }

    public void MoveCardToNewPlace(int index, int target)
    {
        DraggableObjectDeleteCard OB = currentCardObjects[index];
        int cardID = currentCards[index];
        // target is a preview index meaning "after entry target", so adding 1 gives the insert
        // position. Moving index 1 to preview 3: entries 2 and 3 shift down, then the card goes in
        // at 3. Moving index 4 to preview 1: entries 2 and 3 shift up, then it goes in at 2.
        // Preview index - 1 or index leaves the order unchanged.
        target += 1;
        if (index < target)
        {
            for (int i = index + 1; i < target; i++)
            {
                currentCardObjects[i].myIndex--;
            }

            currentCards.RemoveAt(index);
            currentCardObjects.RemoveAt(index);
            // The transform's sibling index is set to match the list position, so the layout order
            // matches currentCards.
            OB.myTr.SetSiblingIndex(target - 1);
            OB.myIndex = target - 1;
            currentCardObjects.Insert(target - 1, OB);
            currentCards.Insert(target - 1, cardID);
            this.isSetAnchor = false;
        }
        else if (index > target)
        {
            for (int i = target; i < index; i++)
            {
                currentCardObjects[i].myIndex++;
            }

            currentCards.RemoveAt(index);
            currentCardObjects.RemoveAt(index);
            OB.myTr.SetSiblingIndex(target);
            OB.myIndex = target;
            currentCardObjects.Insert(target, OB);
            currentCards.Insert(target, cardID);
            this.isSetAnchor = false;
        }
    }

    private bool HasScroll(Vector3 mousePos)
    {
        // Unity's world corners run bottom-left, top-left, top-right, bottom-right, so index 1 is
        // the top edge and index 0 the bottom. The parent is the scroll viewport and
        // populateDeckPlace is the content.
        Vector3[] leftCorners = new Vector3[4];
        populateDeckPlace.parent.GetComponent<RectTransform>().GetWorldCorners(leftCorners);
        Vector3[] rCorners = new Vector3[4];
        populateDeckPlace.GetComponent<RectTransform>().GetWorldCorners(rCorners);
        // Near or above the viewport top, while the content's top sits more than 2 units above it,
        // the content moves down 2 units to reveal earlier cards. It returns true so the caller
        // skips hit-testing this frame.
        if ((mousePos.y - leftCorners[1].y) >= -2f && (rCorners[1].y - leftCorners[1].y) > 2f)
        {
            Vector3 newPosition = populateDeckPlace.position;
            newPosition.y -= 2f;
            populateDeckPlace.position = newPosition;
            return true;
        }

        // Near the viewport bottom, while content still extends below it, the content moves up 2
        // units.
        if ((mousePos.y - leftCorners[0].y) <= 2f && (rCorners[0].y - leftCorners[0].y) < 0f)
        {
            Vector3 newPosition = populateDeckPlace.position;
            newPosition.y += 2;
            populateDeckPlace.position = newPosition;
            return true;
        }

        return false;
    }

    /// <summary> 加入新牌預覽 </summary>
    public int AddNewCardPreview(Vector3 mousePos, int oriCardIndex = Int32.MinValue)
    {
        // The mousePos argument is replaced: the live pointer position is converted to
        // canvas-local space and back to world space, so later comparisons use the canvas camera.
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            (OverlapUIManager.Instance.myCanvas.transform) as RectTransform, Input.mousePosition,
            OverlapUIManager.Instance.myCanvas.worldCamera, out localPos);
        mousePos = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPos);
        HideLine();
        // While the list is auto-scrolling, -1 is returned and the line stays hidden.
        if (HasScroll(mousePos))
        {
            return -1;
        }

        // Anchored positions are captured once per layout change and reused until a deck change
        // clears isSetAnchor.
        if (!this.isSetAnchor)
        { 
            for ( int i = 0; i< currentCardObjects.Count; i ++)
            {
                currentCardObjects[i].myAnchor = currentCardObjects[i].myRt.anchoredPosition;
            }
            this.isSetAnchor = true;
        }

        for (int i = 0; i < currentCardObjects.Count; i++)
        {
            RectTransform targetRT = currentCardObjects[i].myRt;
            Vector2 anchorPos = currentCardObjects[i].myAnchor;
            Vector2 mpLocal =  (Vector2)populateDeckPlace.InverseTransformPoint(mousePos);
            float explorerWidth = targetRT.rect.width;
            float explorerHeight = targetRT.rect.height;
            // Each entry is treated as a box of its own width and height centred on its cached
            // anchor. The point is tested in the deck content's local space.
            if ( mpLocal.x >= anchorPos.x - explorerWidth / 2 && mpLocal.x <= anchorPos.x + explorerWidth / 2 && 
                 mpLocal.y >= anchorPos.y - explorerHeight / 2 && mpLocal.y <= anchorPos.y + explorerHeight / 2)
            {
                // The upper half of entry i means "insert before i", reported as i - 1. The lower
                // half means "after i". With three cards, the upper half of entry 0 returns -1,
                // which the adding code turns into position 0.
                if (mpLocal.y >= anchorPos.y )
                {
                    DrawLineOn(i - 1 , i, oriCardIndex);
                    return i - 1;
                }
                else 
                {
                    DrawLineOn(i, i + 1, oriCardIndex);
                    return i ;
                }
            }
        }

        // With no entry under the pointer, a new card goes to the end (Count - 1). A moved card
        // keeps its original index.
        return oriCardIndex == Int32.MinValue ? currentCardObjects.Count - 1 : oriCardIndex;
    }

    /// <summary> 加入卡片實例化 </summary>
    public void AddCardToDeck(int index, NewCardController newCard, int myPlaceInPanel)
    {
        // The preview index means "after entry index", so the new card is inserted at index + 1.
        // Every later entry's myIndex is raised to make room. From a preview of -1, the card goes
        // in at 0 and all existing entries shift.
        index += 1;
        for (int i = index; i < currentCards.Count; i++)
        {
            currentCardObjects[i].myIndex++;
        }

        DraggableObjectDeleteCard panel = Instantiate(cardInDeckPrefab, populateDeckPlace)
            .GetComponent<DraggableObjectDeleteCard>();
        panel.Init(index, newCard, this);
        // The sibling index is set to match the list position, so the visual order equals
        // currentCards.
        panel.transform.SetSiblingIndex(index);
        currentCardObjects.Insert(index, panel);
        currentCards.Insert(index, newCard.cardInfo.CardID);
        AddCardEffect(newCard);
        CheckAndChangeInteractable();
        this.isSetAnchor = false;
    }

    private void AddCardToDeckLast(NewCardController card, int index)
    {
        // A controller without card info is skipped. The caller's index still becomes the entry's
        // myIndex.
        if (card.cardInfo != null)
        {
            DraggableObjectDeleteCard panel = Instantiate(cardInDeckPrefab, populateDeckPlace)
                .GetComponent<DraggableObjectDeleteCard>();
            panel.Init(index, card, this);
            // Appending here does not refresh interactability. EditDeck and CreateDeckFromCopy
            // call CheckAndChangeInteractable after the loop.
            currentCards.Add(card.cardExcel.id);
            currentCardObjects.Add(panel.GetComponent<DraggableObjectDeleteCard>());
            AddCardEffect(card);
        }
    }

    /// <summary> 加入卡片效果 </summary>
    private void AddCardEffect(NewCardController newCard)
    {
        // Counters start at zero on a card's or rarity's first appearance, so RemoveCardFromDeck
        // can always decrement an existing key.
        if (!currentCardNumberDic.ContainsKey(newCard.cardExcel.id))
        {
            currentCardNumberDic.Add(newCard.cardExcel.id, 0);
        }

        currentCardNumberDic[newCard.cardExcel.id]++;
        if (!currentCardTypeNumber.ContainsKey(newCard.cardExcel.rarityType))
        {
            currentCardTypeNumber.Add(newCard.cardExcel.rarityType, 0);
        }

        currentCardTypeNumber[newCard.cardExcel.rarityType]++;
        // The cost uses the card's current-level mana cost.
        nowDeckCost += newCard.cardLevelExcel.manaCost;
        TotalCostText.text = nowDeckCost.ToString();
    }


    private void CheckAndChangeInteractable()
    {
        // Outside EditDeck, slot restrictions and deck counts are left untouched.
        if (this.panelState != CardDeckPanelState.EditDeck)
            return;
        // Covers all eight card slots, including hidden ones, using whatever controller each last
        // received.
        for (int i = 0; i < pageOfAllCardList.Count; i++)
        {
            CantDragCardReason reason = CheckCardAllowInDeck(pageOfAllCardList[i].myController);
            int remainNumber = GetRemainNumber(pageOfAllCardList[i].myController);
            pageOfAllCardList[i].SetRemainNumberText(remainNumber);
            // Only the OK and NotEditDeckMode cases change a slot here, by clearing its
            // restriction. Other reasons make no call.
            switch (reason)
            {
                case CantDragCardReason.OK:
                    pageOfAllCardList[i].UnsetCantInteractable();
                    break;
                case CantDragCardReason.NotEditDeckMode:
                    pageOfAllCardList[i].UnsetCantInteractable();
                    break;
            }
        }

        UpdateDeckInfo();
    }

    // Deck text refresh / reset empty cards
    private void UpdateDeckInfo()
    {
        // All placeholders are hidden first, and then only those from the current card count up
        // are shown. Once the count reaches deckMinNum, none remain.
        for (int i = 0; i < listOfEmptyCard.Count; ++i)
        {
            listOfEmptyCard[i].enabled = false;
        }

        int cards = currentCards.Count;
        string deckInfo = $"{cards} / {deckMaxNum}";
        // Inclusive range. With a minimum of 20 and a maximum of 30, a count of 25 shows white,
        // while 31 or 12 shows red.
        if (cards <= deckMaxNum && cards >= deckMinNum)
            NumberOfCardInDeckText.color = Color.white;
        else
            NumberOfCardInDeckText.color = Color.red;
        NumberOfCardInDeckText.text = deckInfo;

        for (int i = cards; i < listOfEmptyCard.Count; ++i)
        {
            listOfEmptyCard[i].enabled = true;
        }

        // Share is shown in colour only for a deck of legal size, matching the check in
        // OnClick_ShareDeck.
        if (CheckLegalDeck())
            share_img.material = null;
        else
            share_img.material = gray_Mat;
    }

    /// <summary>
    /// Draw line on two UICard
    /// </summary>
    /// <param name="num1"> first card's index </param>
    /// <param name="num2"> second card's index </param>
    /// <param name="oriIndex"> origin card's index , -1 ~ n</param>
    private void DrawLineOn(int num1, int num2, int oriIndex)
    {
        //invalid line
        if (oriIndex == num1 || oriIndex == num2)
        {
            // If either neighbour is the dragged card's own position, a drop there would not move
            // it, so no line is drawn.
            HideLine();
            return;
        }

        Vector3[] targetCorners = new Vector3[4];
        RectTransform lineRt = this.preViewLine.GetComponent<RectTransform>();
        float showT_x = lineRt.position.x;
        float showT_y;
        // Before the first entry, the line sits at the content's top edge. Otherwise it sits at
        // the bottom edge of entry num1, the gap above num2.
        if (num1 < 0)
        {
            // first line in the deck
            populateDeckPlace.GetComponent<RectTransform>().GetWorldCorners(targetCorners);
            showT_y = targetCorners[1].y;
        }
        else if(num2 == currentCardObjects.Count )
        {
            //last line in the deck
            currentCardObjects[num1].myRt.GetWorldCorners(targetCorners);
            showT_y = targetCorners[0].y;
        }
        else
        {
            currentCardObjects[num1].myRt.GetWorldCorners(targetCorners);
            showT_y = targetCorners[0].y;
        }
        Vector3[] allScrollCorner = new Vector3[4];
        populateDeckPlace.parent.GetComponent<RectTransform>().GetWorldCorners(allScrollCorner);

        // The line is clamped to the viewport's vertical range, so it stays visible when the gap
        // has scrolled out of view.
        if (showT_y > allScrollCorner[1].y)
        {
            showT_y = allScrollCorner[1].y;
        }
        else if (showT_y < allScrollCorner[0].y)
        {
            showT_y = allScrollCorner[0].y;
        }
        // The world position is set with z 10, then local z is reset to 0 so the line lies flat in
        // its parent plane.
        Vector3 newPos = new Vector3(showT_x,showT_y,10); 
        lineRt.position = newPos;
        Vector3 localPos = lineRt.localPosition;
        localPos.z = 0;
        lineRt.localPosition = localPos;   
        preViewLine.SetActive(true);
        
    }

    /// <summary> Hide the pre-view line </summary>
    public void HideLine()
    {
        this.preViewLine.SetActive(false);
    }

    /// <summary>
    /// 複製並且創立新的牌組
    /// </summary>
    public void CreateDeckFromCopy(string copyDeck)
    {
        // The deck limit is checked before the string is parsed. Dismissing either error popup
        // calls RunAction.
        if (playerDecks.Count >= GameDefinitions.Instance.MAX_DECK)
        {
            OneButtonPopUpPanel panel =
                OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
            panel.SetText( Localization.Localizer.GetLocalization("UITextCategory","DeckLimitPopUpMessage"));
            panel.ButtonDel = () =>
            {
                ConnectionController.Instance.RunAction();
            };
            return;
        }

        DeckDBEntity copyDeckEntity = new DeckDBEntity();
        // ValidUrl must accept the string. The card list and character are then read from this
        // same entity.
        if (!copyDeckEntity.ValidUrl(copyDeck))
        {
            OneButtonPopUpPanel panel =
                OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
            panel.SetText( Localization.Localizer.GetLocalization("UITextCategory","InvalidCopy"));
            panel.ButtonDel = () =>
            {
                ConnectionController.Instance.RunAction();
            };
            return;
        }

        // 開始創建牌組
        this.BeforeChoosePageIsEdit = false;
        nowDeckCost = 0;

        // Unlike a new deck, currentDeck is the parsed entity, not null.
        currentDeck = copyDeckEntity;
        foreach (Transform child in populateDeckPlace)
        {
            Destroy(child.gameObject);
        }

        currentCards.Clear();
        currentCardObjects.Clear();
        currentCardNumberDic.Clear();
        currentCardTypeNumber.Clear();


        ShowDeckPanel();
        DeckNameText.SetDeckName("NewDeck");
        SetToEditDeckState();

        {
            List<DeckCardDBEntity> currentCardEntityList = copyDeckEntity.GetCardsList();
            for (int i = 0; i < currentCardEntityList.Count; i++)
            {
                // Cards the player does not own are dropped from the copy.
                if (ownedCards.ContainsKey(currentCardEntityList[i].CardId))
                {
                    AddCardToDeckLast(ownedCards[currentCardEntityList[i].CardId], i);
                }
            }

            int charID = copyDeckEntity.CharacterCardId;
            if (ownedCharacters.ContainsKey(charID))
            {
                SetCurrentCharacter(charID);
            }
            else if (charID != 0)
            {
                // An unowned nonzero character is replaced by the first owned one. ElementAt(0)
                // throws if the player owns none. A character id of 0 leaves the title's character
                // unchanged.
                SetCurrentCharacter(ownedCharacters.ElementAt(0).Key);
            }

            checkIsRightPanelPlace.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 1);

            CheckAndChangeInteractable();
            animatorAllCardInDeck.SetTrigger("Pop");
        }
    }

    public bool SomeCardCanLevelUp()
    {
        foreach (var card in ClientDataController.Instance.fromServerData.playerData.playerCard)
        {
            if (card.Value.cardExcel == null)
                continue;
            // Looks up the requirement for the next level of this rarity. A null row is treated as
            // having no further level, and the card is skipped.
            var cardLevelUpExcel = CardLevelUpExcelManager.Instance.getDataByRarityLv(card.Value.cardExcel.rarityType,
                card.Value.CardLevel + 1);
            if (cardLevelUpExcel == null)
                continue;
            // True as soon as any spell card holds enough pieces for its next level.
            if (card.Value.cardExcel.cardType == ECardType.Spell && card.Value.CardPiece >= cardLevelUpExcel.requireCardPiece)
            {
                return true;
            }
        }

        return false;
    }

    public bool SomeCharCardCanLevelUp()
    {
        foreach (var card in ClientDataController.Instance.fromServerData.playerData.playerCard)
        {
            if (card.Value.cardExcel == null)
                continue;
            var cardLevelUpExcel = CardLevelUpExcelManager.Instance.getDataByRarityLv(card.Value.cardExcel.rarityType,
                card.Value.CardLevel + 1);
            if (cardLevelUpExcel == null)
                continue;
            // Same test as SomeCardCanLevelUp, for character cards.
            if (card.Value.cardExcel.cardType == ECardType.Character &&
                card.Value.CardPiece >= cardLevelUpExcel.requireCardPiece)
            {
                return true;
            }
        }

        return false;
    }

    public void SetToEditDeckState()
    {
        OverlapUIManager.Instance.ShowBar<NewPlayerDataBarPanel>(); 
        this.TotalCostText.text = nowDeckCost.ToString();
        // The state is set before ShowCardPage, so the slots are built with edit-mode permissions.
        panelState = CardDeckPanelState.EditDeck;
        ShowCardPage(0, false);
        HideChooseCharPanel();
        DeckNameText.inputField.ReSetFirsyChangeFlag();
        isMouseDown = false;
        pressSeconds = 0;
        nowDragIndex = -10;
        isOperating = false;
        // Stays false while editing or choosing a character. SetToNormalState calls RunAction when
        // leaving.
        ConnectionController.Instance.commandCanRunImmediately = false;
        // The tab buttons are hidden, so only the card tab is available while editing.
        this.charButton.gameObject.SetActive(false);
        this.cardButton.gameObject.SetActive(false);
        this.wonderButton.gameObject.SetActive(false);
    }

    public void SetToChooseCharState()
    {
        OverlapUIManager.Instance.HideBar<NewPlayerDataBarPanel>();
        // The state is set before the character page is shown, so its slots receive ChooseChar.
        panelState = CardDeckPanelState.ChooseChar;
        ShowCharPage(0, false);
        ShowChooseCharPanel();
        this.charButton.gameObject.SetActive(false);
        this.cardButton.gameObject.SetActive(false);
        ConnectionController.Instance.commandCanRunImmediately = false;
    }

    public void SetToNormalState()
    {
        OverlapUIManager.Instance.ShowBar<NewPlayerDataBarPanel>();
        // The state is set before PopulateDeckPre and ShowCardPage, so the rebuilt deck list and
        // card slots use Normal. callbackState returns to Edit for the next save.
        this.panelState = CardDeckPanelState.Normal;
        HideDeckPanel();
        PopulateDeckPre();
        HideChooseCharPanel();
        callbackState = CallBackState.Edit;
        this.charButton.gameObject.SetActive(true);
        this.cardButton.gameObject.SetActive(true);
        this.wonderButton.gameObject.SetActive(true);
        ShowCardPage(0, false);
        ConnectionController.Instance.RunAction();
    }

    public void SaveDeckData()
    {
        DeckDBEntity saveDeck = null;
        if (currentDeck == null)
        {
            saveDeck = new DeckDBEntity();
            // A brand-new deck is sent with Key -1 and the player's key.
            saveDeck.Key = -1;
            saveDeck.PlayerKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey;
        }
        else
        {
            saveDeck = new DeckDBEntity(currentDeck);
        }

        saveDeck.DeckName = DeckNameText.DeckName;
        List<int> cardIDList = new List<int>();
        for (int i = 0; i < this.currentCards.Count; ++i)
        {
            cardIDList.Add(currentCards[i]);
            Debug.Log($"index = {i},cardID = {currentCards[i]}");
        }

        saveDeck.StoreCardList(cardIDList);
        saveDeck.CharacterCardId = DeckNameText.CharID;
        //Send Modify Deck request

        //檢查不合法的原因
        if (CheckLegalDeck())
        {
            ConnectionController.Instance.SendModifyDeckRequest(saveDeck);
        }
        else
        {
            // 資料不正常顯示Msg
            ThreeButtonPopUpPanel panel =
                OverlapUIManager.Instance.GetPanel<ThreeButtonPopUpPanel>(EUIPanelType.Popup);
            string offSet;
            // The message shows the difference from the nearer limit. With a maximum of 30 and 33
            // cards it shows 3. With a minimum of 20 and 15 cards it shows 5.
            if (cardIDList.Count > this.deckMaxNum)
            {
                int OffsetNum = cardIDList.Count - deckMaxNum;
                offSet = Localization.Localizer.GetLocalization("UICardDeckSave", "CardExceed");
                panel.SetText(string.Format(offSet , OffsetNum));
            }
            else
            {
                int OffsetNum = deckMinNum - cardIDList.Count;
                offSet = Localization.Localizer.GetLocalization("UICardDeckSave", "NeedMoreCard");
                panel.SetText(string.Format(offSet ,OffsetNum)  );
            }

            // The right button saves anyway, the middle one closes the popup, and the left one
            // cancels editing.
            panel.ButtonRightDel = () =>
            {
                ConnectionController.Instance.SendModifyDeckRequest(saveDeck);
            };
            panel.ButtonMiddleDel = () => { };
            panel.ButtonLeftDel = () =>
            {
                this.CancelEdit();
            };
            // Saving anyway is allowed for a short deck but disabled for an oversized one.
            panel.btnR.SetInteractable(cardIDList.Count <= deckMaxNum);
            OverlapUIManager.Instance.PopupDirectly<ThreeButtonPopUpPanel>(); 
        }
    }

    /// <summary>
    /// 在 ConnectionController 中 緊接著 SaveDeckData 進入伺服器連接階段，並且等待伺服器 "當成功取得收到訊息時才會有下列 API "
    /// </summary>
    public void CallBackWhenSaveFinish()
    {
        switch (callbackState)
        {
            case CallBackState.Edit:
                StartCoroutine(FinishEdit());
                break;
            // After a copy is saved, the editor keeps the cards but detaches from the stored deck.
            // The name is set through SetDeckNameAndCopy, and the next save creates a new deck.
            case CallBackState.Copy:
                this.BeforeChoosePageIsEdit = true;
                callbackState = CallBackState.Edit;
                currentDeck = null;
                DeckNameText.SetDeckNameAndCopy(DeckNameText.DeckName);
                animatorAllCardInDeck.SetTrigger("Pop");
                break;
            case CallBackState.Delete:
                this.CancelEdit();
                break;
        }
    }

    /// <summary>
    /// 完成編輯 CallBack時 退回panel上 再讀取資料
    /// </summary>
    /// <returns></returns>
    private IEnumerator FinishEdit()
    {
        // Scrolls the deck content up 2 units per fixed update until its bottom edge reaches the
        // viewport bottom, then returns to the deck list.
        float speed = 2f;
        Vector3[] allCorner = new Vector3[4];
        Vector3[] deckCorner = new Vector3[4];
        populateDeckPlace.parent.GetComponent<RectTransform>().GetWorldCorners(allCorner);
        populateDeckPlace.GetComponent<RectTransform>().GetWorldCorners(deckCorner);
        while (deckCorner[0].y - allCorner[0].y < 0)
        {
            populateDeckPlace.parent.GetComponent<RectTransform>().GetWorldCorners(allCorner);
            populateDeckPlace.GetComponent<RectTransform>().GetWorldCorners(deckCorner);
            Vector3 newPosition = populateDeckPlace.position;
            newPosition.y += speed;
            populateDeckPlace.position = newPosition;
            yield return new WaitForFixedUpdate();
        }

        SetToNormalState();


        // Waits one more fixed update after SetToNormalState rebuilds the deck panels, before
        // their animations start.
        yield return new WaitForFixedUpdate();
        if (currentDeck != null)
        {
            for (int i = 0; i < listOfExistingPanel.Count; i++)
            {
                if (listOfExistingPanel[i].deckDB.Key == this.currentDeck.Key)
                {
                    listOfExistingPanel[i].ShowEndFinishEditAnim();
                }
                else
                {
                    listOfExistingPanel[i].ShowEndFinishEditAnimNotMe();
                }
            }
        }
        else
        {
            // For a deck saved for the first time, the last panel is taken to be the new one and
            // plays the finish animation.
            for (int i = 0; i < listOfExistingPanel.Count - 1; i++)
            {
                listOfExistingPanel[i].ShowEndFinishEditAnimNotMe(); // 前提是新增在最後面
            }

            listOfExistingPanel.Last().ShowEndFinishEditAnim();
        }
    }

    public void OnValueChange_ShowAll()
    {
        var isOn = showAllToggle.isOn;
        // On shows every card and character. Off passes null, which UpdateSortingCard turns into
        // the owned sets. Both use the Default order, and the current tab reopens at page 0.
        if (isOn)
        {
            UpdateSortingCard(true, allCards);
            UpdateSortingCard(false, allCharacter);
        }
        else
        {
            UpdateSortingCard(true, null);
            UpdateSortingCard(false, null);
        }

        if (isCardPage)
        {
            ShowCardPage(0, false);
        }
        else
        {
            ShowCharPage(0, false);
        }
    }

    public void UpdateSortingCard(bool sortCardOrChar, Dictionary<int, NewCardController> dic = null,
        CardSortingType sType = CardSortingType.Default)
    {
        // The sort button text is updated even when the default type is used.
        sortButtonText.text = sType.GetDisplayString();
        if (sortCardOrChar)
        {
            sortedCard.Clear();
            // A null dictionary falls back to the owned set.
            if (dic == null)
                dic = ownedCards;
            foreach (var item in dic)
            {
                sortedCard.Add(item.Value);
            }

            // sType must be a key of sortingMethod, so CreateSortingMethod has to have run.
            sortedCard.Sort(sortingMethod[sType]);
        }
        else
        {
            sortedCharCard.Clear();
            if (dic == null)
                dic = ownedCharacters;
            foreach (var item in dic)
            {
                sortedCharCard.Add(item.Value);
            }

            sortedCharCard.Sort(sortingMethod[sType]);
        }
    }

    public void NextSortingMethod()
    {
        sortingMethodNum++;
        // Wraps modulo the number of sort types. Both lists are rebuilt from every card and
        // character, whatever the show-all toggle says, and both tabs reset to page 0.
        sortingMethodNum %= sortingMethod.Count;
        var keyList = sortingMethod.Keys.ToList();
        UpdateSortingCard(true, allCards, keyList[sortingMethodNum]);
        UpdateSortingCard(false, allCharacter, keyList[sortingMethodNum]);
        ShowCardAtPage(panelState, 0);
        ShowCharCardAtPage(0);
    }

    private void CreateSortingMethod()
    {
        sortingMethod.Add(CardSortingType.Default,
            (NewCardController x, NewCardController y) =>
            {
                // Level-0 cards order by required arena level, then by id, and come after every
                // levelled card. Levelled cards order by card id. For example, levels 3, 0 and 1
                // with ids 9, 2 and 5 sort as ids 5, 9, 2.
                if (x.cardInfo.CardLevel == 0 && y.cardInfo.CardLevel == 0)
                {
                    if (x.cardExcel.requiredArenaLevel != y.cardExcel.requiredArenaLevel)
                    {
                        return x.cardExcel.requiredArenaLevel.CompareTo(y.cardExcel.requiredArenaLevel);
                    }
                    else
                    {
                        return x.cardExcel.ID.CompareTo(y.cardExcel.ID);
                    }
                }
                else if (x.cardInfo.CardLevel == 0)
                {
                    return 1;
                }
                else if (y.cardInfo.CardLevel == 0)
                {
                    return -1;
                }
                else
                {
                    return x.cardInfo.CardID.CompareTo(y.cardInfo.CardID);
                }
            }
        );
        sortingMethod.Add(CardSortingType.Level,
            (NewCardController x, NewCardController y) =>
            {
                // Unary minus applies to the CompareTo result, so higher levels come first. Ties
                // fall back to Default.
                if (-x.cardInfo.CardLevel.CompareTo(y.cardInfo.CardLevel) == 0)
                {
                    return sortingMethod[CardSortingType.Default](x, y);
                }
                else
                    return -x.cardInfo.CardLevel.CompareTo(y.cardInfo.CardLevel);
            }
        );
        sortingMethod.Add(CardSortingType.Cost,
            (NewCardController x, NewCardController y) =>
            {
                // Mana cost is read from the level table at each card's current level. Cards with
                // no row go last, and ties fall back to Default.
                var excelX = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(x.cardInfo.CardID,
                    x.cardInfo.CardLevel);
                var excelY = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(y.cardInfo.CardID,
                    y.cardInfo.CardLevel);
                if (excelX == null && excelY == null)
                {
                    return sortingMethod[CardSortingType.Default](x, y);
                }
                else if (excelX == null)
                {
                    return 1;
                }
                else if (excelY == null)
                {
                    return -1;
                }
                else
                {
                    if (excelX.manaCost.CompareTo(excelY.manaCost) == 0)
                    {
                        return sortingMethod[CardSortingType.Default](x, y);
                    }
                    else
                        return excelX.manaCost.CompareTo(excelY.manaCost);
                }
            }
        );
        sortingMethod.Add(CardSortingType.RarityUp,
            (NewCardController x, NewCardController y) =>
            {
                // Ascending rarity enum order, with ties by Default.
                if (x.cardInfo.cardExcel.rarityType.CompareTo(y.cardInfo.cardExcel.rarityType) == 0)
                {
                    return sortingMethod[CardSortingType.Default](x, y);
                }
                else
                    return x.cardInfo.cardExcel.rarityType.CompareTo(y.cardInfo.cardExcel.rarityType);
            }
        );
        sortingMethod.Add(CardSortingType.RarityDown,
            (NewCardController x, NewCardController y) =>
            {
                // Descending rarity, with ties by Default.
                if (-x.cardInfo.cardExcel.rarityType.CompareTo(y.cardInfo.cardExcel.rarityType) == 0)
                {
                    return sortingMethod[CardSortingType.Default](x, y);
                }
                else
                    return -x.cardInfo.cardExcel.rarityType.CompareTo(y.cardInfo.cardExcel.rarityType);
            }
        );
        sortingMethod.Add(CardSortingType.ArenaLevel,
            (NewCardController x, NewCardController y) =>
            {
                // Lower required arena level first, with ties by Default.
                if (x.cardInfo.cardExcel.requiredArenaLevel.CompareTo(y.cardInfo.cardExcel.requiredArenaLevel) == 0)
                {
                    return sortingMethod[CardSortingType.Default](x, y);
                }
                else
                    return x.cardInfo.cardExcel.requiredArenaLevel.CompareTo(
                        y.cardInfo.cardExcel.requiredArenaLevel);
            }
        );
        sortingMethod.Add(CardSortingType.Pieces, (NewCardController x, NewCardController y) =>
        {
            // Most pieces first, with ties by Default.
            if (-x.cardInfo.CardPiece.CompareTo(y.cardInfo.CardPiece) == 0)
            {
                return sortingMethod[CardSortingType.Default](x, y);
            }
            else
                return -x.cardInfo.CardPiece.CompareTo(y.cardInfo.CardPiece);
        });
    }


    private bool CheckLegalDeck()
    {
        // Legal means deckMinNum <= count <= deckMaxNum, with both ends inclusive.
        int currentDeckNumber = currentCards.Count;
        if (this.deckMaxNum < currentDeckNumber)
            return false;
        if (currentDeckNumber < this.deckMinNum)
            return false;
        return true;
    }

    public CantDragCardReason CheckCardAllowInDeck(NewCardController card)
    {
        if (panelState != CardDeckPanelState.EditDeck)
            return CantDragCardReason.NotEditDeckMode;
        // The per-card limit is checked before the per-rarity limit. With singleCardAllowInDeck 2
        // and two copies present, the result is ExceedSingleCardCapacity. A card or rarity not yet
        // in the deck always passes its check.
        if (currentCardNumberDic.ContainsKey(card.cardExcel.id) &&
            checkDic[card.cardExcel.rarityType].singleCardAllowInDeck <= currentCardNumberDic[card.cardExcel.id])
        {
            return CantDragCardReason.ExceedSingleCardCapacity;
        }

        if (currentCardTypeNumber.ContainsKey(card.cardExcel.rarityType) &&
            checkDic[card.cardExcel.rarityType].allCardAllowInDeck <=
            currentCardTypeNumber[card.cardExcel.rarityType])
        {
            return CantDragCardReason.ExceedSingleCategoryCapacity;
        }

        return CantDragCardReason.OK;
    }

    public int GetRemainNumber(NewCardController card)
    {
        // Remaining copies are the rarity's per-card cap minus the copies already in the deck.
        // With a cap of 3 and one copy present, this gives 2; with no copies it returns the full
        // cap.
        var remainNumber = checkDic[card.cardExcel.rarityType].singleCardAllowInDeck;
        if (currentCardNumberDic.ContainsKey(card.cardExcel.id))
        {
            remainNumber = checkDic[card.cardExcel.rarityType].singleCardAllowInDeck -
                           currentCardNumberDic[card.cardExcel.id];
        }

        return remainNumber;
    }
}
