/*
 * One reward icon inside a mail. Init shows the reward's icon, its quantity as "X" plus the count
 * and a check mark if the reward was already received, and prepares a SingleFinalRewardData.
 * GetRewardAndAnimation ticks the check and passes that data with the icon's world position to
 * ConnectionController.UpdatePlayerStat, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
public class SingleRewardInMailPanel : MonoBehaviour
{
    public Image checkImage;
    public Image rewardImage;
    public Text NumberOfDataText;
    public MailRewardDBEntity passInData;

    SingleFinalRewardData singleFinalRewardData;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(MailRewardDBEntity passInData, bool hasReceived)
    {
        singleFinalRewardData = new SingleFinalRewardData();
        this.passInData = passInData;
        checkImage.enabled = hasReceived;
        // E.g. a quantity of 3 shows "X3".
        NumberOfDataText.text = "X" + passInData.RewardContent.rewardQuantity;

        singleFinalRewardData.quantity = passInData.RewardContent.rewardQuantity;
        // Card, money, diamond and mission point rewards get a big reward icon and a matching
        // final reward type, with card icons looked up by the card type's name. A chest only gets
        // the closed image of its chest table entry as its icon.
        switch (passInData.RewardContent.rewardType)
        {
            case  Dorvimex.Game.Utilities. RewardType.card:
                rewardImage.sprite = StaticDataGetter.LoadRewardIconBig(passInData.RewardContent.cardType.ToString());
                singleFinalRewardData.rewardType = Dorvimex.Game.Utilities. FinalRewardType.SpecificCard;
                break;
            case  Dorvimex.Game.Utilities. RewardType.money:
                rewardImage.sprite = StaticDataGetter.LoadRewardIconBig("money");
                singleFinalRewardData.rewardType = Dorvimex.Game.Utilities. FinalRewardType.Money;
                break;
            case Dorvimex.Game.Utilities. RewardType.diamond:
                rewardImage.sprite = StaticDataGetter.LoadRewardIconBig("diamond");
                singleFinalRewardData.rewardType = Dorvimex.Game.Utilities. FinalRewardType.Diamond;
                break;
            case Dorvimex.Game.Utilities. RewardType.chest:
                ChestMainExcelEntity excel = ChestMainExcelManager.Instance.GetDataByID(passInData.RewardContent.chestType);
                rewardImage.sprite = StaticDataGetter.LoadUIChestSprite(excel.closeImageName);
                break;
            case Dorvimex.Game.Utilities. RewardType.missionPoint:
                rewardImage.sprite = StaticDataGetter.LoadRewardIconBig("missionPoint");
                singleFinalRewardData.rewardType = Dorvimex.Game.Utilities. FinalRewardType.MissionPoint;
                break;
        }
    }

    public void JustCheck()
    {
        checkImage.enabled = true;
    }
    public void GetRewardAndAnimation()
    {
        JustCheck();
        ConnectionController.Instance.UpdatePlayerStat(singleFinalRewardData, true, rewardImage.transform.position);
    }
}
