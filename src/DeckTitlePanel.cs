/*
 * Shows a deck header made of the character portrait and a name shortened by
 * TruncateTextToEllipsis. Set(int) changes only the character and portrait, while
 * Set(DeckDBEntity) also stores the entity, its name and its key. DeckName keeps the full name and
 * only the label is truncated.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;

public class DeckTitlePanel : MonoBehaviour
{
    public Image deckCharImage;
    public Text deckName;
    public TruncateTextToEllipsis truncateCom;
    public DeckDBEntity deckDB;
    public OnclickShowInputField inputField;

    public string DeckName { get; private set; }
    public int CharID { get; private set; }
    public int DeckKey { get; private set; }


    public void Set(int charID)
    {
        CharID = charID;
        string cardName = BaseCardExcelManager.Instance.GetDataByID(charID).imageName;
        deckCharImage.sprite = StaticDataGetter.LoadUIPortraitCharCard(cardName, "01");
    }

    public void Set(DeckDBEntity deckDB)
    {
        this.deckDB = deckDB;
        CharID = deckDB.CharacterCardId;
        string cardName = BaseCardExcelManager.Instance.GetDataByID(CharID).imageName;
        deckCharImage.sprite = StaticDataGetter.LoadUIPortraitCharCard(cardName, "01");
        SetDeckName(deckDB.DeckName);
        DeckKey = deckDB.Key;
    }

    public void SetDeckName(string name)
    {
        DeckName = name;
        deckName.text = truncateCom.Truncate(DeckName);
    }

    public void SetDeckNameAndCopy(string name)
    {
        // The suffix is added before truncation, so a long name may lose it on screen while
        // DeckName keeps it.
        DeckName = name + "-Copy";
        deckName.text = truncateCom.Truncate(DeckName);
    }

}
