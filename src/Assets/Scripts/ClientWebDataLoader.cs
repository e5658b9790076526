using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Dorvimex.Core.Libraries;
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
		if (mInstance == null)
		{
			mInstance = this;
		}
	}

	/// <summary>
	/// Asset bundles of data the game reads (the localization binaries of the SampleManager and
	/// MapEditor scenes), loaded when they ship with the program in Config.StreamAddressForABLoad.
	/// </summary>
	private static readonly string[] s_dataBundles = new string[] { "CSVData.unity3d" };

	/// <summary>
	/// Loads the data the game needs, then calls onLoaded, which reads the tables.
	/// Tables, localization and maps ship inside the program (Resources/CSVData), so nothing is
	/// downloaded: the shipped data bundles are opened and onLoaded is called at once (within the
	/// caller's StartCoroutine, so the scene can use the tables right after starting the load).
	/// </summary>
	public IEnumerator LoadFile(Action onLoaded)
	{
		foreach (string bundleName in s_dataBundles)
		{
			LoadShippedBundle(bundleName);
		}

		if (onLoaded != null)
		{
			onLoaded();
		}
		yield break;
	}

	private static void LoadShippedBundle(string bundleName)
	{
		if (DorvimexAssetBundleReader.AssetBundles.ContainsKey(bundleName))
		{
			return;
		}

		string path = Path.Combine(Config.StreamAddressForABLoad, bundleName);
		if (!File.Exists(path) && !Directory.Exists(path))
		{
			return;
		}

		AssetBundle bundle = AssetBundle.LoadFromFile(path);
		if (bundle != null)
		{
			DorvimexAssetBundleReader.AssetBundles[bundleName] = bundle;
		}
		else
		{
			DorvimexLogger.LogError("ClientWebDataLoader: cannot open data bundle " + path);
		}
	}

	/// <summary>
	/// Waits until the Photon client has passed the server's version check (state VersionChecked,
	/// Logging after a refused login, or LoggedIn). Stops waiting when there is no client or it failed to connect.
	/// </summary>
	public IEnumerator CheckVersion()
	{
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
