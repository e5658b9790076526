namespace FenleLin
{
    /// <summary>
    /// The role of a battle model: the data model, the runtime (display) model, or the server's model.
    /// </summary>
    public enum EBattleModelType
    {
        /// <summary>
        /// Data is 0, the value of an unset modelType, as in FullMapData's parameterless
        /// constructor.
        /// </summary>
        Data,
        Runtime,
        Server,
    }
}
