using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.PhotonClient;

/// <summary>
/// Gets the client's data ready before the game uses it, and waits for the server's version check.
/// One per game: the scene's object, or one made on first use.
/// </summary>
public class ClientWebDataLoader : MonoBehaviour
{
	private static ClientWebDataLoader mInstance = null;

	public static ClientWebDataLoader Instance
	{
		get
		{
			// Awake runs inside AddComponent and already sets mInstance. The assignment below
			// stores the same object.
			if (mInstance == null)
			{
				GameObject go = new GameObject("ClientWebDataLoader");
				mInstance = go.AddComponent<ClientWebDataLoader>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		// A second loader in a scene does not take over: Instance keeps returning the first one.
		if (mInstance == null)
		{
			mInstance = this;
		}
	}

	/// <summary>
	/// The data bundle the SampleManager and MapEditor scenes read their localization from: it holds
	/// localization_<lang>.bytes for each language of Localization.csv, as LocalizationConverter.CSVToBinary
	/// writes them. The data build makes it from Localization.csv; this program ships that CSV, so the loader
	/// makes the bundle from it (the stand-in engine opens a folder of files as a bundle of those assets),
	/// in the program's persistent data folder, where a downloaded bundle would be kept.
	/// </summary>
	public const string DATA_BUNDLE = "CSVData.unity3d";

	/// <summary>
	/// Loads the data the game needs, then calls onLoaded, which reads the tables.
	/// Tables, localization and maps ship inside the program (Resources/CSVData), so nothing is
	/// downloaded: the data bundle is made from them and onLoaded is called at once (within the
	/// caller's StartCoroutine, so the scene can use the tables right after starting the load).
	/// </summary>
	public IEnumerator LoadFile(Action onLoaded)
	{
		// The bundle is built once per run and later calls reuse it. If LoadFromFile returns null,
		// nothing is registered and onLoaded still runs, so the next call builds it again.
		if (!DorvimexAssetBundleReader.AssetBundles.ContainsKey(DATA_BUNDLE))
		{
			AssetBundle bundle = AssetBundle.LoadFromFile(MakeDataBundle());
			if (bundle != null)
			{
				DorvimexAssetBundleReader.AssetBundles[DATA_BUNDLE] = bundle;
			}
		}

		if (onLoaded != null)
		{
			onLoaded();
		}
		yield break;
	}

	private static string MakeDataBundle()
	{
		string path = Path.Combine(Application.persistentDataPath, DATA_BUNDLE);
		// CreateDirectory does nothing when the folder already exists, so a rebuild writes into
		// the same folder.
		Directory.CreateDirectory(path);
		// The default folder is used only when none was set, so a folder chosen earlier is kept.
		if (string.IsNullOrEmpty(CSVManager.Instance.FolderPrefix))
		{
			CSVManager.Instance.FolderPrefix = GameExcelManagerLoader.DEFAULT_DATA_FOLDER;
		}
		LocalizationConverter.CSVFiles = new List<string> { GameExcelManagerLoader.LOCALIZATION_FILE };
		LocalizationConverter.CSVToBinary(Path.Combine(path, "localization_{0}.bytes"), null);
		// The converter and the CSV are released once the files are written.
		LocalizationConverter.Clear();
		CSVManager.Instance.CloseFile(GameExcelManagerLoader.LOCALIZATION_FILE);
		return path;
	}

	/// <summary>
	/// Waits until the Photon client has passed the server's version check (state VersionChecked,
	/// Logging after a refused login, or LoggedIn). Stops waiting when there is no client or it failed to connect.
	/// </summary>
	public IEnumerator CheckVersion()
	{
		// The client is polled once per frame with no timeout, so the wait lasts as long as the
		// client stays in any other state.
		while (true)
		{
			DorvimexPhotonClient client = DorvimexPhotonClient.Instance;
			if (client == null || client.State == PhotonClientState.FailToConnect)
			{
				DorvimexLogger.LogWarning("ClientWebDataLoader: no connection to the server, version not checked");
				yield break;
			}
			if (client.State == PhotonClientState.VersionChecked || client.State == PhotonClientState.Logging || client.State == PhotonClientState.LoggedIn)
			{
				yield break;
			}
			yield return null;
		}
	}
}
