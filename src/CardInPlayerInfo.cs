/*
 * Fills a small card view from a CardDBEntity: function cards get mana cost, level text, a
 * rarity-based card back and card art, character cards get a portrait and level text, and every
 * card gets its function-type icon.
 */
using Dorvimex.Game.EntityData;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

public class CardInPlayerInfo : MonoBehaviour
{
    public Image image;
    public Image bgImage;
    public Image costImage;
    public Text cardLvText;
    public Text costText;
    public Image imgCardType;

    /// <summary>
    /// Only the Function and Character branches set sprites and texts; a card of any other type
    /// gets just the type icon, and the other fields keep whatever they showed before.
    /// </summary>
    public void InitData(CardDBEntity cardDb)
    {
        int level = cardDb.CardLevel;
        
        if (cardDb.cardExcel.cardType == FenleLin.ECardType.Function)
        {
            costText.text = cardDb.levelExcel.manaCost.ToString();
            cardLvText.GetComponent<LocalizationWithParam>().Init(new[] {level.ToString()});
            Color32 lvTextColor = Color.white;
            // An unlisted rarity logs an error and leaves the colour at its white default.
            switch (cardDb.cardExcel.rarityType)
            {
                case Dorvimex.Game.Utilities.CardRarityType.normal:
                    lvTextColor = BattleDisplayUtilities.NORMAL_LV_COLOR;
                    break;
                case Dorvimex.Game.Utilities.CardRarityType.rare:
                    lvTextColor = BattleDisplayUtilities.RARE_LV_COLOR;
                    break;
                case Dorvimex.Game.Utilities.CardRarityType.epic:
                    lvTextColor = BattleDisplayUtilities.EPIC_LV_COLOR;
                    break;
                case Dorvimex.Game.Utilities.CardRarityType.legendary:
                    lvTextColor = BattleDisplayUtilities.LEGEND_LV_COLOR;
                    break;
                default:
                    Debug.LogError("Something Wrong");
                    break;
            }

            // The back is looked up by the rarity enum member's name as a string, so renaming an
            // enum member changes which back is loaded.
            bgImage.sprite = StaticDataGetter.LoadCardBack(cardDb.cardExcel.rarityType.ToString());
            image.sprite = StaticDataGetter.LoadUICardSprite(cardDb.cardExcel.imageName);
        }
        else if (cardDb.cardExcel.cardType == ECardType.Character)
        {
            image.sprite = StaticDataGetter.LoadUIPortraitCharCard(cardDb.cardExcel.imageName, "01");
            cardLvText.GetComponent<LocalizationWithParam>().Init(new[] {level.ToString()});
        }

        // Runs after either branch and for any card type.
        StaticCardDisplayer.DisplayCardType(imgCardType, cardDb.cardExcel.cardFuncType);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
