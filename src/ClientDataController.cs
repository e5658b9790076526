using UnityEngine;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

/// <summary>
/// Holds the client's data: the player's document as the server sent it (fromServerData) and the
/// device's own settings (clientLocalData). One per game: the scene's object, or one made on first use.
/// </summary>
public class ClientDataController : MonoBehaviour
{
	private static ClientDataController mInstance = null;

	public static ClientDataController Instance
	{
		get
		{
			// If the scene has no instance, one is made. AddComponent runs Awake at once, so Init
			// has already run when this assignment repeats it.
			if (mInstance == null)
			{
				GameObject go = new GameObject("ClientDataController");
				mInstance = go.AddComponent<ClientDataController>();
			}
			return mInstance;
		}
	}

	public FromServerData fromServerData = new FromServerData();
	public ClientLocalData clientLocalData = new ClientLocalData();

	void Awake()
	{
		// A second controller does not take over. It keeps its field defaults and never loads
		// saved settings.
		if (mInstance == null || mInstance == this)
		{
			mInstance = this;
			Init();
		}
	}

	/// <summary>
	/// Starts with no server data and the settings saved on the device.
	/// </summary>
	public void Init()
	{
		fromServerData = new FromServerData();
		clientLocalData = new ClientLocalData();
		clientLocalData.LoadFromPlayerPref();
	}

	/// <summary>
	/// Battle callback: a player made progress on a mission rule. The local player's progress is
	/// recorded in the local copy of the missions (absorbed when the battle ends), as the server counts it.
	/// </summary>
	public void OnMissionProgress(string playerKey, EMissionRuleType ruleType, int progress, string secondParam)
	{
		PlayerData playerData = fromServerData.playerData;
		if (playerData == null || playerData.missionController == null || playerData.playerDBEntity == null)
		{
			return;
		}
		// Progress reported for any other player is ignored.
		if (string.IsNullOrEmpty(playerKey) || playerKey != playerData.playerDBEntity.PlayerKey)
		{
			return;
		}

		// A null second parameter is passed on as "None".
		playerData.missionController.AddMissionProgress(ruleType, progress, secondParam ?? "None");
	}
}
