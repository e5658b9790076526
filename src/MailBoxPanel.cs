/*
 * Lists the player's mail as SingleMail rows each time the popup finishes opening. The list is
 * rebuilt from the client's server data on every refresh, and then the main panel is asked to
 * refresh its mail display.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
public class MailBoxPanel : UIPopupBase
{
    public Transform populateMailPlace;
    public GameObject mailPre;
    public override void OnShowAnimationOver()
    {
        base.OnShowAnimationOver();
        UpdateMailList();
    }

    public void ClearMailList()
    {
        foreach (Transform t in populateMailPlace)
        {
            Destroy(t.gameObject);
        }
    }

    public void UpdateMailList()
    {
        ClearMailList();
        int i = 0;
        // Entries are walked in reverse of their enumeration order, and the counter stops the list
        // at MAX_MAIL_CAPACITY rows.
        foreach (KeyValuePair<int, MailDBEntity> item in ClientDataController.Instance.fromServerData.playerData.playerMail.Reverse())
        {
            if (i >= Dorvimex.Game.Utilities.GameDefinitions.Instance.MAX_MAIL_CAPACITY)
                break;
            GameObject _mailObject = Instantiate(mailPre, populateMailPlace);
            _mailObject.GetComponent<SingleMail>().Init(item.Value);
            i++;
        }
        var mainPanel = OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel);
        mainPanel.UpdateMail();
    }

    public void Onclick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<MailBoxPanel>();
    }
}
