/*
 * Ends the battle: Execute sets the model to Finish and logs one game result per player, and
 * GetDAHistorys returns a single entry flagged isClear.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class GameOverDA : DisplayActionBase
    {
        public bool isTimeUp;
        public int winnerRace = -1;

        public GameOverDA(int winnerRace,bool isTimeUp=false)
        {
            this.winnerRace = winnerRace;
            this.isTimeUp = isTimeUp;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            dataModel.modelState = EBattleModelState.Finish;

            foreach (var p in dataModel.players)
            {
                // A player wins only when their belongRace equals winnerRace; with the default -1,
                // a player counts as winner only if their race is also -1. isTimeUp is stored but
                // not read here.
                bool isWin = p.info.belongRace == winnerRace ? true : false;
                dataModel.logger.LogGameResult(ELogType.GameResult, p.playerIndex, isWin);
            }
        }

        public override string GetDALog()
        {
            return base.GetDALog() + "GAMEOVER ----------";
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            tmpBattleHistory.isClear = true;
            newHistorys.Add(tmpBattleHistory);
            return (newHistorys);
        }
    }
}
