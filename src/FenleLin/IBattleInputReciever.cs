using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// The UI side of an input executor: the executor forwards every request for input
    /// and every refresh to it.
    /// </summary>
    public interface IBattleInputReciever
    {
        /// <summary>
        /// Each waiting call passes the executor that is asking, so the receiver can tell which one
        /// it is answering.
        /// </summary>
        void OnWaitingActions(UnityBattleInputExecutorBase input);

        void OnWaitingDirectionInput(UnityBattleInputExecutorBase input, PlayerBase targetPlayer, List<EDirection> direction);

        void OnWaitingBuildWonder(UnityBattleInputExecutorBase input, SelectBuildWonderDA da);

        void OnWaitingDiscard(UnityBattleInputExecutorBase input, PlayerBase targetPlayer, SelectDiscardDA da);

        void OnRefreshData(UnityBattleInputExecutorBase input, EUIType eUIType);

        void OnRefreshTurnTime(int playerIndex, float turnTime);

        void OnAddHistory(BattleHistory history);
    }
}
