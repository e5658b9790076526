using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;

/// <summary>
/// One deck of the deck list (NewCardDeckPanel): the character portrait, the deck name and its number of cards.
/// A click on it is the Button on the same object; its owner adds the listener.
/// </summary>
[RequireComponent(typeof(Button))]
public class DeckPanelPre : MonoBehaviour
{
    public Image deckCharImage;
    public Text deckName;
    public Text cardCountText;
    public TruncateTextToEllipsis truncateCom;
    public Animator anim;

    public DeckDBEntity deckDB;

    private Button mButton;

    /// <summary>
    /// The Button is looked up once and cached. One is added if absent, although RequireComponent
    /// normally provides it.
    /// </summary>
    public Button button
    {
        get
        {
            if (mButton == null)
            {
                mButton = GetComponent<Button>();
                if (mButton == null)
                {
                    mButton = gameObject.AddComponent<Button>();
                }
            }
            return mButton;
        }
    }

    public void Set(DeckDBEntity deckDB)
    {
        this.deckDB = deckDB;

        BaseCardExcelEntity charExcel = BaseCardExcelManager.Instance.GetDataByID(deckDB.CharacterCardId);
        // With an unknown character card ID, the portrait keeps its previous sprite.
        if (charExcel != null)
        {
            deckCharImage.sprite = StaticDataGetter.LoadUIPortraitCharCard(charExcel.imageName, "01");
        }

        // A null deck name shows as empty text, and the truncation component is optional here.
        string name = deckDB.DeckName ?? string.Empty;
        deckName.text = truncateCom != null ? truncateCom.Truncate(name) : name;

        // The count is the number of entries GetCardsList returns.
        if (cardCountText != null)
        {
            cardCountText.text = deckDB.GetCardsList().Count.ToString();
        }
    }

    /// <summary>
    /// The deck list comes back after editing: this deck is the one just edited.
    /// </summary>
    public void ShowEndFinishEditAnim()
    {
        gameObject.SetActive(true);
        if (anim != null)
        {
            anim.SetTrigger("FinishEdit");
        }
    }

    /// <summary>
    /// The deck list comes back after editing another deck.
    /// </summary>
    public void ShowEndFinishEditAnimNotMe()
    {
        gameObject.SetActive(true);
        if (anim != null)
        {
            anim.SetTrigger("FinishEditNotMe");
        }
    }

    public void OnClick_Deck()
    {
        // This raises the Button's onClick, so the owner's listeners run as if the button itself
        // were clicked.
        button.onClick.Invoke();
    }
}
