namespace FenleLin
{
    /// <summary>
    /// The input a tutorial battle forces on the player.
    /// </summary>
    public enum ETutorialPIAType
    {
        /// <summary>
        /// RollDice is 0, the input of an unset field.
        /// </summary>
        RollDice,
        UseCard,
        UseSlotDeckCard,
        UseActiveSkill,
    }
}
