/*
 * Shows the details of a chest mission, taken from the first mission in the dictionary. SetData
 * sets the arena label parameter, progress bar, chest name, image, gold range and card count. It
 * then adds one AtLeastItem per guaranteed rarity with a positive count. Collecting is enabled
 * once progress reaches requireProgress. The callback sends nothing while any player chest slot is
 * opening.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionChestPanel : QuestPanelBase
{
    #region variable
    public Text arenaName;
    public Text chestName;
    public Image chestImage;
    public NotFilledImgProgressBarPanel progressBarPanel;
    public Text moneyText;
    public Text cardText;
    public GameObject atleastPre;
    public Transform atLeastTrans;
    public ButtonAnimationComponent collectRewardButton;
    private PlayerMissionDBEntity mission;


    #endregion

    #region override

    public override void SetData(SortedDictionary<int, PlayerMissionDBEntity> missionDic)
    {
        ClearData();
        this.mission = missionDic.Values.First();
        // The arena level is the only parameter string given to the label's LocalizationWithParam
        // component.
        arenaName.GetComponent<LocalizationWithParam>().Init(new string[1] { this.mission.rewardArenaLv.ToString() });

        int progress = mission.GetProgress(ClientDataController.Instance.fromServerData.playerData);
        progressBarPanel.UpdateBar(progress, mission.excelEntity.requireProgress);

        // The chest row is found from the first reward content's chest type together with the
        // mission's arena level.
        ChestInfoExcelEntity chestInfo = ChestInfoExcelManager.Instance.getDataByTypeTier(RewardContentExcelManager.Instance.GetDataByID(this.mission.rewardExcelEntity.contentList[0]).chestType, this.mission.rewardArenaLv);

        ChestMainExcelEntity chestMainExcel = ChestMainExcelManager.Instance.GetDataByID(chestInfo.chestType);
        chestName.text = chestMainExcel.chestName;
        chestImage.sprite = StaticDataGetter.LoadUIChestSprite(chestMainExcel.closeImageName);
        // For example, minGold 20 and maxGold 40 display as "20-40".
        moneyText.text = chestInfo.minGold.ToString() + "-" + chestInfo.maxGold.ToString();
        cardText.text = chestInfo.totalCard.ToString();

        CreateAtLeastItem(chestInfo);
        SetCollectRewardBtn((progress >= mission.excelEntity.requireProgress));

    }

    public void CreateAtLeastItem(ChestInfoExcelEntity chestInfo)
    {
        #region [照順序創造物件，稀有度由低到高]

        // A rarity with a count of zero or less gets no row, so a chest whose only guarantee is
        // epic_must 2 shows a single item.
        if (chestInfo.rare_must > 0)
        {
            Instantiate(atleastPre, atLeastTrans).GetComponent<AtLeastItem>().Set( CardRarityType.rare , chestInfo.rare_must);
        }
        if (chestInfo.epic_must > 0)
        {
            Instantiate(atleastPre, atLeastTrans).GetComponent<AtLeastItem>().Set(CardRarityType.epic, chestInfo.epic_must);
        }
        if (chestInfo.legendary_must > 0)
        {
            Instantiate(atleastPre, atLeastTrans).GetComponent<AtLeastItem>().Set(CardRarityType.legendary, chestInfo.legendary_must);
        }
        if (chestInfo.character_must > 0)
        {
            Instantiate(atleastPre, atLeastTrans).GetComponent<AtLeastItem>().Set(CardRarityType.character, chestInfo.character_must);
        }

        #endregion
    }

    public void SetCollectRewardBtn(bool enable)
    {
        collectRewardButton.SetInteractable(enable);
        // Removing old listeners keeps a single callback, and that callback reads the mission
        // field at click time.
        collectRewardButton.CallBackFunction.RemoveAllListeners();
        collectRewardButton.CallBackFunction.AddListener(() =>
        {
            bool hasOtherSlotOpened = false;
            // Every chest slot in the player data is scanned. A single slot with the IsOpening
            // status is enough to log and skip the request.
            foreach (KeyValuePair<int, ChestDBEntity> slotInfo in ClientDataController.Instance.fromServerData.playerData.playerChest)
            {
                if (slotInfo.Value.ActiveStatus == EChestActiveStatus.IsOpening)
                {
                    hasOtherSlotOpened = true;
                    Debug.LogError("other is opening");
                    break;
                }
            }


            if (!hasOtherSlotOpened)
            {
                ConnectionController.Instance.SendCompletePointMissionRequest(mission.Key);
            }
        });
    }



    #endregion

    #region function
    /// <summary>
    /// Destroys every at-least item under atLeastTrans. The destruction is deferred to the end of
    /// the frame.
    /// </summary>
    public override void ClearData()
    {
        foreach (Transform trans in atLeastTrans)
        {
            Destroy(trans.gameObject);
        }
    }
    #endregion
}
