/*
 * Keeps the client's settings, saved login and flag tables in memory and moves them to and from
 * Unity's PlayerPrefs. LoadFromPlayerPref reads each key with the matching field of s_defaults as
 * fallback, so a missing key yields the value a new instance has. SetToPlayerPref walks the names
 * in s_savedFields and hands each to SaveField, whose switch maps a name to its field and
 * PlayerPrefs type. The flag table is stored separately: EncodeTable turns it into one string and
 * DecodeTable parses it back. Each public save path ends with PlayerPrefs.Save, so every call
 * writes its changes to storage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Dorvimex.Game.Utilities;

/// <summary>
/// The client's own settings and saved login, kept on the device in PlayerPrefs.
/// Each field is stored under its own name as key (bools as 0/1, the login type as its number);
/// clientFlagTable is stored under "clientFlagTable" as "key=value&amp;key=value" (URL-escaped).
/// tempFlagTable lives only until the game ends.
/// </summary>
public class ClientLocalData
{
	// sound and options
	public bool music_on = true;
	public bool soundFx_on = true;
	public bool SFX_on = true;
	public bool voice_on = false;
	public bool notification_on = true;
	public float storeMusicVolume = 100f;
	public float storeSEVolume = 100f;
	public float storeVoiceVolume = 100f;

	// battle options
	public bool showDestination = true;
	public bool useFatFinger = false;
	public bool castCardDirectly = true;
	public bool autoUpgradeWonder = false;

	// saved login
	public LoginType storeLoginType = LoginType.None;
	public string storePlayerID = string.Empty;
	public string storePlayerPassword = string.Empty;

	// lobby
	public int UsingDeckIndex = 0;

	// tutorial flags
	public Dictionary<string, string> clientFlagTable = new Dictionary<string, string>();
	/// <summary>
	/// Never written to PlayerPrefs by this class, so its entries last only as long as this object.
	/// </summary>
	public Dictionary<string, string> tempFlagTable = new Dictionary<string, string>();

	/// <summary>
	/// Used both as the PlayerPrefs key of the encoded flag table and as the name
	/// SetToPlayerPref(string) routes to ClientFlagsSetToPlayerPref.
	/// </summary>
	private const string CLIENT_FLAG_KEY = "clientFlagTable";

	/// <summary>
	/// The settings of a new installation.
	/// </summary>
	private static readonly ClientLocalData s_defaults = new ClientLocalData();

	/// <summary>
	/// The all-settings save hands these names to SaveField, and each must match a case of its
	/// switch or it is only logged. clientFlagTable is not listed, so it is written only through
	/// ClientFlagsSetToPlayerPref.
	/// </summary>
	private static readonly string[] s_savedFields = new string[]
	{
		"music_on", "soundFx_on", "SFX_on", "voice_on", "notification_on",
		"storeMusicVolume", "storeSEVolume", "storeVoiceVolume",
		"showDestination", "useFatFinger", "castCardDirectly", "autoUpgradeWonder",
		"storeLoginType", "storePlayerID", "storePlayerPassword",
		"UsingDeckIndex",
	};

	/// <summary>
	/// Reads every setting from PlayerPrefs (a setting never saved gets its default).
	/// </summary>
	public void LoadFromPlayerPref()
	{
		music_on = LoadBool("music_on", s_defaults.music_on);
		soundFx_on = LoadBool("soundFx_on", s_defaults.soundFx_on);
		SFX_on = LoadBool("SFX_on", s_defaults.SFX_on);
		voice_on = LoadBool("voice_on", s_defaults.voice_on);
		notification_on = LoadBool("notification_on", s_defaults.notification_on);
		storeMusicVolume = PlayerPrefs.GetFloat("storeMusicVolume", s_defaults.storeMusicVolume);
		storeSEVolume = PlayerPrefs.GetFloat("storeSEVolume", s_defaults.storeSEVolume);
		storeVoiceVolume = PlayerPrefs.GetFloat("storeVoiceVolume", s_defaults.storeVoiceVolume);

		showDestination = LoadBool("showDestination", s_defaults.showDestination);
		useFatFinger = LoadBool("useFatFinger", s_defaults.useFatFinger);
		castCardDirectly = LoadBool("castCardDirectly", s_defaults.castCardDirectly);
		autoUpgradeWonder = LoadBool("autoUpgradeWonder", s_defaults.autoUpgradeWonder);

		// The enum goes through its int value, so renumbering LoginType members would make stored
		// logins load as a different type.
		storeLoginType = (LoginType)PlayerPrefs.GetInt("storeLoginType", (int)s_defaults.storeLoginType);
		storePlayerID = PlayerPrefs.GetString("storePlayerID", s_defaults.storePlayerID);
		storePlayerPassword = PlayerPrefs.GetString("storePlayerPassword", s_defaults.storePlayerPassword);

		UsingDeckIndex = PlayerPrefs.GetInt("UsingDeckIndex", s_defaults.UsingDeckIndex);

		// Replaces the whole table, so flags set in memory but never saved are dropped; an absent
		// key decodes to an empty table.
		clientFlagTable = DecodeTable(PlayerPrefs.GetString(CLIENT_FLAG_KEY, string.Empty));
	}

	/// <summary>
	/// Saves every setting to PlayerPrefs.
	/// </summary>
	public void SetToPlayerPref()
	{
		foreach (string field in s_savedFields)
		{
			SaveField(field);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves one setting, named by its field name (e.g. "UsingDeckIndex").
	/// </summary>
	public void SetToPlayerPref(string fieldName)
	{
		// SaveField has no case for the flag table, so this name has to be caught first.
		if (fieldName == CLIENT_FLAG_KEY)
		{
			ClientFlagsSetToPlayerPref();
			return;
		}
		SaveField(fieldName);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves the client flags.
	/// </summary>
	public void ClientFlagsSetToPlayerPref()
	{
		PlayerPrefs.SetString(CLIENT_FLAG_KEY, EncodeTable(clientFlagTable));
		PlayerPrefs.Save();
	}

	private void SaveField(string fieldName)
	{
		switch (fieldName)
		{
			case "music_on": SaveBool(fieldName, music_on); break;
			case "soundFx_on": SaveBool(fieldName, soundFx_on); break;
			case "SFX_on": SaveBool(fieldName, SFX_on); break;
			case "voice_on": SaveBool(fieldName, voice_on); break;
			case "notification_on": SaveBool(fieldName, notification_on); break;
			case "storeMusicVolume": PlayerPrefs.SetFloat(fieldName, storeMusicVolume); break;
			case "storeSEVolume": PlayerPrefs.SetFloat(fieldName, storeSEVolume); break;
			case "storeVoiceVolume": PlayerPrefs.SetFloat(fieldName, storeVoiceVolume); break;
			case "showDestination": SaveBool(fieldName, showDestination); break;
			case "useFatFinger": SaveBool(fieldName, useFatFinger); break;
			case "castCardDirectly": SaveBool(fieldName, castCardDirectly); break;
			case "autoUpgradeWonder": SaveBool(fieldName, autoUpgradeWonder); break;
			case "storeLoginType": PlayerPrefs.SetInt(fieldName, (int)storeLoginType); break;
			// A null ID or password is stored as an empty string.
			case "storePlayerID": PlayerPrefs.SetString(fieldName, storePlayerID ?? string.Empty); break;
			case "storePlayerPassword": PlayerPrefs.SetString(fieldName, storePlayerPassword ?? string.Empty); break;
			case "UsingDeckIndex": PlayerPrefs.SetInt(fieldName, UsingDeckIndex); break;
			// An unknown name writes nothing; SetToPlayerPref(string) still calls PlayerPrefs.Save
			// afterwards.
			default:
				Debug.LogWarning("ClientLocalData: no setting named " + fieldName);
				break;
		}
	}

	private static bool LoadBool(string key, bool defaultValue)
	{
		// Any stored nonzero int reads as true; the default is turned into 1 or 0 so a missing key
		// gives it back.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	private static void SaveBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private static string EncodeTable(Dictionary<string, string> table)
	{
		StringBuilder sb = new StringBuilder();
		if (table == null)
		{
			return string.Empty;
		}
		foreach (KeyValuePair<string, string> pair in table)
		{
			if (sb.Length > 0)
			{
				sb.Append('&');
			}
			// Escaping turns '&' and '=' inside keys and values into %26 and %3D, so they cannot
			// break the format; for example key "a b" with value "x=y" becomes "a%20b=x%3Dy".
			sb.Append(Uri.EscapeDataString(pair.Key ?? string.Empty));
			sb.Append('=');
			sb.Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
		}
		return sb.ToString();
	}

	private static Dictionary<string, string> DecodeTable(string text)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(text))
		{
			return table;
		}
		foreach (string entry in text.Split('&'))
		{
			if (entry.Length == 0)
			{
				continue;
			}
			// Only the first '=' splits the entry, and an entry without one becomes a key with an
			// empty value; a repeated key keeps its last value.
			int eq = entry.IndexOf('=');
			string key = eq >= 0 ? entry.Substring(0, eq) : entry;
			string value = eq >= 0 ? entry.Substring(eq + 1) : string.Empty;
			table[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
		}
		return table;
	}
}
