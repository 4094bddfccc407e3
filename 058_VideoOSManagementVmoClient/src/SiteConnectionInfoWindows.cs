/*
 * Site connection info that authenticates with Windows credentials; each shorter constructor
 * chains down to the four-argument one, which checks and stores everything.
 */
using System;
using System.Net;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Also implements ISiteConnectionInfo and answers its TrustedJwtAccessToken with null through
    /// an explicit member, so that value is reached only through that interface.
    /// </summary>
    public class SiteConnectionInfoWindows : SiteConnectionInfoBase, ISiteConnectionInfoWindows, ISiteConnectionInfo
    {
        /// <summary>
        /// Without explicit credentials, the process's default network credentials from
        /// CredentialCache are used.
        /// </summary>
        public SiteConnectionInfoWindows(ISite site, bool allowUnsecure) : this(site, allowUnsecure, CredentialCache.DefaultCredentials)
        {
        }

        public SiteConnectionInfoWindows(ISite site, bool allowUnsecure, bool forceLegacy) : this(site, allowUnsecure, CredentialCache.DefaultCredentials, forceLegacy)
        {
        }

        /// <summary>
        /// ForceLegacy defaults to false when it is not given.
        /// </summary>
        public SiteConnectionInfoWindows(ISite site, bool allowUnsecure, ICredentials credentials) : this(site, allowUnsecure, credentials, false)
        {
        }

        public SiteConnectionInfoWindows(ISite site, bool allowUnsecure, ICredentials credentials, bool forceLegacy) : base(site, allowUnsecure)
        {
            Credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
            ForceLegacy = forceLegacy;
        }

        /// <summary>
        /// Gets ICredentials used to authenticate the request.
        /// </summary>
        public ICredentials Credentials { get; }
        public bool ForceLegacy { get; }

        /// <summary>
        /// A Windows login hands no token for token exchange (the site connector's ISiteConnectionInfo).
        /// </summary>
        string ISiteConnectionInfo.TrustedJwtAccessToken => null;
    }
}
