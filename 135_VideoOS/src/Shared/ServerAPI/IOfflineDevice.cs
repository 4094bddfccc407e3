using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A device whose recordings are read from local (offline) databases: its source, the paths of
    /// the source's databases, their password and database type.
    /// </summary>
    public interface IOfflineDevice
    {
        Guid SourceId { get; }
        List<string> DatabasePaths { get; }
        string Password { get; }
        VideoOS.Common.Proxy.Server.OfflineDatabaseType DatabaseType { get; }

        // The device's own id (each offline device is a Device); the client's (240) offline manager finds its item by it.
        Guid DeviceId { get; }
    }
}
