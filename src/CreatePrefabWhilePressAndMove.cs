/*
 * Drives one card tile in the deck panel. InitData sorts the card into owned or not-owned card or
 * character from its type and level, and SetUI then picks the gray scale, texts, piece bar and
 * lock cover to show. A press on an owned tile starts a timer in Update. If the pointer moves 20
 * units or more and CanDrag allows it, Update spawns a dragged copy of the prefab. A release
 * without such a drag opens the info panel, or picks the character while a character is being
 * chosen; SetRemainNumberText shows how many copies remain and covers the tile at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Core.Libraries;
using FenleLin;
using Dorvimex.Game.Utilities;

public class CreatePrefabWhilePressAndMove : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject prefab;
    /// <summary>
    /// Screen position at press time; Update measures the drag distance of 20 from it and
    /// OnPointerUp measures the tap distance of 30.
    /// </summary>
    Vector3 startMousePos;
    /// <summary>
    /// True only between an accepted press and whichever comes first of release, a spawned drag
    /// copy or the long-press info popup; each of those paths clears it, so a press is acted on
    /// once.
    /// </summary>
    bool isPressing;
    /// <summary>
    /// Seconds held since the press, reset on each press; only the long press while choosing a
    /// character reads it.
    /// </summary>
    float pressSeconds;
    /// <summary>
    /// Position of this tile in its panel, passed to the drag copy and from there to AddCardToDeck.
    /// </summary>
    int myIndex;

    public NewCardController myController;
    public PieceProgressBarPanel myBar;
    public Image image, bgImage, costImage;
    public Text cardLvText, cantInteractReasonText, costText, remainInDeckText, cardNameText;
    /// <summary>
    /// Set by InitData; SetUI and SetRemainNumberText branch on it, while OnPointerDown checks the
    /// controller's own uICardType instead.
    /// </summary>
    NewCardDeckPanel.EUICardType uICardType;
    /// <summary>
    /// leftPanel and rightPanel are replaced from the parent panel in InitData and are read by
    /// DraggableCard.Init as its drop areas.
    /// </summary>
    public RectTransform leftPanel, rightPanel, unlockPanel, notFoundPanel, newCardPanel;
    public GameObject coverImage, cardNameOB, secretOB;
    public Image imgCardFuncType;
    public GameObject LvTextBG;
    public UnityEngine.Shader GrayScaleShader;

    NewCardDeckPanel.CardDeckPanelState panelState;

    /// <summary>
    /// Must run before SetUI or any pointer handling, since those read myController and uICardType.
    /// Level 0 means not owned: a character at level 0 becomes NotOwnedCharacter, shows the
    /// not-found panel and hides the level background, while a card at level 3 becomes OwnedCard.
    /// </summary>
    public void InitData(NewCardController theCardInfo, NewCardDeckPanel parentPanel, int myIndex, NewCardDeckPanel.CardDeckPanelState panelState)
    {
        isPressing = false;
        this.myController = theCardInfo;
        this.myIndex = myIndex;
        leftPanel = parentPanel.checkIsLeftPanelPlace;
        rightPanel = parentPanel.checkIsRightPanelPlace;
        // Both panels start hidden, so only the level-0 branches below and ShowUnlockCover turn
        // them on.
        unlockPanel.gameObject.SetActive(false);
        notFoundPanel.gameObject.SetActive(false);

        name = myController.cardExcel.cardName;
        newCardPanel.gameObject.SetActive(myController.cardInfo.IsNew);

        this.panelState = panelState;
        //If is character
        if (myController.cardExcel.cardType == ECardType.Character)
        {
            if (myController.cardInfo.CardLevel == 0)
            {
                uICardType = NewCardDeckPanel.EUICardType.NotOwnedCharacter;
                notFoundPanel.gameObject.SetActive(true);
                LvTextBG.SetActive(false);
            }
            else
                uICardType = NewCardDeckPanel.EUICardType.OwnedCharacter;
        }
        else
        {
            // Non-character tiles start uncovered with an empty remaining count until
            // SetRemainNumberText fills them in.
            HideCover();
            remainInDeckText.text = string.Empty;
            if (myController.cardInfo.CardLevel == 0)
            {
                uICardType = NewCardDeckPanel.EUICardType.NotOwnedCard;
                notFoundPanel.gameObject.SetActive(true);
            }
            else
                uICardType = NewCardDeckPanel.EUICardType.OwnedCard;
        }
        SetUI();
    }

    /// <summary>
    /// Owned tiles get full colour (gray scale 0), level and name texts and the piece bar.
    /// Not-owned tiles get full gray (1), cleared texts and a hidden bar, plus the lock cover when
    /// the player's arena level is too low.
    /// </summary>
    public void SetUI()
    {
        name = myController.cardExcel.cardName;
        StaticCardDisplayer.DisplayCardType(imgCardFuncType, myController.cardExcel.cardFuncType);

        if(uICardType == NewCardDeckPanel.EUICardType.OwnedCard)
        {
            coverImage.gameObject.SetActive(false);
        }

        if (uICardType == NewCardDeckPanel.EUICardType.OwnedCard || uICardType == NewCardDeckPanel.EUICardType.OwnedCharacter)
        {
            SetImage(0);
            SetText();
            SetBar();
        }
        else
        {
            SetImage(1);
            HideBar();
            HideText();
            ShowUnlockCover();
        }
    }

    /// <summary>
    /// Builds a new material from GrayScaleShader for the background, the art and, for cards, the
    /// cost icon, each with _GrayScale set to the given value. The background and cost icon have
    /// their sprite cleared, so the material texture alone supplies them.
    /// </summary>
    public void SetImage(float GrayScale)
    {
        // A failed art load is only logged with the tile name; the rest of the method still runs.
        try
        {
            if (myController.cardExcel.cardType == ECardType.Card)
                image.sprite = StaticDataGetter.LoadUICardSprite(myController.cardExcel.imageName);
            else
                image.sprite = StaticDataGetter.LoadUIPortraitCharCard(myController.cardExcel.imageName, "01");
        }
        catch
        {
            DorvimexLogger.LogError("No Image : " + name);
        }

        Material bg = new Material(GrayScaleShader);
        // Card backs are chosen by rarity name; all characters share the one "character" back.
        if (myController.cardExcel.cardType == ECardType.Card)
            bg.SetTexture("_MainTex", StaticDataGetter.LoadCardBack(myController.cardExcel.rarityType.ToString()).texture);
        else
            bg.SetTexture("_MainTex", StaticDataGetter.LoadCardBack("character").texture);

        bg.SetFloat("_GrayScale", GrayScale);

        bgImage.material = bg;
        bgImage.sprite = null;

        Material mat = new Material(GrayScaleShader);
        // The art material samples the sprite's texture, so it depends on image.sprite having been
        // set.
        mat.SetTexture("_MainTex", image.sprite.texture);
        mat.SetFloat("_GrayScale", GrayScale);

        image.material = mat;

        if (myController.cardExcel.cardType == ECardType.Card)
        {
            Material matCard = new Material(GrayScaleShader);
            matCard.SetTexture("_MainTex", StaticDataGetter.LoadUIShareImage("IconPoint").texture);

            matCard.SetFloat("_GrayScale", GrayScale);

            costImage.material = matCard;
            costImage.sprite = null;

        }
    }

    /// <summary>
    /// The level goes to LocalizationWithParam as its single parameter; only cards show a mana
    /// cost, taken from their level data.
    /// </summary>
    public void SetText()
    {
        cardLvText.GetComponent<LocalizationWithParam>().Init
            (new string[] { myController.cardInfo.CardLevel.ToString() });
        cardNameText.text = myController.cardExcel.cardName;

        if (myController.cardExcel.cardType == ECardType.Card)
        {
            costText.text = myController.cardLevelExcel.manaCost.ToString();
        }

    }

    public void HideText()
    {
        cardLvText.text = string.Empty;

        if (myController.cardExcel.cardType == ECardType.Card)
        {
            costText.text = string.Empty;
        }
    }

    /// <summary>
    /// Used for not-owned tiles; hides the name object along with the bar.
    /// </summary>
    public void HideBar()
    {
        myBar.gameObject.SetActive(false);
        cardNameOB.SetActive(false);
    }

    /// <summary>
    /// With level-up data the bar shows current pieces against required pieces, and the third
    /// argument tells whether a next level exists; without it the bar is drawn full. The state
    /// check at the end then decides visibility: EditDeck shows the bar and hides the name, any
    /// other state does the reverse.
    /// </summary>
    public void SetBar()
    {
        myBar.gameObject.SetActive(true);
        if (myController.cardLevelUpExcel != null)
            myBar.UpdateBar(myController.cardInfo.CardPiece,
               myController.cardLevelUpExcel.requireCardPiece, myController.cardNextLevelExcel != null);
        else
        {
            myBar.UpdateMaxBar();
        }

        if (panelState == NewCardDeckPanel.CardDeckPanelState.EditDeck)
        {
            cardNameOB.SetActive(false);
            myBar.gameObject.SetActive(true);
        }
        else
        {
            cardNameOB.SetActive(true);
            myBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the not-found panel for the lock panel only when the required arena level exceeds the
    /// player's arena level from server data. For example, required 5 with player level 3 shows the
    /// lock with 5 as its text parameter; otherwise the panels set by InitData stay.
    /// </summary>
    public void ShowUnlockCover()
    {
        if (myController.cardExcel.requiredArenaLevel > ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV)
        {
            unlockPanel.gameObject.SetActive(true);
            notFoundPanel.gameObject.SetActive(false);

            cantInteractReasonText.GetComponent<LocalizationWithParam>().Init
                (new string[] { myController.cardExcel.requiredArenaLevel.ToString() });
        }
    }

    /// <summary>
    /// The xN label appears only for owned cards while the deck panel is in EditDeck and remain is
    /// not negative, so remain 2 gives "x2". The text is written only for cards, but colour and
    /// cover follow remain on every tile: 0 turns the label red and shows the cover, and any other
    /// value, negatives included, makes it white and hides the cover.
    /// </summary>
    public void SetRemainNumberText(int remain)
    {
        string thisText = string.Empty;

        if (OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).panelState
            == NewCardDeckPanel.CardDeckPanelState.EditDeck
            && remain >= 0
            && uICardType == NewCardDeckPanel.EUICardType.OwnedCard)
            thisText = string.Format("x{0}", remain);

        if (myController.cardExcel.cardType == ECardType.Card)
            remainInDeckText.text = thisText;

        if (remain == 0)
        {
            remainInDeckText.color = new Color32((byte)244, (byte)77, (byte)77, (byte)255);
            ShowCover();
        }
        else
        {
            remainInDeckText.color = Color.white;
            HideCover();
        }
    }

    public void ShowBlockPanel()
    {

    }

    void ShowCover()
    {
        coverImage.SetActive(true);
    }

    void HideCover()
    {
        coverImage.SetActive(false);
    }

    public void SetToCantInteractable(NewCardDeckPanel.CantDragCardReason reason)
    {
        // Shows the enum name of the reason as plain text rather than through localization.
        cantInteractReasonText.text = reason.ToString();
    }

    public void UnsetCantInteractable()
    {

    }

    /// <summary>
    /// Presses on not-owned tiles are ignored, so no drag, tap or long press can follow for them.
    /// An accepted press resets the hold timer, records the start position and plays the click
    /// sound.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (myController.uICardType == NewCardDeckPanel.EUICardType.NotOwnedCard
            || myController.uICardType == NewCardDeckPanel.EUICardType.NotOwnedCharacter)
            return;

        pressSeconds = 0;
        isPressing = true;
        startMousePos = Input.mousePosition;
        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ButtonClick);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Acts only if a drag or long press has not already used up the press.
        if (isPressing)
        {
            //NewUI_test(Do not drag Char)
            if (myController.cardExcel.cardType == ECardType.Character && OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).panelState
                == NewCardDeckPanel.CardDeckPanelState.ChooseChar)
            {
                OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).FinishChooseChar(myController.cardExcel.id);
            }
            else if (OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).panelState
                == NewCardDeckPanel.CardDeckPanelState.EditDeck)
            {
                ShowInfoPanel();
            }
            else
            {
                // Outside EditDeck and character choosing, a release counts as a tap only under 30
                // units of movement: 25 opens the info panel and 40 does not.
                if (Vector3.Distance(Input.mousePosition, startMousePos) < 30)
                {
                    ShowInfoPanel();
                }
            }
        }

        isPressing = false;
    }

    /// <summary>
    /// Clears the new-card badge locally and asks the server to drop the card's new flag before the
    /// popup opens.
    /// </summary>
    public void ShowInfoPanel()
    {
        //客戶端得先知道他是不是新的卡片才能把提示remove掉
        if (myController.cardInfo.IsNew == true)
        {
            ///第一步先discard掉
            newCardPanel.gameObject.SetActive(false);
            ConnectionController.Instance.SendCancelNewCardFlagRequest(new List<int>() { myController.cardExcel.id });
        }

        //NewUI_test(跳出資訊頁)
        if (myController.cardExcel.cardType == ECardType.Card)
        {
            // Cards and characters use different info panels; each is prepared with the controller
            // and the deck panel's current state and then popped up.
            OverlapUIManager.Instance.GetPanel<CardInfoPanel>(EUIPanelType.Panel).PreInit(myController,
                OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).panelState);
            OverlapUIManager.Instance.PopupDirectly<CardInfoPanel>();
        }
        else
        {
            OverlapUIManager.Instance.GetPanel<CharCardInfoPanel>(EUIPanelType.Panel).PreInit(myController,
                OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).panelState);
            OverlapUIManager.Instance.PopupDirectly<CharCardInfoPanel>();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isPressing)
        {
            pressSeconds += Time.deltaTime;

            // A move of 20 units or more spawns the drag copy at this tile's position under the
            // shared panel parent, handing it this tile and its index. The press then ends, so
            // only one copy is made; characters never pass CanDrag.
            if(CanDrag() && Vector3.Distance(Input.mousePosition, startMousePos) >= 20)
            {
                Instantiate(prefab,
                   transform.position,
                   prefab.transform.rotation,
                   OverlapUIManager.Instance.panelParentTrans).GetComponent<DraggableCard>().Init(this, myIndex);
                isPressing = false;
            }

            // While a character is being chosen, a hold over 0.3 seconds opens the info panel
            // instead of the pick that a quick release would make.
            if (myController.cardExcel.cardType == ECardType.Character
            && OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).panelState == NewCardDeckPanel.CardDeckPanelState.ChooseChar)
            {
                if (pressSeconds > 0.3f)
                {
                    isPressing = false;
                    ShowInfoPanel();
                }
            }
        }
    }

    /// <summary>
    /// Only cards qualify, and only when the deck panel reports NoReason for putting this card into
    /// the deck.
    /// </summary>
    bool CanDrag()
    {
        if (myController.cardExcel.cardType == ECardType.Card
            && OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).CheckCardAllowInDeck(myController)
            == NewCardDeckPanel.CantDragCardReason.NoReason)
        {
            return true;
        }
        return false;
    }

}
