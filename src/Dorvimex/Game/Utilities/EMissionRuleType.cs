namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// What makes a mission progress (the mission table column ruleType).
    /// </summary>
    public enum EMissionRuleType
    {
        /// <summary>
        /// Values are implicit from 0 in this order, so inserting a member renumbers every member
        /// after it.
        /// </summary>
        AttendBattle_Any,
        AttendBattle_WithType,
        Victory_Any,
        Victory_WithType,
        UseCard_Any,
        UseCard_WithRarity,
        UseCharacterSkill,
        CauseDamage,
    }
}
