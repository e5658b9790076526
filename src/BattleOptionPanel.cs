/*
 * Battle-time options popup that mirrors locally stored player settings onto toggle buttons and
 * flips them on click. Showing the popup reloads settings from player prefs and redraws each
 * button's sprite and label to match. Each click handler inverts one flag on the shared local
 * data, redraws the clicked button and writes all settings back to player prefs. Some toggles also
 * push the new state into the running battle or into the input panel, and concede is handed to
 * that panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.SevenSouls.Utilities.Localization;

public class BattleOptionPanel : UIPopupBase
{
	public Dropdown orientationDropdown;
	public ButtonAnimationComponent btn_Music;
	public ButtonAnimationComponent btn_Sound;
	public ButtonAnimationComponent btn_SoundFx;
	public ButtonAnimationComponent btn_SFX;
	public ButtonAnimationComponent btn_UpgradeWonderAuto;
	public ButtonAnimationComponent btn_ZoomIn;
	public ButtonAnimationComponent btn_ShowDestination;
	public ButtonAnimationComponent btn_CastCardDirectly;
	const string s_UIOptionPanel = "UIOptionPanel";

	protected override void OnShow()
	{
		base.OnShow ();
		// Runs after the base show so that the buttons are refreshed every time the popup opens.
		SetAllButton ();
	}

	public void OnClick_Hide()
	{
		OverlapUIManager.Instance.ClosePopupDirectly<BattleOptionPanel> ();
	}

	public void SetAllButton()
	{
		// Reloads before reading, so the labels show the values last saved to player prefs.
		ClientDataController.Instance.clientLocalData.LoadFromPlayerPref ();
		ButtonSwitch (btn_Music, ClientDataController.Instance.clientLocalData.music_on);
		ButtonSwitch (btn_Sound, ClientDataController.Instance.clientLocalData.soundFx_on);
		ButtonSwitch (btn_UpgradeWonderAuto, ClientDataController.Instance.clientLocalData.autoUpgradeWonder);
		ButtonSwitch (btn_ZoomIn, ClientDataController.Instance.clientLocalData.useFatFinger);
		ButtonSwitch (btn_ShowDestination, ClientDataController.Instance.clientLocalData.showDestination);
		ButtonSwitch (btn_CastCardDirectly,ClientDataController.Instance.clientLocalData.castCardDirectly);
	}

	public void OnClick_Music(ButtonAnimationComponent button)
	{
		ClientDataController.Instance.clientLocalData.music_on = !ClientDataController.Instance.clientLocalData.music_on;
		bool isOn = ClientDataController.Instance.clientLocalData.music_on;
		// Redraws the button passed in by the click event rather than a field, so the handler
		// works for whichever button it is wired to.
		ButtonSwitch (button , isOn);
		SaveSetting();
	}

	public void OnClick_Sound(ButtonAnimationComponent button)
	{
		// Sound and SoundFx share the soundFx_on flag, which SetAllButton draws on btn_Sound.
		OnClick_SoundFx(button);
	}

	public void OnClick_SoundFx(ButtonAnimationComponent button)
	{
		ClientDataController.Instance.clientLocalData.soundFx_on = !ClientDataController.Instance.clientLocalData.soundFx_on;
		bool isOn = ClientDataController.Instance.clientLocalData.soundFx_on;
		ButtonSwitch (button, isOn);
		SaveSetting();
	}

	public void OnClick_SFX(ButtonAnimationComponent button)
	{
		NotImplement();
		ClientDataController.Instance.clientLocalData.SFX_on = !ClientDataController.Instance.clientLocalData.SFX_on;
		bool isOn = ClientDataController.Instance.clientLocalData.SFX_on;
		ButtonSwitch (button , isOn);
		SaveSetting();
	}

	public void OnClick_ShowDestination(ButtonAnimationComponent button)
	{
		ClientDataController.Instance.clientLocalData.showDestination = !ClientDataController.Instance.clientLocalData.showDestination;
		bool isOn = ClientDataController.Instance.clientLocalData.showDestination;
		ButtonSwitch (button , isOn);
		SaveSetting();

		// Step numbers are created or deleted at once, so the change shows in the current battle
		// without reopening it.
		if (isOn)
			ClientBattleControllerBase.Instance.CreateStepNumbers ();
		else
			ClientBattleControllerBase.Instance.DeleteStepNumbers ();
	}

	public void OnClick_AutoUpgradeWonder(ButtonAnimationComponent button)
	{
		ClientDataController.Instance.clientLocalData.autoUpgradeWonder = !ClientDataController.Instance.clientLocalData.autoUpgradeWonder;
		bool isOn = ClientDataController.Instance.clientLocalData.autoUpgradeWonder;
		ButtonSwitch (button , isOn);
		SaveSetting();
	}

	public void OnClick_ZoomIn(ButtonAnimationComponent button)
	{
		ClientDataController.Instance.clientLocalData.useFatFinger = !ClientDataController.Instance.clientLocalData.useFatFinger;
		bool isOn = ClientDataController.Instance.clientLocalData.useFatFinger;
		ButtonSwitch (button , isOn);
		// The input panel is fetched by type on each click and told the new state directly.
		OverlapUIManager.Instance.GetPanel<BattleInputPanel1> (EUIPanelType.Panel).OnClick_FatFinger (isOn);
		SaveSetting();
	}

	public void OnClick_AutoCastCard(ButtonAnimationComponent button)
	{
		ClientDataController.Instance.clientLocalData.castCardDirectly = !ClientDataController.Instance.clientLocalData.castCardDirectly;
		bool isOn = ClientDataController.Instance.clientLocalData.castCardDirectly;
		ButtonSwitch (button ,isOn);
		SaveSetting();
	}

	public void OnClick_Concede(ButtonAnimationComponent button)
	{
		// Concede is handled by the input panel, not by this popup.
		OverlapUIManager.Instance.GetPanel<BattleInputPanel1> (EUIPanelType.Panel).OnClick_Concede ();
	}

	private void ButtonSwitch(ButtonAnimationComponent button , bool isOn , string title = "")
	{
		// The sprite depends only on the on/off state.
		button.image.sprite = StaticDataGetter.LoadBinarySwitchButtonSprite (isOn);
		string offOn = isOn ? "On" : "Off";
		// The localized "On" or "Off" text comes from the UIOptionPanel table.
		string buttonText = Localizer.GetLocalization (s_UIOptionPanel , offOn , true);
		// The default empty title shows the localized On/Off text; any other title replaces it,
		// though the lookup still runs.
		if (title == string.Empty)
			button.GetComponentInChildren<Text> ().text = buttonText;
		else
			button.GetComponentInChildren<Text> ().text = title;
	}

	private void SetAudioMute(string AudioTag , bool isMute)
	{
		FenleLin.AudioManager.Instance.SetMuteStaus (AudioTag,isMute);
	}

	public void NotImplement()
	{
		OverlapUIManager.Instance.ShowNotFinishPanel ();	
	}

	/// <param name="button">Button</param>
	public void CloseButton(ButtonAnimationComponent button)
	{
		// Makes the button non-interactable rather than hiding it.
		button.SetInteractable (false);
	}

	public void SaveSetting()
	{
		// Saves the whole local data object, so every flag is written, not just the one that
		// changed.
		ClientDataController.Instance.clientLocalData.SetToPlayerPref ();
	}
}
