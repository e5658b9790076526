/*
 * Draws an HP bar over a player's head. Initial fills the bar and sets the name and the ally or
 * rival colours. SetHPValue then shrinks the bar's width in proportion to current life. Initial
 * must run first, because it records the full width that SetHPValue scales.
 */
using UnityEngine;

namespace FenleLin
{
    public class PossessUI_HeadHPBar : PossessUI_Base
    {
        public GameObject GO;
        public TextMesh nameText;
        public SpriteRenderer HPRenderer;
        public SpriteRenderer HPPanelRenderer;

        /// <summary>
        /// Full bar width, read from the renderer's size on the first Initial call and reused on
        /// every later call.
        /// </summary>
        private float maxSizeDelta;
        private bool isInit;

        public void Initial(PlayerBase player, bool isSelf)
        {
            // The width is captured only once, so calling Initial again after the bar has shrunk
            // still refills it to the original full width.
            if (isInit == false)
            {
                maxSizeDelta = HPRenderer.size.x;
                isInit = true;
            }

            HPRenderer.size = new Vector2(maxSizeDelta, HPRenderer.size.y);

            Color nameColor = isSelf ? BattleDisplayUtilities.BATTLE_ALLY_HP_NAME : BattleDisplayUtilities.BATTLE_RIVAL_HP_NAME;
            Color HPColor = isSelf ? BattleDisplayUtilities.BATTLE_ALLY_HP_BAR : BattleDisplayUtilities.BATTLE_RIVAL_HP_BAR;
            Color PanelColor = isSelf ? BattleDisplayUtilities.BATTLE_ALLY_HP_PANEL : BattleDisplayUtilities.BATTLE_RIVAL_HP_PANEL;

            nameText.text = player.info.playerAccountName;
            nameText.color = nameColor;
            HPRenderer.color = HPColor;
            HPPanelRenderer.color = PanelColor;
            
        }
        
        public void SetHPValue(PlayerBase player)
        {
            float f = player.currentLife;
            // Life above max is clamped so the bar never grows past full; e.g. life 40 of max 100
            // gives 0.4 of the full width, and life 120 gives the full width.
            if (f > player.info.maxLife)
            {
                f = player.info.maxLife;
            }
            float percent = f / player.info.maxLife;
            float sizeDeltaX = maxSizeDelta * percent;

            HPRenderer.size = new Vector2(sizeDeltaX, HPRenderer.size.y);
        }
    }
}
