/*
 * Fills the popup each time it is shown, using the player's account level and the level table rows
 * for that level and the one below. The close button closes it through the overlay manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Popped by the resource bar when the experience bar passes a level: the new player level
/// and what it brings (life and attack ratios of the battles, room in a deck).
/// </summary>
public class LevelUpPanel : UIPopupBase
{
    public Text levelText;
    public Text lifeRatioText;
    public Text attackRatioText;
    public Text deckSizeText;

    protected override void OnShow()
    {
        base.OnShow();

        int level = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountLevel;
        PlayerLevelUpExcelEntity levelExcel = PlayerLevelUpExcelManager.Instance.GetDataByLv(level);
        // When there is no row for the level below, the current row's ratios are used as the
        // previous ones, so the gain is zero and no "+" part is shown.
        PlayerLevelUpExcelEntity previousExcel = PlayerLevelUpExcelManager.Instance.GetDataByLv(level - 1);

        levelText.text = level.ToString();
        if (levelExcel == null)
        {
            lifeRatioText.text = string.Empty;
            attackRatioText.text = string.Empty;
            deckSizeText.text = string.Empty;
            return;
        }

        float previousLife = previousExcel != null ? previousExcel.LifeIncRatio : levelExcel.LifeIncRatio;
        float previousAttack = previousExcel != null ? previousExcel.AttackIncRatio : levelExcel.AttackIncRatio;
        lifeRatioText.text = FormatRatio(levelExcel.LifeIncRatio, previousLife);
        attackRatioText.text = FormatRatio(levelExcel.AttackIncRatio, previousAttack);
        deckSizeText.text = string.Format("{0}-{1}", levelExcel.minNumberOfDeck, levelExcel.maxNumberOfDeck);
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<LevelUpPanel>();
    }

    static string FormatRatio(float ratio, float previousRatio)
    {
        // Ratios are shown as rounded percentages, for example 1.15 after 1.10 gives 115 - 110 =
        // 5, shown as "115% (+5%)". A gain of zero or less shows only "115%".
        int percent = Mathf.RoundToInt(ratio * 100f);
        int gain = percent - Mathf.RoundToInt(previousRatio * 100f);
        if (gain > 0)
        {
            return string.Format("{0}% (+{1}%)", percent, gain);
        }
        return string.Format("{0}%", percent);
    }
}
