/*
 * Shows one button per player and turns a click into a single callback call for the current
 * choice. InitPlayersData builds the buttons. SetData stores the callback, shows only the target
 * players' buttons, colors their names as ally or rival and lists them in descText. A click on a
 * target, the cancel button or the background ends the choice through Finish. Finish forgets the
 * callback before calling it, so each SetData gets at most one answer.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick the target player of a card among several possible ones.
/// The callback gets the chosen player index, or -1 when the choice is cancelled.
/// </summary>
public class PlayerSelectPanel : UIPopupBase
{
    public Button playerButtonTemplate;
    public Transform playerButtonRoot;
    public Text descText;

    /// <summary>
    /// One button per player index; SetData reuses these and creates any that are missing.
    /// </summary>
    private Dictionary<int, Button> playerButtons = new Dictionary<int, Button>();
    private List<int> selectableIndexes = new List<int>();
    /// <summary>
    /// Null when no choice is pending; clicks and cancels are then ignored.
    /// </summary>
    private Action<int> onSelected;

    /// <summary>
    /// The choice must be made here: a click on the background cancels it instead of hiding the popup.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public override void OnHide_ByBlackBackground()
    {
        OnClick_Cancel();
    }

    /// <summary>
    /// Makes one button per player of the battle.
    /// </summary>
    public void InitPlayersData(List<PlayerBase> players)
    {
        foreach (Button button in playerButtons.Values)
        {
            if (button != null)
            {
                Destroy(button.gameObject);
            }
        }
        playerButtons.Clear();
        selectableIndexes.Clear();

        foreach (PlayerBase player in players)
        {
            CreateButton(player);
        }
        playerButtonTemplate.gameObject.SetActive(false);
    }

    public void SetData(List<PlayerBase> targetPlayers, PlayerBase self, Action<int> callback)
    {
        onSelected = callback;
        selectableIndexes.Clear();

        List<string> names = new List<string>();
        foreach (PlayerBase player in targetPlayers)
        {
            // A player listed twice among the targets gets only one entry.
            if (selectableIndexes.Contains(player.playerIndex))
            {
                continue;
            }
            selectableIndexes.Add(player.playerIndex);

            // Targets that were not passed to InitPlayersData get a button here.
            if (!playerButtons.ContainsKey(player.playerIndex))
            {
                CreateButton(player);
            }

            // Ally means the same belongRace as self; with no self, every target is colored as a
            // rival.
            bool isAlly = self != null && player.info.belongRace == self.info.belongRace;
            Text nameText = playerButtons[player.playerIndex].GetComponentInChildren<Text>();
            if (nameText != null)
            {
                nameText.color = isAlly ? BattleDisplayUtilities.BATTLE_INFO_ALLY_COLOR : BattleDisplayUtilities.BATTLE_INFO_RIVAL_COLOR;
            }
            // Each description line reads index, colon and name, for example "2: name".
            names.Add(player.playerIndex + ": " + player.info.playerAccountName);
        }

        foreach (var pair in playerButtons)
        {
            pair.Value.gameObject.SetActive(selectableIndexes.Contains(pair.Key));
        }
        playerButtonTemplate.gameObject.SetActive(false);

        if (descText != null)
        {
            descText.text = string.Join("\n", names.ToArray());
        }
    }

    /// <summary>
    /// The player picks the player with this index.
    /// </summary>
    public void OnClick_SelectPlayer(int playerIndex)
    {
        if (onSelected == null)
        {
            return;
        }
        // A click on a player who is not a current target is logged and leaves the choice open.
        if (!selectableIndexes.Contains(playerIndex))
        {
            DorvimexLogger.LogWarning("PlayerSelectPanel: player " + playerIndex + " cannot be selected");
            return;
        }
        Finish(playerIndex);
    }

    public void OnClick_Cancel()
    {
        if (onSelected == null)
        {
            return;
        }
        Finish(-1);
    }

    private void Finish(int playerIndex)
    {
        // Cleared before the call, so a callback that starts a new choice with SetData keeps its
        // new callback and targets.
        Action<int> callback = onSelected;
        onSelected = null;
        selectableIndexes.Clear();

        if (callback != null)
        {
            callback(playerIndex);
        }
    }

    private void CreateButton(PlayerBase player)
    {
        Button button = Instantiate(playerButtonTemplate, playerButtonRoot);
        button.name = "Player_" + player.playerIndex;
        button.gameObject.SetActive(true);

        if (button.image != null)
        {
            button.image.sprite = StaticDataGetter.LoadRoleToken(player.characterCard.cardBaseExcel.imageName);
        }
        Text nameText = button.GetComponentInChildren<Text>();
        if (nameText != null)
        {
            nameText.text = player.info.playerAccountName;
        }

        // The index is copied so each button's listener reports its own player.
        int playerIndex = player.playerIndex;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => OnClick_SelectPlayer(playerIndex));

        playerButtons[playerIndex] = button;
    }
}
