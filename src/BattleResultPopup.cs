/*
 * Runs the battle result popup. It builds one BattleResultPlayerInfo panel per player, chains
 * their staged animations to the popup's Animator, and handles the buttons shown afterward. Init
 * picks online or local setup, and both wire multicast Actions so that one call starts a stage on
 * every panel. A shared counter waits until each panel has finished before the popup moves on. The
 * order runs from the HP scroll through the winner or draw animation, the ELO scroll, the step-one
 * animation and the log counters, to the step-two animation, buttons and rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using FenleLin;
using System;
using ExitGames.Client.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Core;

public class BattleResultPopup : UIPopupBase {

    public GameObject battleResultPlayerInfoPre;
    public GameObject battleRewardPre_Chest;
    public GameObject battleRewardPre_Money;
    public GameObject tiePanel;
    public GameObject nextBattleBtn;
    public GameObject historyBtn;
    public GameObject OKBtn;
    public GameObject SkipBtn;

    public Text gameModeText;
    public Text totalTurnsText;
    public Text totalTimeText;

    /// <summary>
    /// Multicast delegates rebuilt by each Init. Every panel adds its own handler, so one invoke
    /// reaches all panels.
    /// </summary>
    private Action SkipAnimation;
    private Action AfterAnimation1;

    private Action ScrollTextStep1_1Start;
    private Action ScrollTextStep1_2Start;

    private Action AfterScrollHp;

    /// <summary>
    /// Only the online path fills this list, so the add-friend action sends nothing after a local
    /// battle.
    /// </summary>
    List<PlayerBase> rivals = new List<PlayerBase>();

    public Transform leftRoot;
    public Transform rightRoot;
    public Transform rewardRoot;
    public FinishBattleEvent finishBattleEvent;

    /// <summary>
    /// Keeps OnShowAnimationOver from starting the result sequence a second time until the next
    /// Init.
    /// </summary>
    bool animationAlreadyShow = false;
    /// <summary>
    /// Decides whether the next-battle button appears once the animations end.
    /// </summary>
    bool isConnect;
    /// <summary>
    /// Counts panels that have reported a finished stage. Both barriers in the setup methods
    /// increment it and reset it to 0 once it reaches the player count.
    /// </summary>
    int counter = 0;
    public override bool AutoHideByBlackBackground {
        get {
            return false;
        }
    }

    /// <summary>
    /// Resets state left from any previous result and then builds the panels; both roots stay
    /// hidden until ShowAllPlayerInfo. A reconnect controller forces isConnect back to false after
    /// Init_Connect set it true, so the next-battle button stays hidden after a reconnected game.
    /// </summary>
    public void Init(FenleLin.BattleModel battleModel, FenleLin.GameOverDA da) {
        ClearObjects();
        rivals.Clear();
        animationAlreadyShow = false;
        tiePanel.gameObject.SetActive(false);

        leftRoot.gameObject.SetActive(false);
        rightRoot.gameObject.SetActive(false);

        if (ClientBattleControllerBase.Instance.GetConnectionType() == EBattleConnectionType.Online) {
            Init_Connect(battleModel, da);
            foreach (PlayerBase player in battleModel.players) {
                if (ClientBattleControllerBase.Instance.playerInputs[player.playerIndex].isSelf) {
                    continue;
                }
                rivals.Add(player);
            }
        } else {
            Init_Local(battleModel, da);
        }

        if (ClientBattleControllerBase.Instance.GetType() == typeof(ClientReConnectBattleController)) {
            isConnect = false;
        }

        gameModeText.GetComponent<LocalizationWithParam>().Init(new string[] { ClientBattleControllerBase.Instance.battleSetting.gameMode.ToString() });
        totalTurnsText.GetComponent<LocalizationWithParam>().Init(new string[] { battleModel.turnCount.ToString() });
        TimeSpan gameTime = ClientBattleControllerBase.Instance.GetGameTime();
        string gameTimeString = TimeControl.GetTimeFormat0(gameTime);
        totalTimeText.GetComponent<LocalizationWithParam>().Init(new string[] { gameTimeString });
    }

    void ClearObjects() {
        foreach (Transform child in leftRoot) {
            Destroy(child.gameObject);
        }
        foreach (Transform child in rightRoot) {
            Destroy(child.gameObject);
        }
        foreach (Transform child in rewardRoot) {
            Destroy(child.gameObject);
        }
    }

    void ClearAfterClose() {
        finishBattleEvent = null;
        popupState = 0;
    }

    /// <summary>
    /// Online setup: the local player's panel goes to leftRoot and every other panel goes to
    /// rightRoot. The second loop runs after the first because delegates are immutable. A copy of
    /// ScrollTextStep1_2Start taken inside the first loop would hold only the panels added so far.
    /// </summary>
    void Init_Connect(FenleLin.BattleModel battleModel, FenleLin.GameOverDA da) {
        isConnect = true;
        SkipAnimation = null;
        AfterScrollHp = null;
        AfterAnimation1 = null;
        ScrollTextStep1_1Start = null;
        ScrollTextStep1_2Start = null;
        SetBtnBeforeAnimation();
        List<BattleResultPlayerInfo> playerInfos = new List<BattleResultPlayerInfo>();
        foreach (PlayerBase player in battleModel.players) {
            GameObject obj;
            bool isLocal = false;
            if (ClientBattleControllerBase.Instance.playerInputs[player.playerIndex].isSelf) {
                obj = Instantiate(battleResultPlayerInfoPre, leftRoot);
                isLocal = true;
            } else {
                obj = Instantiate(battleResultPlayerInfoPre, rightRoot);
            }

            BattleResultPlayerInfo info = obj.GetComponent<BattleResultPlayerInfo>();
            info.SetData(player, battleModel.logger, finishBattleEvent, isLocal, da.winnerRace == player.info.belongRace);
            // A winnerRace of -1 marks a draw, and AfterScrollHp becomes DrawAnimationStart alone.
            // Otherwise each panel's ShowWinner is added, which is null for losers, so only the
            // winner's trigger runs.
            if (da.winnerRace == -1) {
                AfterScrollHp = DrawAnimationStart;
            }
            else {
                AfterScrollHp += info.ShowWinner;
            }

            info.AfterScrollingAnimation1Delegate = new Action(AnimationStep1Start);
            // Barrier for stage two. With two players, the first report makes counter 1 and the
            // second makes it 2, which calls AnimationStep2Start once and resets the counter.
            info.AfterScrollingAnimation2Delegate = new Action(() => {
                counter++;
                if (counter >= battleModel.players.Count) {
                    AnimationStep2Start();
                    counter = 0;
                }
            });
            ScrollTextStep1_1Start += info.ScrollingTextStep1;
            ScrollTextStep1_2Start += info.ScrollingELO;
            AfterAnimation1 += info.ScrollingTextStep2;
            SkipAnimation += () => {
                info.SkipScrollingAnim();
            };
            playerInfos.Add(info);
        }

        for (int i = 0; i < playerInfos.Count; i++) {
            // The end of any panel's winner animation starts the ELO scroll on all panels.
            playerInfos[i].AfterShowWinnerDelegate = ScrollTextStep1_2Start;
            // Barrier for stage one: AfterScrollHp runs once, after the last panel's HP scroll.
            playerInfos[i].AfterScrollHPDelegate = new Action(() => {
                counter++;
                if (counter >= battleModel.players.Count) {
                    AfterScrollHp.Invoke();
                    counter = 0;
                }
            });
        }
    }

    /// <summary>
    /// Uses the same wiring as Init_Connect but calls SetData_Local. When the account has a player
    /// entity, the self panel goes left and popupState gets one value if that player's race won and
    /// another if not. Without an entity, panels are placed by belongRace parity.
    /// </summary>
    void Init_Local(FenleLin.BattleModel battleModel, FenleLin.GameOverDA da) {
        isConnect = false;
        SkipAnimation = null;
        AfterAnimation1 = null;
        AfterScrollHp = null;
        ScrollTextStep1_1Start = null;
        ScrollTextStep1_2Start = null;
        SetBtnBeforeAnimation();
        List<BattleResultPlayerInfo> playerInfos = new List<BattleResultPlayerInfo>();
        foreach (PlayerBase player in battleModel.players) {
            GameObject obj;
            bool isLocal = false;
            PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
            if (playerData.playerDBEntity != null) {
                if (ClientBattleControllerBase.Instance.playerInputs[player.playerIndex].isSelf) {
                    obj = Instantiate(battleResultPlayerInfoPre, leftRoot);
                    isLocal = true;

                    if (da.winnerRace == player.info.belongRace) {
                        popupState = 101;
                    } else {
                        popupState = 103;
                    }
                }
                else {
                    obj = Instantiate(battleResultPlayerInfoPre, rightRoot);
                }
            }
            else {
                // For example, belongRace 0 and 2 go left and are treated as local, while 1 goes
                // right.
                if (player.info.belongRace % 2 == 0) {
                    obj = Instantiate(battleResultPlayerInfoPre, leftRoot);
                    isLocal = true;
                }
                else {
                    obj = Instantiate(battleResultPlayerInfoPre, rightRoot);
                }
            }

            BattleResultPlayerInfo info = obj.GetComponent<BattleResultPlayerInfo>();
            info.SetData_Local(player, battleModel.logger, finishBattleEvent, isLocal, da.winnerRace == player.info.belongRace);
            if (da.winnerRace == -1) {
                AfterScrollHp = DrawAnimationStart;
            } else {
                AfterScrollHp += info.ShowWinner;
            }

            info.AfterScrollingAnimation1Delegate = new Action(AnimationStep1Start);
            info.AfterScrollingAnimation2Delegate = new Action(() => {
                counter++;
                if (counter >= battleModel.players.Count) {
                    AnimationStep2Start();
                    counter = 0;
                }
            });
            ScrollTextStep1_1Start += info.ScrollingTextStep1;
            ScrollTextStep1_2Start += info.ScrollingELO;
            AfterAnimation1 += info.ScrollingTextStep2;
            SkipAnimation += () => {
                info.SkipScrollingAnim();
            };
            playerInfos.Add(info);
        }

        for (int i = 0; i < playerInfos.Count; i++) {
            playerInfos[i].AfterShowWinnerDelegate = ScrollTextStep1_2Start;
            playerInfos[i].AfterScrollHPDelegate = new Action(() => {
                counter++;
                if (counter >= battleModel.players.Count) {
                    AfterScrollHp.Invoke();
                    counter = 0;
                }
            });
        }
    }

    /// <summary>
    /// Adds one money widget per valid money reward and skips other reward types. It then adds one
    /// chest widget when the chest status is normal or full, with isFull set only for full.
    /// popupState is incremented even when ev is null.
    /// </summary>
    void ShowReward(FinishBattleEvent ev) {

        if (ev != null) {
            // The null-conditional makes a missing finalReward compare as false, so the money loop
            // does not run.
            if (ev.finalReward?.rewards.Count > 0) {
                DorvimexLogger.Log("<color=cyan>" + ev.finalReward.rewards.Count + "</color>");
                foreach (var reward in ev.finalReward.rewards) {
                    bool isValid = reward.CheckValid();

                    if (!isValid) {
                        continue;
                    }

                    if (reward.rewardType == FinalRewardType.Money) {
                        GameObject obj = Instantiate(battleRewardPre_Money, rewardRoot);
                        obj.GetComponent<BattleRewardPre_Money>().SetData(reward.quantity);
                    }
                }
            }
            if (ev.chestStatus == EAfterBattleChestStatus.WinnerChest_Normal || ev.chestStatus == EAfterBattleChestStatus.WinnerChest_Full) {
                bool isFull = (ev.chestStatus == EAfterBattleChestStatus.WinnerChest_Full) ? true : false;
                GameObject obj = Instantiate(battleRewardPre_Chest, rewardRoot);
                obj.GetComponent<BattleRewardPre_Chest>().SetData(ev.chestDBEntity, isFull);
            }
        }
        popupState++;
    }

    /// <summary>
    /// SetParent keeps the world position by default, so the local position and scale are reset to
    /// put the effect at the parent's origin at unit scale.
    /// </summary>
    void CreateWinnerEffect(Transform parent) {
        GameObject obj = StaticDataGetter.LoadEffectObject("BattleResultWinner");
        obj.transform.SetParent(parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Hides the game-over bar and fires the trigger that leads into the scrolling sequence, once
    /// per Init.
    /// </summary>
    public override void OnShowAnimationOver() {
        if (!animationAlreadyShow) {
            base.OnShowAnimationOver();

            OverlapUIManager.Instance.HideBar<GameOverBar>();
            Animator.SetTrigger("BeforeScrollTextAnimation");
            animationAlreadyShow = true;
        }
    }

    public void ShowAllPlayerInfo() {
        leftRoot.gameObject.SetActive(true);
        rightRoot.gameObject.SetActive(true);
    }

    public void ScrollTextAnimation() {
        ScrollTextStep1_1Start?.Invoke();
    }

    /// <summary>
    /// Compares arena levels, not raw ELO, for the local account. Going from level 3 to 4 pops up
    /// the level-up panel and hands it the callback, while 4 to 4 or a drop calls the callback
    /// directly. With no battle event or no ELO table, the callback runs at once.
    /// </summary>
    public void ShowArenaLevelUpAlert(Action AfterArenaLevelUpCallback) {
        if (finishBattleEvent != null) {
            if (finishBattleEvent.eloTable != null) {
                PlayerELOChange changeElo = finishBattleEvent.eloTable[ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey];
                int originElo = ArenaExcelManager.Instance.GetDataByELO(changeElo.originElo).arenaLv;
                int eloAfterBattle = ArenaExcelManager.Instance.GetDataByELO(changeElo.afterElo).arenaLv;
                if (eloAfterBattle - originElo >= 1) {
                    OverlapUIManager.Instance
                        .PopupDirectly<ArenaLevelUpAlertPanel>()
                        .Init(originElo, eloAfterBattle, AfterArenaLevelUpCallback);
                } else {
                    AfterArenaLevelUpCallback?.Invoke();
                }
            } else {
                AfterArenaLevelUpCallback?.Invoke();
            }
        }
        else {
            AfterArenaLevelUpCallback?.Invoke();
        }
    }

    public void SetBtnBeforeAnimation() {
        SkipBtn.SetActive(false);
        OKBtn.SetActive(false);
        nextBattleBtn.SetActive(false);
    }
    /// <summary>
    /// Next battle is offered only when isConnect is still true, which means online and not
    /// reconnected.
    /// </summary>
    public void SetBtnAfterAnimation() {
        SkipBtn.SetActive(false);
        OKBtn.SetActive(true);
        nextBattleBtn.SetActive(isConnect);
    }
    public void ShowTiePanel() {
        tiePanel.SetActive(true);
    }

    /// <summary>
    /// Sets the trigger only while the Animator is not already in AnimationStep1.
    /// </summary>
    public void DrawAnimationStart() {
        if (Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.AnimationStep1")) {
            Animator.SetTrigger("Draw");
        }
    }

    /// <summary>
    /// Every panel calls this when its ELO scroll ends, so the state check avoids setting the
    /// trigger again while AnimationStep1 is playing.
    /// </summary>
    public void AnimationStep1Start() {
        if (Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.AnimationStep1")) {
            Animator.SetTrigger("ShowResultStep1");
        }
    }

    public void AnimationStep2Start() {
        if (Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.AnimationStep2")) {
            Animator.SetTrigger("ShowResultStep2");
        }
    }

    /// <summary>
    /// Starts the log counter scroll on every panel and makes skipping available from this point.
    /// </summary>
    public void Animation1Over() {
        AfterAnimation1?.Invoke();
        SkipBtn.SetActive(true);
    }

    /// <summary>
    /// Shows the final buttons and, when a battle event exists, the rewards.
    /// </summary>
    public void Animation2Over() {
        SetBtnAfterAnimation();
        if (finishBattleEvent != null) {
            ShowReward(finishBattleEvent);
        }
    }

    /// <summary>
    /// The callback runs only after any arena level-up alert. It closes the history popup, finishes
    /// the battle, and starts the next game from the finish callback.
    /// </summary>
    public void OnClick_NextGame() {
        Action callback = new Action(() => {
            OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>().Close();
            BattleBridgeController.Instance.FinishBattle(() => {
                StartCoroutine(OverlapUIManager.Instance.GetPanel<NewMatchMakingPanel>().DirectlyToNextGame());
            });
        });
        ShowArenaLevelUpAlert(callback);
    }

    public void OnClick_BackToMenu() {
        Action callback = new Action(() => {
            OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>().Close();
            BattleBridgeController.Instance.FinishBattle();
        });
        ShowArenaLevelUpAlert(callback);
    }

    public void OnClick_AddFriend() {
        if (rivals.Count > 0) {
            foreach (var rival in rivals) {
                ConnectionController.Instance.SendAddFriendRequest(rival.info.playerAccountId);
            }
        }
    }

    public void OnClick_Emoji() {
    }

    /// <summary>
    /// Stops every panel's scrolling and fills in the final numbers. It then fires Skip unless the
    /// Animator is already in AfterAnimation, and finishes the sequence directly.
    /// </summary>
    public void OnClick_Skip() {
        SkipAnimation();
        if (Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.AfterAnimation")) {
            Animator.SetTrigger("Skip");
        }
        Animation2Over();
    }

    /// <summary>
    /// Clears the stored event and popupState after the base hide runs.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        ClearAfterClose();
    }
}
