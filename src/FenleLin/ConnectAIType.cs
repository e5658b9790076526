namespace FenleLin
{
    /// <summary>
    /// How the AI player of an online battle is played: by the server, or as if it were another player.
    /// </summary>
    public enum ConnectAIType
    {
        /// <summary>
        /// Values are implicit (0, 1); reordering changes any stored or sent number.
        /// </summary>
        ServerSideAI,
        PretentPvAI,
    }
}
