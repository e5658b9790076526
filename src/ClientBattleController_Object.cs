/*
 * Creates, looks up and destroys the scene objects of a client battle. NPCs, buildings and
 * sundries are built from prefabs named by their data, parented under the matching anchor, given
 * their data and registered by id. Sundries that carry a wonder component are also tracked
 * separately and moved to their own layer. Removal hands the object to its own removal routine
 * with a finish callback, or throws a DAExecuteExcetion for unknown or null entries. The Clear
 * methods destroy every non-null entry and empty the tables, and the step-number methods label the
 * map slots reachable in front of a character.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public partial class ClientBattleControllerBase : BattleController
{
	public virtual bool IS_PLAYABLE_BATTLE
	{
		get { return false; }
	}

	#region Map Object

	/// <summary>
	/// Input executors and the step-number list are left untouched here.
	/// </summary>
	public void ClearObjects()
	{
		ClearMap();
		ClearCharacters();
		ClearNPCs();
		foreach (NPCBehaviourBase building in buildingBehaTable.Values)
		{
			if (building != null)
				Destroy(building.gameObject);
		}
		buildingBehaTable.Clear();
		ClearSundry();

		DisplayerHandler.Instance.RemoveAll();
	}

	public void ClearMap()
	{
		// Destroy removes objects at the end of the frame, so emptying the table right after is
		// fine; the null check skips objects already destroyed.
		foreach (Dictionary<int, MapSlotBehavior> tempDic in slotBehaTable.Values)
		{
			foreach (MapSlotBehavior slot in tempDic.Values)
			{
				if (slot != null)
					Destroy(slot.gameObject);
			}
		}

		slotBehaTable.Clear();
	}

	public void ClearCharacters()
	{
		foreach (BattleCharacter player in playerBehaList)
		{
			if (player != null)
				Destroy(player.gameObject);
		}

		playerBehaList.Clear();
	}

	public void ClearNPCs()
	{
		foreach (NPCBehaviourBase npc in npcBehaTable.Values)
		{
			if (npc != null)
				Destroy(npc.gameObject);
		}

		npcBehaTable.Clear();
	}

	public void ClearSundry()
	{
		foreach (SundryBehaviorBase obj in sundryBehaTable.Values)
		{
			if (obj != null)
				Destroy(obj.gameObject);
		}

		sundryBehaTable.Clear();
		// wonderBehaTable only mirrors sundries, so its objects were already destroyed through
		// sundryBehaTable and it is simply emptied.
		wonderBehaTable.Clear();
	}

	public void ClearInputs()
	{
		// Destroys each executor's whole GameObject, not just the component.
		foreach (BattleInputExecutorBase input in playerInputs.Values)
		{
			if (input != null)
				Destroy(input.gameObject);
		}

		playerInputs.Clear();
	}

	public MapSlotBehavior GetDisplaySlot(int x, int y)
	{
		// Checking both keys avoids a KeyNotFoundException for coordinates that were never
		// spawned.
		if (slotBehaTable.ContainsKey(x) &&
				slotBehaTable[x].ContainsKey(y))
		{
			return slotBehaTable[x][y];
		}

		return null;
	}

	#endregion // End of Map Object

	#region NPC Object

	/// <summary>
	/// The base version only removes the current executors; the arena-info controller adds its
	/// input types after calling it.
	/// </summary>
	public virtual void SetInputs(string yourAccountID)
	{
		ClearInputs();
	}

	public NPCBehaviourBase createNPC(int x, int y, NPCBase npcData)
	{
		// Null data, an id already in npcBehaTable, a missing prefab or a prefab without an
		// NPCBehaviourBase each throw instead of registering anything.
		if (npcData == null)
		{
			throw new DAExecuteExcetion(null, "ClientController: NPC data null");
		}

		if (npcBehaTable.ContainsKey(npcData.npcID))
		{
			throw new DAExecuteExcetion(null, "NPC id already exist: " + npcData.npcID);
		}

		GameObject prefab =
				StaticDataGetter.LoadBattleNPC(npcData.GetModelName());

		if (prefab == null)
		{
			throw new DAExecuteExcetion(null, "prefab is null type=" + npcData.GetModelName());
		}

		// Without an NPC anchor nothing is spawned or registered and the caller gets null,
		// although the prefab was already loaded.
		if (transNPC == null)
			return null;
		GameObject obj = Instantiate(prefab);
		obj.transform.SetParent(transNPC);
		NPCBehaviourBase behavior = obj.GetComponent<NPCBehaviourBase>();

		if (behavior == null)
		{
			throw new DAExecuteExcetion(null, "prefab has no behavior type=" + npcData.GetModelName());
		}

		// Rotation and grid position are set before the data, and the behaviour is registered only
		// after every step succeeded.
		behavior.SetRotation(EDirection.Middle);
		behavior.SetToFenleLinPosition(x, y);

		behavior.SetData(npcData);

		npcBehaTable.Add(npcData.npcID, behavior);
		return behavior;
	}

	public void RemoveNPC(NPCRemoveDA cmd, Action onFinish)
	{
		// An unknown id still calls onFinish before throwing, so the waiting caller is released; a
		// null entry is dropped from the table and throws without calling onFinish.
		if (!npcBehaTable.ContainsKey(cmd.npcId))
		{
			onFinish();
			throw new DAExecuteExcetion(null, "Remove NPC id not exist: " + cmd.npcId);
		}

		NPCBehaviourBase npc = npcBehaTable[cmd.npcId];

		if (npc == null)
		{
			npcBehaTable.Remove(cmd.npcId);
			throw new DAExecuteExcetion(null, "Remove NPC is null " + cmd.npcId);
		}

		// onFinish is handed to the object's removal routine, while the table entry is removed
		// right away rather than when that removal ends.
		npc.RemoveGameObj(cmd.removeMehtod, onFinish);

		npcBehaTable.Remove(cmd.npcId);
	}

	public void NotifyNPC(NPCNotifyDA da)
	{
		int npcId = da.npcId;
		if (npcBehaTable.ContainsKey(npcId))
		{
			npcBehaTable[npcId].NotifyNPC(da);
		}
	}

	/// <summary>
	/// Same steps as createNPC, but the result goes into buildingBehaTable.
	/// </summary>
	public NPCBehaviourBase createBuilding(int x, int y, BuildingBase buildingData)
	{
		if (buildingData == null)
		{
			throw new DAExecuteExcetion(null, "ClientController: Building data null");
		}

		if (npcBehaTable.ContainsKey(buildingData.npcID))
		{
			throw new DAExecuteExcetion(null, "NPC id already exist: " + buildingData.npcID);
		}

		GameObject prefab =
				StaticDataGetter.LoadBattleNPC(buildingData.GetModelName());

		if (prefab == null)
		{
			throw new DAExecuteExcetion(null, "prefab is null type=" + buildingData.GetModelName());
		}

		GameObject obj = Instantiate(prefab);
		obj.transform.SetParent(transNPC);
		NPCBehaviourBase behavior = obj.GetComponent<NPCBehaviourBase>();

		if (behavior == null)
		{
			throw new DAExecuteExcetion(null, "prefab has no behavior type=" + buildingData.GetModelName());
		}

		behavior.SetRotation(EDirection.Middle);
		behavior.SetToFenleLinPosition(x, y);

		behavior.SetData(buildingData);

		buildingBehaTable.Add(buildingData.npcID, behavior);
		return behavior;
	}
	
	public void RemoveBuilding(BuildingRemoveDA cmd, Action onFinish)
	{
		// Same contract as RemoveNPC, applied to buildingBehaTable.
		if (!buildingBehaTable.ContainsKey(cmd.npcId))
		{
			onFinish();
			throw new DAExecuteExcetion(null, "Remove NPC id not exist: " + cmd.npcId);
		}

		NPCBehaviourBase npc = buildingBehaTable[cmd.npcId];

		if (npc == null)
		{
			buildingBehaTable.Remove(cmd.npcId);
			throw new DAExecuteExcetion(null, "Remove NPC is null " + cmd.npcId);
		}

		npc.RemoveGameObj(cmd.removeMehtod, onFinish);

		buildingBehaTable.Remove(cmd.npcId);
	}

	#endregion

	#region Sundry

	public SundryBehaviorBase createSundry(SundryObjectBase sundryData)
	{
		if (sundryData == null)
		{
			throw new DAExecuteExcetion(null, "ClientController: Sundry data null");
		}

		if (npcBehaTable.ContainsKey(sundryData.index))
		{
			throw new DAExecuteExcetion(null, "Sundry id already exist: " + sundryData.index);
		}

		GameObject prefab =
				StaticDataGetter.LoadBattleSundry(sundryData.GetPrefabName());

		if (prefab == null)
		{
			throw new DAExecuteExcetion(null, "prefab is null type=" + sundryData.GetPrefabName());
		}

		// Unlike NPCs, no rotation or grid position is set here, only the data.
		GameObject obj = Instantiate(prefab);
		obj.transform.SetParent(transSundry);
		SundryBehaviorBase behavior = obj.GetComponent<SundryBehaviorBase>();

		if (behavior == null)
		{
			throw new DAExecuteExcetion(null, "prefab has no behavior type=" + sundryData.GetPrefabName());
		}

		behavior.SetData(sundryData);

		// Add throws on a repeated index, before the wonder lookup runs.
		sundryBehaTable.Add(sundryData.index, behavior);

		// A sundry that carries a WonderBehavior is moved to the wonder layer and also stored in
		// wonderBehaTable under the same index.
		WonderBehavior wonderBehavior = obj.GetComponent<WonderBehavior>();

		if (wonderBehavior != null)
		{
			GameObjectLayerExtension.SetLayerRecursively_Dorvimex(wonderBehavior.gameObject, GameobjectLayer.GetLayerIndex(LayerIndex.BattleWonders));
			wonderBehaTable.Add(sundryData.index, wonderBehavior);
		}
		
		return behavior;
	}

	public SundryBehaviorBase getSundry(int sundryIndex)
	{
		if (sundryBehaTable.ContainsKey(sundryIndex))
		{
			return (sundryBehaTable[sundryIndex]);
		}

		return null;
	}

	public WonderBehavior getWonder(int wonderIndex)
	{
		if (wonderBehaTable.ContainsKey(wonderIndex))
		{
			return wonderBehaTable[wonderIndex];
		}

		return null;
	}

	/// <summary>
	/// startTime is taken in StartGame, so the span counts from the start of the game.
	/// </summary>
	public TimeSpan GetGameTime()
	{
		return finishTime - startTime;
	}
    #endregion

    /**
     * 绘制角色的可移动范围
     */
    public void CreateStepNumbers(BattleCharacter character)
    {
	    // When the local showDestination setting is off, nothing is drawn and any old labels are
	    // left as they are.
	    if (!ClientDataController.Instance.clientLocalData.showDestination)
	    {
		    return;
	    }
	    // erase former numbers
	    foreach (MapSlotBehavior slot in stepNumberSlots)
	    {
		    slot.DestoryStepNumber();
	    }
	    stepNumberSlots.Clear();
	    // Asks for positions up to 6 steps under the Front rule from the character's slot and
	    // facing, on the runtime map.
	    List<MapGridSlot> slots = MapDistanceComputer.GetAllowPosition(
		    runtimeModel.mapData,
		    character.playerBaseData.currentSlot.GetCoordinate, character.playerBaseData.currentDirection,
		    new DistanceStruct
		    {
			    rule = EDistanceRule.Front,
				range = 6
		    }
		    );
	    for (int i = 0; i < slots.Count; i++)
	    {
		    // The first returned slot gets no label; each later slot with a display object is
		    // labelled with its list index, so the third slot shows 2.
		    if (i != 0)
		    {
			    MapSlotBehavior behavior = GetDisplaySlot(slots[i].x, slots[i].y);
			    if (behavior != null)
			    {
				    stepNumberSlots.Add(behavior);
				    behavior.CreateStepNumber(i);
			    }
		    }
	    }
    }
    
    /**
	 * 绘制角色的可移动范围
	 */
    public void CreateStepNumbers()
    {
	    if (!ClientDataController.Instance.clientLocalData.showDestination)
	    {
		    return;
	    }
	    // Same as the overload above, for the character at runtimeModel.currentPlayerIndex.
	    BattleCharacter current = GetCharacter(runtimeModel.currentPlayerIndex);
	    // erase former numbers
	    foreach (MapSlotBehavior slot in stepNumberSlots)
	    {
		    slot.DestoryStepNumber();
	    }
	    stepNumberSlots.Clear();
	    List<MapGridSlot> slots = MapDistanceComputer.GetAllowPosition(
		    runtimeModel.mapData,
		    current.playerBaseData.currentSlot.GetCoordinate, current.playerBaseData.currentDirection,
		    new DistanceStruct
		    {
			    rule = EDistanceRule.Front,
			    range = 6
		    }
	    );
	    for (int i = 0; i < slots.Count; i++)
	    {
		    if (i != 0)
		    {
			    MapSlotBehavior behavior = GetDisplaySlot(slots[i].x, slots[i].y);
			    if (behavior != null)
			    {
				    stepNumberSlots.Add(behavior);
				    behavior.CreateStepNumber(i);
			    }
		    }
	    }
    }
    
    /// <summary>
    /// Removes the labels and forgets the slots without computing new ones.
    /// </summary>
    public void DeleteStepNumbers()
    {
	    foreach (MapSlotBehavior slot in stepNumberSlots)
	    {
		    slot.DestoryStepNumber();
	    }
	    stepNumberSlots.Clear();
    }
}
