/*
 * Marks a damage reflection for the history. ReceiveDamageDA creates it with the damaged player as
 * playerIndex, the original caster as reflectTargetIndex and the helmet card ID. Execute only
 * checks playerIndex and changes nothing. GetDAHistorys returns one isSub entry whose receiver is
 * playerIndex and whose specialCase holds the card ID as text.
 */
using System;
using System.Collections.Generic;

namespace FenleLin
{
    public class ReflectDamageDA : DisplayActionBase
    {
        public int playerIndex;
        public int reflectTargetIndex;
        public DamageData damage;
        public int useCard_ID;  //使用反彈的卡號

        public ReflectDamageDA(int playerIndex, int reflectTargetIndex, int useCard_ID)
        {
            this.playerIndex = playerIndex;
            this.reflectTargetIndex = reflectTargetIndex;
            this.useCard_ID = useCard_ID;
        }

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            /// 不用做任何事情 只是用來指定反彈傷害對象 HA資訊紀錄用
        }

        //指定傷害對象的HA 紀錄資料
        //使用的卡牌ID 放在specialcase 存入
        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            // reflectTargetIndex is not written into the entry; only the reflecting player and the
            // card ID are.
            tmpBattleHistory.isSub = true;
            tmpBattleHistory.specialCase = useCard_ID.ToString();
            ///頭盔，反傷魔法  => 反彈機率 增傷機率$

            tmpBattleHistory.receiverIndex = playerIndex;
            tmpBattleHistory.DAname = GetType().Name;
            newHistorys.Add(tmpBattleHistory);

            return (newHistorys);
        }

        #region Overrides
        #endregion
    }
}
