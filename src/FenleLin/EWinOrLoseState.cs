namespace FenleLin
{
    /// <summary>
    /// The end of a battle for a player, as BattleGameoverPopup shows it.
    /// </summary>
    public enum EWinOrLoseState
    {
        Win,
        Lose,
        Draw,
    }
}
