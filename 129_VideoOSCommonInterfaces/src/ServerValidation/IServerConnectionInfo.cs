namespace VideoOS.Common.Interfaces.ServerValidation
{
    /// <summary>
    /// Interface to retrieve server connection information
    /// </summary>
    public interface IServerConnectionInfo
    {
        /// <summary>
        /// Returns if a secure connection is established to a provided management server address
        /// using information from client configs.
        /// </summary>
        /// <param name="serverAddress">The management server's address</param>
        /// <returns>True if HTTPS, false if HTTP or configs are not available for the specified address.</returns>
        bool IsSecureConnection(System.Uri serverAddress);

        /// <summary>
        /// Returns if a secure connection is established to a provided management server address
        /// using information from client configs.
        /// </summary>
        /// <param name="serverAddress">The management server's address</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>True if HTTPS, false if HTTP or configs are not available for the specified address.</returns>
        bool IsSecureConnection(System.Uri serverAddress, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// This event occurs when the client starts retrieving local users during a connection process.
        /// </summary>
        event System.EventHandler<System.EventArgs> RetrieveLocalUserOptions;
    }
}
