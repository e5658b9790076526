/*
 * Restores a networked battle after a reconnect. Past player input actions are replayed against
 * the data model, and the result is copied into a fresh runtime model. The scene is then rebuilt
 * from that model: map slots, sundry objects, characters, NPCs, UI state and wonder links. Turn
 * control and the countdown resume last. ResumeGameOperation is the entry point, and its steps
 * must stay in this order because each display step reads runtimeModel, the slot table or the
 * character list filled by an earlier step.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.Rendering;
using Dorvimex.Game;
using System;
using Dorvimex.Game.Utilities;
using FenleLin;
using Dorvimex.Core.Libraries;
using System.Linq;
using Dorvimex.Core.Photon;
using FenleLin.DisplayActionHandler;
using Dorvimex.SevenSouls;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Photon;


public class ClientReConnectBattleController : ClientConnectBattleController
{
    public void ResumeGameOperation(List<PlayerInputActionBase> pastPIA, float ActionTime)
    {
        // The runtime model must be rebuilt after the replay, and AssignControll needs
        // playerBehaList, which ShowPlayer fills.
        QuickExecutePia(pastPIA);
        CopyDataModelToRuntimeModel();
        ShowObjects();
        // The remaining action time is passed on one second shorter; for example, 15 becomes 14.
        AssignControll(ActionTime-1.0f);
    }

    void QuickExecutePia(List<PlayerInputActionBase> pastPIA)
    {
        for (int i = 0; i < pastPIA.Count; i++)
        {
            DorvimexLogger.Log("Quick PIA:" + pastPIA[i].GetType().Name);
            // Actions run in list order against this controller, so each sees the state left by
            // the ones before it.
            pastPIA[i].ExecuteAction(this);
        }
        // Drops any display actions queued during the replay, so the catch-up is not animated;
        // ShowObjects builds the scene directly instead.
        displayActionQueue.Clear();
    }

    void CopyDataModelToRuntimeModel()
    {
        // Replaces runtimeModel with a new model built from dataModel, discarding any earlier
        // runtime state.
        runtimeModel = new BattleModel(dataModel, EBattleModelType.Runtime);
    }

    void ShowObjects()
    {
        ShowMap();
        ShowPlayer();
        ShowNPC();
        ShowUI();
        ShowSlot();
    }

    void ShowMap()
    {
        List<MapGridSlot> slots = runtimeModel.mapData.GetAllSlots();
        foreach (MapGridSlot s in slots)
        {
            string slotName = "MapSlot";
            var slotPrefab = StaticDataGetter.LoadSlotPrefab(slotName);
            // A missing prefab skips that slot without error, and the slot then has no entry in
            // slotBehaTable.
            if (slotPrefab != null)
            {
                MapSlotBehavior newSlot = Instantiate(slotPrefab);
                SetSlotData(newSlot, s, this);
            }
        }

        foreach (var sundry in runtimeModel.mapData.runtimeSundryObjects.Values)
        {
            createSundry(sundry);
        }

        // Runs after the loop, so the slots parented above are included.
        transMapSlots.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));
    }

    void SetSlotData(MapSlotBehavior slot, MapGridSlot dataSlot, ClientBattleControllerBase controller)
    {
        slot.transform.parent = controller.transMapSlots;
        slot.transform.localScale = Vector3.one;
        slot.SetRotation(EDirection.Up);
        slot.SetToFenleLinPosition(dataSlot.x, dataSlot.y);
        slot.SetData(dataSlot);
        // Rows are created lazily for each x; a later slot with the same x and y overwrites the
        // earlier entry.
        if (!controller.slotBehaTable.ContainsKey(slot.SlotData.x))
        {
            controller.slotBehaTable.Add(slot.SlotData.x, new Dictionary<int, MapSlotBehavior>());
        }

        controller.slotBehaTable[slot.SlotData.x][slot.SlotData.y] = slot;
    }

    void ShowPlayer()
    {
        ClearCharacters();
        var runtime = runtimeModel;
        foreach (var pair in playerInputs)
        {
            int index = pair.Key;
            // Input keys outside the player range get no data, but they can still claim the self
            // index below.
            if (index >= 0 && index < dataModel.players.Count)
            {
                pair.Value.SetData(runtimeModel.players[index], this);
            }

            if (pair.Value.isSelf)
            {
                DisplayerHandler.Instance.SetThisClientIndex(pair.Key);
            }
        }


        for (int i = 0; i < runtime.players.Count; i++)
        {
            string name = runtime.players[i].characterCard.charCardExcel.modelName;
            var newPlayer = StaticDataGetter.LoadCharacterPrefab(name);
            int x = runtime.players[i].currentSlot.x;
            int y = runtime.players[i].currentSlot.y;
            EDirection dir = runtime.players[i].currentDirection;
            if (newPlayer != null)
            {
                var playerObj = Instantiate(newPlayer.gameObject);
                var battlePlayer = playerObj.GetComponent<BattleCharacter>();
                // Indexes playerInputs by list position, so it assumes an input exists for every
                // player index.
                bool self = playerInputs[i].isSelf;
                battlePlayer.transform.parent = transPlayers;
                battlePlayer.SetToFenleLinPosition(x, y);
                battlePlayer.InitArrowObjects(self);
                battlePlayer.SetRotation(dir);
                battlePlayer.SetPlayerData(runtime.players[i]);
                battlePlayer.RefreshPossessObject();
                // Added only when the prefab loads; AssignControll matches list positions to
                // player indexes, and these agree only while every prefab loads.
                playerBehaList.Add(battlePlayer);
                DisplayerHandler.Instance.InitAllDisplay(battlePlayer);
                DisplayerHandler.Instance.SetPlayerHPBar(battlePlayer.playerBaseData);
                // Step numbers are created only for the player whose turn it is.
                if (runtime.players[i].playerIndex == runtime.getCurrentPlayer().playerIndex)
                {
                    CreateStepNumbers(battlePlayer);
                }
            }
        }

        dataModel.InitLogger();
        runtimeModel.InitLogger();
    }


    void ShowNPC()
    {
        foreach (var slot in runtimeModel.mapData.GetAllSlots())
        {
            if (slot.slotNPC !=null)
            {
                createNPC(slot.GetCoordinate.x, slot.GetCoordinate.y, slot.slotNPC);
            }
        }
    }

    void ShowUI()
    {
        RefreshInputs(EUIType.Init);
        OverlapUIManager.Instance.InitPanelAtGameStart(dataModel);

        // Runs when the panel's show animation finishes, moving the inputs from the Init refresh
        // to TurnStarted.
        Action act = () =>
        {
            RefreshInputs(EUIType.TurnStarted);
        };
        OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel).Anim_ShowPanel(act);

        DorvimexLogger.LogError("ReconnState:" + runtimeModel.modelState);
        // Restores whichever choice the model was waiting on, casting LastDA to the matching
        // display action; other states need nothing here.
        switch (runtimeModel.modelState)
        {
            case EBattleModelState.AcceptInputAction:
                if (playerInputs.ContainsKey(runtimeModel.currentPlayerIndex))
                {
                    playerInputs[runtimeModel.currentPlayerIndex].WaitingAction();
                }

                break;
            case EBattleModelState.AcceptBuildingWonder:
                SetToAcceptWonderBuildingMode((SelectBuildWonderDA) runtimeModel.LastDA);
                break;
            case EBattleModelState.AcceptDirectionAction:
                SelectDirectionDA da = (SelectDirectionDA) runtimeModel.LastDA;
                SetToAcceptDirectionMode(runtimeModel.players[da.controllerPlayerIndex],
                    runtimeModel.players[da.targetPlayerIndex], da.direction);
                break;
        }
    }

    void ShowSlot()
    {
        // Walks indexes up to the slot count and returns at the first index with no sundry
        // behaviour, so later indexes are not processed.
        for (int i = 0; i < dataModel.mapData.GetAllSlots().Count; i++)
        {
            SundryBehaviorBase sb = getSundry(i);
            WonderBehavior wonderBehavior = (WonderBehavior) sb;
            if (wonderBehavior == null) return;
            wonderBehavior.SetData(runtimeModel.mapData.GetSundryObject(i));

            // Every slot whose wonder effect links to this wonder's index gets the wonder, which
            // costs one check per slot for each wonder.
            foreach (Dictionary<int, MapSlotBehavior> slotRow in slotBehaTable.Values)
            {
                foreach (MapSlotBehavior slotBehavior in slotRow.Values)
                {
                    if (slotBehavior.SlotData != null && slotBehavior.SlotData.slotEffect != null &&
                        slotBehavior.SlotData.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
                    {
                        MapSlotEffect_Wonder wonderEffect = (MapSlotEffect_Wonder) slotBehavior.SlotData.slotEffect;
                        if (wonderEffect.linkWonderId == wonderBehavior.wonder.index)
                        {
                            slotBehavior.SetData(slotBehavior.SlotData, wonderBehavior.wonder);
                        }
                    }
                }
            }
        }
    }

    void AssignControll(float ActionTime)
    {
        int currentIndex = dataModel.currentPlayerIndex;
        for (int i = 0; i < playerBehaList.Count; i++)
        {
            var player = playerBehaList[i];
            // Only the current player's character starts its turn and gets the current-player
            // marker; every other character ends its turn.
            if (currentIndex == i)
            {
                player.TurnStart();
                DisplayerHandler.Instance.SetCurrentPlayerDisplayer(player.headPos.transform);
            }
            else
            {
                player.TurnEnd();
            }
        }

        // Goes through the RefreshTurnTime override, which forwards the time to each player input,
        // before the countdown resumes.
        RefreshTurnTime(ActionTime);

        ResumeCountDown();
    }
}
