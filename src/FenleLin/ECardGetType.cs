namespace FenleLin
{
    /// <summary>
    /// How a player got a card during a battle.
    /// </summary>
    public enum ECardGetType
    {
        /// <summary>
        /// Skill is 0, so an unset value reads as Skill.
        /// </summary>
        Skill,
        Robber,
        Block,
    }
}
