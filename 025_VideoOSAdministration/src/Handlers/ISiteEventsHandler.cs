/*
 * Declares how to connect to a site, with or without explicit connection info, and whether
 * insecure connections are allowed.
 */
using VideoOS.Management.VmoClient;
using VideoOS.Common.Interfaces;

namespace VideoOS.Administration.Handlers
{
    public interface ISiteEventsHandler
    {
        bool GetAllowNonSecureConnection { get; }
        ISiteConnectionResult GetSiteConnectionResult(ISite site, string siteName, IConnectionInfo connectionInfo);
        ISiteConnectionResult GetSiteConnectionResult(ISite site, string siteName);
    }
}
