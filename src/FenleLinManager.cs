/*
 * Starts the client scene. Awake publishes the instance. Start shows the pre-login panel, then
 * waits for the data file load, handing initExcel to the loader as its callback. Once the load
 * yields back, init runs: it routes the shared logger to Unity's console, initializes the overlay
 * UI, shows one of two login panels and initializes notifications. initExcel loads the CSV-backed
 * tables in two key types, then loads localization for the default language.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dorvimex.Core;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;
using Dorvimex.Game;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Random = UnityEngine.Random;  //conflict with System.Random
using Dorvimex.PhotonClient;
using ExitGames.Client.Photon;

public class FenleLinManager : MonoBehaviour {
	bool isExcelLoaded = false;
	/// <summary>
	/// Awake sets this, so the most recently woken manager replaces any earlier one, and reads
	/// before any Awake get null.
	/// </summary>
	static FenleLinManager mInstance = null;
	public static FenleLinManager Instance{ get { return mInstance; } }

	void Awake(){		
		mInstance = this;
	}

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so init waits until loadExcelFile finishes.
	/// </summary>
	IEnumerator Start () {
		OverlapUIManager.Instance.ShowPanel<PreLoginPanel>();
	
		yield return loadExcelFile ();
		init ();
	}

	public IEnumerator loadExcelFile () {
		yield return ClientWebDataLoader.Instance.LoadFile (initExcel);
	}

	void init () {
		initLogger();
		initUI();
		startUI();
		NotificationManager.Instance.Init ();
	}

	void initLogger()
	{
		DorvimexLogger.m_logger = (DorvimexLogger.LogMsg)Debug.Log;
		DorvimexLogger.m_errorLogger = (DorvimexLogger.LogMsg)Debug.LogError;
		DorvimexLogger.m_warnLogger = (DorvimexLogger.LogMsg)Debug.LogWarning;
	}

	void initExcel()
	{
		// The flag makes any later call skip reloading the tables and localization.
		if(isExcelLoaded == false)
		{
			DorvimexLogger.Log("Start load excel");

			GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
			GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
			isExcelLoaded = true;

			string defaultLanguage = GameDefinitions.Instance.DEFAULT_LANGUAGE;
			GameExcelManagerLoader.initialLocalization(defaultLanguage);

			DorvimexLogger.Log(GameOPResultCode.Success.getDisplayString());
		}
	}

	void initPhoton()
	{
		DorvimexPhotonClient photonClient = DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
		photonClient.Initialize();
	}

	void initUI()
	{
		OverlapUIManager.Instance.Init(true);
	}

	void startUI()
	{
		if (GameDefinitions.Instance.UI_NEW_LOGIN_BART_VERSION)
			OverlapUIManager.Instance.ShowPanel<LoginNewVBartPanel>();
		else
			OverlapUIManager.Instance.ShowPanel<LoginPanelNew>();
	}

	void initBattle()
	{
		
	}
}
