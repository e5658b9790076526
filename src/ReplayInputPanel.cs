/*
 * Drives a replay by feeding recorded player inputs back into the battle. Every waiting callback
 * of IBattleInputReciever marks the panel as waiting and shows the next button. The input is then
 * fed by that button or, with auto play on, by a timer after autoPlayInterval seconds.
 * MakeControllerFetchNextPIA clears the waiting state and the timer before asking the replay
 * controller to dequeue, so one wait feeds at most one input. Turn and history callbacks only
 * refresh the two texts.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The input panel of a replay: whenever the battle waits for a player, it feeds the next recorded
/// player input to the replay controller, by itself every autoPlayInterval seconds or on OnClick_Next.
/// </summary>
public class ReplayInputPanel : UIPanelBase, IBattleInputReciever
{
	public Text turnText;
	public Text actionText;
	public GameObject nextButton;

	public bool isAutoPlay = true;
	public float autoPlayInterval = 1f;

	/// <summary>
	/// Set by the waiting callbacks and cleared before each feed; the button and the timer only
	/// feed while it is set.
	/// </summary>
	private bool isWaitingInput = false;
	private int turnCount = 0;
	private string lastAction = string.Empty;
	private Coroutine autoPlayCoroutine;

	protected override void OnShow()
	{
		base.OnShow();

		StopAutoPlay();
		isWaitingInput = false;
		turnCount = 0;
		lastAction = string.Empty;
		if (nextButton != null)
		{
			nextButton.SetActive(false);
		}
		RefreshTexts();
	}

	/// <summary>
	/// Gives the replay controller the next recorded player inputs.
	/// </summary>
	public void MakeControllerFetchNextPIA()
	{
		StopAutoPlay();
		isWaitingInput = false;
		if (nextButton != null)
		{
			nextButton.SetActive(false);
		}

		ClientReplayBattleController controller = ClientBattleControllerBase.Instance as ClientReplayBattleController;
		if (controller == null)
		{
			DorvimexLogger.LogWarning("ReplayInputPanel: no replay is running");
			return;
		}
		// With an empty queue nothing is fed, and the panel stays not waiting until the battle
		// asks again.
		if (controller.replayPIAQueue.Count == 0)
		{
			DorvimexLogger.Log("ReplayInputPanel: the replay has no more recorded inputs");
			return;
		}
		controller.DequeueReplayPIAToReal();
	}

	/// <summary>
	/// Plays the next recorded input now.
	/// </summary>
	public void OnClick_Next()
	{
		if (isWaitingInput)
		{
			MakeControllerFetchNextPIA();
		}
	}

	public void OnClick_AutoPlay(bool isOn)
	{
		isAutoPlay = isOn;
		// Turning auto play on starts the timer only during a wait; otherwise the next wait starts
		// it.
		if (!isOn)
		{
			StopAutoPlay();
		}
		else if (isWaitingInput)
		{
			StartAutoPlay();
		}
		RefreshTexts();
	}

	/// <summary>
	/// Leaves the replay.
	/// </summary>
	public void OnClick_Exit()
	{
		StopAutoPlay();
		isWaitingInput = false;
		BattleBridgeController.Instance.FinishReplay();
	}

	private void OnWaitingInput()
	{
		isWaitingInput = true;
		if (nextButton != null)
		{
			nextButton.SetActive(true);
		}
		if (isAutoPlay)
		{
			StartAutoPlay();
		}
		RefreshTexts();
	}

	private void StartAutoPlay()
	{
		// Stopping first keeps at most one timer running.
		StopAutoPlay();
		autoPlayCoroutine = StartCoroutine(C_AutoPlay());
	}

	private void StopAutoPlay()
	{
		if (autoPlayCoroutine != null)
		{
			StopCoroutine(autoPlayCoroutine);
			autoPlayCoroutine = null;
		}
	}

	private IEnumerator C_AutoPlay()
	{
		yield return new WaitForSeconds(autoPlayInterval);
		// Cleared before feeding, so the StopAutoPlay inside MakeControllerFetchNextPIA does not
		// stop this coroutine while it runs.
		autoPlayCoroutine = null;
		if (isWaitingInput)
		{
			MakeControllerFetchNextPIA();
		}
	}

	private void RefreshTexts()
	{
		if (turnText != null)
		{
			turnText.text = turnCount.ToString();
		}
		if (actionText != null)
		{
			actionText.text = lastAction;
		}
	}

	#region IBattleInputReciever
	void IBattleInputReciever.OnWaitingActions(UnityBattleInputExecutorBase input)
	{
		OnWaitingInput();
	}

	void IBattleInputReciever.OnWaitingDirectionInput(UnityBattleInputExecutorBase input, PlayerBase targetPlayer, List<EDirection> direction)
	{
		OnWaitingInput();
	}

	void IBattleInputReciever.OnRefreshData(UnityBattleInputExecutorBase input, EUIType eUIType)
	{
		// The turn number is kept when the controller or its data model is missing.
		if (input.controller != null && input.controller.dataModel != null)
		{
			turnCount = input.controller.dataModel.turnCount;
		}
		RefreshTexts();
	}

	void IBattleInputReciever.OnWaitingBuildWonder(UnityBattleInputExecutorBase input, SelectBuildWonderDA da)
	{
		OnWaitingInput();
	}

	void IBattleInputReciever.OnWaitingDiscard(UnityBattleInputExecutorBase input, PlayerBase targetPlayer, SelectDiscardDA da)
	{
		OnWaitingInput();
	}

	void IBattleInputReciever.OnRefreshTurnTime(int playerIndex, float turnTime)
	{
		// a replay has no turn time limit
	}

	void IBattleInputReciever.OnAddHistory(BattleHistory history)
	{
		// History entries without a name leave the last action text unchanged.
		if (!string.IsNullOrEmpty(history.DAname))
		{
			lastAction = history.DAname;
			RefreshTexts();
		}
	}
	#endregion
}
