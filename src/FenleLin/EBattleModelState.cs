namespace FenleLin
{
    /// <summary>
    /// What a battle model is doing, and so which player input it accepts.
    /// </summary>
    public enum EBattleModelState
    {
        Start,
        WaitingSystemAction,
        AcceptInputAction,
        AcceptDirectionAction,
        AcceptBuildingWonder,
        AcceptDiscard,
        Running,
        NearFinish,
        Finish,
        /// <summary>
        /// None is 9, not 0, so an unset state reads as Start, not None.
        /// </summary>
        None,
    }
}
