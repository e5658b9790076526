/*
 * Shows one card-donation request as a row. InitData looks up the card's table entry from the
 * request's card ID, stores both, then calls SetUI. SetUI runs the donation check against the
 * cached player data and picks one of two states: an enabled button with full-color art, or a
 * disabled button with the reason text and grayscale art. It then fills the progress bar from the
 * received and target counts. InitData must run before SetUI, SetImage or SetBar, since all of
 * them read the stored request and card entry.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using FenleLin;

public class CardInDonatePanelPre : MonoBehaviour {
    public PieceProgressBarPanel myBar;
    public Image image;
    public Image bgImage;
    public Text cantInteractReasonText;
    public RectTransform cantInteractPanel;
    public Shader GrayScaleShader;
    public Button donateButton;


    UnionAskingCardDBEntity askingDB;
    BaseCardExcelEntity cardExcel;

    public void InitData(UnionAskingCardDBEntity askingDB)
    {
        this.cardExcel = BaseCardExcelManager.Instance.GetDataByID(askingDB.CardID);
        this.askingDB = askingDB;

        SetUI();
    }

    public void SetUI()
    {
        // The check reads the client's cached player data, so the row reflects state as of the
        // last server update. Its result sets both the button state and the GrayScale value: 0 on
        // success, 1 otherwise.
        DonateCardGOP currentDonateCardGOP = new DonateCardGOP(askingDB.Key);
        GameOPResultCode resultCode = currentDonateCardGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (resultCode.IsGeneralSuccsess())
        {
            SetCanInterable();
            SetImage(0);
        }
        else
        {
            SetCantInterable(resultCode);
            SetImage(1);
        }

        SetText();
        SetBar();
    }
    void SetCantInterable(GameOPResultCode resultCode)
    {
        cantInteractPanel.gameObject.SetActive(true);
        donateButton.interactable = false;

        // The reason shown is the result code's own ToString text.
        cantInteractReasonText.text = resultCode.ToString();
    }

    void SetCanInterable()
    {
        cantInteractPanel.gameObject.SetActive(false);
        donateButton.interactable = true;
    }

    public void SetImage(float GrayScale)
    {
        Sprite cardSprite = null;
        try
        {
            cardSprite = StaticDataGetter.LoadUICardSprite(cardExcel.imageName);
        }
        catch
        {
            DorvimexLogger.LogError("No Image : " + this.name);
        }
        // Every call builds two new materials from the grayscale shader, one for the card back and
        // one for the card art, and both get the same _GrayScale value.
        Material mat = new Material(GrayScaleShader);

        // Character cards always use one fixed card-back name; every other card type picks its
        // back by the name of its rarity enum value.
        if (cardExcel.cardType == ECardType.CharacterCard)
        {
            mat.SetTexture("_MainTex", StaticDataGetter.LoadCardBack("character   ").texture);
        }
        else
        {
            mat.SetTexture("_MainTex", StaticDataGetter.LoadCardBack(cardExcel.rarityType.ToString()).texture);
        }

        mat.SetFloat("_GrayScale", GrayScale);
        bgImage.material = mat;
        // The sprite is cleared so the image draws only the texture set on its material.
        bgImage.sprite = null;


        Material mat2 = new Material(GrayScaleShader);
        mat2.SetTexture("_MainTex", cardSprite.texture);
        mat2.SetFloat("_GrayScale", GrayScale);
        image.material = mat2;
        image.sprite = null;

    }

    public void SetText()
    {
    }

    public void SetBar()
    {
        myBar.gameObject.SetActive(true);
        // The bar is activated before it is updated and shows ReceiveNumber out of TargetNumber.
        myBar.UpdateBar(askingDB.ReceiveNumber, askingDB.TargetNumber, false);
    }

    public void Onclick_DonateCard()
    {
        // Only the request key is sent and the row is not redrawn here, so SetUI has to be called
        // again for the row to show the new state.
        ConnectionController.Instance.SendDonateCardRequest(askingDB.Key);
    }



}
