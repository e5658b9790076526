/*
 * Maps a BattleInputType value to the executor class that handles that input source, so a caller
 * can create the right component from a setting. Both replay values share one class. Any value not
 * listed here yields null, so callers must check the result before using it.
 */
using FenleLin;
using UnityEngine;

public static class BattleInputTypeGetter
{
   

    /// <summary>
    /// A chain of equality tests in which each value matches at most one branch, so the order of
    /// the branches does not change the result.
    /// </summary>
    public static System.Type Get(BattleInputType inputType)
    {
        if(inputType == BattleInputType.Local)
        {
            return typeof(LocalBattleInput);
        }
        else if (inputType == BattleInputType.LocalAI)
        {
            return typeof(LocalAIBattleInput);
        }


        else if (inputType == BattleInputType.Connection_Self)
        {
            return typeof(ConnectSelfBattleInput);
        }
        else if (inputType == BattleInputType.Connection_OtherPlayer)
        {
            return typeof(ConnectOtherBattleInput);
        }

        else  if (inputType == BattleInputType.Replay_Self ||
            inputType == BattleInputType.Replay_OtherPlayer)
        {
            return typeof(ReplayBattleInput);
        }
        else if (inputType == BattleInputType.WalkingBot)
        {
            return typeof(WalkingBotInput);
        }
        else if (inputType == BattleInputType.Connection_AI)
        {
            return typeof(ConnectAIBattleInput);
        }
        else if (inputType == BattleInputType.Demo)
        {
            return typeof(DemoBattleInput);
        }
        else if (inputType == BattleInputType.Connection_AI_Self)
        {
            return typeof(ConnectSelfAIBattleInput);
        }

        return null;
    }
}
