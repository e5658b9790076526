/*
 * Shows the details popup for one chest: its image, name, arena level, gold range, total card
 * count and the guaranteed cards per rarity, plus one action button. Init must run before the
 * panel is used; it looks up the chest's tier row and type row, moves the panel horizontally under
 * the clicked object, then fills the sub panels and wires the button. InitButton chooses between
 * starting the countdown and paying diamonds. It decides by the chest's status and by asking
 * MainChestPanel whether another chest is already counting. The button only sends a request
 * through ConnectionController; the panel itself changes no chest data.
 */
using Dorvimex.Core;
using Dorvimex.Game;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestInfoPanel : UIPopupBase
{
    public Transform infoPanel;
    public Transform arrowImage;
    public Transform PopulateAtLeastCardPlace;
    public Transform PopulateAtLeastCardPlace2;
    public GameObject MoneyPanel;
    public GameObject TotalCardPanel;
    public GameObject AtleastCardPanel;
    public GameObject AtleastCardPanel2;
    public GameObject singleAtLeastCardPre;
    public ButtonAnimationComponent OperateButton;
    public Image ButtonImage;
    public Image ChestImage;
    public Text requireResText;
    public Text cashText;
    public Text totalCards;
    public Text nameText;
    public Text arenaLvText;
    public Text fullChestText;
    public VerticalLayoutGroup group;

    public Animator infoPanelAnim;

    //private
    ChestDBEntity myChest;
    /// <summary>
    /// Reward row for this chest type at the chest's arena level; supplies the gold range, the card
    /// total and the per rarity guarantees.
    /// </summary>
    ChestInfoExcelEntity chestExcel;
    /// <summary>
    /// Full unlock duration taken from the chest type row; both diamond costs are derived from it.
    /// </summary>
    TimeSpan requireTime;
    Vector3 originArrowPos;

    public Sprite sprMissionActiveness;
    public Sprite sprDiamon;

    /// <summary>
    /// The info panel's own animation is started only after the popup's show animation has
    /// finished.
    /// </summary>
    public override void OnShowAnimationOver()
    {
        base.OnShowAnimationOver();
        infoPanelAnim.SetTrigger("Start");
    }

    public override void OnHideAnimationOver()
    {
        base.OnHideAnimationOver();
    }

    /// <summary>
    /// Both lookups use the chest's ChestTypeID, and the tier row also keys on ArenaLv. Only the x
    /// of the panel follows the clicked object, so the panel lines up with the tapped chest while
    /// keeping its own height and depth.
    /// </summary>
    public void Init(GameObject clickObject, ChestDBEntity myChest)
    {
        this.myChest = myChest;
        this.chestExcel = ChestInfoExcelManager.Instance.getDataByTypeTier(
            myChest.ChestTypeID, myChest.ArenaLv);
        ChestMainExcelEntity closeChestExcel = ChestMainExcelManager.Instance.GetDataByID(myChest.ChestTypeID);
        requireTime = closeChestExcel.requireTime;

        ChestImage.sprite = StaticDataGetter.LoadUIChestSprite(closeChestExcel.closeImageName);
        nameText.text = closeChestExcel.chestName;
        arenaLvText.GetComponent<LocalizationWithParam>().Init(new string[1] { myChest.ArenaLv.ToString() });
        float posX = clickObject.transform.position.x;
        Vector3 pos = new Vector3(posX, infoPanel.position.y, infoPanel.position.z);
        infoPanel.position = pos;
        InitSubPanel();
        InitButton();
    }

    /// <summary>
    /// Picks the row for the next rarity that has a guarantee. The first two such rarities go to
    /// the first row and later ones to the second. Zero or negative counts add nothing, so the list
    /// length equals the number of rarities shown. For example normal 0, rare 2, epic 1, legendary
    /// 1 gives [row1, row1, row2].
    /// </summary>
    void AddTransformToList(List<Transform> transforms, int checkNumber, ref int slotForOne)
    {
        if (checkNumber > 0)
        {
            if (slotForOne < 2)
            {
                transforms.Add(PopulateAtLeastCardPlace);
                slotForOne++;
            }
            else
            {
                transforms.Add(PopulateAtLeastCardPlace2);
            }
        }
    }

    /// <summary>
    /// Creates one entry in the row stored at nowPopulateIndex and advances the index. It must see
    /// the same rarities in the same order as AddTransformToList did, or the index and the row list
    /// fall out of step.
    /// </summary>
    void CheckAndInstantiate(List<Transform> transforms, int checkNumber, CardRarityType rarityType, ref int nowPopulateIndex)
    {
        if (checkNumber > 0)
        {
            GameObject panel = Instantiate(singleAtLeastCardPre, transforms[nowPopulateIndex]);
            panel.GetComponent<SingleAtLeastCardPre>().Init(rarityType, checkNumber);
            nowPopulateIndex += 1;
        }
    }

    void InitSubPanel()
    {
        cashText.text = string.Format("{0}-{1}", chestExcel.minGold, chestExcel.maxGold);
        totalCards.text = "x" + chestExcel.totalCard.ToString();

        // Rows are chosen for all five rarities before any entry is created, so the number of rows
        // to show is known first.
        List<Transform> transforms = new List<Transform>();
        int slotForOne = 0;
        AddTransformToList(transforms, chestExcel.normal_must, ref slotForOne);
        AddTransformToList(transforms, chestExcel.rare_must, ref slotForOne);
        AddTransformToList(transforms, chestExcel.epic_must, ref slotForOne);
        AddTransformToList(transforms, chestExcel.legendary_must, ref slotForOne);
        AddTransformToList(transforms, chestExcel.character_must, ref slotForOne);

        int startIndex = 0;
        // Old entries are destroyed before new ones are created, so reopening the panel does not
        // pile them up. With two or fewer rarities the second row is only hidden, not cleared.
        if (transforms.Count > 2)
        {
            foreach (Transform trans in PopulateAtLeastCardPlace)
            {
                Destroy(trans.gameObject);
            }
            foreach (Transform trans in PopulateAtLeastCardPlace2)
            {
                Destroy(trans.gameObject);
            }
            AtleastCardPanel.SetActive(true);
            AtleastCardPanel2.SetActive(true);

        }
        else if (transforms.Count > 0)
        {
            foreach (Transform trans in PopulateAtLeastCardPlace)
            {
                Destroy(trans.gameObject);
            }
            AtleastCardPanel.SetActive(true);
            AtleastCardPanel2.SetActive(false);
        }
        else
        {
            AtleastCardPanel.SetActive(false);
            AtleastCardPanel2.SetActive(false);
        }
        CheckAndInstantiate(transforms, chestExcel.normal_must, CardRarityType.normal, ref startIndex);
        CheckAndInstantiate(transforms, chestExcel.rare_must, CardRarityType.rare, ref startIndex);
        CheckAndInstantiate(transforms, chestExcel.epic_must, CardRarityType.epic, ref startIndex);
        CheckAndInstantiate(transforms, chestExcel.legendary_must, CardRarityType.legendary, ref startIndex);
        CheckAndInstantiate(transforms, chestExcel.character_must, CardRarityType.character, ref startIndex);

    }

    /// <summary>
    /// Listeners are removed first so the button never sends a request for a chest shown earlier.
    /// Statuses other than idle and countdown leave the button with no listener and with its
    /// previous image and text.
    /// </summary>
    public void InitButton()
    {
        OperateButton.CallBackFunction.RemoveAllListeners();
        switch (myChest.ActiveStatus)
        {
            case EChestActiveStatus.Cycle_Idle:
                // An idle chest may start its countdown only while no other chest is counting.
                // Otherwise the only offer is opening it with diamonds, and the full chest text is
                // shown.
                if (!OverlapUIManager.Instance.GetPanel<MainChestPanel>(EUIPanelType.Popup).CheckSomeChestIsCounting())
                {
                    Onclick_Unlock();
                    fullChestText.gameObject.SetActive(false);
                }
                else
                {
                    Onclick_OpenImmediately();
                    fullChestText.gameObject.SetActive(true);
                }
                break;
            case EChestActiveStatus.Cycle_Countdown:
                fullChestText.gameObject.SetActive(false);
                Onclick_OpenImmediatelyRemain();
                break;
        }

    }

    /// <summary>
    /// Shows the full duration as the price and, on click, asks the server to start this chest's
    /// countdown.
    /// </summary>
    void Onclick_Unlock()
    {
        ButtonImage.sprite = sprMissionActiveness;
        TimeSpan time = this.requireTime;
        requireResText.text = TimeControl.GetTimeFormatShort(this.requireTime);
        OperateButton.SetInteractable(true);
        OperateButton.CallBackFunction.AddListener(()
            => { ConnectionController.Instance.SendCountDownRequest(myChest.Key); });
    }

    void Onclick_OpenImmediately()
    {
        ButtonImage.sprite = sprDiamon;
        TimeSpan time = this.requireTime;
        // The cost is rounded up to whole diamonds over the full duration. For example, 95 minutes
        // at 10 minutes per diamond gives ceil(9.5) = 10.
        int diamond = (int)(Math.Ceiling(time.TotalMinutes / GameDefinitions.Instance.ONE_DIAMOND_FOR_MINUTE));
        requireResText.text = diamond.ToString();
        // When the account holds fewer diamonds than the cost, the button is disabled rather than
        // hidden.
        bool haveEnoughDiamond = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountDiamond >= diamond;
        OperateButton.SetInteractable(haveEnoughDiamond);
        OperateButton.CallBackFunction.AddListener(()
            =>{ ConnectionController.Instance.SendOpenChestByDiamondRequest(myChest.Key); });
    }
    void Onclick_OpenImmediatelyRemain()
    {
        ButtonImage.sprite = sprDiamon;
        // Only the time still left is charged: the time elapsed since ChestStartTime is taken off
        // the full duration before the same rounding up. The cost is computed once, when the
        // button is set up, not updated while the panel stays open.
        TimeSpan timeGap = TimeControl.GetNowTime() - myChest.ChestStartTime;
        TimeSpan time = this.requireTime - timeGap;
        int diamond = (int)(Math.Ceiling(time.TotalMinutes / GameDefinitions.Instance.ONE_DIAMOND_FOR_MINUTE));
        requireResText.text = diamond.ToString();
        bool haveEnoughDiamond = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountDiamond >= diamond;
        OperateButton.SetInteractable(haveEnoughDiamond);
        OperateButton.CallBackFunction.AddListener(()
           => { ConnectionController.Instance.SendOpenChestByDiamondRequest(myChest.Key); });
    }
}
