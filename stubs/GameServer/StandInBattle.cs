// Stands in for the game's Photon server: one online battle of the run. The client's online battle
// (ClientConnectBattleController, initAsClient) determines no random value and makes none of the inputs only the
// server sends (InitGamePIAction, StartTurnPIAction, PlayerStartTurnPIAction, GameOverPIAction): it waits for them.
// So the server plays the battle with the game's own battle logic (a BattleController set up as the server,
// BattleSetting.initAsServer), feeds it the players' inputs and sends every input it executes, in order, to the
// battle's players.
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core;
using Dorvimex.Game.EntityData;
using FenleLin;

namespace Dorvimex.GameServer
{
    class StandInBattle
    {
        public readonly int roomId;
        // The setting as the players got it.
        public readonly BattleSetting setting;
        public readonly ServerBattleController controller = new ServerBattleController();
        // The deck each human player brought, by player key.
        public readonly Dictionary<string, int> deckKeys = new Dictionary<string, int>();
        // The human players that acknowledged the start of the battle.
        public readonly HashSet<string> acked = new HashSet<string>();
        public bool turnsStarted;
        public bool rewarded;
        // Recorded at the battle's end.
        public CompleteBattleReplay replay;
        // When the players started the clock of the turn they wait in (their last ack); null while it does not run.
        public System.DateTime? clockStart;
        int m_sent;

        public StandInBattle(int roomId, BattleSetting setting)
        {
            this.roomId = roomId;
            this.setting = setting;
        }

        public bool isOver { get { return controller.isOver; } }

        // The battle logic starts: it makes the InitGamePIAction. It tells the players' mission progress to onMissionProgress.
        public void Start(System.Action<string, Dorvimex.Game.Utilities.EMissionRuleType, int, string> onMissionProgress = null)
        {
            BattleSetting serverSetting = ProtoBuf.Serializer.DeepClone(setting);
            serverSetting.initAsServer();
            controller.SetData(serverSetting);
            controller.Init(null, onMissionProgress);
            controller.StartGame();
        }

        // The inputs the battle logic executed since the last call, in order.
        public List<PlayerInputActionBase> TakeNewInputs()
        {
            List<PlayerInputActionBase> fresh = controller.pastPIAQueue.Skip(m_sent).ToList();
            m_sent += fresh.Count;
            return fresh;
        }
    }

    // The game's battle logic as the server plays it: no display, random values determined here, the inputs only the
    // server sends made here.
    class ServerBattleController : BattleController
    {
        public bool isOver;
        public int winnerRace = -1;

        // As BattleController.StartGame with a data model of type Server, less its game log (GameLogHandler.StartGame
        // reads the client's ClientBattleControllerBase.Instance, which does not exist before the client's first
        // battle) and the inputs' refresh (the server has no input executor).
        public override void StartGame()
        {
            startTime = TimeControl.GetNowTime();
            if (battleSetting == null || !battleSetting.isViable)
                throw new DAExecuteExcetion(null, "init setting error, cannot start Game");

            // The server's model: its turn ends wait for the server's next input (SomeoneTurnEndDA), and it records
            // the display actions (BattleDisplayAction).
            dataModel = new BattleModel();
            dataModel.modelType = EBattleModelType.Server;
            dataModel.initModel();

            runtimeModel = new BattleModel();
            runtimeModel.modelType = EBattleModelType.Runtime;
            runtimeModel.initModel();

            runtimeModel.modelState = EBattleModelState.Start;
            dataModel.modelState = EBattleModelState.Start;
            EnqueuePlayerInputAction(new InitGamePIAction());
        }

        // The battle is over when the logic shows its end (after a GameOverPIAction or a ConcedePIAction).
        public override bool EnqueueDisplayAction(DisplayActionBase da)
        {
            GameOverDA gameOver = da as GameOverDA;
            if (gameOver != null && !isOver)
            {
                isOver = true;
                winnerRace = gameOver.winnerRace;
                finishTime = TimeControl.GetNowTime();
                // What the client's GameOverDAHandler does at the end: the players' mission progress for the battle.
                GameOver(gameOver);
            }
            return base.EnqueueDisplayAction(da);
        }
    }
}
