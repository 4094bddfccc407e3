/*
 * Login settings whose Token is read from the current connection manager's token on each access
 * instead of being held locally.
 */
using System;
using System.Net;
using VideoOS.Platform.OAuth;

namespace VideoOS.Administration.AddIn
{
    internal class XpcoLoginSettings : VideoOS.Platform.Login.LoginSettings
    {
        public XpcoLoginSettings(Uri uri, CredentialCache credentialCache, IDrarivelTokenCache identityTokenCache, Guid guid, string serverName, string serverType, bool secureOnly)
            : base(uri, credentialCache, identityTokenCache, guid, serverName, serverType, secureOnly)
        {
        }

        public override string Token
        {
            // Returns the token's Value, or the empty string when there is no connection manager
            // instance or it has no token.
            get { return (VideoOS.Administration.Client.ConnectionManager.Instance != null && VideoOS.Administration.Client.ConnectionManager.Instance.Token != null) ? VideoOS.Administration.Client.ConnectionManager.Instance.Token.Value : ""; }
            // Assigned values are discarded.
            set
            {
            }
        }
    }
}
