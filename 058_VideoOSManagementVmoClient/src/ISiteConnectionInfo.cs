using System.Net;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// ISiteConnectionInfo interface, the input for ISiteConnector.
    /// Use this interface when constructing  ISiteConnectionInfo.
    /// </summary>
    public interface ISiteConnectionInfo
    {
        /// <summary>
        /// Contains all the needed site information to connect to a specific site.
        /// </summary>
        ISite Site { get; }
        /// <summary>
        /// Windows credentials
        /// </summary>
        ICredentials Credentials { get; }
        /// <summary>
        /// JWT access token used for token exchange.
        /// </summary>
        string TrustedJwtAccessToken { get; }
        /// <summary>
        /// If true, then unencrypted http is used between the Management Server and the validated site address.
        /// </summary>
        bool AllowUnsecure { get; }
        /// <summary>
        /// If true, then legacy (non-OAuth) login will be used. This is only applicable for "network" login.
        /// </summary>
        bool ForceLegacy { get; }
    }
}
