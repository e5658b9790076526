/*
 * Game-over popup that shows a win or lose text, using the enum's name when given a state, and
 * runs the stored callback when confirm is pressed, doing nothing if none was given.
 */
using FenleLin;
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.SevenSouls.Utilities.Localization;

public class BattleGameoverPopup : UIPopupBase
{
	public Text txtWinOrLose;

	private Action onClickConfirmDelegate;

	public void SetData(EWinOrLoseState winLoseState, Action onClick)
	{
		SetString(winLoseState.ToString(), onClick);
	}

	public void SetString(string str, Action onClick)
	{
		txtWinOrLose.text = str;
		onClickConfirmDelegate = onClick;
	}

	public void OnClick_Confirm()
	{
		if (onClickConfirmDelegate != null)
		{
			onClickConfirmDelegate();
		}
	}
}
