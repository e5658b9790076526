/*
 * Builds the friend page and the union page from ClientDataController's player data, rebuilding
 * each list from scratch: ClearList destroys every row, then one row per entry is instantiated
 * from its prefab. The buttons only send requests through ConnectionController; the requests
 * themselves refresh no list here, so the lists change only when an Update method is called again.
 * Showing the panel always opens the friend page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;

/// <summary>
/// The friends and union page (the bottom bar's social tab): lists the friends, the friend invitations, and the
/// player's union with its members, the players asking to join and the cards the members ask for, from the
/// player's data. A friend is invited by name; a union is created or asked to join by name; a member asks
/// the union for pieces of a card and gives pieces to the others' requests.
/// </summary>
public class SocialPanel : UIPanelBase {
    public GameObject friendPage;
    public GameObject unionPage;

    public InputField friendNameInputField;
    public Transform friendListRoot;
    public GameObject singleFriendPre;
    public Transform pendingFriendListRoot;
    public GameObject pendingFriendPre;

    public GameObject noUnionPanel;
    public InputField unionNameInputField;
    public GameObject inUnionPanel;
    public Text unionNameText;
    public Transform unionMemberListRoot;
    public GameObject unionMemberPre;
    public Transform pendingUnionMemberListRoot;
    public GameObject pendingUnionMemberPre;
    public Transform askingCardListRoot;
    public GameObject askingCardPre;

    protected override void OnShow() {
        base.OnShow();
        // Each time the panel shows, it starts on the friend page with its lists rebuilt.
        OnClick_ShowFriendPage();
    }

    public void OnClick_ShowFriendPage() {
        unionPage.SetActive(false);
        friendPage.SetActive(true);
        UpdateFriendList();
        // Both friend lists are rebuilt on each show of the page.
        UpdatePendingFriendList();
    }

    public void OnClick_ShowUnionPage() {
        ShowUnionPanel();
    }

    public void OnClick_AddFriend() {
        // A null or blank name, after trimming, sends nothing; a sent name clears the field.
        string friendName = friendNameInputField.text == null ? string.Empty : friendNameInputField.text.Trim();
        if (friendName.Length == 0)
            return;

        ConnectionController.Instance.SendAddFriendRequest(friendName);
        friendNameInputField.text = string.Empty;
    }

    public void OnClick_CreateUnion() {
        string unionName = unionNameInputField.text == null ? string.Empty : unionNameInputField.text.Trim();
        if (unionName.Length == 0)
            return;

        // Unlike adding a friend or joining, creating a union leaves the name in the field.
        ConnectionController.Instance.SendCreateUnionRequest(unionName);
    }

    public void OnClick_JoinUnion() {
        string unionName = unionNameInputField.text == null ? string.Empty : unionNameInputField.text.Trim();
        if (unionName.Length == 0)
            return;

        ConnectionController.Instance.SendJoinUnionRequest(unionName);
        unionNameInputField.text = string.Empty;
    }

    /// <summary>
    /// Asks the union for pieces of a card (a card button of the union page).
    /// </summary>
    public void OnClick_AskForCard(int cardID) {
        ConnectionController.Instance.SendAskCardRequest(cardID);
    }

    public void UpdateFriendList() {
        ClearList(friendListRoot);

        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        // With no friends dictionary the list stays empty, as ClearList already ran.
        if (playerData.friendStatus == null)
            return;

        // Rows follow the dictionary's enumeration order, not a sorted one.
        foreach (FriendStatus friend in playerData.friendStatus.Values) {
            SingleFriendPanel item = Instantiate(singleFriendPre, friendListRoot)
                                        .GetComponent<SingleFriendPanel>();
            item.UpdateFriendData(friend);
        }
    }

    public void UpdatePendingFriendList() {
        ClearList(pendingFriendListRoot);

        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        if (playerData.pendingFriend == null)
            return;

        foreach (PendingFriendDBEntity pending in playerData.pendingFriend.Values) {
            PendingFriendPanel item = Instantiate(pendingFriendPre, pendingFriendListRoot)
                                        .GetComponent<PendingFriendPanel>();
            // Each invitation row is given its SendPlayer.
            item.Init(pending.SendPlayer);
        }
    }

    public void ShowUnionPanel() {
        friendPage.SetActive(false);
        unionPage.SetActive(true);
        UpdateMainUnionPanel();
    }

    public void UpdateMainUnionPanel() {
        UnionDBEntity union = GetUnion();

        // Exactly one of the two panels is active: the create-or-join panel without a union, the
        // union panel with one.
        noUnionPanel.SetActive(union == null);
        inUnionPanel.SetActive(union != null);

        ClearList(unionMemberListRoot);

        // Without a union, the name and every union list are emptied, so rows of an earlier union
        // do not stay.
        if (union == null) {
            unionNameText.text = string.Empty;
            ClearList(pendingUnionMemberListRoot);
            ClearList(askingCardListRoot);
            return;
        }

        unionNameText.text = union.UnionName;
        // A union with no member list still shows its name and its other lists.
        if (union.unionMembers != null) {
            foreach (UnionMemberDBEntity member in union.unionMembers) {
                SingleUnionMemberPanel item = Instantiate(unionMemberPre, unionMemberListRoot)
                                                .GetComponent<SingleUnionMemberPanel>();
                item.UpdateMemberData(member);
            }
        }

        // These two read the union again and clear their own list first, so each also works when
        // called alone.
        UpdatePendingUnionMemberList();
        UpdateAskingCardList();
    }

    /// <summary>
    /// The cards the members ask for (the player's own requests show why they cannot be given to).
    /// </summary>
    public void UpdateAskingCardList() {
        ClearList(askingCardListRoot);

        UnionDBEntity union = GetUnion();
        if (union == null || union.nowUnionAskingCards == null)
            return;

        foreach (UnionAskingCardDBEntity asking in union.nowUnionAskingCards.Values) {
            CardInDonatePanelPre item = Instantiate(askingCardPre, askingCardListRoot)
                                            .GetComponent<CardInDonatePanelPre>();
            item.InitData(asking);
        }
    }

    public void UpdatePendingUnionMemberList() {
        ClearList(pendingUnionMemberListRoot);

        UnionDBEntity union = GetUnion();
        if (union == null || union.pendingMember == null)
            return;

        // Pending members are plain names, one row each.
        foreach (string pendingName in union.pendingMember) {
            PendingUnionMemberPanel item = Instantiate(pendingUnionMemberPre, pendingUnionMemberListRoot)
                                            .GetComponent<PendingUnionMemberPanel>();
            item.Init(pendingName);
        }
    }

    private UnionDBEntity GetUnion() {
        UnionData unionData = ClientDataController.Instance.fromServerData.playerData.playerUnion;
        // Null when the player has no union data or the data holds no union; the panels treat both
        // as no union.
        return unionData != null ? unionData.union : null;
    }

    private void ClearList(Transform listRoot) {
        // The children are copied out first, so the destroying does not happen inside the loop
        // over the transform. Destroy takes effect at the end of the frame, so until then new rows
        // sit after the old ones.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in listRoot) {
            children.Add(child.gameObject);
        }
        foreach (GameObject child in children) {
            Destroy(child);
        }
    }
}
