using UnityEngine;
using Dorvimex.Core.Utilities;

/// <summary>
/// Where the client finds its servers and data.
/// </summary>
public static class Config
{
	/// <summary>
	/// The kind of device the client runs on (sent with the version check): a desktop program.
	/// </summary>
	public static DorvimexDeviceType DeviceType = DorvimexDeviceType.Standalone;

	/// <summary>
	/// The Photon game server, "host:port": this machine.
	/// </summary>
	public static string ServerAddress = "127.0.0.1:5055";

	/// <summary>
	/// URL prefix of the data server the asset bundles are downloaded from (the bundle name is appended).
	/// </summary>
	public static string DataServerAddress = "http://127.0.0.1/DorvimexData/";

	/// <summary>
	/// Folder of the asset bundles shipped with the client.
	/// </summary>
	public static string StreamAddressForABLoad
	{
		// This is a property rather than a field, so Unity's streaming assets path is read each
		// time it is used instead of once when Config is first touched.
		get { return Application.streamingAssetsPath; }
	}
}
