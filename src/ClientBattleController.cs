/*
 * Declares the shared state of the client battle controller, whose behaviour is spread over
 * partial class files: scene anchors under which spawned objects are parented, lookup tables from
 * ids or grid coordinates to spawned behaviours, the per-player input types read when inputs are
 * built, and a static instance slot. The object code fills the lookup tables, and the Clear
 * methods destroy their objects and empty them.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using FenleLin;

public partial class ClientBattleControllerBase : BattleController
{
	/// Each Client
	public static ClientBattleControllerBase mInstance = null;

	public static ClientBattleControllerBase Instance
	{
		get { return mInstance; }
	}

	#region =Prefabs=

	public GameObject container;
	public Transform transMapSlots;
	public Transform transPlayers;
	public Transform transNPC;
	public Transform transSundry;
	public Transform transInput;
	public Transform transCamera;
	public BattlePrefab_Plane transBattlePlane;
	public BattlePrefab_Background transBackground;
	public Camera battleCamera;
	#endregion

	#region =Behaviors=

	/// <summary>
	/// Keyed by x and then y; GetDisplaySlot returns null when either key is missing.
	/// </summary>
	public Dictionary<int, Dictionary<int, MapSlotBehavior>> slotBehaTable =
			new Dictionary<int, Dictionary<int, MapSlotBehavior>>();

	public Dictionary<int, NPCBehaviourBase> npcBehaTable =
			new Dictionary<int, NPCBehaviourBase>();

	public Dictionary<int, NPCBehaviourBase> buildingBehaTable =
			new Dictionary<int, NPCBehaviourBase>();

	public Dictionary<int, SundryBehaviorBase> sundryBehaTable =
			new Dictionary<int, SundryBehaviorBase>();

	//Cache the wonder but the sundryBehaTable
	public Dictionary<int, WonderBehavior> wonderBehaTable =
			new Dictionary<int, WonderBehavior>();
	
	public virtual bool ShouldShowUI()
	{
		return true;
	}

	/// <summary>
	/// Indexed by player index; GetCharacter returns null outside its range.
	/// </summary>
	[NonSerialized]
	public List<BattleCharacter>
			playerBehaList = new List<BattleCharacter>();

	#endregion

	#region =Prefabs with editor=

	/// <summary>
	/// Each index becomes the key of that player's input executor in InitInputObjects.
	/// </summary>
	public List<BattleInputType> inputTypes = new List<BattleInputType>();
	#endregion
    
	#region debug info
	
	/**
	 * 可移动位置的缓存
	 */
	public List<MapSlotBehavior> stepNumberSlots=new List<MapSlotBehavior>();
	
	#endregion
}
