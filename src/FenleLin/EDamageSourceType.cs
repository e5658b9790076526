namespace FenleLin
{
    /// <summary>
    /// What a damage comes from.
    /// </summary>
    public enum EDamageSourceType
    {
        /// <summary>
        /// Other is 0, the source of an unset field.
        /// </summary>
        Other,
        CharacterSkill,
        Missile,
        TrapFire,
        TakeMoney,
        Bomb,
        Poison,
        Wonder,
        BlowUp,
        TimeBomb,
        Spirit,
        Banana,
        Demon,
    }
}
