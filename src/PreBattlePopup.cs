using System;
using System.Collections;
using Dorvimex.Game.Entity;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "versus" screen shown while the battle is set up: the arena and the characters of both sides.
/// FadeIn plays it for showSeconds, then isAnimOver is set (InitPlayerDAHandler waits for it).
/// </summary>
public class PreBattlePopup : UIPopupBase
{
	public Text arenaNameText;
	public Text arenaLevelText;

	public Image selfCharacterImage;
	public Text selfNameText;
	public Text selfEloText;

	public Image rivalCharacterImage;
	public Text rivalNameText;
	public Text rivalEloText;

	public Animator anim;

	/// <summary>
	/// Seconds the versus screen stays once it has faded in.
	/// </summary>
	public float showSeconds = 2f;

	[NonSerialized] public bool isAnimOver = false;

	private const string ANIM_FADE_IN = "FadeIn";

	public void SetArena(int arenaLevel)
	{
		ArenaExcelEntity arena = ArenaExcelManager.Instance.GetDataByLv(arenaLevel);
		// For an unknown level the texts are left as they were.
		if (arena == null)
		{
			return;
		}

		if (arenaNameText != null)
		{
			string styleName = arena.arenaStyleName;
			// The style name is preferred, and the arena name is used when it is empty.
			arenaNameText.text = string.IsNullOrEmpty(styleName) ? arena.arenaName : styleName;
		}
		if (arenaLevelText != null)
		{
			arenaLevelText.text = arena.arenaLv.ToString();
		}
	}

	public void InitPlayerData(BattleCharacter character, bool isSelf)
	{
		PlayerBase player = character.playerBaseData;
		Image characterImage = isSelf ? selfCharacterImage : rivalCharacterImage;
		Text nameText = isSelf ? selfNameText : rivalNameText;
		Text eloText = isSelf ? selfEloText : rivalEloText;

		if (characterImage != null)
		{
			characterImage.sprite = StaticDataGetter.LoadUIVSChar(player.characterCard.cardBaseExcel.imageName);
		}
		if (nameText != null)
		{
			nameText.text = player.info.playerAccountName;
		}
		if (eloText != null)
		{
			eloText.text = player.info.elo.ToString();
		}
	}

	public void FadeIn()
	{
		// Reset so a second FadeIn makes InitPlayerDAHandler wait again.
		isAnimOver = false;

		// A coroutine cannot be started on an inactive object, and isAnimOver would never be set.
		if (!gameObject.activeInHierarchy)
		{
			// nothing is on screen to wait for
			isAnimOver = true;
			return;
		}

		if (anim != null)
		{
			anim.SetTrigger(ANIM_FADE_IN);
		}
		StartCoroutine(C_WaitShowTime());
	}

	private IEnumerator C_WaitShowTime()
	{
		// The wait counts from the trigger, so it includes the fade itself.
		yield return new WaitForSeconds(showSeconds);
		isAnimOver = true;
	}
}
