using System;

namespace FenleLin
{
    /// <summary>
    /// The parts of the battle input panel to refresh (BattleInputPanel1.RefreshUI). Init is sent alone.
    /// Money and Player name the parts a change of mana or a played card shows in; All is every shown
    /// part, without the state changes (StartTurn, BlockInput, GameOver). TurnStarted shows a turn that
    /// started before the display did (a resumed battle): the turn's start and every part.
    /// </summary>
    [Flags]
    public enum EUIType
    {
        Init = 1 << 0,
        GameStart = 1 << 1,
        /// <summary>
        /// Skill and Info may be named before their declaration; the value is 4 | 32 | 64 = 100.
        /// </summary>
        StartTurn = 1 << 2 | Skill | Info,      // with what a turn's start changes: the skill's cooldown, the mana, whose turn
        Dice = 1 << 3,
        Hands = 1 << 4,
        Skill = 1 << 5,
        Info = 1 << 6,
        BlockInput = 1 << 7,
        EndTurn = 1 << 8,
        GameOver = 1 << 9,

        Money = Info,
        Player = Info | Hands | Skill,
        All = Dice | Hands | Skill | Info,
        /// <summary>
        /// The value is 4 | 8 | 16 | 32 | 64 = 124.
        /// </summary>
        TurnStarted = StartTurn | All,
    }
}
