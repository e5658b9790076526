/*
 * Runs the options popup, which edits the client's local settings. On show it reloads the settings
 * from PlayerPrefs, fills the sliders and toggles, applies the three volumes and redraws every
 * button. On/off buttons flip a flag in clientLocalData and save at once. Sliders only preview
 * volume until Confirm stores them; Close reloads the saved values and restores the volumes. The
 * Facebook button starts a login with read permissions and, once logged in, sends the user id to
 * the server. Logout asks for confirmation first and then clears the UI before sending the
 * request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Libraries;
using Facebook.Unity;
using Dorvimex.SevenSouls.Utilities.Localization;
using FenleLin;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

public class OptionsPanel : UIPopupBase {

	public Dropdown orientationDropdown;
	public Dropdown languageDropdown;
	public Slider musicSlider;
	public Text musicSliderNum;
	public Slider SESlider;
	public Text SESliderNum;
	public Slider voiceSlider;
	public Text voiceSliderNum;
	public Toggle upgradeWonderToggle;
	public Toggle showDestinationToggle;

	public ButtonAnimationComponent btn_Music;
	public ButtonAnimationComponent btn_Voice;
	public ButtonAnimationComponent btn_SoundFx;
	public ButtonAnimationComponent btn_Notification;
	public ButtonAnimationComponent btn_SFX;
	public ButtonAnimationComponent btn_Facebook;
	public ButtonAnimationComponent btn_Language;
	public ButtonAnimationComponent btn_ScreenOrientation;
	public ButtonAnimationComponent btn_Logout;
	public ButtonAnimationComponent btn_ContactUs;
	public ButtonAnimationComponent btn_HelpAndSupport;
	public ButtonAnimationComponent btn_Privacy;
	public ButtonAnimationComponent btn_ParentsGuide;
	public ButtonAnimationComponent btn_TermsOfService;

	/// <summary>
	/// Localization table key for every text this panel looks up.
	/// </summary>
	private const string s_UIOptionPanel = "UIOptionPanel";
	/// <summary>
	/// Last language text picked in SetLanguage.
	/// </summary>
	string tempLang;
	string userFBID;
	AccessToken aToken;

	/// <summary>
	/// Slider values are divided by this before going to the audio manager, so a slider at 75
	/// becomes a volume of 0.75.
	/// </summary>
	float volumeInterval = 100f;

	public override bool AutoHideByBlackBackground	{
		get {
			return true;
		}
	}

	protected override void OnShow() {
		base.OnShow();
        // Loading first makes the sliders and toggles start from the saved values rather than from
        // whatever clientLocalData held before.
        ClientDataController.Instance.clientLocalData.LoadFromPlayerPref();
        musicSlider.value = ClientDataController.Instance.clientLocalData.storeMusicVolume;
		SESlider.value = ClientDataController.Instance.clientLocalData.storeSEVolume;
		voiceSlider.value = ClientDataController.Instance.clientLocalData.storeVoiceVolume;
		upgradeWonderToggle.isOn = ClientDataController.Instance.clientLocalData.autoUpgradeWonder;
		showDestinationToggle.isOn = ClientDataController.Instance.clientLocalData.showDestination;

		// Pushes the loaded slider values to the number labels and the audio manager.
		SetMusicVolume ();
		SetSEVolume ();
		SetVoiceVolume ();

		SetAllButton ();
	}
		
	/// <summary>
	/// Redraws the switches from the saved flags, sets the Facebook, language and orientation
	/// labels, then disables the fixed set of buttons listed at the end.
	/// </summary>
	public void SetAllButton() {
		ButtonSwitch (btn_Music, ClientDataController.Instance.clientLocalData.music_on);
		ButtonSwitch (btn_Voice, ClientDataController.Instance.clientLocalData.voice_on);
		ButtonSwitch (btn_SoundFx, ClientDataController.Instance.clientLocalData.soundFx_on);
		ButtonSwitch (btn_Notification, ClientDataController.Instance.clientLocalData.notification_on);
		ButtonSwitch (btn_SFX, ClientDataController.Instance.clientLocalData.SFX_on);

		// When the login method is Facebook, the button reads as connected and is disabled, so an
		// account can't be bound a second time.
		bool facebookBind = ClientDataController.Instance.fromServerData.playerData.loginData.LoginMethod == LoginType.Facebook;
		string facebookText = facebookBind ? "Connected" : "Disconnected";
		string facebookStr = Localizer.GetLocalization (s_UIOptionPanel, facebookText);
		ButtonSwitch (btn_Facebook,facebookBind,facebookStr);
		SetButtonInteractive (btn_Facebook, !facebookBind);
		string lang = GameDefinitions.Instance.DEFAULT_LANGUAGE;
		SetButtonText (btn_Language, Localizer.GetLocalization (s_UIOptionPanel, lang));
		// The label is looked up for AutoRotation, not for the screen's current orientation.
		string orientation = ScreenOrientation.AutoRotation.ToString ();
		SetButtonText (btn_ScreenOrientation, Localizer.GetLocalization (s_UIOptionPanel, orientation));

		// These run after the switches above, so those buttons keep the sprites and labels just
		// set, Voice and SFX included, but cannot be clicked.
		CloseButton(btn_SFX);
		CloseButton(btn_Language);
		CloseButton(btn_ScreenOrientation);
		CloseButton(btn_HelpAndSupport);
		CloseButton(btn_Privacy);
		CloseButton(btn_ParentsGuide);
		CloseButton(btn_TermsOfService);
		CloseButton(btn_Voice);

	}

	/// <summary>
	/// Each toggle handler flips its flag, redraws the button from the new value and saves through
	/// SetToPlayerPref. Slider values reach clientLocalData only on Confirm, so these saves keep
	/// the stored volumes.
	/// </summary>
	public void OnClick_Music(ButtonAnimationComponent button) {
		ClientDataController.Instance.clientLocalData.music_on = !ClientDataController.Instance.clientLocalData.music_on;
		bool on = ClientDataController.Instance.clientLocalData.music_on;
		ButtonSwitch (button,on);
		SaveSetting();
	}

	public void OnClick_Voice(ButtonAnimationComponent button) {
		ClientDataController.Instance.clientLocalData.voice_on = !ClientDataController.Instance.clientLocalData.voice_on;
		bool on = ClientDataController.Instance.clientLocalData.voice_on;
		ButtonSwitch (button,on);
		SaveSetting();
	}

	public void OnClick_SoundFx(ButtonAnimationComponent button) {
		ClientDataController.Instance.clientLocalData.soundFx_on = !ClientDataController.Instance.clientLocalData.soundFx_on;
		bool on = ClientDataController.Instance.clientLocalData.soundFx_on;
		ButtonSwitch (button,on);
		SaveSetting();
	}

	/// <summary>
	/// Besides saving the flag, the notification manager is switched to match the new value.
	/// </summary>
	public void OnClick_Notification(ButtonAnimationComponent button) {
		ClientDataController.Instance.clientLocalData.notification_on = !ClientDataController.Instance.clientLocalData.notification_on;
		bool on = ClientDataController.Instance.clientLocalData.notification_on;
		ButtonSwitch (button,on);
		if (on) {
			NotificationManager.Instance.SetOn ();
		} else {
			NotificationManager.Instance.SetOff ();
		}
		SaveSetting();
	}

	/// <summary>
	/// Shows the not-finished panel and still flips and saves the flag.
	/// </summary>
	public void OnClick_SFX(ButtonAnimationComponent button) {
		NotImplement();
		ClientDataController.Instance.clientLocalData.SFX_on = !ClientDataController.Instance.clientLocalData.SFX_on;
		bool on = ClientDataController.Instance.clientLocalData.SFX_on;
		ButtonSwitch (button,on);
		SaveSetting();
	}

	public void OnClick_Language(ButtonAnimationComponent button) {
		NotImplement();
	}

	public void OnClick_ScreenOrientation(ButtonAnimationComponent button) {
		NotImplement();
	}

	public void OnClick_Facebook(ButtonAnimationComponent button) {
		FBLogin ();
	}

	/// <summary>
	/// The handler is built before the popup. Yes hides bar, cut-in, panel and popup UI, shows the
	/// loading panel, then sends the logout request; No only closes the confirmation popup.
	/// </summary>
	public void OnClick_Logout(ButtonAnimationComponent button) {
		LogoutRequestAndResponseHandler logoutRequestAndResponseHandler = new LogoutRequestAndResponseHandler(null);
		TwoButtonPopUpPanel panel = OverlapUIManager.Instance.GetPanel<TwoButtonPopUpPanel>(EUIPanelType.Popup);
		panel.SetText("Are you sure you want to log out?");
		panel.ButtonOneDel = ()=> {
			OverlapUIManager.Instance.HideAllUIBase<UIBarBase>();
			OverlapUIManager.Instance.HideAllUIBase<UICutInBase>();
			OverlapUIManager.Instance.HideAllUIBase<UIPanelBase>();
			OverlapUIManager.Instance.HideAllUIBase<UIPopupBase>();
			OverlapUIManager.Instance.ShowPanel<LoadingPanel>();
			logoutRequestAndResponseHandler.Send();
		};
		panel.ButtonTwoDel = ()=> {
			OverlapUIManager.Instance.ClosePopupDirectly<TwoButtonPopUpPanel>();
		};
		OverlapUIManager.Instance.PopupDirectly<TwoButtonPopUpPanel>();
	}

	public void OnClick_HelpAndSupport(ButtonAnimationComponent button) {
		NotImplement();
	}

	public void OnClick_Privacy(ButtonAnimationComponent button) {
		NotImplement();
	}

	public void OnClick_ParentsGuide(ButtonAnimationComponent button) {
		NotImplement();
	}

	public void OnClick_TermsOfService(ButtonAnimationComponent button) {
		NotImplement();
	}

	public void OnClick_ContactUs() {
		OverlapUIManager.Instance.PopupDirectly<SendMailToServerPanel>();
	}

	/// <summary>
	/// Sets the on or off sprite and a label. An empty title, the default, gives the localized On
	/// or Off text; any other title replaces it, as for the Facebook button.
	/// </summary>
	void ButtonSwitch(ButtonAnimationComponent button, bool isOn, string title = "") {
		button.image.sprite = StaticDataGetter.LoadBinarySwitchButtonSprite(isOn);
		string toggle = isOn ? "On" : "Off";
		string toggleText = Localizer.GetLocalization (s_UIOptionPanel, toggle);
		if (title == string.Empty) {
			SetButtonText(button, toggleText);
		} else {
			SetButtonText(button, title);
		}
	}

	/// <summary>
	/// Writes to the first Text component found on the button or its children.
	/// </summary>
	void SetButtonText(ButtonAnimationComponent button, string title) {
		button.GetComponentInChildren<Text>().text = title;
	}

	/// <summary>
	/// Forwards a mute flag for an audio tag to the audio manager.
	/// </summary>
	void SetAudioMute(string AudioTag, bool isMute){
		AudioManager.Instance.SetMuteStaus(AudioTag,isMute);
	}

	public void NotImplement() {
		OverlapUIManager.Instance.ShowNotFinishPanel();
	}

	/// <summary>
	/// Disables clicks without changing the button's sprite or label.
	/// </summary>
	public void CloseButton(ButtonAnimationComponent button) {
		button.SetInteractable(false);
	}

	public void SetButtonInteractive(ButtonAnimationComponent button, bool interactive) {
		button.SetInteractable(interactive);
	}


	/// <summary>
	/// The login result arrives in AuthCallback.
	/// </summary>
	public void FBLogin() {
		var perms = new List<string>(){"public_profile", "email", "user_photos"};
		FB.LogInWithReadPermissions (perms, AuthCallback);
	}

	/// <summary>
	/// Branches on FB.IsLoggedIn rather than on the result, so any outcome without a live session,
	/// errors included, takes the cancelled branch. On success it keeps the token and user id, logs
	/// the id and each granted permission, then sends the id to the server to look up a previously
	/// bound account.
	/// </summary>
	void AuthCallback(ILoginResult result) {
		if (FB.IsLoggedIn) {
			aToken = AccessToken.CurrentAccessToken;
			userFBID = aToken.UserId;
			Debug.Log(aToken.UserId);
			foreach (string perm in aToken.Permissions) {
				Debug.Log(perm);
			}
			GetPreviusBindingAccountDataRequestAndResponseHandler getPreviusBindingAccountDataRequestAndResponseHandler = new GetPreviusBindingAccountDataRequestAndResponseHandler(userFBID, null);
			getPreviusBindingAccountDataRequestAndResponseHandler.Send();
		} else {
			Debug.Log("User cancelled login");
		}
	}
		
	/// <summary>
	/// The selected option's text must match a ScreenOrientation name. If it doesn't, TryParse
	/// leaves the enum's default value in oriend, and that value is still assigned to the screen.
	/// </summary>
	public void SetOrientation(int index) {
		ScreenOrientation oriend;
		Enum.TryParse(orientationDropdown.options [index].text, out oriend);
		Debug.Log(oriend);
		Screen.orientation = oriend;
	}

	/// <summary>
	/// Stores and logs the chosen text only.
	/// </summary>
	public void SetLanguage(int index) {
		tempLang = languageDropdown.options [index].text;
		Debug.Log (tempLang);
	}

	/// <summary>
	/// This and the next two setters update the label and the live volume but not the stored
	/// settings. The tags "music", "soundFx" and "voice" must match the ones OnClick_Close
	/// restores.
	/// </summary>
	public void SetMusicVolume() {
		float volume = musicSlider.value;
		musicSliderNum.text = volume.ToString();	
		AudioManager.Instance.SetVolume("music", volume/volumeInterval);
		Debug.Log ("SetMusicVolume : " + volume/volumeInterval);
	}

	public void SetSEVolume() {
		float volume = SESlider.value;
		SESliderNum.text = volume.ToString();
		AudioManager.Instance.SetVolume("soundFx", volume/volumeInterval);
		Debug.Log ("SetSEVolume : " + volume/volumeInterval);
	}

	public void SetVoiceVolume() {
		float volume = voiceSlider.value;
		voiceSliderNum.text = volume.ToString();
		AudioManager.Instance.SetVolume("voice", volume/volumeInterval);
		Debug.Log ("SetVoiceVolume : " + volume/volumeInterval);
	}

	/// <summary>
	/// Writes the toggle state to clientLocalData without saving it; a later SaveSetting or Confirm
	/// writes it to PlayerPrefs.
	/// </summary>
	public void SetToggle_UpgradeWonder() {
		ClientDataController.Instance.clientLocalData.autoUpgradeWonder = upgradeWonderToggle.isOn;
	}

	public void SetToggle_ShowDestination() {
		ClientDataController.Instance.clientLocalData.showDestination = showDestinationToggle.isOn;
	}

	public void SaveSetting() {
		ClientDataController.Instance.clientLocalData.SetToPlayerPref();
	}

	/// <summary>
	/// Reloads the saved settings and resets all three volumes from the stored values, undoing any
	/// live slider preview, before closing.
	/// </summary>
	public void OnClick_Close() {
		ClientDataController.Instance.clientLocalData.LoadFromPlayerPref();	
		AudioManager.Instance.SetVolume("music", ClientDataController.Instance.clientLocalData.storeMusicVolume/volumeInterval);
		AudioManager.Instance.SetVolume("voice", ClientDataController.Instance.clientLocalData.storeVoiceVolume/volumeInterval);
		AudioManager.Instance.SetVolume("soundFx", ClientDataController.Instance.clientLocalData.storeSEVolume/volumeInterval);
		OverlapUIManager.Instance.ClosePopup<OptionsPanel>();
	}

	/// <summary>
	/// Copies the slider values into the stored volumes and saves them. The audio already plays at
	/// these volumes from the live preview.
	/// </summary>
	public void OnClick_Confirm() {
		ClientDataController.Instance.clientLocalData.storeMusicVolume = musicSlider.value;
		ClientDataController.Instance.clientLocalData.storeSEVolume = SESlider.value;
		ClientDataController.Instance.clientLocalData.storeVoiceVolume = voiceSlider.value;
		ClientDataController.Instance.clientLocalData.SetToPlayerPref();
		OverlapUIManager.Instance.ClosePopup<OptionsPanel>();
	}

}
