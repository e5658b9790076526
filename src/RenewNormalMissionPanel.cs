using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;

/// <summary>
/// Asks whether to drop a daily normal mission for a new one (DailyNormalPanel's change button).
/// The first renewal of the day is free, the next ones cost diamonds.
/// The renew response closes this popup.
/// </summary>
public class RenewNormalMissionPanel : UIPopupBase
{
    public Text missionNameText;
    public Text missionDescText;
    public GameObject freeObject;
    public GameObject diamondObject;
    public Text diamondCostText;
    public ButtonAnimationComponent renewButton;

    private PlayerMissionDBEntity mission;
    private bool isFree;

    /// <summary>
    /// A background click does not close it. Only Close or the renew response does.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public void SetData(PlayerMissionDBEntity mission, bool isFree)
    {
        this.mission = mission;
        this.isFree = isFree;

        missionNameText.text = mission.excelEntity.name;
        missionDescText.text = mission.excelEntity.desc;

        freeObject.SetActive(isFree);
        diamondObject.SetActive(!isFree);
        diamondCostText.text = isFree ? string.Empty : RenewNormalMissionGOP.RENEW_MISSION_DIAMOND_COST.ToString();

        // When the renewal is not free and the diamonds are short, the button is disabled. The
        // request handler checks the cost again before sending.
        bool canPay = isFree
            || ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountDiamond >= RenewNormalMissionGOP.RENEW_MISSION_DIAMOND_COST;
        renewButton.SetInteractable(OnClick_Renew, canPay, true);
    }

    public void OnClick_Renew()
    {
        if (mission == null)
            return;

        // Diamonds are used exactly when the renewal is not free.
        ConnectionController.Instance.SendRenewNormalMissionRequest(mission.Key, !isFree);
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<RenewNormalMissionPanel>();
    }
}
