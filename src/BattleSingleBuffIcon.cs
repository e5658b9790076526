/*
 * Fills one buff icon in battle: it loads the icon sprite from the buff table by buff name and,
 * for some kinds, shows a green number for remaining rounds or steps. The public SetData for
 * ability buffs routes by buff type to a private filler, and a separate overload handles dice
 * buffs. Each filler sets the icon and whether the counter image is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using FenleLin;
using Dorvimex.Game.Entity;

public class BattleSingleBuffIcon : MonoBehaviour
{
	public Image iconImage;
	public Image turnCountImage;
	const string Secret = "Secret";
	/// <summary>
	/// Branches are tested in order. The third treats every enum value from Helmet to AntiRobbery
	/// as a hidden buff, so reordering the enum changes which buffs are masked. Any unmatched type
	/// goes to the general filler.
	/// </summary>
	public void SetData(AbilityBuffBase buff, PlayerBase player)
	{
		if (buff.BuffType == EBuffType.CharacterPassiveBuff)
		{
			SetData_Passive((CharacterPassiveBuffBase)buff, player);
		}
		else if (buff.BuffType == EBuffType.SpiritCard)
		{
			SetData_GodBuff ((GodBuffBase)buff, player);
		}
		else if (buff.BuffType >= EBuffType.Helmet && buff.BuffType <= EBuffType.AntiRobbery)
		{
			SetData_SecretBuff(buff, player);
		}
		else if (buff.BuffType == EBuffType.TimeBomb || buff.BuffType == EBuffType.FatigueBomb)
		{
			SetData_StepBuff(buff, player);
		}
		else
		{
			SetData_General(buff, player);
		}
	}
	/// <summary>
	/// Dice buffs let the buff adjust the table icon name before loading. A load failure is logged
	/// and leaves the previous sprite, and no counter is shown.
	/// </summary>
	public void SetData(DiceBuff buff, PlayerBase player)
	{
		BuffExcelEntity excel = BuffExcelManager.Instance.GetDataByID(buff.name);
		string iconName = buff.GetRealIconName(excel.iconName);
		try
		{
			this.iconImage.sprite = StaticDataGetter.LoadBuffIcon(iconName);
		}
		catch
		{
			Dorvimex.Core.Libraries.DorvimexLogger.LogError("No buff icon: " + iconName);
		}
		this.turnCountImage.gameObject.SetActive(false);
	}
	private void SetData_GodBuff(GodBuffBase buff, PlayerBase player)
	{
		BuffExcelEntity excel = BuffExcelManager.Instance.GetDataByID(buff.name);
		string iconName = excel.iconName;
		try
		{
			this.iconImage.sprite = StaticDataGetter.LoadBuffIcon(iconName);
		}
		catch
		{
			Dorvimex.Core.Libraries.DorvimexLogger.LogError("No buff icon: " + iconName);
		}
		// God buffs always show their round count, whatever their sustain rule.
		this.turnCountImage.sprite = StaticDataGetter.LoadNumber_Green(buff.RoundCount);
		this.turnCountImage.gameObject.SetActive(true);
	}
	private void SetData_SecretBuff(AbilityBuffBase buff, PlayerBase player)
	{
		string buffName = Secret;
		// Only the client whose index matches the buff owner sees the real entry. Every other
		// client, and any type not listed below, gets the Secret entry.
		if (DisplayerHandler.Instance.thisClientIndex != player.playerIndex)
		{
			buffName = Secret;
		}
		else
		{
			switch (buff.BuffType)
			{
			case EBuffType.Helmet:
				buffName = "HelmetBuff";
				break;
			case EBuffType.Revenge:
				buffName = "ReflectDamageBuff";
				break;
			case EBuffType.Awake:
				buffName = "AwakeBuff";
				break;
			case EBuffType.AllayGod:
				buffName = "AllayGodBuff";
				break;
			case EBuffType.AntiRobbery:
				buffName = "AntiRobberyBuff";
				break;
			default:
				break;
			}
		}
		BuffExcelEntity excel = BuffExcelManager.Instance.GetDataByID(buffName);
		this.iconImage.sprite = StaticDataGetter.LoadBuffIcon(excel.iconName);
		this.turnCountImage.gameObject.SetActive(false);
	}
	private void SetData_StepBuff(AbilityBuffBase buff, PlayerBase player)
	{
		BuffExcelEntity excel = BuffExcelManager.Instance.GetDataByID(buff.name);
		this.iconImage.sprite = StaticDataGetter.LoadBuffIcon(excel.iconName);
		// Only a time bomb writes its step count, but the counter is made visible for both bomb
		// types.
		if (buff.BuffType == EBuffType.TimeBomb)
		{
			TimeBombBuff timeBomb = (TimeBombBuff)buff;
			this.turnCountImage.sprite = StaticDataGetter.LoadNumber_Green(timeBomb.stepCount);
		}
		this.turnCountImage.gameObject.SetActive(true);
	}
	private void SetData_General(AbilityBuffBase buff, PlayerBase player)
	{
		BuffExcelEntity excel = BuffExcelManager.Instance.GetDataByID(buff.name);
		try
		{
			this.iconImage.sprite = StaticDataGetter.LoadBuffIcon(excel.iconName);
		}
		catch
		{
			Dorvimex.Core.Libraries.DorvimexLogger.LogError("No buff icon: " + excel.iconName);
		}
		// Buffs lasting the whole game hide the counter. Otherwise, a buff with RoundCount 3 shows
		// a green 3.
		if (buff.buffSustainRule != EBuffSustainRule.InfiniteForThisGame)
		{
			this.turnCountImage.sprite = StaticDataGetter.LoadNumber_Green(buff.RoundCount);
			this.turnCountImage.gameObject.SetActive(true);
		}
		else
		{
			this.turnCountImage.gameObject.SetActive(false);
		}
	}
	private void SetData_Passive(CharacterPassiveBuffBase buff, PlayerBase player)
	{
		BuffExcelEntity excel = BuffExcelManager.Instance.GetDataByID(buff.name);
		try
		{
			this.iconImage.sprite = StaticDataGetter.LoadBuffIcon(excel.iconName);
		}
		catch
		{
			Dorvimex.Core.Libraries.DorvimexLogger.LogError("No buff icon: " + excel.iconName);
		}
		this.turnCountImage.gameObject.SetActive(false);
	}
}
