/*
 * Fills the character panel for one battle player from their character card: portrait, name
 * colored by whether the player is this client's own, rating, two attribute rows, and both skills
 * with their in-battle descriptions. The active skill also gets a cooldown display: a turn counter
 * and a fill image showing how much of the cooldown has passed.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class BattleCharInfoPanel : UIPanelBase
{

    public Image roleIconImage;
    public Text nameText;
    public Text eloText;

    public List<SingleAttributePanel> attributePanels;

    public Image activeSkillIcon;
    public Text activeDescText;
    public GameObject skillTurnCount;
    public Text skillTurnCountText;
    public Image skillCoolDownBlock;

    public Image passiveSkillIcon;
    public Text passiveDescText;
    
	
	
	public void SetData(FenleLin.PlayerBase player)
	{
        int charCardId = player.info.characterCard.cardId;
        CharCardLevelExcelEntity charCardLevel = player.info.characterCard.charCardLevel;
        CharCardExtendExcelEntity charCardExtend = CharCardExtendExcelManager.Instance.GetDataByID(charCardId);

        roleIconImage.sprite = StaticDataGetter.LoadRoleToken(player.info.characterCard.cardBaseExcel.imageName);
        
		nameText.text = player.info.playerAccountName;
		if(ClientBattleControllerBase.Instance.playerInputs[player.playerIndex].isSelf)
		{
			nameText.color = BattleDisplayUtilities.BATTLE_INFO_ALLY_COLOR;
		}
		else
		{
			nameText.color = BattleDisplayUtilities.BATTLE_INFO_RIVAL_COLOR;
		}
        eloText.text = player.info.elo.ToString();

        // attributePanels needs at least two entries; only Life and AttackIncRatio are shown, at
        // positions 0 and 1.
        attributePanels[0].SetAttribute(new CardAttributeText("Life", charCardLevel.Life.ToString()), 0);
        attributePanels[1].SetAttribute(new CardAttributeText("AttackIncRatio", charCardLevel.AttackIncRatio.ToString()), 1);


        activeSkillIcon.sprite = StaticDataGetter.LoadActiveSkillIcon(charCardExtend.activeSkillIconName);
        activeDescText.text = BaseCardExcelManager.Instance.GetDataByID(charCardLevel.ActiveSkillID).GetDescWithLevelInBattle(charCardLevel.ActiveSkillLv, player);

        skillTurnCountText.text = player.activeSkillCard.turnLeft.ToString();
        float newValue = 0;
        // Fraction of the cooldown already elapsed; e.g. CD 4 with 1 turn left gives (4 - 1) / 4 =
        // 0.75.
        newValue = ((float)player.activeSkillCard.CD - (float)player.activeSkillCard.turnLeft) / player.activeSkillCard.CD;

        // A usable skill overrides the fraction with a full bar and hides the turn counter.
        if (player.activeSkillCard.IsSkillUsable)
        {
            skillTurnCount.SetActive(false);
            newValue = 1f;
        }
        else
        {
            skillTurnCount.SetActive(true);
            skillTurnCountText.text = player.activeSkillCard.turnLeft.ToString();
        }

        skillCoolDownBlock.fillAmount = newValue;

        passiveSkillIcon.sprite = StaticDataGetter.LoadPassiveSkillIcon(charCardExtend.passiveSkillIconName);
        passiveDescText.text = BaseCardExcelManager.Instance.GetDataByID(charCardLevel.PassiveSkillID).GetDescWithLevelInBattle(charCardLevel.PassiveSkillLv, player);
    }
	
}
