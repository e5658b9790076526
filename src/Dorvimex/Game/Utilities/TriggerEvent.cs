namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The map and card events that have a sound and an effect; the names are the effect prefab names
    /// (AudioResource.GetEffectName). NONE has neither.
    /// </summary>
    public enum TriggerEvent
    {
        /// <summary>
        /// NONE is zero, the value of an unset field; the rest count up by one, so inserting a
        /// member renumbers all after it.
        /// </summary>
        NONE = 0,
        SmallBoom,
        BigBoom,
        Posion,
        DropDown,
        PutNPC,
        NPCLeave,
        GodGoodLeave,
        GodBadLeave,
        HouseBuild,
        HouseBreak,
        MoneyChange_Small,
        MoneyChange_Middle,
        MoneyChange_Big,
        GetCard,
        GetFromSquare,
        CardDeck_DeleteCard,
        Dice,
        PlayerMove,
        Teleport,
        TurnRound,
    }
}
