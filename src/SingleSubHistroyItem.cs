/*
 * Fills one history line from a BattleHistory: the frame and icon of the player it concerns, and a
 * text built from a localized format of the BattleHistoryDescribe category. A damage record gives
 * the heal or damage amount; otherwise the action's name selects the format, filled with both
 * players' names and colors. A text that stays empty hides its object.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line under a battle history entry (SingleHistroyItem): what a sub action did to a player,
/// such as the damage or healing received.
/// </summary>
public class SingleSubHistroyItem : MonoBehaviour
{
    private const string HISTORY_CATEGORY = "BattleHistoryDescribe";

    public BattleHistory history;

    public Sprite my_frame;
    public Sprite en_frame;

    public Image target_background;
    public Image target_Icon;
    public Text describe_text;

    public void SetData(BattleHistory history)
    {
        this.history = history;

        Dictionary<string, string> localization = Localizer.getLocalizationInCategory(HISTORY_CATEGORY);

        // The receiver is shown when there is one; an action with no receiver shows its caster.
        PlayerBase target = history.receiver != null ? history.receiver : history.caster;
        // With no DisplayerHandler, player index 0 counts as this client's player.
        int selfIndex = DisplayerHandler.Instance != null ? DisplayerHandler.Instance.thisClientIndex : 0;

        if (target != null)
        {
            if (target_background != null)
            {
                // The player's own side gets my_frame, any other index gets en_frame.
                target_background.sprite = target.playerIndex == selfIndex ? my_frame : en_frame;
            }
            if (target_Icon != null)
            {
                target_Icon.sprite = StaticDataGetter.LoadUICardSprite(target.characterCard.cardBaseExcel.imageName);
                target_Icon.gameObject.SetActive(true);
            }
        }
        else if (target_Icon != null)
        {
            target_Icon.gameObject.SetActive(false);
        }

        string text = string.Empty;
        if (history.damage != null)
        {
            // The key ends in Heal only for EDamageType.Heal; every other damage type uses the
            // Damage key.
            string key = "ReceiveDamageDA_" + (history.damage.damageType == EDamageType.Heal ? "Heal" : "Damage");
            string format;
            if (localization.TryGetValue(key, out format))
            {
                // The first four slots get empty strings, so the format's amount must be in {4}.
                text = string.Format(format, string.Empty, string.Empty, string.Empty, string.Empty, history.damage.getFinalValue());
            }
            else
            {
                text = history.damage.getFinalValue().ToString();
            }
        }
        else if (!string.IsNullOrEmpty(history.DAname))
        {
            string format;
            if (localization.TryGetValue(history.DAname, out format))
            {
                string casterName = history.caster != null ? history.caster.info.playerAccountName : string.Empty;
                string receiverName = history.receiver != null ? history.receiver.info.playerAccountName : string.Empty;
                // A missing caster or receiver gets an empty name and the enemy color.
                string casterColor = history.caster != null && history.caster.playerIndex == selfIndex
                    ? GameDefinitions.Instance.Ally_Name_Color : GameDefinitions.Instance.Enemy_Name_Color;
                string receiverColor = history.receiver != null && history.receiver.playerIndex == selfIndex
                    ? GameDefinitions.Instance.Ally_Name_Color : GameDefinitions.Instance.Enemy_Name_Color;
                // The format takes {0} caster name, {1} receiver name, {2} and {3} their colors.
                text = string.Format(format, casterName, receiverName, casterColor, receiverColor);
            }
            else
            {
                // An action name with no localized format is shown as it stands.
                text = history.DAname;
            }
        }

        if (describe_text != null)
        {
            describe_text.text = text;
            describe_text.gameObject.SetActive(text != string.Empty);
        }
    }
}
