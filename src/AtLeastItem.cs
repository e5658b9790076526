/*
 * Shows one rarity's guaranteed count as a small reward icon, loaded by the rarity's enum name,
 * and the text "x" followed by the count.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class AtLeastItem : MonoBehaviour {
    public Image icon;
    public Text numText;

    public void Set(CardRarityType cardRarityType, int must_num)
    {
        string rarityName = cardRarityType.ToString();

        icon.sprite = StaticDataGetter.LoadRewardIconSmall(rarityName);
        numText.text = "x" + must_num;

    }
}
