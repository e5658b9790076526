namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The kind of a reward as it is given to the player (SingleFinalRewardData).
    /// </summary>
    public enum FinalRewardType
    {
        /// <summary>
        /// Values are implicit from 0, so inserting a member renumbers every member after it.
        /// </summary>
        SpecificCard,
        Money,
        Diamond,
        MissionPoint,
        Experience,
    }
}
