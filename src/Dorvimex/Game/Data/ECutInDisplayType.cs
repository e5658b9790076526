namespace Dorvimex.Game.Data
{
    /// <summary>
    /// How a cut-in text is displayed.
    /// </summary>
    public enum ECutInDisplayType
    {
        /// <summary>
        /// Sole member, so it is also the enum's default value of zero.
        /// </summary>
        Normal,
    }
}
