/*
 * Shows one union member: UpdateMemberData stores the entry and writes the member name and the
 * ToString text of the title into two labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Core.Data;

public class SingleUnionMemberPanel : MonoBehaviour {
    public Text memberNameText;
    public Text titleText;
    UnionMemberDBEntity thisMember;

    public void UpdateMemberData(UnionMemberDBEntity memberData) {
        thisMember = memberData;
        memberNameText.text = memberData.MemberName;
        titleText.text = memberData.Title.ToString();
    }
}
