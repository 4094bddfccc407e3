/*
 * Site connection info that carries a JWT access token for token exchange; the token, and through
 * the base the site, must be non-null.
 */
using System;

namespace VideoOS.Management.VmoClient
{
    public class SiteConnectionInfoTokenExchange : SiteConnectionInfoBase, ISiteConnectionInfoTokenExchange
    {
        public SiteConnectionInfoTokenExchange(ISite site, bool allowUnsecure, string trustedJwtAccessToken) : base(site, allowUnsecure)
        {
            TrustedJwtAccessToken = trustedJwtAccessToken ?? throw new ArgumentNullException(nameof(trustedJwtAccessToken));
        }

        public string TrustedJwtAccessToken { get; }
    }
}
