namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// The answer of the server to a version check.
    /// </summary>
    public enum VersionCheckResultCode
    {
        /// <summary>
        /// None is 0, the value of a field that was never set.
        /// </summary>
        None,
        Success,
        ClientTooOld,
    }
}
