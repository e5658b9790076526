using System.Collections.Generic;
using Dorvimex.Game.EntityData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when a replay reaches the end of the battle: who won, and the choice to watch again or leave.
/// </summary>
public class ReplayGameoverPopup : UIPopupBase
{
	public Text resultText;

	protected override void OnShow()
	{
		base.OnShow();

		if (resultText == null)
		{
			return;
		}

		List<string> winners = new List<string>();
		// With no controller or replay, the result text ends up empty.
		CompleteBattleReplay replay = BattleBridgeController.Instance != null ? BattleBridgeController.Instance.CurrentReplay : null;
		if (replay != null && replay.players != null)
		{
			foreach (BattleRecordPlayerDBEntity player in replay.players.Values)
			{
				if (player.isWin)
				{
					winners.Add(player.playerName);
				}
			}
		}
		// With no winner the text is empty, and several winners are joined with commas.
		resultText.text = string.Join(", ", winners.ToArray());
	}

	/// <summary>
	/// Leaves the replay and goes back to the panels shown before it.
	/// </summary>
	public void OnClick_Exit()
	{
		BattleBridgeController.Instance.FinishReplay();
	}

	/// <summary>
	/// Watches the same replay again from the start.
	/// </summary>
	public void OnClick_Replay()
	{
		CompleteBattleReplay replay = BattleBridgeController.Instance.CurrentReplay;
		if (replay == null)
		{
			return;
		}

		// Closed before the replay restarts from the start.
		OverlapUIManager.Instance.ClosePopup<ReplayGameoverPopup>();
		BattleBridgeController.Instance.StartReplay(replay, false);
	}
}
