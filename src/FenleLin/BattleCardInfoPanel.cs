/*
 * Shows a card's name, in-battle description and up to three rule sections: distance, area and
 * target type. Each section is looked up in the card-rule table and hidden when its row is flagged
 * to hide in battle, otherwise filled and shown. The layout is rebuilt immediately when the panel
 * is shown, so the group's size matches whichever sections are active.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class BattleCardInfoPanel : UIPanelBase
    {

        public Text nameText;
        public Text descText;

        public GameObject mainPanel;
        public GameObject rulePanel;

        public BattleSingleDescriptionPanel distanceRulePanel;
        public BattleSingleDescriptionPanel areaRulePanel;
        public BattleSingleDescriptionPanel targetTypePanel;

        public RectTransform layoutGroup;

        protected override void OnShow()
        {
            base.OnShow();
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup);
        }

        public void SetData(AbstractRichCardBase card, PlayerBase player)
        {
            nameText.text = card.cardBaseExcel.cardName;
            // The description is built for the card's own level and the given player.
            descText.text = card.cardBaseExcel.GetDescWithLevelInBattle(card.cardLevelExcel.cardLevel, player);

            CardRuleExcelEntity distanceExcel = CardRuleExcelManager.Instance.GetDistanceExcel(card.GetDistance().rule);
            if (distanceExcel.hideInBattle)
            {
                distanceRulePanel.gameObject.SetActive(false);
            }
            else
            {
                distanceRulePanel.SetData_DistanceRule(card.GetDistance());
                distanceRulePanel.gameObject.SetActive(true);
            }

            CardRuleExcelEntity areaExcel = CardRuleExcelManager.Instance.GetAreaExcel(card.GetArea().rule);
            if (areaExcel.hideInBattle)
            {
                areaRulePanel.gameObject.SetActive(false);
            }
            else
            {
                areaRulePanel.SetData_AreaRule(card.GetArea());
                areaRulePanel.gameObject.SetActive(true);
            }

            CardRuleExcelEntity targetExcel = CardRuleExcelManager.Instance.GetTargetExcel(card.GetTargetType());
            if (targetExcel.hideInBattle)
            {
                targetTypePanel.gameObject.SetActive(false);
            }
            else
            {
                targetTypePanel.SetData_TargetType(card.GetTargetType());
                targetTypePanel.gameObject.SetActive(true);
            }
        }
    }
}
