/*
 * Installs the battle map: Execute builds a fresh FullMapData from the carried one, initializes it
 * and resets the turn counter to 0. GetDAHistorys returns one isClear entry named after this type.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class InitMapDA : DisplayActionBase
    {
        public FullMapData mapData;

        public InitMapDA(FullMapData mapData)
        {
            this.mapData = mapData;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            // Copies the listed fields into a new object whose modelType comes from the model, not
            // from the carried map; init runs on it only after it is assigned to
            // dataModel.mapData.
            dataModel.mapData = new FullMapData()
            {
                originListData = mapData.originListData,
                startPoints = mapData.startPoints,
                cameraData = mapData.cameraData,
                modelType = dataModel.modelType,
                originSundryData = mapData.originSundryData,
            };

            dataModel.mapData.init();

            // init game status
            dataModel.turnCount = 0;
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[MapData = {0}]", mapData.ToString());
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

    }
}
