using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Telemetry;
using VideoOS.Management.VmoClient;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Data.AuditLog;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    /// <summary>
    /// Implemented by <see cref="AuditLogServiceManager"/>.
    /// </summary>
    public interface IAuditLogServiceManager
    {
        Task InitializeAsync(CancellationToken cancellationToken);

        void LogMessage(AuditServerLogsBody auditLog);

        bool HasAuditLogSettings(Guid serverId);

        CultureInfo GetAuditLogCulture(Guid serverId);

        string GetLocalizedString(string nameOfString, CultureInfo culture);
    }
}
