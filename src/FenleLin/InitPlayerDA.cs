/*
 * Creates the battle's players from playerInfoList and places them on the map. Execute builds one
 * PlayerBase per info in list order and initializes each with the same seed. It then starts the
 * model logger and gives each player its start slot, direction and starting mana from the matching
 * map start point. It needs the map already set in dataModel.mapData, and the model is left
 * accepting input only if no check throws.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class InitPlayerDA : DisplayActionBase
    {
        public List<BattlePlayerInfo> playerInfoList;
        public int seed;

        public InitPlayerDA(List<BattlePlayerInfo> playerInfoList, int seed)
        {
            this.playerInfoList = playerInfoList;
            this.seed = seed;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            
            if (playerInfoList == null || playerInfoList.Count == 0)
            {
                throw new DAExecuteExcetion(this, "No PlayerInfo input");
            }
            DorvimexLogger.Log("playerInfoList.count = "+ playerInfoList.Count);

            // Indices follow list order from 0; the log line below prints the index after it is
            // incremented, so the first player logs 1.
            int playerIndex = 0;


            foreach (BattlePlayerInfo pInfo in playerInfoList)
            {
               
                PlayerBase player = new PlayerBase(playerIndex)
                {
                    info = pInfo,
                    modelType = dataModel.modelType
                };

                // Stored as a delegate, so each player looks up its opponent through the model
                // whenever it calls it.
                player.GetOpponentPlayerBase = dataModel.GetOpponentPlayer;
                player.init(seed);

                playerIndex += 1;
                dataModel.players.Add(player);
                DorvimexLogger.Log("Add one player with index = "+ playerIndex);
            }
            
            dataModel.InitLogger();
            for (int pIndex = 0; pIndex < dataModel.players.Count; pIndex++)
            {
                if (pIndex < 0 || pIndex >= dataModel.players.Count)
                {
                    throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
                }
                // Player i uses startPoints[i]; a map with fewer start points than players throws
                // here.
                if (pIndex < 0 || pIndex >= dataModel.mapData.startPoints.Count)
                {
                    throw new DAExecuteExcetion(this, "Position Not exist");
                }
                var tmpPlayer = dataModel.players[pIndex];
                var start = dataModel.mapData.startPoints[pIndex];
                var currentSlot = dataModel.mapData.getSlot(start.x, start.y);

                tmpPlayer.currentSlot = currentSlot;
                tmpPlayer.currentDirection = start.startDirection;
                tmpPlayer.currentMana = Dorvimex.Game.Utilities.GameDefinitions.Instance.BATTLE_STARTING_MANA;  //玩家預設金錢的部分

                tmpPlayer.SetCircularDirection(dataModel.mapData);   //畫順時鐘 逆時鐘用的

                // Every player after index 0 gets the bonus: with three players, indices 1 and 2
                // both start with BATTLE_STARTING_MANA plus BATTLE_SECOND_PLAYER_GAIN_MANA.
                if (pIndex > 0)  //第二個玩家多給錢錢
                {
                    tmpPlayer.currentMana += Dorvimex.Game.Utilities.GameDefinitions.Instance.BATTLE_SECOND_PLAYER_GAIN_MANA;
                }
            }
           



            dataModel.modelState = EBattleModelState.AcceptInputAction;
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            tmpBattleHistory.isClear = true;
            tmpBattleHistory.DAname = GetType().Name;
            newHistorys.Add(tmpBattleHistory);
            return (newHistorys);
        }
        #region Overrides
        #endregion
    }
}
