namespace FenleLin
{
    /// <summary>
    /// A direction on the map. The grid directions hold their offset as two digits
    /// (x = value % 10 - 2, y = value / 10 - 2, see EDirectionExtension.GetOffset),
    /// so that Down &lt; Left &lt; Right &lt; Up. Clockwise and Counterclockwise follow the closed road.
    /// </summary>
    public enum EDirection
    {
        /// <summary>
        /// Values below 10 give no real offset (1 gives (-1, -2)), so GetSlotNeighbors skips them.
        /// </summary>
        Clockwise = 1,
        Counterclockwise = 2,

        Down = 12,      // ( 0, -1)
        Left = 21,      // (-1,  0)
        Middle = 22,    // ( 0,  0)
        Right = 23,     // ( 1,  0)
        Up = 32,        // ( 0,  1)
    }
}
