/*
 * One pending union-join row. Init stores and shows the applicant's name, and the accept and
 * refuse buttons send a membership decision for that name with true or false, so Init must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PendingUnionMemberPanel : MonoBehaviour {
    public Text pendingNameText;
    string pendingName;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(string pendingName) {
        this.pendingName = pendingName;
        pendingNameText.text = pendingName;
    }

    public void AcceptRequest() {
        ConnectionController.Instance.SendDetermineUnionMemberRequest(pendingName, true);
    }

    public void RefuseRequest() {
        ConnectionController.Instance.SendDetermineUnionMemberRequest(pendingName, false);
    }
}
