/*
 * Wraps a SQL log processor configured for the home site and database of a request context,
 * passing session logging through and disposing the processor with the wrapper.
 */
using System;
using System.Runtime.Remoting.Messaging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Exceptions;

// ReSharper disable CheckNamespace
namespace VideoOS.Management.Server.Log
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Known reference to instance of LogManager
    /// </summary>
    internal class VmoLogManager : ISqlLogProcessor, IDisposable
    {
        private SqlLogProcessor _sqlLogProcessor;

        public LogEntryAuditLogger LogEntryAuditLogger => _sqlLogProcessor.LogEntryAuditLogger;

        public VmoLogManager(IGeminiRequestContext requestContext)
        {
            Site site;
            using (var component = requestContext.CreateSiteComponent())
            {
                site = component.QueryHomeSite();
            }

            var dbSettings = requestContext.GetDatabaseSettings() as DatabaseSettings;
            var disablePermissionAudit = requestContext.GetService<PermissionAuditLogService>().GetDisablePermissionLogsSetting;
            // Site.Id must be a GUID string, as Guid.Parse throws otherwise; the permission-audit
            // flag and audit logger come from the context's services.
            _sqlLogProcessor = new SqlLogProcessor(dbSettings.GetSqlConnectionManager(), Guid.Parse(site.Id), site.Name, disablePermissionAudit, requestContext.GetService<AuditAndSystemLoggingService>().Logger);
        }

        public void Dispose()
        {
            _sqlLogProcessor.Dispose();
        }

        public void LogSession(Guid sessionId, string userCredentials, string remoteIPAddress)
        {
            // The two database configuration exceptions are rethrown as new instances of the same
            // type with the original as inner exception, so callers can still catch them by type;
            // any other exception propagates unchanged.
            try
            {
                _sqlLogProcessor.LogSession(sessionId, userCredentials, remoteIPAddress);
            }
            catch (DatabaseConfigExtraRowsException dbExEx)
            {
                throw new DatabaseConfigExtraRowsException(dbExEx.Message, dbExEx);
            }
            catch (DatabaseConfigMissingRowException dbMissingEx)
            {
                throw new DatabaseConfigMissingRowException(dbMissingEx.Message, dbMissingEx);
            }
        }
    }
}
