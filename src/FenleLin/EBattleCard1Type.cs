namespace FenleLin
{
    /// <summary>
    /// Where a BattleCard1 is shown.
    /// </summary>
    public enum EBattleCard1Type
    {
        /// <summary>
        /// None is 0, so an unset EBattleCard1Type field reads as None.
        /// </summary>
        None,
        Hand,
        Deck,
        Slot,
        ActiveSkill,
        InactiveSkill,
    }
}
