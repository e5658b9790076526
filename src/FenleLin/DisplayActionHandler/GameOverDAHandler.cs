/*
 * Plays the end-of-battle sequence and hands off to the result screen. It shows the game-over bar
 * and then either marks the winner or, when time ran out, hides the input panel first. It waits
 * for the bar, waits with growing delays for an online result event, and plays win or loss audio
 * for the local player. A won tutorial also gets a locally built result. Finally it hides battle
 * UI, prepares the result popup, takes a blurred screenshot whose callback opens that popup and
 * turns off the battle cameras, and tells the controller the game is over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using System;
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;


namespace FenleLin.DisplayActionHandler
{
    /// <summary>
    /// 這是輔助分派器，運行在播放端，讓一個動畫演出設定檔可以分派出一個動態的特效、動畫、或指令
    /// </summary>
    /// 
    public class GameOverDAHandler : ClientDAHandlerBase<GameOverDA>
    {
        public GameOverDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(GameOverDA cmd, ClientBattleControllerBase controller)
        {
            bool isAnimOver = false;
            // The bar's completion callback only sets isAnimOver. The wait on that flag comes
            // later, so winner marking and the UI refresh happen while the bar animates.
            GameOverBar gameOverBar = OverlapUIManager.Instance.ShowBar<GameOverBar>(() =>
            {
                isAnimOver = true;
            });

            if (!cmd.isTimeUp)
            {
                DisplayerHandler.Instance.SetWinner(controller, cmd.winnerRace);
            }
            else
            {
                BattleInputPanel1 panel1 = OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel);
                bool isAnimOver_2 = false;

                panel1.Anim_HidePanel(() =>
                {
                    isAnimOver_2 = true;
                });
                // On the time-up path the coroutine blocks here until the input panel's hide
                // animation completes, before the game-finish calls below.
                while (!isAnimOver_2)
                {
                    yield return null;
                }
            }

            DisplayerHandler.Instance.OnGameFinish();
            controller.RefreshInputs(EUIType.GameOver);
            DorvimexLogger.LogError("GameOver!!");
            while (!isAnimOver)
            {
                yield return null;
            }


            controller.finishTime = TimeControl.GetNowTime(); // start to calculate consume time for server
            BattleResultPopup battleResultPopup = OverlapUIManager.Instance.GetPanel<BattleResultPopup>(EUIPanelType.Popup);
            if (controller.GetConnectionType() == EBattleConnectionType.Online)
            {
                float waitTime = 1;
                // Backoff for the server's result: the condition is checked before each wait,
                // giving waits of 1, 2, 4, 8 and then 16 seconds, at most 31 seconds in total.
                // After that the code continues even if finishBattleEvent is still null.
                // Non-online battles skip this loop.
                while ((battleResultPopup.finishBattleEvent == null) && (waitTime <= 16))
                {
                    //Wait to receive GameOver Operation
                    yield return new WaitForSeconds(waitTime);
                    waitTime *= 2;
                }
            }


            PlayerBase me = null;
            // The local player is the one whose input executor has isSelf set. The audio's win
            // flag is whether the winning race equals that player's race. If no input is isSelf,
            // me stays null.
            foreach (PlayerBase player in controller.dataModel.players)
            {
                if (ClientBattleControllerBase.Instance.playerInputs[player.playerIndex].isSelf)
                {
                    AudioManager.Instance.PlayBattleOver(cmd.winnerRace == player.info.belongRace);
                    me = player;
                    break;
                }
            }
            // This branch reads me.info, so it relies on a self player having been found above.
            // Only a won tutorial builds its result event locally.
            if (controller.GetConnectionType() == EBattleConnectionType.Tutorial && cmd.winnerRace == me.info.belongRace)
            {
                FinalRewardData finalReward = new FinalRewardData();
                string chestType;
                // These three tutorial controller types get the "first" chest type; every other
                // tutorial controller gets "free_special".
                if (controller is ClientTutorialFakeBattleController_Mei || controller is ClientTutorialFakeBattleController_NewMei_Battle_1 || controller is ClientTutorialFakeBattleController_Hora)
                {
                    chestType = "first";
                }
                else
                {
                    chestType = "free_special";
                }
                ChestDBEntity chestDBEntity = new ChestDBEntity()
                {
                    PlayerKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey,
                    ArenaLv = 0,
                    ChestTypeID = chestType,
                    SendToClient = true,
                    ActiveStatus = EChestActiveStatus.Cycle_Idle,
                    obtainFromType = EChestObtainFromType.Special
                };
                string myId = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey;
                
                    PlayerELOChange tempPlayerELOChange = new PlayerELOChange()
                { 
                    originElo = 0,
                    afterElo = 1,
                    battleResult = EBattleResult.Win,
                    eloChange = 1

                };
                Dictionary<string, PlayerELOChange> tempPlayerELOChangeDic = new Dictionary<string, PlayerELOChange>() {{myId, tempPlayerELOChange}};
                Dictionary<string, PlayerELOChange> playerELOChangeDic;
                // Only the NewMei_Battle_AI tutorial controller passes an ELO map: one entry for
                // the local player key, going from 0 to 1 as a win. Other tutorials pass null.
                if (controller is ClientTutorialFakeBattleController_NewMei_Battle_AI)
                {
                    playerELOChangeDic = tempPlayerELOChangeDic;
                }
                else
                {
                    playerELOChangeDic = null;
                }

                // Tutorial battles are not Online, so the wait loop above was skipped. This event
                // is stored on the result popup before its Init call below.
                battleResultPopup.finishBattleEvent = new FinishBattleEvent(GameOPResultCode.Success, playerELOChangeDic, EAfterBattleChestStatus.WinnerChest_Normal, 0, null, chestDBEntity);
            }
            OverlapUIManager.Instance.ClosePopupDirectly<BattleOptionPanel>();
            OverlapUIManager.Instance.HidePanel<BattleInputPanel1>();
            // The history popup goes into the exclusion list so HideAllUIBase below leaves it
            // visible.
            List<UIBarBase> excludeL = new List<UIBarBase>();
            excludeL.Add(OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>(EUIPanelType.Panel));
            battleResultPopup.Init(controller.runtimeModel, cmd);

            
            // One frame passes between initializing the result popup and taking the screenshot.
            yield return null;


            BlurEffect blurScriptObject = controller.battleCamera.GetComponent<BlurEffect>();
            BlurEffect blurScriptMap = controller.battleCamera.GetComponent<MapSlotCamera>().MapSlotCam.GetComponent<BlurEffect>();

            List<BlurEffect> blurs = new List<BlurEffect>();
            // blurs and blurImages pair by position: the map camera's blur goes with image 0 and
            // the battle camera's blur with image 1.
            blurs.Add(blurScriptMap);
            blurs.Add(blurScriptObject);

            List<int> blurImages = new List<int>();
            blurImages.Add(0);
            blurImages.Add(1);

            // Runs once the screenshot is done. It opens the result popup and disables both the
            // battle camera and the map slot camera.
            Action newCallBack = delegate
            {
                OverlapUIManager.Instance.PopupDirectly<BattleResultPopup>(null);
                controller.battleCamera.enabled = false;
                controller.battleCamera.GetComponent<MapSlotCamera>().MapSlotCam.enabled = false;
            };
            OverlapUIManager.Instance.HideAllUIBase<UIBarBase>(excludeL);
            OverlapUIManager.Instance.HideAllUIBase<UICutInBase>();
            ScreenShotManager.Instance.TakeScreenShot(blurs, blurImages, newCallBack
                );

            // GameOver and FinishHandler run right after the screenshot is requested, without
            // waiting for newCallBack.
            controller.GameOver(cmd);
            FinishHandler(cmd);
        }
    }
}
