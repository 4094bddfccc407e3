/*
 * Holds the client id used when requesting access tokens and picks the id to send for a given
 * server. The constructor rejects a null or empty id. GetCalculatedClientId returns ApiClientId
 * for any server older than ServerVersions.v22_1 and the stored ClientId for all others.
 */
namespace VideoOS.Management.VmoClient
{
    using System;

    /// <summary>
    /// Settings available to identify which client id to use when requesting access tokens.
    /// </summary>
    public sealed class ClientTokenSettings : IClientTokenSettings
    {
        /// <summary>
        /// Management Client ID.
        /// </summary>
        public const string ManagementClientId = "VmsAdminClient";

        /// <summary>
        /// Smart Client ID.
        /// </summary>
        public const string SmartClientId = "VmsClient";

        /// <summary>
        /// Api GateWay ID.
        /// <remarks>This id is currently used by the GrantValidator on the backend to handle substituation of clients. It is subject to change.</remarks>
        /// </summary>
        public const string ApiClientId = "GrantValidatorClient";

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientTokenSettings" /> class with the specified client id.
        /// </summary>
        /// <param name="clientId">A value identifying the client. 3PARTY API callers will use the /<see cref="ApiClientId"/> to utilize client-id substitution.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when clientId is null or empty.
        /// </exception>
        public ClientTokenSettings(string clientId)
        {
            // Both null and empty are rejected with ArgumentNullException, so the get-only
            // ClientId is never null or empty after construction.
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentNullException(nameof(clientId));
            }

            // The id is stored as given, and GetCalculatedClientId decides per server whether it
            // is sent. For example, an instance built with SmartClientId yields ApiClientId
            // against a server below v22_1 and SmartClientId against v22_1 or newer.
            this.ClientId = clientId;
        }

        /// <summary>
        /// Gets client id.
        /// </summary>
        public string ClientId { get; }

        /// <summary>
        /// This method adjusts the client id based off the expected behavior of the server.
        /// <remarks>This is an internal method marked public for testing purposes only and is subject to change.</remarks>
        /// </summary>
        /// <param name="serverVersion">Server version.</param>
        public string GetCalculatedClientId(ServerVersion serverVersion) => serverVersion < ServerVersions.v22_1 ? ApiClientId : this.ClientId;
    }
}
