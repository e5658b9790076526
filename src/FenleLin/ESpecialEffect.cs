namespace FenleLin
{
    /// <summary>
    /// The effects that stay on a character (DisplayerHandler.SetSpecialEffect); effect names are parsed into it.
    /// </summary>
    public enum ESpecialEffect
    {
        /// <summary>
        /// NONE is 0. Parsed names must match these spellings.
        /// </summary>
        NONE = 0,
        JohnJoe,
        FatigueBomb,
        Freeze,
        Secret,
    }
}
