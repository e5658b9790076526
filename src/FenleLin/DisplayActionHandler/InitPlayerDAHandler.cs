/*
 * Sets up the players' view at battle start. It binds each input executor to its player, spawns a
 * character for each player that has a start point, parks it off the map and fills the pre-battle
 * popup. After the popup's fade-in it shows the input panel and teleports every character to its
 * start point. Online battles then roll a dice animation while others just wait a second, and the
 * game-start panels are initialized. It ends by sending an ack while syncing, or by reporting the
 * action finished.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using System;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace FenleLin.DisplayActionHandler
{
    public class InitPlayerDAHandler : ClientDAHandlerBase<InitPlayerDA>
    {
        public InitPlayerDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(InitPlayerDA cmd, ClientBattleControllerBase controller)
        {
            controller.ClearCharacters();
            BattleModel model = controller.runtimeModel;
            PreBattlePopup popup = OverlapUIManager.Instance.GetPanel<PreBattlePopup>(EUIPanelType.Popup);
            #region Assign a BattleInputExecutor to PlayerBehavior
            // playerInputs is keyed by player index, and keys outside the players list are
            // skipped. The isSelf entry tells DisplayerHandler which index belongs to this client.
            foreach (var item in controller.playerInputs)
            {
                int playerIndex = item.Key;
                if (playerIndex >= 0 && playerIndex < controller.runtimeModel.players.Count)
                {
                    item.Value.SetData(controller.runtimeModel.players[playerIndex], controller); //Set the same player value as PlayerBehavior
                    if (item.Value.isSelf)
                    {
                        DisplayerHandler.Instance.SetThisClientIndex(item.Key);
                    }
                }
            }
            #endregion

            #region Create Player Prefab on scene
            for (int i = 0; i < model.players.Count; i++)
            {
                string modelName = model.players[i].characterCard.charCardExcel.modelName;
                BattleCharacter prefab = StaticDataGetter.LoadCharacterPrefab(modelName);
                // A player beyond the start point count, or whose prefab fails to load, gets no
                // character. That leaves playerBehaList shorter than the players list.
                if (i >= 0 && i < model.mapData.startPoints.Count)
                {
                    StartPointData start = model.mapData.startPoints[i];
                    if (prefab != null)
                    {
                        GameObject obj = GameObject.Instantiate(prefab.gameObject);
                        BattleCharacter character = obj.GetComponent<BattleCharacter>();
                        // playerInputs is indexed directly by i here, so every spawned index needs
                        // an entry in it.
                        bool isSelf = controller.playerInputs[i].isSelf;
                        character.transform.parent = controller.transPlayers;
                        character.SetPlayerData(model.players[i]);
                        character.InitArrowObjects(isSelf);
                        character.SetRotation(start.startDirection);
                        controller.playerBehaList.Add(character);
                        DisplayerHandler.Instance.InitAllDisplay(character);
                        popup.InitPlayerData(character, isSelf);
                        // Each player parks at a different spot: player 0 at (20, 20), player 1 at
                        // (30, 21), player 2 at (40, 22).
                        character.SetToFenleLinPosition(20 + 10 * i, 20 + i); //set outside the map
                    }
                }
            }

            popup.FadeIn();
            // Polls the popup's animation flag each frame; the popup is closed once the fade-in
            // reports done.
            while (!popup.isAnimOver)
            {
                yield return null;
            }
            OverlapUIManager.Instance.ClosePopup<PreBattlePopup>();
            #endregion
            controller.RefreshInputs(EUIType.Init);

            bool isAnimOver = false;
            BattleInputPanel1 panel1 = OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel);
            panel1.Anim_ShowPanel(() =>
            {
                isAnimOver = true;
            });
            while (!isAnimOver)
            {
                yield return null;
            }
            #region Animation Joining battle

            // playerBehaList[i] is matched with player i and startPoints[i]. This requires that
            // the loop above added a character for every player, in player order.
            for (int i = 0; i < model.players.Count; i++)
            {
                BattleCharacter character = controller.playerBehaList[i];
                StartPointData start = model.mapData.startPoints[i];
                DisplayerHandler.Instance.SetEffect(TriggerEvent.Teleport, new Vector2(start.x, start.y), null);
                character.EnterBattle(start);
            }
            #endregion
            #region Dice Roll for nomal ver

            if (controller.GetConnectionType() == EBattleConnectionType.Online)
            {
                yield return new WaitForSeconds(1f);
                int diceValue;
                // The dice value range depends on whether the local account is players[0]:
                // nextInt(1, 4) if it is, nextInt(4, 7) if not.
                if (model.players[0].info.playerAccountId == ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey)
                {
                    diceValue = RandomGenerator.nextInt(1, 4);
                }
                else
                {
                    diceValue = RandomGenerator.nextInt(4, 7);
                }
                {
                    GameObject prefab = StaticDataGetter.LoadDicePrefab("ChooseCharDicePre");
                    GameObject diceGameObject = GameObject.Instantiate(prefab);
                    diceGameObject.transform.localScale = Vector3.one;
                    CreateDiceFromValue diceScript = diceGameObject.transform.Find("RealDice").GetComponent<CreateDiceFromValue>();
                    diceScript.Init(diceValue, 1.3f);

                    yield return new WaitForSeconds(0.2f);
                    // Gives the roll 0.2 seconds to start, then polls Rolling every frame. The
                    // result is held for 1.5 seconds before the dice object is destroyed.
                    while (diceScript.Rolling())
                    {
                        yield return null;
                    }

                    yield return new WaitForSeconds(1.5f);

                    GameObject.Destroy(diceGameObject);
                }
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
            #endregion

            //need to be initialized after players enter battle
            OverlapUIManager.Instance.InitPanelAtGameStart(controller.dataModel);

            // While syncing, SendAck takes the place of FinishHandler, so the dispatcher's
            // completion callback is not invoked from here.
            if (controller.IS_SYNCING)
            {
                controller.SendAck();
            }
            else
            {
                FinishHandler(cmd);
            }
        }
    }
}
