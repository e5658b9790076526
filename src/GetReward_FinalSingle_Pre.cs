/*
 * Fills one summary tile for a reward: it hides all three card variants, shows the one that
 * matches the reward type with its sprite, and writes the amount.
 */
using System.Linq;
using UnityEngine;

using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

using Dorvimex.Core.Libraries;

public class GetReward_FinalSingle_Pre : MonoBehaviour
{
    public GameObject resourceCard;
    public GameObject normalCard;
    public GameObject charCard;

    public Image resourceIcon;
    public Image normalIcon;
    public Image charIcon;
    public Image normalCardBack;

    public Text amountText;

    public void Init(SingleChestEssentialReward singleCard)
    {
        resourceCard.SetActive(false);
        normalCard.SetActive(false);
        charCard.SetActive(false);

        // Types other than a specific card, money or diamond leave every variant hidden but still
        // get the amount text.
        switch (singleCard.rewardData.TypeOfReward)
        {
            case IntermediateRewardType.specificCard:
                // The card ID comes from the first entry of the selectable table.
                int key = singleCard.selectableCardTable.First().Value.CardID;
                var cardExcelEntity = BaseCardExcelManager.Instance.GetDataByID(key);
                if(cardExcelEntity.rarityType == CardRarityType.character)
                {
                    charCard.SetActive(true);
                    // Character cards show the character frame; normalIcon gets the same sprite
                    // too.
                    charIcon.sprite = normalIcon.sprite = StaticDataGetter.LoadUICardSprite(cardExcelEntity.imageName);
                }
                else
                {
                    normalCard.SetActive(true);
                    // Each load is guarded separately, so missing card art still lets the card
                    // back and amount be set; the log names this GameObject, not the card.
                    try
                    {
                        normalIcon.sprite = StaticDataGetter.LoadUICardSprite(cardExcelEntity.imageName);
                    }
                    catch
                    {
                        DorvimexLogger.LogError("No Image : " + name);
                    }
                    try
                    {
                        normalCardBack.sprite = StaticDataGetter.LoadCardBack(cardExcelEntity.rarityType.ToString());
                    }
                    catch
                    {
                        DorvimexLogger.LogError("No Image : " + name);
                    }

                }
                break;
            case IntermediateRewardType.money:
                resourceCard.SetActive(true);
                resourceIcon.sprite = StaticDataGetter.LoadRewardIconBig("money");
                break;
            case IntermediateRewardType.diamond:
                resourceCard.SetActive(true);
                resourceIcon.sprite = StaticDataGetter.LoadRewardIconBig("diamond");
                break;
            default:
                break;
        }

        // Lowercase prefix: an amount of 5 gives "x5".
        amountText.text = string.Format("x{0}",singleCard.rewardData.NumberOfData);
    }
}
