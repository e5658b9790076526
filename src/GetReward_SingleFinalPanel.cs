/*
 * Shows one revealed reward as a large card in three animated stages. Init records the reward,
 * resets the glow, texts and progress bar, and picks the card variant through InitBg. It then
 * restarts the animator from Idle with FadeIn. FadeInFinish shows the glow and starts the name,
 * type and amount text animations. The amount text's finish callback runs
 * TextAnimFinsh_FadeProgress, which fills the level bar for specific cards from the player's card
 * data and the level-up tables.
 */
using System.Linq;
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Data;
using Dorvimex.Core.Libraries;

public class GetReward_SingleFinalPanel : MonoBehaviour
{
    public Animator anim;

    public GameObject resourceCard;
    public GameObject normalCard;
    public GameObject charCard;

    public Image resourceIcon;
    public Image normalIcon;
    public Image charIcon;

    public Image normalCardBack;

    public Transform glowImage;
    public Transform cardObject;

    public GetReward_SingleFinal_TextAnim AmountText;
    public GetReward_SingleFinal_TextAnim CardNameText;
    public GetReward_SingleFinal_TextAnim CardTypeText;

    public GetReward_SingleFinal_Progress ProgressBarPanel;

    public CanvasGroup canvasGroup;

    private SingleChestEssentialReward singleReward;

    private void Awake()
    {
        // Wired once in Awake, so the progress step follows the amount text's animation on every
        // reveal.
        AmountText.callBack = TextAnimFinsh_FadeProgress;
    }

    public void Init(SingleChestEssentialReward singleReward)
    {
        this.singleReward = singleReward;

        // Stops coroutines left on this component from a previous reveal, since the same panel is
        // reused for each reward.
        StopAllCoroutines();

        gameObject.SetActive(true);

        glowImage.gameObject.SetActive(false);
        cardObject.gameObject.SetActive(true);

        AmountText.gameObject.SetActive(false);
        CardNameText.gameObject.SetActive(false);
        CardTypeText.gameObject.SetActive(false);

        ProgressBarPanel.gameObject.SetActive(false);


        InitBg();


        // A zero-length crossfade plus Update(0) forces the Idle pose at once, so FadeIn restarts
        // from the beginning even if the previous card was mid-animation.
        anim.CrossFade("Idle",0);
        anim.Update(0);
        anim.SetTrigger("FadeIn");
    }

    /// <summary>
    /// Same variant choice as the summary tile. Character rarity gets the character frame, and
    /// other cards get the normal frame with a rarity back. Money and diamond get the resource
    /// frame, and anything else gets none.
    /// </summary>
    private void InitBg()
    {
        resourceCard.SetActive(false);
        normalCard.SetActive(false);
        charCard.SetActive(false);

        switch (singleReward.rewardData.TypeOfReward)
        {
            case IntermediateRewardType.specificCard:
                
                int key = singleReward.selectableCardTable.First().Value.CardID;
                var cardExcelEntity = BaseCardExcelManager.Instance.GetDataByID(key);
                if (cardExcelEntity.rarityType == CardRarityType.character)
                {
                    charCard.SetActive(true);
                    charIcon.sprite = normalIcon.sprite = StaticDataGetter.LoadUICardSprite(cardExcelEntity.imageName);
                }
                else
                {
                    normalCard.SetActive(true);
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
    }

    /// <summary>
    /// There is no default case, so other reward types get only the glow and no texts.
    /// </summary>
    private void FadeInFinish()
    {
        glowImage.gameObject.SetActive(true);
        switch (singleReward.rewardData.TypeOfReward)
        {
            case IntermediateRewardType.specificCard:

                int key = singleReward.selectableCardTable.First().Value.CardID;
                var cardExcelEntity = BaseCardExcelManager.Instance.GetDataByID(key);

                CardRarityType type = cardExcelEntity.rarityType;

                AmountText.Init(string.Format("X {0}",singleReward.rewardData.NumberOfData));
                CardNameText.Init(cardExcelEntity.cardName);
                CardTypeText.Init(type.GetDisplayString());

                break;
            case IntermediateRewardType.money:
                AmountText.Init(string.Format("X {0}", singleReward.rewardData.NumberOfData));
                CardNameText.Init("Money");
                CardTypeText.Init("Resource Card");
                break;
            case IntermediateRewardType.diamond:
                AmountText.Init(string.Format("X {0}", singleReward.rewardData.NumberOfData));
                CardNameText.Init("Diamond");
                CardTypeText.Init("Resource Card");
                break;
        }
    }

    private void TextAnimFinsh_FadeProgress()
    {
        // Resource rewards end after their texts; only specific cards have a level bar.
        if(singleReward.rewardData.TypeOfReward != IntermediateRewardType.specificCard)
        {
            return;
        }

        int increaseAmount = singleReward.rewardData.NumberOfData;
        int key = singleReward.selectableCardTable.First().Value.CardID;

        int nowLv;
        int nowAmount;
        var cardExcelEntity = BaseCardExcelManager.Instance.GetDataByID(key);
        CardRarityType type = cardExcelEntity.rarityType;

        // An owned card starts from its stored level and pieces; an unowned one starts from its
        // lowest defined level with 0 pieces.
        if (ClientDataController.Instance.fromServerData.playerData.playerCard.ContainsKey(key))
        {
            //HAVE CARD
            nowLv = ClientDataController.Instance.fromServerData.playerData.playerCard[key].CardLevel;
            nowAmount = ClientDataController.Instance.fromServerData.playerData.playerCard[key].CardPiece;
        }
        else
        {
            nowLv = CardLevelExcelManager.Instance.GetDataBy_CardID_WithLeastLevel(key).cardLevel;
            nowAmount = 0;
        }

        int denominator;
        var nextLv = CardLevelUpExcelManager.Instance.GetNextLevelDataByRarityLv(type, nowLv);
        // No next level means the card is at max; -1 tells the progress bar to show MAX.
        if(nextLv == null)
        {
            denominator = -1;
        }
        else
        {
            denominator = nextLv.requireCardPiece;
        }

        // Example: a card owned at level 3 with 7 pieces, receiving 4, whose next level needs 10,
        // gives Init(7, 10, 3, 4). The bar then counts from 7/10 to 11/10, with the fill clamped
        // full.
        ProgressBarPanel.Init(nowAmount, denominator, nowLv, increaseAmount);
    }

    /// <summary>
    /// Snaps to Default for closing; unlike the chest, this leaves the panel active.
    /// </summary>
    public void Finish()
    {
        anim.CrossFade("Default", 0);
        anim.Update(0);
    }
}
