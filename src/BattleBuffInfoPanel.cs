/*
 * Fills a pool of single-buff panels for one player. The front entry of the dice-buff queue comes
 * first, then each carried buff whose table row is flagged to show on the UI. GetInfoPanel counts
 * and hands out the next panel. SetData_Buffs then activates the counted panels, hides the rest,
 * and shows the empty-state text when none were used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FenleLin;
using Dorvimex.Game.Entity;

public class BattleBuffInfoPanel : UIPanelBase
{
	[SerializeField]
	private List<BattleSingleBuffInfoPanel> buffList = new List<BattleSingleBuffInfoPanel>();
	public Transform infoGrid;
	public BattleSingleBuffInfoPanel singleBuffPanel;

    public Text noBuffsText;

	private int buffCount;

	public void SetData_Buffs(PlayerBase player)
	{
		buffCount = 0;

		if (player.diceBuffQueue.Count > 0)
		{
			GetInfoPanel().SetData(player.diceBuffQueue.Peek(), player);
		}
		
		foreach (AbilityBuffBase buff in player.buffCarrier.buffDictionary.Values.ToList())
		{
			BuffExcelEntity buffEntity = BuffExcelManager.Instance.GetDataByID(buff.name);
			if ( buffEntity.showOnUI )
			{
				GetInfoPanel().SetData(buff, player);
			}
		}

		for (int i = 0; i < buffCount; i++)
		{
			buffList[i].gameObject.SetActive(true);
		}

		for (int j = buffCount; j < buffList.Count; j++)
		{
			buffList[j].gameObject.SetActive(false);
		}

        noBuffsText.gameObject.SetActive(buffCount == 0);
	}

	/// <summary>
	/// The pool grows as soon as the count reaches its size, so one extra hidden panel is kept
	/// beyond those in use; e.g. with two panels, the second call adds a third and returns index 1.
	/// </summary>
	private BattleSingleBuffInfoPanel GetInfoPanel()
	{
		buffCount++;
		if (buffCount >= buffList.Count)
		{
			var panel = Instantiate(singleBuffPanel, infoGrid);
			buffList.Add(panel);
		}
		return buffList[buffCount - 1];
	}
}
