/*
 * One row in the mail list. Init shows the truncated title, an open or closed envelope by read
 * state, and a chest by reward state; the row's buttons open the mail or send read and delete
 * requests by the mail's Key.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;

public class SingleMail : MonoBehaviour
{
    public Text titleText;
    public Image envelopImage;
    public Image chestImage;
    public Animator chestImageAnim;
    public TruncateTextToEllipsis truncate;
    public Sprite closeEnvelop;
    public Sprite openEnvelop;
    public Sprite closeChest;
    public Sprite openChest;
    MailDBEntity dBEntity;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(MailDBEntity dBEntity)
    {
        this.dBEntity = dBEntity;
        titleText.text = truncate.Truncate(dBEntity.Title);
        if (dBEntity.isMailRead == true)
        {
            envelopImage.sprite = openEnvelop;
            
        }
        else
        {
            envelopImage.sprite = closeEnvelop;
        }

        // Null is tested first, so Count is read only for a non-null list; no rewards, or rewards
        // already received, show the open chest.
        if (dBEntity.RewardListInMail == null|| dBEntity.isRewardReceived== true|| dBEntity.RewardListInMail.Count == 0)
        {
             chestImage.sprite = openChest;
            chestImageAnim.Play("Normal", -1);
        }
        else
        {
            // A random start point in the CanCollect loop keeps several rows from pulsing in step.
            chestImageAnim.Play("CanCollect", -1, Random.Range(0f, 1f));
            chestImage.sprite = closeChest;
        }

    }

    public void OnClick_ShowMail()
    {
        // The info panel is filled with this mail before it pops up, and the read request is sent
        // only for unread mail.
        OverlapUIManager.Instance.GetPanel<MailInfoPanel>(EUIPanelType.Popup).Init(dBEntity);
        OverlapUIManager.Instance.PopupDirectly<MailInfoPanel>();
        if (dBEntity.isMailRead==false)
        {
            ConnectionController.Instance.SendReadNewMailRequest(dBEntity.Key);
        }
    }

    public void OnClick_DeleteMail()
    {
        ConnectionController.Instance.SendDeleteMailRequest(dBEntity.Key);
    }
}
