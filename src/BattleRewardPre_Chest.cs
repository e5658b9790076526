/*
 * Shows a chest reward in the battle report, taking the icon and name from the chest table by the
 * chest's type, and grays the icon when the full flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;

/// <summary>
/// 战报专用的宝箱图标预制体
/// </summary>
public class BattleRewardPre_Chest : MonoBehaviour
{
	public Shader grayScaleShader;
	public Image chestIcon;
	public Text chestNameText;
	public void SetData(ChestDBEntity chest, bool isFull)
	{
		string iconName = ChestMainExcelManager.Instance.GetDataByID(chest.ChestTypeID).closeImageName;
		this.chestIcon.sprite = StaticDataGetter.LoadUIChestSprite(iconName);
		this.chestNameText.text = ChestMainExcelManager.Instance.GetDataByID(chest.ChestTypeID).chestName;
		if (isFull)
		{
			this.chestIcon.material = new Material(grayScaleShader);
			this.chestIcon.material.SetFloat("_GrayScale", 1);
		}
	}
}
