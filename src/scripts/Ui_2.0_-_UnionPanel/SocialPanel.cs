using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;

/// <summary>
/// The friends and union page: lists the friends, the friend invitations, and the player's
/// union with its members and the players asking to join, from the player's data.
/// </summary>
public class SocialPanel : UIPanelBase {
    public GameObject friendPage;
    public GameObject unionPage;

    public Transform friendListRoot;
    public SingleFriendPanel singleFriendPrefab;
    public Transform pendingFriendListRoot;
    public PendingFriendPanel pendingFriendPrefab;

    public GameObject noUnionPanel;
    public GameObject inUnionPanel;
    public Text unionNameText;
    public Transform unionMemberListRoot;
    public SingleUnionMemberPanel unionMemberPrefab;
    public Transform pendingUnionMemberListRoot;
    public PendingUnionMemberPanel pendingUnionMemberPrefab;

    protected override void OnShow() {
        base.OnShow();
        UpdateFriendList();
        UpdatePendingFriendList();
        UpdateMainUnionPanel();
    }

    public void UpdateFriendList() {
        ClearList(friendListRoot);

        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        if (playerData.friendStatus == null)
            return;

        foreach (FriendStatus friend in playerData.friendStatus.Values) {
            SingleFriendPanel item = Instantiate(singleFriendPrefab.gameObject, friendListRoot)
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
            PendingFriendPanel item = Instantiate(pendingFriendPrefab.gameObject, pendingFriendListRoot)
                                        .GetComponent<PendingFriendPanel>();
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

        noUnionPanel.SetActive(union == null);
        inUnionPanel.SetActive(union != null);

        ClearList(unionMemberListRoot);

        if (union == null) {
            unionNameText.text = string.Empty;
            ClearList(pendingUnionMemberListRoot);
            return;
        }

        unionNameText.text = union.UnionName;
        if (union.unionMembers != null) {
            foreach (UnionMemberDBEntity member in union.unionMembers) {
                SingleUnionMemberPanel item = Instantiate(unionMemberPrefab.gameObject, unionMemberListRoot)
                                                .GetComponent<SingleUnionMemberPanel>();
                item.UpdateMemberData(member);
            }
        }

        UpdatePendingUnionMemberList();
    }

    public void UpdatePendingUnionMemberList() {
        ClearList(pendingUnionMemberListRoot);

        UnionDBEntity union = GetUnion();
        if (union == null || union.pendingMember == null)
            return;

        foreach (string pendingName in union.pendingMember) {
            PendingUnionMemberPanel item = Instantiate(pendingUnionMemberPrefab.gameObject, pendingUnionMemberListRoot)
                                            .GetComponent<PendingUnionMemberPanel>();
            item.Init(pendingName);
        }
    }

    private UnionDBEntity GetUnion() {
        UnionData unionData = ClientDataController.Instance.fromServerData.playerData.playerUnion;
        return unionData != null ? unionData.union : null;
    }

    private void ClearList(Transform listRoot) {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in listRoot) {
            children.Add(child.gameObject);
        }
        foreach (GameObject child in children) {
            Destroy(child);
        }
    }
}
