/*
 * Read-only legacy map item: id, name, host name and local-server flag.
 */
using System;

namespace VideoOS.EventServer.GisMap.Interface.Data
{
    public interface ILegacyMapItem
    {
        Guid Id { get; }
        string Name { get; }
        string HostName { get; }
        bool LocalServer { get; }
    }
}
