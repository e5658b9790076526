/*
 * Builds battle info popups for map slots, wonders, NPCs and card rules.
 * BattleSingleDescriptionPanel fills an icon, title and description from table entries looked up
 * by rule, effect class name, wonder type or NPC type, and loads fallback sprites when an icon
 * fails. BattleSlotInfoPanel drives two of these panels, one for the slot or wonder and one for a
 * slot's NPC, which it shows or hides as needed.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using FenleLin;

namespace FenleLin
{
	public class BattleSingleDescriptionPanel : MonoBehaviour
	{
		public BattlePopupInfoPanel popupInfoPanel;
		public Image iconImage;
		public Text rangeText;
		public Text titleText;
		public Text descText;
		int defStr;
		RectTransform rectTrans;
		public void SetData_DistanceRule(DistanceStruct distanceStruct)
		{
			CardRuleExcelEntity excel = CardRuleExcelManager.Instance.GetDistanceExcel(distanceStruct.rule);
			iconImage.sprite = StaticDataGetter.LoadCardInfoIconImage(excel.pic);
			// The range number is shown only when the rule's entry does not hide it. The
			// description is formatted with the same range.
			this.rangeText.gameObject.SetActive(!excel.hideRangeText);
			if (!excel.hideRangeText)
			{
				this.rangeText.text = distanceStruct.range.ToString ();
			}
			this.descText.text = excel.GetDisplayString (distanceStruct.range);
		}
		public void SetData_AreaRule(DistanceStruct distanceStruct)
		{
			CardRuleExcelEntity excel = CardRuleExcelManager.Instance.GetAreaExcel(distanceStruct.rule);
			iconImage.sprite = StaticDataGetter.LoadCardInfoIconImage(excel.pic);
			this.rangeText.gameObject.SetActive(!excel.hideRangeText);
			if (!excel.hideRangeText)
			{
				this.rangeText.text = distanceStruct.range.ToString ();
			}
			this.descText.text = excel.GetDisplayString (distanceStruct.range);
		}
		public void SetData_TargetType(EBattleTargetType targetType)
		{
			// Target types pass no range, so only the range text's visibility follows the entry.
			CardRuleExcelEntity excel = CardRuleExcelManager.Instance.GetTargetExcel(targetType);
			iconImage.sprite = StaticDataGetter.LoadCardInfoIconImage(excel.pic);
			this.rangeText.gameObject.SetActive(!excel.hideRangeText);
			this.descText.text = excel.GetDisplayString ();
		}
		public void SetData_MapSlot(MapGridSlot slot)
		{
			// The table key is the runtime class name of the slot effect, so renaming an effect
			// class changes its lookup.
			string slotType = slot.slotEffect.GetType ().Name;
			MapSlotExcelEntity excel = MapSlotExcelManager.Instance.GetDataByID (slotType);
			string iconName = excel.textureName;
			try
			{
				this.iconImage.sprite = StaticDataGetter.LoadSlotSprite(excel.iconName);
			}
			catch
			{
				Dorvimex.Core.Libraries.DorvimexLogger.LogError("No Image: " + iconName);
				// A failed load is logged and replaced by the "None" slot sprite.
				this.iconImage.sprite = StaticDataGetter.LoadSlotSprite("None");
			}
			this.titleText.text = excel.slotName;
			this.descText.text = slot.slotEffect.GetRealDesc(excel.slotDesc);
		}
		public void SetData_Wonder(WonderSundry wonder, bool isAlly)
		{
			WonderExcelEntity excel = WonderExcelManager.Instance.GetDataByID (wonder.wonderType.ToString ());
			string iconName = excel.wonderName;
			try
			{
				this.iconImage.sprite = StaticDataGetter.LoadWonderIcon(excel.iconName);
			}
			catch
			{
				this.iconImage.sprite = StaticDataGetter.LoadWonderIcon("Empty");
			}
			this.titleText.text = excel.wonderName;
			// With a known owner, the description uses the wonder level, the owner's wonder power
			// level and the player. Without an owner it falls back to text without levels.
			PlayerBase player = ClientBattleControllerBase.Instance.runtimeModel.getPlayer (wonder.ownerPlayer);
			if (player != null)
			{
				this.descText.text = excel.GetDescWithLevelInBattle(wonder.level, player.info.characterCard.charCardLevel.WonderPowerLevel, player);
			}
			else
			{
				this.descText.text = excel.GetDescWithoutLevel();
			}
		}
		public void SetData_NPC(NPCBase npc)
		{
			NPCExcelEntity excel;
			// God NPCs are keyed by their god type, and all other NPCs by their NPC type.
			if(npc.GetNPCType() == ENPCType.God)
			{
				GodNPCBase godNPC = (GodNPCBase)npc;
				excel = NPCExcelManager.Instance.GetDataByID (godNPC.godType.ToString());
			}
			else
			{
				excel = NPCExcelManager.Instance.GetDataByID (npc.GetNPCType().ToString());
			}
			string iconName = excel.iconName;
			try
			{
				this.iconImage.sprite = StaticDataGetter.LoadUICardSprite(iconName);
			}
			catch
			{
				Dorvimex.Core.Libraries.DorvimexLogger.LogError("No Image: " + iconName);
				// On a failed load the icon falls back to the "Banana" card sprite.
				this.iconImage.sprite = StaticDataGetter.LoadUICardSprite("Banana");
			}
			this.titleText.text = excel.npcName;
			this.descText.text = npc.GetRealDesc(excel.npcDesc);
		}
		public void SetData_String(string str)
		{
			this.descText.text = str;
		}
	}
	public class BattleSlotInfoPanel : UIPanelBase
	{
		public BattleSingleDescriptionPanel slotPanel;
		public BattleSingleDescriptionPanel npcPanel;
		public void SetData(MapGridSlot slot)
		{
			// The effect's full type name must contain an underscore, or indexing the split throws
			// before anything is shown.
			string slotName = slot.slotEffect.GetType ().ToString ().Split ('_')[1];
			this.slotPanel.SetData_MapSlot (slot);
			this.slotPanel.gameObject.SetActive (true);
			// The NPC panel appears only when the slot holds an NPC.
			if (slot.slotNPC != null)
			{
				this.npcPanel.SetData_NPC(slot.slotNPC);
				this.npcPanel.gameObject.SetActive (true);
			}
			else
			{
				this.npcPanel.gameObject.SetActive (false);
			}
		}
		public void SetData(WonderSundry wonder, bool isAlly)
		{
			// Wonders reuse the slot panel and always hide the NPC panel.
			this.slotPanel.gameObject.SetActive (true);
			this.npcPanel.gameObject.SetActive (false);
			this.slotPanel.SetData_Wonder (wonder, isAlly);
		}
	}
}
