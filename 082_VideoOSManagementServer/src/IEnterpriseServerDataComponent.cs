/*
 * Reads enterprise server records, and a role's security attribute value for a given enterprise
 * server.
 */
using System;

namespace VideoOS.Management.Server
{
    public interface IEnterpriseServerDataComponent : IDisposable
    {
        EnterpriseServerData[] QueryEnterpriseServers();
        string GetEnterpriseServerSecurityConfiguration(Guid roleId, string attributeName, Guid enterpriseServerId);
    }
}
