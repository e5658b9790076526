/*
 * Sets up the client side of a battle before and at its start. Init runs the base setup and moves
 * the controller's objects onto battle layers. It then builds the camera, the island and
 * background sprites and one input object per configured input type, and finally destroys any
 * leftover spawned objects. Camera creation is split into a begin step that loads, places and
 * screen-fits the camera and an after step that initialises its helper components, so subclasses
 * can adjust it in between. Display-action handlers are found by reflection and stored by the
 * action type they handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Dorvimex.Core;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using FenleLin;
using FenleLin.DisplayActionHandler;
using UnityEngine;

public partial class ClientBattleControllerBase : BattleController
{
	public override void Init(
			Action<GameOverDA> OnGameOverDelegate = null,
			Action<string, EMissionRuleType, int, string> OnMissionProgress = null
	)
	{
		base.Init(OnGameOverDelegate, OnMissionProgress);
		container.SetActive(true);

		// The whole hierarchy goes onto the general battle layer first, and then map slots, plane
		// and background get their own layers; reversing the order would overwrite those.
		GameObjectLayerExtension.SetLayerRecursively_Dorvimex(gameObject, GameobjectLayer.GetLayerIndex(LayerIndex.BattleOthers));
		GameObjectLayerExtension.SetLayerRecursively_Dorvimex(transMapSlots.gameObject, GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));
		if (transBattlePlane != null)
		{
			GameObjectLayerExtension.SetLayerRecursively_Dorvimex(transBattlePlane.gameObject, GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));
		}
		if (transBackground != null)
		{
			GameObjectLayerExtension.SetLayerRecursively_Dorvimex(transBackground.gameObject, GameobjectLayer.GetLayerIndex(LayerIndex.BattleBackground));
		}

		// Immediate command execution is turned off for every controller except the Demo and
		// arena-info ones, which keep ConnectionController's current setting.
		if (ConnectionController.Instance != null
				&& GetType() != typeof(ClientDemoBattleController)
				&& GetType() != typeof(ArenaInfoBattleController))
			ConnectionController.Instance.commandCanRunImmediately = false;

		battleCamera = InitCamera();
		InitIslandAndBG();
		InitInputObjects();

		// Runs last and leaves playerInputs alone, so the input executors just built survive it.
		ClearObjects();
	}

	public override void StartGame()
	{
		base.StartGame();
		// Demo and reconnect battles start without battle music or the pre-battle popup.
		if (GetType() != typeof(ClientDemoBattleController)
				&& GetType() != typeof(ClientReConnectBattleController))
		{
			AudioManager.Instance.PlayBattleMusic();
			PreBattlePopup ppPopup = OverlapUIManager.Instance.Popup<PreBattlePopup>(null, false);
		}
	}

	protected virtual void InitIslandAndBG()
	{
		// grab arena info
		EBattleConnectionType connectionType = GetConnectionType();
		
		int arenaLevel = battleSetting.arenaLevel;
		// Arena level and connection type together select the map entry whose bgName and
		// islandName choose the sprites.
		var arenaEntity = ArenaSettingExcelManager.Instance.GetMapFileNameByArenaLv(arenaLevel, connectionType);

		// display island and BG
		if (transBackground != null)
		if (arenaEntity.bgName != null && arenaEntity.bgName != string.Empty)
		{
			// Each else pairs with the name check, so a missing anchor skips both branches, while
			// a null or empty name hides that sprite object.
			transBackground.sprite.gameObject.SetActive(true);
			transBackground.sprite.sprite = StaticDataGetter.GetBattleIslandOrBG(arenaEntity.bgName);
		}
		else
		{
			transBackground.sprite.gameObject.SetActive(false);
		}

		if (transBattlePlane != null)
		if (arenaEntity.islandName != null && arenaEntity.islandName != string.Empty)
		{
			transBattlePlane.sprite.gameObject.SetActive(true);
			transBattlePlane.sprite.sprite = StaticDataGetter.GetBattleIslandOrBG(arenaEntity.islandName);
			transBattlePlane.GetComponent<SpineBillboard>().FaceToCamera();
		}
		else
		{
			transBattlePlane.sprite.gameObject.SetActive(false);
		}
	}

	protected virtual Camera InitCamera()
	{
		Camera cam = InitCamera_Begin();
		InitCamera_After(cam);
		return cam;
	}

	protected Camera InitCamera_Begin()
	{
		// The camera becomes a child of transCamera and is placed from the map's camera data
		// before the screen-ratio fit.
		GameObject camObj = StaticDataGetter.LoadAsset<GameObject>("Prefab/Battle/BattleCamera");
		Camera cam = Instantiate(camObj, transCamera).GetComponent<Camera>();
		cam.clearFlags = CameraClearFlags.Nothing;
		cam.transform.position = battleSetting.mapData.cameraData.GetCameraPosition();
		cam.transform.eulerAngles = battleSetting.mapData.cameraData.GetCameraAngle();
		cam.orthographic = battleSetting.mapData.cameraData.orthographic;
		cam.orthographicSize = battleSetting.mapData.cameraData.orthogonalSize;
		cam.fieldOfView = battleSetting.mapData.cameraData.fieldOfView;
		// Must follow the size and field-of-view assignments, because it scales or replaces those
		// values on narrow screens.
		SetCameraFOV(cam);
		return cam;
	}
	
	protected void InitCamera_After(Camera battleCamera)
	{
		battleCamera.GetComponent<OutlineDrawing>().InitSecondCam();
		battleCamera.GetComponent<MapSlotCamera>().InitSecondCam();
		battleCamera.GetComponent<FatFingerCamera>().CalculateBoundary(battleSetting.mapData);
	}

	// 调整镜头的视野来使海岛适配设备屏幕的比例
	private void SetCameraFOV(Camera mainCamera)
	{
		float targetScreenWidth = GameDefinitions.Instance.TARGET_SCREEN_WIDTH;//目标的屏幕的宽高
		float targetScreenHeight = GameDefinitions.Instance.TARGET_SCREEN_HEIGHT;

		float realScreenWidth = Screen.width;//设备屏幕的宽高
		float realScreenHeight = Screen.height;

		double realFieldOfView = 60; // 模拟默认镜头fieldOfView为60度标准
		// Screens wider than the target ratio keep the map values, so the island's height stays
		// fixed; only narrower screens are widened.
		if (mainCamera.orthographic)
		{
			if (realScreenWidth / realScreenHeight > targetScreenWidth / targetScreenHeight)
			{
			}
			else if (realScreenWidth / realScreenHeight < targetScreenWidth / targetScreenHeight)
			{
				// Example with a 1920x1080 target on a 1024x768 screen: the width at equal height
				// is 1024*1080/768 = 1440, the ratio is 1920/1440 = 1.333, so an orthographic size
				// of 5 becomes about 6.67 and the full target width fits.
				realScreenWidth = realScreenWidth * targetScreenHeight / realScreenHeight; //将设备屏幕宽度转换成相同高度下的宽度，放到后面计算中去
				float ratio = targetScreenWidth / realScreenWidth;//相同高度的画面下， 设备视野比UI的目标视野的差距
				mainCamera.orthographicSize = battleSetting.mapData.cameraData.orthogonalSize * ratio; //设置镜头
			}
		}
		else
		{
			if (realScreenWidth / realScreenHeight > targetScreenWidth / targetScreenHeight)
			{
			}
			else if (realScreenWidth / realScreenHeight < targetScreenWidth / targetScreenHeight)
			{
				realScreenWidth = realScreenWidth * targetScreenHeight / realScreenHeight; //将设备屏幕宽度转换成相同高度下的宽度，放到后面计算中去

				// The half-angle tangent is scaled by the same ratio from a fixed 60-degree field
				// rather than the map's value: tan(30°) = 0.577 times 1.333 gives 0.770, so the
				// field becomes about 75.2 degrees.
				double targetTanTheta = targetScreenWidth / realScreenWidth * Math.Tan(realFieldOfView * 0.5f * Math.PI / 180.0f);

				if (targetTanTheta <= 0)
				{
					throw new Exception("SetCameraFOV: camera origin field of view <= 0");
				}

				double targetFieldOfView = Math.Atan(targetTanTheta) * 2 * 180.0f / Math.PI;

				mainCamera.fieldOfView = (float) targetFieldOfView;
			}
		}
	}

	public BattleCharacter GetCharacter(int index)
	{
		if (index < 0 || index >= playerBehaList.Count)
		{
			return null;
		}

		return playerBehaList[index];
	}

	public override void InitHandler()
	{
		// Cleared first so that repeated calls start empty; Add throws if two handler classes
		// target the same display-action type.
		handlerTable.Clear();
		Assembly finalAssembly = Assembly.GetAssembly(typeof(IDAHandlerBase));
		// Only concrete classes whose direct base is ClientDAHandlerBase<T> match; a class that
		// derives through another subclass is not picked up.
		foreach (var v
				in finalAssembly.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract &&
															myType.BaseType.IsGenericType &&
															myType.BaseType.GetGenericTypeDefinition() ==
															typeof(ClientDAHandlerBase<>).GetGenericTypeDefinition()))
		{
			// T, the handled display-action type, becomes the key; Activator needs each handler to
			// have a public parameterless constructor.
			Type daType = v.BaseType.GetGenericArguments().First();
			IDAHandlerBase daHandlerBase = (IDAHandlerBase) Activator.CreateInstance(v);
			handlerTable.Add(daType, daHandlerBase);
		}
	}

	public virtual void InitInputObjects()
	{
		ClearInputs();
		Dictionary<int, BattleInputExecutorBase> dic = 
				new Dictionary<int, BattleInputExecutorBase>();
		for(int i = 0; i < inputTypes.Count; i++)
		{
			// Types without an executor class are skipped but the index still counts, so each
			// executor keeps its player's index as key: executors for entries 0 and 2 only give
			// keys 0 and 2.
			Type goType = BattleInputTypeGetter.Get(inputTypes[i]);
			if (goType != null)
			{
				// Each executor sits on its own new GameObject under transInput, named after its
				// type; the cast throws if the type is not a UnityBattleInputExecutorBase.
				GameObject inputObj = new GameObject();
				inputObj.transform.parent = transInput;
				inputObj.name = goType.ToString();
				UnityBattleInputExecutorBase input = (UnityBattleInputExecutorBase)
						inputObj.AddComponent(goType);
				InitInputUI(input);
				dic.Add(i, input);
			}
		}
		
		SetInputs(dic);
	}

	public virtual void InitInputUI(UnityBattleInputExecutorBase input)
	{
		// A panel is shown only when the attached type is a UIPanelBase subclass that also
		// implements IBattleInputReciever; otherwise reciever stays as it was.
		Type attachType = input.attachUIType;
		if (attachType != null &&
		    attachType.IsSubclassOf(typeof(UIPanelBase)) &&
		    typeof(IBattleInputReciever).IsAssignableFrom(attachType))
		{
			// is panel
			MethodInfo getPanelfunction = typeof(OverlapUIManager).GetMethod("ShowPanel");
			MethodInfo getPanelGeneral = getPanelfunction.MakeGenericMethod(new[] {attachType,});
			// ShowPanel<T> is called by reflection because the panel type is known only at run
			// time; the argument array holds a single null.
			UIPanelBase panel = (UIPanelBase) getPanelGeneral.Invoke(OverlapUIManager.Instance, new object[1]);
			IBattleInputReciever reciever = (IBattleInputReciever) panel;
			input.reciever = reciever;
		}
	}

	public virtual void InitBattleEventCallbacks()
	{
	}

	public virtual void SendAck()
	{
	}
}
