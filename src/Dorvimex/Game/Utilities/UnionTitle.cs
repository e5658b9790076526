namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The rank of a member of a union.
    /// </summary>
    public enum UnionTitle
    {
        /// <summary>
        /// Member is zero, so an unset title means an ordinary member, not the leader.
        /// </summary>
        Member,
        Leader,
    }
}
