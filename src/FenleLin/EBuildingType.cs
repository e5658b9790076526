namespace FenleLin
{
    /// <summary>
    /// The kind of a building NPC.
    /// </summary>
    public enum EBuildingType
    {
        /// <summary>
        /// This is the only value, and so 0, the default.
        /// </summary>
        None,
    }
}
