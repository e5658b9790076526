namespace FenleLin
{
    /// <summary>
    /// How an AI personality uses its cards (the AI personality table column AIUsingCardType).
    /// </summary>
    public enum EAIUsingCardType
    {
        /// <summary>
        /// Normal is the only value, so it is also the default (0).
        /// </summary>
        Normal,
    }
}
