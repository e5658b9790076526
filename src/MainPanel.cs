/*
 * Main lobby screen. It shows the player's name, portrait, ELO progress and arena title, and keeps
 * the hints and pop animations on the quest, card, character, mail and chest buttons up to date.
 * OnShow fills in the player data and the top bar and blocks input briefly. OnShowOver then starts
 * the demo battle and refreshes each badge from the server data held by ClientDataController. Most
 * click handlers open other panels or popups through OverlapUIManager; the shop button builds a
 * fixed reward set and shows it in GetRewardPanel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Data;
using UnityEngine.SceneManagement;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using System;

public class MainPanel : UIPanelBase
{

    [SerializeField]
    private GameObject mailRedHint;
    public StartMatchButtonPanel startMatchPanel;
    public CrownChestInMain crownChestInMain;
    public Image portraitImage;
    public Text playerName;
    public Text ELOText;
    Dictionary<int, DeckDBEntity> playerDecks = new Dictionary<int, DeckDBEntity>();

    public GameObject numberOfQuestPanel;
    public Text numberOfQuestText;
    public Image questButtonImg;
    public GameObject questButtonFlash;
    public GameObject cardRedHint;
    public GameObject charRedHint;
    public CanvasGroup canvasGroup;
    public GameObject areaTestFunction;
    [SerializeField]private Text arenaLV_text;
    // Start is called before the first frame update

    void Start()
    {
        // The match button panel calls back into Onclick_Battle, so its click is handled by this
        // class.
        startMatchPanel.Onclick_Function = Onclick_Battle;
    }

    public void Onclick_MailBox()
    {
        OverlapUIManager.Instance.Popup<MailBoxPanel>();
    }

    public void Onclick_Battle()
    {
        // Records "1" under the "Onclick_Battle" key in the local temporary flag table before
        // showing the matchmaking panel.
        ClientDataController.Instance.clientLocalData.tempFlagTable["Onclick_Battle"] = "1";
        OverlapUIManager.Instance.ShowPanel<NewMatchMakingPanel>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        UpdatePlayerData();
        ShowBar();
        // The test function area is visible only while the AI test flag in GameDefinitions is on.
        areaTestFunction.SetActive(GameDefinitions.Instance.AI_TEST_IS_ON);
        StartCoroutine(OnShowBlockRaycast());
    }

    /// <summary>
    /// Ignores clicks on this panel for half a second after it is shown, then accepts them again.
    /// </summary>
    IEnumerator OnShowBlockRaycast()
    {
        canvasGroup.blocksRaycasts = false;
        yield return new WaitForSeconds(0.5f);
        canvasGroup.blocksRaycasts = true;
    }

    public override void OnShowOver()
    {
        // The badges are refreshed here, after the show has finished, rather than in OnShow.
        base.OnShowOver();
        BattleBridgeController.Instance.StartDemoBattle();
        UpdateCardLevelUpCount();
        UpdateFinishQuestsCount();
        UpdateChestList();
        UpdateMail();
        UpdateMainTitle();
    }

    public void UpdatePlayerData()
    {
        playerName.text = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountName;
        // The portrait uses the modelName of the character card row keyed by PortraitID, with the
        // fixed suffix "01".
        CharCardExtendExcelEntity entity = DataWithIDManager<CharCardExtendExcelEntity, int>.Instance
            .GetDataByID(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PortraitID);
        string nameStr = entity.modelName;
        portraitImage.sprite = StaticDataGetter.LoadUIPortraitForDeckTitle(nameStr, "01");

        int elo = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ELO;
        int arenaLv = ArenaExcelManager.Instance.GetDataByELO(elo).arenaLv;
        // At the highest arena level only the ELO is shown. Below it, the text is the ELO over the
        // minimum ELO of the next level; for example, 1250 at a level whose next level starts at
        // 1400 shows 1250/1400.
        if (arenaLv == Dorvimex.Game.Entity.ArenaExcelManager.Instance.GetMaxLv())
        {
            ELOText.text = elo.ToString();
        }
        else
        {
            int nextMinELO = ArenaExcelManager.Instance.GetDataByLv(arenaLv + 1).minELO;
            ELOText.text = elo + "/" + nextMinELO;
        }



    }

    void ShowBar()
    {
        OverlapUIManager.Instance.ShowBar<NewPlayerDataBarPanel>(null);
    }

    public void Onclick_ChestButton()
    {
        OverlapUIManager.Instance.Popup<MainChestPanel>();
    }

    public void Onclick_ShopButton()
    {
        // Builds four specificCard entries under keys 0 to 3, where entry i has card ID i and
        // amount 5 + i, so the amounts run from 5 to 8. It adds a money entry of 500 under key 4
        // and shows the set at once as a chest reward.
        ChestEssentialRewardData essentialData = new ChestEssentialRewardData();
        essentialData.chestRewardDBTable = new Dictionary<int, SingleChestEssentialReward>();
        for(int i = 0; i <= 3; i++)
        {
            SingleChestEssentialReward each = new SingleChestEssentialReward();
            each.rewardData = new ChestRewardDBEntity();
            each.rewardData.TypeOfReward = IntermediateRewardType.specificCard;
            each.selectableCardTable = new Dictionary<int, ChestSelectableRewardDBEntity>();
            ChestSelectableRewardDBEntity anything = new ChestSelectableRewardDBEntity()
            {
                CardID = i
            };
            each.selectableCardTable.Add(i, anything);
            each.rewardData.NumberOfData = 5 + i;
            essentialData.chestRewardDBTable.Add(i, each);
        }
        SingleChestEssentialReward each2 = new SingleChestEssentialReward();
        each2.rewardData = new ChestRewardDBEntity();
        each2.rewardData.TypeOfReward = IntermediateRewardType.money;
        each2.rewardData.NumberOfData = 500;
        essentialData.chestRewardDBTable.Add(4, each2);
        GetRewardPanel panel = OverlapUIManager.Instance.PopupDirectly<GetRewardPanel>();
        panel.InitData(essentialData, null, isChestReward:true);
    }

    public void Onclick_QuestButton()
    {
        OverlapUIManager.Instance.Popup<MainQuestPanel>();
    }

    public void Onclick_EventsButton()
    {
        OverlapUIManager.Instance.ShowNotFinishPanel();
    }

    public void Onclick_RankButton()
    {
        OverlapUIManager.Instance.ShowNotFinishPanel();
    }

    public void Onclick_TvButton()
    {
        OverlapUIManager.Instance.Popup<ReplayListPopup>();
    }

    public void Onclick_Portarit()
    {
        OverlapUIManager.Instance.Popup<PlayerInfoPanel>().SetData();
    }

    public void ChangeCurrentDeck(int deckID)
    {
        // Stores the deck index in local data and persists it under the UsingDeckIndex key.
        ClientDataController.Instance.clientLocalData.UsingDeckIndex = deckID;
        ClientDataController.Instance.clientLocalData.SetToPlayerPref("UsingDeckIndex");
    }

    public void UpdateChestList()
    {
        crownChestInMain.Refresh();
    }

    public void UpdateFinishQuestsCount()
    {
        // Counts what the player can claim across every mission type. Each finishable MissionChest
        // mission counts, as does each DailyNormal mission whose progress has reached its
        // requirement. One more is added for the daily free reward when its cooldown has passed
        // and fewer than MAX_DAILY_REWARD daily free missions are finished. For example, with a
        // maximum of 3, one finished and the cooldown passed, one is added.
        int finishableQuestCount = 0;
        int finishedDailyFreeCount = 0;
        // Stays true only while every DailyNormal mission has isCheck set. Any unchecked one makes
        // the quest count visible even when nothing can be claimed.
        bool noNewButFinishAll = true;
        PlayerData data = ClientDataController.Instance.fromServerData.playerData;

        PlayerMissionController missionController = data.missionController;
        foreach (EMissionType t in Enum.GetValues(typeof(EMissionType)))
        {

            foreach (var pair in missionController.GetMissionsByType(t))
            {
                if (t == EMissionType.MissionChest)
                {
                    if (pair.Value.CheckMissionIsFinishable(data))
                        finishableQuestCount++;

                }
                else if (t == EMissionType.DailyNormal)
                {
                    if (pair.Value.progress >= pair.Value.excelEntity.requireProgress)
                        finishableQuestCount++;
                    if (!pair.Value.isCheck)
                        noNewButFinishAll = false;
                }
                else if (t == EMissionType.DailyFree && TimeControl.GetNowTime() - data.playerDBEntity.LatestObtainDailyFreeTime >= GameDefinitions.Instance.DAILY_REWARD_OBTAIN_TIME)
                {
                    if (pair.Value.isFinish)
                        finishedDailyFreeCount++;
                }
            }
        }
        if (finishedDailyFreeCount < GameDefinitions.Instance.MAX_DAILY_REWARD && TimeControl.GetNowTime() - data.playerDBEntity.LatestObtainDailyFreeTime >= GameDefinitions.Instance.DAILY_REWARD_OBTAIN_TIME)
        {
            finishableQuestCount++;
        }
        SetQuestButton(finishableQuestCount > 0, !noNewButFinishAll);
        numberOfQuestText.text = finishableQuestCount.ToString();
        Debug.Log("cooount : " + finishableQuestCount);
    }

    public void UpdateCardLevelUpCount()
    {
        // Both checks are asked of the NewCardDeckPanel instance returned by OverlapUIManager, so
        // that panel must be available when the main panel finishes showing.
        bool canLevelUp = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).SomeCardCanLevelUp();
        cardRedHint.SetActive(canLevelUp);
        bool someCharCanLevelup = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).SomeCharCardCanLevelUp();
        charRedHint.SetActive(someCharCanLevelup);
    }

    public void UpdateMail()
    {
        var mailDictionary = ClientDataController.Instance.fromServerData.playerData.playerMail;
        bool haveNewMail = false;
        // Any unread mail turns the red hint on. The loop stops at the first unread one, so the
        // order in which mails are visited does not change the result.
        foreach (var mailPair in mailDictionary.Reverse())
        {
            if (!mailPair.Value.isMailRead)
            {
                haveNewMail = true;
                break;
            }
        }
        if (haveNewMail)
        {
            mailRedHint.SetActive(true);
        }
        else
        {
            mailRedHint.SetActive(false);
        }
    }

    /// <summary>
    /// With something to claim, the button pops and shows its yellow image, flash and count.
    /// Otherwise the pop stops and the count panel shows only if there is an unchecked mission. In
    /// both cases the opposite trigger is reset first, so a pending one cannot fire later.
    /// </summary>
    public void SetQuestButton(bool haveFinish, bool haveNew)
    {
        questButtonFlash.SetActive(haveFinish);
        if (haveFinish)
        {
            questButtonImg.GetComponent<Animator>().ResetTrigger("StopPop");
            questButtonImg.GetComponent<Animator>().SetTrigger("Pop");
            // Looks for a child named YellowImage under the button image, so that name must match
            // the hierarchy.
            questButtonImg.transform.Find("YellowImage").gameObject.SetActive(true);
            numberOfQuestPanel.SetActive(haveFinish);
           
        }
        else
        {
            questButtonImg.GetComponent<Animator>().ResetTrigger("Pop");
            questButtonImg.GetComponent<Animator>().SetTrigger("StopPop");
            questButtonImg.transform.Find("YellowImage").gameObject.SetActive(false);
            numberOfQuestPanel.SetActive(haveNew);
        }
    }

    public void UpdateMainTitle()
    {
        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        var arenaExcel = ArenaExcelManager.Instance.GetDataByELO(playerData.playerDBEntity.ELO);
        // The title is the name and style name of the arena that matches the current ELO, joined
        // by " - ".
        arenaLV_text.text = arenaExcel.arenaName + " - " + arenaExcel.arenaStyleName;
    }

    public void OnClick_TestPanel()
    {
        OverlapUIManager.Instance.Popup<TestFunctionPopup>();
    }

    public void OnClick_ArenaInfo()
    {
        // Arena info replaces this panel and hides the top player data bar; OnShow shows the bar
        // again when this panel is shown next.
        OverlapUIManager.Instance.ShowPanel<ArenaInfoPanel>();
        OverlapUIManager.Instance.HideBar<NewPlayerDataBarPanel>();
    }
}
