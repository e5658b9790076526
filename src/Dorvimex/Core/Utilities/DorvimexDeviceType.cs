namespace Dorvimex.Core.Utilities
{
    /// <summary>
    /// The platform the client runs on; it is sent with the version check and names the asset bundle versions.
    /// </summary>
    public enum DorvimexDeviceType
    {
        /// <summary>
        /// Values follow declaration order, so inserting a member in the middle renumbers the ones
        /// after it.
        /// </summary>
        Unknown,
        Android,
        IOS,
        Standalone,
    }
}
