using System;
using System.Collections;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen cut-in of a character's ultimate skill. It hides itself after
/// GameDefinitions.CUTIN_ULTIMATE_SHOW_TIME and then calls the callback given to Init.
/// </summary>
public class UltimateCutInPanel : UICutInBase
{
    public Image characterImage;
    public Text nameText;
    public Text skillNameText;

    private BattleCharacter selfCharacter;
    private Action onCutInOver;
    private Coroutine hideCoroutine;

    /// <summary>
    /// Sets the character of this client, whose name is shown in the ally color.
    /// </summary>
    public void Initial(BattleCharacter me, Action onOver)
    {
        selfCharacter = me;
        onCutInOver = onOver;
    }

    public void Init(BattleCharacter caster, Action onOver = null)
    {
        // The callback is stored before the null check, so a null caster still gets its callback
        // when the cut-in hides.
        onCutInOver = onOver;
        if (caster == null)
        {
            return;
        }

        PlayerBase player = caster.playerBaseData;
        // The caster is compared with selfCharacter when Initial set one. Otherwise the player
        // index is compared with this client's index. With neither available, the name gets the
        // rival color.
        bool isSelf = selfCharacter != null
            ? caster == selfCharacter
            : DisplayerHandler.Instance != null && player.playerIndex == DisplayerHandler.Instance.thisClientIndex;

        if (characterImage != null)
        {
            characterImage.sprite = StaticDataGetter.LoadUIVSChar(player.characterCard.cardBaseExcel.imageName);
        }
        if (nameText != null)
        {
            nameText.text = player.info.playerAccountName;
            nameText.color = isSelf ? BattleDisplayUtilities.BATTLE_INFO_ALLY_COLOR : BattleDisplayUtilities.BATTLE_INFO_RIVAL_COLOR;
        }
        if (skillNameText != null)
        {
            // A player with no active skill card shows an empty skill name.
            skillNameText.text = player.activeSkillCard != null ? player.activeSkillCard.cardBaseExcel.cardName : string.Empty;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Showing again restarts the full show time instead of letting the earlier timer hide the
        // cut-in early.
        if (hideCoroutine != null)
        {
            StopCoroutine(hideCoroutine);
        }
        hideCoroutine = StartCoroutine(C_HideAfterShowTime());
    }

    private IEnumerator C_HideAfterShowTime()
    {
        yield return new WaitForSeconds(GameDefinitions.Instance.CUTIN_ULTIMATE_SHOW_TIME);
        hideCoroutine = null;

        // The callback is taken and cleared before hiding, so it runs at most once for each Init.
        Action callback = onCutInOver;
        onCutInOver = null;
        OverlapUIManager.Instance.HideCutIn<UltimateCutInPanel>(callback);
    }
}
