/*
 * Creates the demo player characters after clearing the existing ones. For each model player that
 * has a matching start point, it instantiates the character prefab and places and rotates it at
 * that start point. It then binds the player data and registers the character with the controller
 * and the displayer. Afterwards, each player input whose key is a valid player index receives its
 * player's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FenleLin.DisplayActionHandler
{
    public class InitPlayerDAHandler_Demo : ClientDAHandlerBase_Demo<InitPlayerDA>
    {
        private const float SLOT_DISTANCE = 10f;

        protected override IEnumerator ExecuteDAInternal(InitPlayerDA cmd, ClientBattleControllerBase controller)
        {
            controller.ClearCharacters();

            BattleModel model = controller.runtimeModel;

            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < model.players.Count; ++i)
            {
                string modelname = model.players[i].characterCard.charCardExcel.modelName;
                BattleCharacter prefab = StaticDataGetter.LoadCharacterPrefab(modelname);

                // Players beyond the number of start points get no character and no wait. A player
                // whose prefab is missing still gets the 0.3 second pause.
                if (i >= 0 && i < model.mapData.startPoints.Count)
                {
                    StartPointData pos = model.mapData.startPoints[i];

                    if (prefab != null)
                    {
                        GameObject gameObject = GameObject.Instantiate(prefab.gameObject);
                        BattleCharacter item = gameObject.GetComponent<BattleCharacter>();
                        item.transform.parent = controller.transPlayers;

                        item.SetToFenleLinPosition(pos.x, pos.y);
                        item.SetRotation(pos.startDirection);
                        
                        item.SetPlayerData(model.players[i]);

                        item.Attack(); // for starting model display

                        // Characters are appended in player order, so playerBehaList positions
                        // match player indices only while every earlier player was created.
                        controller.playerBehaList.Add(item);
                        DisplayerHandler.Instance.InitAllDisplay(item);
                    }

                    yield return new WaitForSeconds(0.3f);
                }
            }

            foreach (var item in controller.playerInputs)
            {
                int playerIndex = item.Key;
                if (playerIndex >= 0 && playerIndex < controller.runtimeModel.players.Count)
                {
                    item.Value.SetData(controller.runtimeModel.players[playerIndex], controller);
                }
            }

            yield return null;

            FinishHandler(cmd);
        }
    }
}
