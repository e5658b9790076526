using Dorvimex.Core.Exceptions;

namespace Dorvimex.PhotonClient.Exceptions
{
    /// <summary>
    /// The connection to the game server failed (encryption or connect error).
    /// </summary>
    [System.Serializable]
    public class ServerConnectionException : DorvimexExceptionBase
    {
        /// <summary>
        /// The message is passed unchanged to DorvimexExceptionBase.
        /// </summary>
        public ServerConnectionException(string message) : base(message) { }
    }
}
