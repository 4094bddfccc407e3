/*
 * Looks up a child site by server id.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using System;
    using VideoOS.Management.VmoClient;

    public interface IChildSitesProvider
    {
        ISite GetGhildSite(Guid serverId);
    }
}
