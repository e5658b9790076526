/*
 * Turn-start banner that writes each player's name and active-skill turns remaining into this
 * client's row or the opponent's row, and hides itself as soon as its show animation ends.
 */
using System.Collections.Generic;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.SevenSouls.Utilities.Localization;

public class TurnStartEffect : UIBarBase
{
    public Text my_name;
    public Text en_name;
    public Text my_skillCoolDownText;
    public Text en_skillCoolDownText;

    public override void OnShowAnimationStart()
    {
        base.OnShowAnimationStart();
    }

    public override void OnShowAnimationOver()
    {

        base.OnShowAnimationOver();
        OverlapUIManager.Instance.HideBar<TurnStartEffect>();
    }
    /// <summary>
    /// The player whose index matches this client fills the my_ fields and every other player fills
    /// the en_ fields, so with more than two players the last one wins. The cooldown label comes
    /// from the localized "SkillCoolDown" entry and is empty when that key is absent.
    /// </summary>
    public void SetCooldownInfo(List<PlayerBase> all_players)
    {
        for (int i = 0; i < all_players.Count; i++)
        {
            int allCD = all_players[i].activeSkillCard.CD;
            int skillLeft = all_players[i].activeSkillCard.turnLeft;
            int skillDone = allCD - skillLeft;
            string skillCoolDownText = string.Empty;

            Dictionary<string, string> text = Localizer.getLocalizationInCategory("BattleUIText");
            if (all_players[i].playerIndex == DisplayerHandler.Instance.thisClientIndex)
            {
                if (text != null && text.ContainsKey("SkillCoolDown"))
                {
                    skillCoolDownText = text["SkillCoolDown"];
                }
                // Fixed rich-text color tags mark the own and rival names.
                my_name.text = string.Format("<color=#7CFCAB>{0}</color>", all_players[i].info.playerAccountName);
                my_skillCoolDownText.text = string.Format("{0} : {1}", skillCoolDownText, skillLeft);
            }
            else
            {
                if (text != null && text.ContainsKey("SkillCoolDown"))
                {
                    skillCoolDownText = text["SkillCoolDown"];
                }
                en_name.text = string.Format("<color=#FF8BD8>{0}</color>", all_players[i].info.playerAccountName);
                en_skillCoolDownText.text = string.Format("{0} : {1}", skillCoolDownText, skillLeft);
            }
        }
    }
}
