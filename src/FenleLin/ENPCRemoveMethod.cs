namespace FenleLin
{
    /// <summary>
    /// How an NPC leaves the map.
    /// </summary>
    public enum ENPCRemoveMethod
    {
        /// <summary>
        /// Clear is 0, the method of an unset field.
        /// </summary>
        Clear,
        Explosion,
    }
}
