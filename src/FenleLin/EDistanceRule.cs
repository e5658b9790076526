namespace FenleLin
{
    /// <summary>
    /// The shape of the range of a card (DistanceStruct.rule); the table columns distanceRule and areaRule use the names.
    /// </summary>
    public enum EDistanceRule
    {
        /// <summary>
        /// NoDistance is 0, the rule of an unset field.
        /// </summary>
        NoDistance,
        RectangleDistance,
        Cross,
        Front,
        Rear,
        FrontAndRear,
        FullMap,
        Wonders,
    }
}
