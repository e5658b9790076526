namespace Dorvimex.PhotonClient
{
    /// <summary>
    /// The connection state of the DorvimexPhotonClient.
    /// </summary>
    public enum PhotonClientState
    {
        /// <summary>
        /// None is first, so default(PhotonClientState) is None rather than NotConnected.
        /// </summary>
        None,
        NotConnected,
        TryToConnect,
        Connecting,
        Connected,
        VersionChecking,
        VersionChecked,
        Logging,
        LoggedIn,
        FailToConnect,
    }
}
