namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The kind of a reward while a chest is being opened, before the player's choices make it final.
    /// </summary>
    public enum IntermediateRewardType
    {
        /// <summary>
        /// money is 0, the value of an unset reward type. Values are implicit, so inserting a
        /// member renumbers those after it.
        /// </summary>
        money,
        diamond,
        specificCard,
        selectableCard,
        changeableCard,
        missionPoint,
    }
}
