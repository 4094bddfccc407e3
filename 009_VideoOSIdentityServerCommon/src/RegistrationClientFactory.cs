namespace VideoOS.IdentityServer.Common
{
    using System;
    using System.Net;

    /// <summary>
    /// Factory to create instances of registration client.
    /// </summary>
    public class RegistrationClientFactory : IRegistrationClientFactory
    {
        /// <summary>
        /// Create a registration client for a specific address.
        /// </summary>
        /// <param name="baseAddress">Address to identity provider.</param>
        /// <returns>A registration client.</returns>
        public IRegistrationClient Create(Uri baseAddress)
        {
            // No credentials are passed, so requests run as the current Windows identity.
            return new IdpRegistrationClient(baseAddress);
        }

        /// <summary>
        /// Create a registration client for a specific address and with specific credentials to use with requests to Mobile server.
        /// </summary>
        /// <param name="baseAddress">Address to identity provider.</param>
        /// <param name="credentials">IIS credentials to use with requests to Mobile server.</param>
        /// <returns>A registration client.</returns>
        public IRegistrationClient Create(Uri baseAddress, ICredentials credentials)
        {
            // Null credentials fall back to the current Windows identity, as in the
            // single-argument overload.
            return new IdpRegistrationClient(baseAddress, credentials);
        }
    }
}
