namespace FenleLin
{
    /// <summary>
    /// The kind of an NPC standing on a map slot.
    /// </summary>
    public enum ENPCType
    {
        Other,
        /// <summary>
        /// FatigueBombBuff treats BasicBomb and BombSuper alike, as a BasicBombNPC.
        /// </summary>
        BasicBomb,
        BombSuper,
        Banana,
        Roadblock,
        TrapFire,
        TrapFreeze,
        God,
        Building,
    }
}
