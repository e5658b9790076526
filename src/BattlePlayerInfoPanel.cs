using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The portrait, name, life and mana of one player at the top of the battle UI.
/// </summary>
public class BattlePlayerInfoPanel : MonoBehaviour
{
    public Image playerImage;
    public Text nameText;
    public Text hpText;
    public Image hpFillImage;
    public Text manaText;
    public GameObject HPIcon;
    public GameObject ManaIcon;
    public GameObject turnMark;
    public TurnTimerObject turnTimer;
    public Animator anim;

    /// <summary>
    /// Set when a gain of mana or life flies to this panel: the next refresh makes the numbers jump.
    /// </summary>
    [System.NonSerialized] public bool shouldTextJump = false;

    private const string ANIM_TEXT_JUMP = "Jump";

    private PlayerBase player;
    private bool isSelf;
    /// <summary>
    /// Starting at -1 makes the first Refresh after SetData normally count as a change.
    /// </summary>
    private int shownLife = -1;
    private int shownMana = -1;

    public void SetData(PlayerBase player, bool isSelf)
    {
        this.player = player;
        this.isSelf = isSelf;
        shownLife = -1;
        shownMana = -1;
        shouldTextJump = false;

        gameObject.SetActive(true);

        if (playerImage != null)
        {
            playerImage.sprite = StaticDataGetter.LoadRoleToken(player.characterCard.cardBaseExcel.imageName);
        }
        if (nameText != null)
        {
            nameText.text = player.info.playerAccountName;
            nameText.color = isSelf ? BattleDisplayUtilities.BATTLE_INFO_ALLY_COLOR : BattleDisplayUtilities.BATTLE_INFO_RIVAL_COLOR;
        }

        SetTurn(false);
        Refresh();
    }

    /// <summary>
    /// Shows the current life and mana of the player.
    /// </summary>
    public void Refresh()
    {
        if (player == null)
        {
            return;
        }

        // Compared before the shown values are overwritten, so a jump only plays when a number
        // actually moved.
        bool changed = player.currentLife != shownLife || player.currentMana != shownMana;
        shownLife = player.currentLife;
        shownMana = player.currentMana;

        if (hpText != null)
        {
            hpText.text = shownLife.ToString();
        }
        if (hpFillImage != null)
        {
            int maxLife = player.info.maxLife;
            // A max life of 0 or less fills nothing. Otherwise 30 of 40 fills 0.75, and life above
            // max stays at 1.
            hpFillImage.fillAmount = maxLife > 0 ? Mathf.Clamp01((float)shownLife / maxLife) : 0f;
        }
        if (manaText != null)
        {
            manaText.text = shownMana.ToString();
        }

        // The flag is cleared only when a change is seen, so a Refresh with nothing new keeps it
        // for the next one.
        if (shouldTextJump && changed)
        {
            shouldTextJump = false;
            // The flag is still consumed when the panel is inactive or has no Animator, so no jump
            // plays later.
            if (anim != null && gameObject.activeInHierarchy)
            {
                anim.SetTrigger(ANIM_TEXT_JUMP);
            }
        }
    }

    /// <summary>
    /// Marks whether it is this player's turn.
    /// </summary>
    public void SetTurn(bool isCurrent)
    {
        if (turnMark != null)
        {
            turnMark.SetActive(isCurrent);
        }
        // Only stopping happens here. The countdown is started separately through
        // StartTurnCountdown.
        if (!isCurrent && turnTimer != null)
        {
            turnTimer.StopCountdown();
        }
    }

    public void StartTurnCountdown(float turnTime)
    {
        if (turnTimer != null)
        {
            turnTimer.StartCountdown(turnTime);
        }
    }

    public void OnGameOver()
    {
        SetTurn(false);
        shouldTextJump = false;
    }
}
