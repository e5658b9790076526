namespace FenleLin
{
    /// <summary>
    /// The kind of a damage (or heal).
    /// </summary>
    public enum EDamageType
    {
        NormalDamage,
        Normal = NormalDamage,  // a normal attack
        /// <summary>
        /// Normal is an alias, so Heal is 1, not 2.
        /// </summary>
        Heal,
        ReflectDamage,
        CostOfWonder,
    }
}
