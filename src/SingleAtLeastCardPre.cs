/*
 * Fills one guaranteed card entry in the chest info panel with the rarity's small reward icon, its
 * display name and the amount as "xN".
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class SingleAtLeastCardPre : MonoBehaviour {
    public Image cardImage;
    public Text rarityText;
    public Text numberText;

	public void Init(CardRarityType rarityType, int amount)
    {
        cardImage.sprite = StaticDataGetter.LoadRewardIconSmall(rarityType.ToString());
        rarityText.text = rarityType.GetDisplayString();
        numberText.text = "x" + amount;
    }

}
