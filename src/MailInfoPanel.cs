/*
 * Shows one mail and collects its rewards in order. Init fills the texts and rebuilds the reward
 * rows, and OnClick_GetReward sends the request. GetRewardsStepBytStep animates each row and then
 * calls Refresh, which reloads the mail from the player data. While isGettingReward is set, the
 * button stays disabled and both closing paths do nothing. Init and Refresh clear the flag and
 * stop any running reward coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

/// <summary>
/// One mail opened from the mail box: its title, text and rewards (SingleRewardInMailPanel).
/// The get-reward button asks the server for all the rewards of the mail; when they are given,
/// GetRewardsStepBytStep ticks them one after the other and the mail box is refreshed.
/// </summary>
public class MailInfoPanel : UIPopupBase
{
    public Text titleText;
    public Text contentText;
    public Text senderText;
    public Text sendTimeText;
    public GameObject rewardArea;
    public Transform populateRewardPlace;
    public GameObject rewardPre;
    public ButtonAnimationComponent getRewardButton;
    public float rewardInterval = 0.3f;

    private MailDBEntity mail;
    private List<SingleRewardInMailPanel> rewardItems = new List<SingleRewardInMailPanel>();
    private bool isGettingReward = false;

    /// <summary>
    /// A tap on the black background closes the popup only while no reward request or animation is
    /// running.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return !isGettingReward; }
    }

    public void Init(MailDBEntity mail)
    {
        StopAllCoroutines();
        isGettingReward = false;
        this.mail = mail;

        titleText.text = mail.Title;
        contentText.text = mail.Content;
        senderText.text = mail.SendPlayer;
        sendTimeText.text = mail.SendTime.ToString("yyyy/MM/dd HH:mm");

        CreateRewardItems();
    }

    public void OnClick_GetReward()
    {
        // A double tap sends only one request. Clicks are ignored when no mail is set, a request
        // is already running, or the mail has no unclaimed rewards.
        if (mail == null || isGettingReward || !HasRewardToGet())
            return;

        isGettingReward = true;
        getRewardButton.SetInteractable(false);
        ConnectionController.Instance.SendGetAllRewardFromSingleMailRequest(mail.Key);
    }

    /// <summary>
    /// The rewards were given (chestKey: the first chest received, or -1).
    /// </summary>
    public void GetRewardsStepBytStep(int chestKey)
    {
        isGettingReward = true;
        getRewardButton.SetInteractable(false);
        // Any earlier run is stopped, so only one sequence ticks the rows at a time.
        StopAllCoroutines();
        StartCoroutine(GetRewardsOneByOne(chestKey));
    }

    /// <summary>
    /// Shows the mail again from the player data, and the mail box list with it.
    /// </summary>
    public void Refresh()
    {
        StopAllCoroutines();
        isGettingReward = false;

        if (mail != null)
        {
            MailDBEntity current;
            // If the mail is no longer in the player data, the old entry is kept and its rows are
            // rebuilt from it.
            if (ClientDataController.Instance.fromServerData.playerData.playerMail.TryGetValue(mail.Key, out current))
            {
                mail = current;
            }
            CreateRewardItems();
        }

        MailBoxPanel mailBox = OverlapUIManager.Instance.GetPanel<MailBoxPanel>(EUIPanelType.Popup);
        if (mailBox.container.activeSelf)
        {
            mailBox.UpdateMailList();
        }
    }

    public void OnClick_Close()
    {
        if (isGettingReward)
            return;

        OverlapUIManager.Instance.ClosePopupDirectly<MailInfoPanel>();
    }

    IEnumerator GetRewardsOneByOne(int chestKey)
    {
        // Rows are handled in list order with rewardInterval seconds between them. For example,
        // three rows at 0.3 s take about 0.9 s before the refresh.
        for (int i = 0; i < rewardItems.Count; i++)
        {
            SingleRewardInMailPanel item = rewardItems[i];
            if (item.passInData.rewardType == RewardType.chest)
            {
                // the chest goes to the chest slots, nothing flies to the resource bar
                item.JustCheck();
            }
            else
            {
                item.GetRewardAndAnimation();
            }
            yield return new WaitForSeconds(rewardInterval);
        }

        // A chestKey of -1 means no chest was received, so the main panel's chest list is left
        // unchanged.
        if (chestKey != -1)
        {
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateChestList();
        }

        Refresh();
    }

    void CreateRewardItems()
    {
        rewardItems.Clear();
        foreach (Transform child in populateRewardPlace)
        {
            Destroy(child.gameObject);
        }

        bool hasReward = mail.RewardListInMail != null && mail.RewardListInMail.Count > 0;
        rewardArea.SetActive(hasReward);
        if (hasReward)
        {
            for (int i = 0; i < mail.RewardListInMail.Count; i++)
            {
                MailRewardDBEntity reward = mail.RewardListInMail[i];
                // A reward without content data is asked to build it once. If it still has none,
                // no row is made, so rewardItems can hold fewer entries than the mail's list.
                if (reward.RewardContent == null)
                {
                    reward.CreateRewardContentData();
                }
                if (reward.RewardContent == null)
                {
                    continue;
                }

                SingleRewardInMailPanel item = Instantiate(rewardPre, populateRewardPlace).GetComponent<SingleRewardInMailPanel>();
                item.Init(reward, mail.isRewardReceived);
                rewardItems.Add(item);
            }
        }

        // This binds the button to OnClick_GetReward and enables it only while the mail has
        // unclaimed rewards.
        getRewardButton.SetInteractable(OnClick_GetReward, HasRewardToGet(), true);
    }

    bool HasRewardToGet()
    {
        return mail.RewardListInMail != null && mail.RewardListInMail.Count > 0 && !mail.isRewardReceived;
    }
}
