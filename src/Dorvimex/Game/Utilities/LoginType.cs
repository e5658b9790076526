namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// How an account logs in.
    /// </summary>
    public enum LoginType
    {
        /// <summary>
        /// None is zero, so an unset LoginType field reads as None.
        /// </summary>
        None,
        Normal,
        Facebook,
    }
}
