namespace FenleLin
{
    /// <summary>
    /// Whether a buff helps or harms its owner.
    /// </summary>
    public enum EBuffUtilityType
    {
        /// <summary>
        /// Positive is 0, the default of an unset field.
        /// </summary>
        Positive,
        Negative,
    }
}
