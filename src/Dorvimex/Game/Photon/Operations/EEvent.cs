namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Event codes of the game events.
    /// Shares one numbering with OperationCode, EOperation, PhotonOperationCode, PhotonEventCode and the
    /// literal codes of the operation classes (see OperationCode).
    /// </summary>
    public enum EEvent : byte
    {
        /// <summary>
        /// Used as PhotonEventCode.UpdateNewMissionEvent, so 80 must stay free in the shared
        /// numbering.
        /// </summary>
        UpdateNewMission = 80,
    }
}
