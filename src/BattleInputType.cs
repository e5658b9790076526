/// <summary>
/// Who gives the input of a player of a battle (BattleInputTypeGetter gives the executor of each).
/// LocalPlayer is the human of a local battle, the same as Local.
/// </summary>
public enum BattleInputType
{
    Local,
    /// <summary>
    /// Same value as Local, so the two compare equal and cannot both be switch cases.
    /// </summary>
    LocalPlayer = Local,
    LocalAI,
    WalkingBot,
    Demo,
    Connection_Self,
    Connection_OtherPlayer,
    Connection_AI,
    Connection_AI_Self,
    Replay_Self,
    Replay_OtherPlayer,
}
