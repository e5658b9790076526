namespace FenleLin
{
    /// <summary>
    /// Where a change of mana comes from.
    /// </summary>
    public enum EModifyManaSourceType
    {
        /// <summary>
        /// TurnStart is 0, the source of an unset field.
        /// </summary>
        TurnStart,
        TurnEnd,
        Card,
        CharSkill,
        SellCard,
        ConstructWonder,
        StepOnWonder,
        StepOnSlot,
        God,
    }
}
