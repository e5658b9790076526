/*
 * One friend row. Awake loads a green and a red light sprite, and UpdateFriendData stores the
 * friend status, shows the friend ID as the name and picks a sprite by the online flag. The delete
 * button sends that stored friend ID, so UpdateFriendData must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Data;

public class SingleFriendPanel : MonoBehaviour {
    public Text friendNameText;
    public Image loginImage;
    FriendStatus thisFriend;

    Sprite logoutSprite;
    Sprite loginSprite;

    void Awake() {
        // Loading happens in Awake so both sprites are ready before the first UpdateFriendData
        // call on a freshly made row.
        loginSprite = StaticDataGetter.LoadAsset<Sprite>("Texture/greenLight");
        logoutSprite = StaticDataGetter.LoadAsset<Sprite>("Texture/redLight");
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnClick_InviteGame() {
    }

    public void OnClick_DeleteFriend() {
        ConnectionController.Instance.SendDeleteFriendRequest(thisFriend.friendID);
    }

    public void UpdateFriendData(FriendStatus friendStatus) {
        thisFriend = friendStatus;
        friendNameText.text = friendStatus.friendID;

        if (friendStatus.isOnline) {
            loginImage.sprite = loginSprite;
        } else {
            loginImage.sprite = logoutSprite;
        }
    }
}
