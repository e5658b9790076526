/*
 * Shows a money reward in the battle report as the plain amount in one label.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;

/// <summary>
/// 战报专用的金钱图标预制体
/// </summary>
public class BattleRewardPre_Money : MonoBehaviour
{
	public Text moneyText;
	public void SetData(int money)
	{
		this.moneyText.text = money.ToString();
	}
}
