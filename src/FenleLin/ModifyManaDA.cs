/*
 * Changes one player's mana. During preparation a gain collects the player's buff reactions. A
 * loss from a card, a character skill or a wonder step runs the target's anti-robbery check, which
 * can set IsAntiRob and add its own actions. Execute then skips the change when IsAntiRob is set;
 * otherwise it applies the change and keeps the applied amount for logging and display.
 */
using System;
using System.Collections.Generic;

namespace FenleLin
{
    public class ModifyManaDA : DisplayActionBase
    {
        /// <summary>
        /// 若為true  別羞辱強奪/A錢羞辱任務 不算進度
        /// </summary>
        public bool IsAntiRob;
        /// <summary>
        /// The player index.
        /// </summary>
        /// <value>The index of the player.
        /// </value>
        public int playerIndex;
        /// <summary>
        /// Value to display. maybe modify then apply.
        /// </summary>
        public int displayManaValue;
        public bool useSound;
        public bool shouldLog;
        public EModifyManaSourceType manaSource;

        public ModifyManaDA(int playerIndex, int manaValue, EModifyManaSourceType manaSource, bool useSound = false, bool shouldLog = false)
        {
            this.playerIndex = playerIndex;
            this.displayManaValue = manaValue;
            this.manaSource = manaSource;
            this.useSound = useSound;
            this.shouldLog = shouldLog;
        }

        /// <summary>
        /// Does not call the base version; the base ExcuteOutside sets the prepared flag before
        /// calling this, so it still runs once per action.
        /// </summary>
        protected override void PrepareSubActions(BattleModel dataModel)
        {
            // if value > 0, add buff effect
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            PlayerBase player = dataModel.players[playerIndex];

            // A value of 0 adds no sub actions.
            if (displayManaValue > 0)
            {
                subActions.AddRange(player.buffCarrier.OnGetMana(this, dataModel));
            }
            else if (displayManaValue < 0)
            {
                if (manaSource == EModifyManaSourceType.Card ||
                    manaSource == EModifyManaSourceType.CharSkill ||
                    manaSource == EModifyManaSourceType.StepOnWonder)
                {
                    var tgtPlayer = dataModel.getPlayer(playerIndex);

                    List<DisplayActionBase> listDABase;
                    // IsAntiRob takes whatever this check returns, and the actions it lists are
                    // added as sub actions whichever way it answers.
                    IsAntiRob = tgtPlayer.CheckAntiRobbery(int.MinValue, out listDABase);
                    subActions.AddRange(listDABase);
                }
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            PlayerBase player = dataModel.getPlayer(playerIndex);

            // Returning here leaves the player's mana, displayManaValue and the points log
            // unchanged.
            if (IsAntiRob) return;

            // do this before log
            displayManaValue = player.ModifyMana(displayManaValue);

            // Logs the absolute value of what ModifyMana returned: if it returns -30, 30 is logged
            // as points spent.
            if (shouldLog)
            {
                dataModel.Log(ELogType.PointsSpent, playerIndex, Math.Abs(displayManaValue));
            }
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}, Value = {1}]", playerIndex, displayManaValue);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = null;
            // Only wonder-step sources produce an entry; every other source returns an empty,
            // non-null list, so the recorder adds nothing.
            if (manaSource == EModifyManaSourceType.StepOnWonder)
            {
                tmpBattleHistory = new BattleHistory();
                tmpBattleHistory.receiverIndex = playerIndex;
                tmpBattleHistory.showReceiver = true;

                tmpBattleHistory.DAname = GetType().Name;
                newHistorys.Add(tmpBattleHistory);
            }
   

            return (newHistorys);
        }
    }
}
