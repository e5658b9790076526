using System;
using System.Collections.Generic;
using FenleLin;
using UnityEngine;

/// <summary>
/// Holds the info panel of every player of the battle: the own player's and the rivals'.
/// </summary>
public class BattlePlayerInfoRootPanel : MonoBehaviour
{
    public BattlePlayerInfoPanel selfInfoPanel;
    public BattlePlayerInfoPanel rivalInfoPanel;

    /// <summary>
    /// Called when the turn countdown shown on the current player's panel runs out.
    /// </summary>
    [NonSerialized] public Action WhenTimesUp;

    /// <summary>
    /// The info panel of each player, by player index.
    /// </summary>
    [NonSerialized] public Dictionary<int, BattlePlayerInfoPanel> playerInfoPanels = new Dictionary<int, BattlePlayerInfoPanel>();

    private List<BattlePlayerInfoPanel> extraPanels = new List<BattlePlayerInfoPanel>();
    private int currentPlayerIndex = -1;

    /// <summary>
    /// Clears the panels before the players are known.
    /// </summary>
    public void Init()
    {
        // Only the cloned panels are destroyed. The two scene panels are reused.
        foreach (var panel in extraPanels)
        {
            if (panel != null)
            {
                Destroy(panel.gameObject);
            }
        }
        extraPanels.Clear();
        playerInfoPanels.Clear();
        currentPlayerIndex = -1;

        InitTimer(selfInfoPanel);
        InitTimer(rivalInfoPanel);
        if (selfInfoPanel != null)
        {
            selfInfoPanel.SetTurn(false);
        }
        if (rivalInfoPanel != null)
        {
            rivalInfoPanel.SetTurn(false);
        }
    }

    /// <summary>
    /// Gives a panel to each player: the player of this client gets the own panel, the others the rival panels.
    /// </summary>
    public void Init(List<PlayerBase> players)
    {
        Init();

        // Without a DisplayerHandler, the player with index 0 is taken as this client.
        int selfIndex = DisplayerHandler.Instance != null ? DisplayerHandler.Instance.thisClientIndex : 0;
        bool selfPanelUsed = false;
        bool rivalPanelUsed = false;

        foreach (PlayerBase player in players)
        {
            bool isSelf = player.playerIndex == selfIndex;
            BattlePlayerInfoPanel panel;

            // Only the first player matching selfIndex gets the own panel. Any later match falls
            // through to the rival panels.
            if (isSelf && !selfPanelUsed)
            {
                panel = selfInfoPanel;
                selfPanelUsed = true;
            }
            else if (!rivalPanelUsed)
            {
                panel = rivalInfoPanel;
                rivalPanelUsed = true;
            }
            else
            {
                // Rivals beyond the first get clones of the rival panel under the same parent. The
                // clones are tracked so the next Init can destroy them.
                panel = Instantiate(rivalInfoPanel, rivalInfoPanel.transform.parent);
                extraPanels.Add(panel);
                // InitTimer hooks the clone's timer to OnTimesUp, like the scene panels.
                InitTimer(panel);
            }

            panel.SetData(player, isSelf);
            // Keyed by playerIndex: a duplicate index replaces the earlier panel here.
            playerInfoPanels[player.playerIndex] = panel;

            if (DisplayerHandler.Instance != null)
            {
                DisplayerHandler.Instance.InitialInfoPanel(player.playerIndex, panel);
            }
        }

        // Scene panels no player took are hidden, e.g. when the battle has no rival.
        if (!selfPanelUsed && selfInfoPanel != null)
        {
            selfInfoPanel.gameObject.SetActive(false);
        }
        if (!rivalPanelUsed && rivalInfoPanel != null)
        {
            rivalInfoPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes every panel and marks whose turn it is.
    /// </summary>
    public void Refresh(int currentPlayerIndex)
    {
        // Values refresh on every call. Turn marks and countdowns change only when the current
        // index differs from the last one.
        bool turnChanged = currentPlayerIndex != this.currentPlayerIndex;
        this.currentPlayerIndex = currentPlayerIndex;

        foreach (var pair in playerInfoPanels)
        {
            BattlePlayerInfoPanel panel = pair.Value;
            panel.Refresh();

            if (turnChanged)
            {
                bool isCurrent = pair.Key == currentPlayerIndex;
                panel.SetTurn(isCurrent);

                if (isCurrent && ClientBattleControllerBase.Instance != null)
                {
                    float turnTime = ClientBattleControllerBase.Instance.GetActionTime();
                    // A zero or negative action time starts no countdown.
                    if (turnTime > 0f)
                    {
                        panel.StartTurnCountdown(turnTime);
                    }
                }
            }
        }
    }

    public void OnGameOver()
    {
        foreach (var panel in playerInfoPanels.Values)
        {
            panel.OnGameOver();
        }
        // Reset so the next Refresh counts as a turn change and sets the marks again.
        currentPlayerIndex = -1;
    }

    private void InitTimer(BattlePlayerInfoPanel panel)
    {
        if (panel != null && panel.turnTimer != null)
        {
            panel.turnTimer.Del_WhenTimesUp = OnTimesUp;
            panel.turnTimer.StopCountdown();
        }
    }

    private void OnTimesUp()
    {
        if (WhenTimesUp != null)
        {
            WhenTimesUp();
        }
    }
}
