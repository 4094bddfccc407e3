/*
 * Records an audit entry sent by a client. Execute overwrites the entry's location, user and
 * resource location with the call context's IP address and account and the management server name,
 * then writes it to the operational audit log. For the five LogEntryIds that
 * GetAuditLogDescription recognises, the entry is also written through the environment's
 * AuditAndSystemLogger, with its string fields parsed into enums. Any exception other than
 * OutOfMemoryException is logged as a warning and answered with FailResponse; otherwise
 * SuccessResponse is added.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handler of the Write Auditlog command (this is used directly from Smart Client)
    /// </summary>
    internal class AuditLogCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _server;

        public AuditLogCommandHandler(IServerEnvironment server)
        {
            _server = server;
        }
    
        /// <summary>
        /// Also acts as a filter: a non-null result only for the five listed ids means the entry
        /// goes to the system log, and the same method is passed below as the lazy description
        /// delegate.
        /// </summary>
        private static string GetAuditLogDescription(LogEntryId logEntryId)
        {
            switch (logEntryId)
            {
                case LogEntryId.AuditPtzReserveGranted:
                    return LogDefinitions.AuditPtzReserveGranted;
                case LogEntryId.AuditPtzReserveDenied:
                    return LogDefinitions.AuditPtzReserveDenied;
                case LogEntryId.AuditGenericEventsActivated:
                    return LogDefinitions.AuditGenericEventsActivated;
                case LogEntryId.AuditGenericEventsDeactivated:
                    return LogDefinitions.AuditGenericEventsDeactivated;
                case LogEntryId.AuditConfigReportExported:
                    return LogDefinitions.AuditConfigReportExported;
                default:
                    return null;
            }
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            AuditLogCommand cmd = command as AuditLogCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }
            
            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }
            
            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            try
            {
                /*
                 * Update the LogEntryAudit with information from CallContextInfo
                 */
                cmd.AuditLog.Location = callContextInfo.LocationIPAddress;
                // Client-supplied location and user values are replaced by those of the call
                // context, so the logged identity is always the caller's, whatever the command
                // carried.
                cmd.AuditLog.UserCredentials = callContextInfo.UserDomainAccountName;

                ServerInfoCollector serverInfoClass = new ServerInfoCollector();
                cmd.AuditLog.ResourceLocation = serverInfoClass.ManagementServerName();

                // if resource and resource type text are same then resource text should be server name.
                if (string.Compare(cmd.AuditLog.ResourceTypeValue.ToString(), ResourceType.ManagementServer.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cmd.AuditLog.ResourceName = serverInfoClass.ManagementServerName();
                }

                // add it to operational log
                ServerLogManager.Instance.ServerLogEntryAuditLogger.LogEntryAuditLog(cmd.AuditLog);

                // The raw LogId is cast without validation; an unknown number simply gets null
                // from GetAuditLogDescription and skips the system log.
                LogEntryId logEntryId = (LogEntryId)cmd.AuditLog.LogId;
                // Guid.Parse and Enum.Parse throw on malformed strings; by then the operational
                // log write has already happened, so such an entry is recorded once while the
                // client receives FailResponse.
                if (GetAuditLogDescription(logEntryId) != null)
                {
                    // log it to system log
                    _server.AuditAndSystemLogger.Log(logEntryId, 
                        Guid.Parse(cmd.AuditLog.ResourceID),
                        cmd.AuditLog.ResourceName,
                        cmd.AuditLog.ResourceLocation,
                        (ResourceType)Enum.Parse(typeof(ResourceType), cmd.AuditLog.ResourceTypeValue),
                        (SourceType)Enum.Parse(typeof(SourceType), cmd.AuditLog.SourceTypeValue),
                        callContextInfo.LocationIPAddress,
                        cmd.AuditLog.UserCredentials,
                        (AuditType)Enum.Parse(typeof(AuditType), cmd.AuditLog.AuditTypeValue),
                        (AccessGranted)Enum.Parse(typeof(AccessGranted), cmd.AuditLog.AccessGrantedValue),
                        () => GetAuditLogDescription(logEntryId),
                        cmd.AuditLog.Arguments);
                }
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than turned into a FailResponse like every
                // other exception.
                throw;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                Server.Instance.Logger.LogWarning("Failed to execute Audit Log command. Error: {ExceptionMessage}", ex.Message);
                responseSink.AddResponse(new FailResponse());
            }
        }
        
        /// <summary>
        /// Returns the same instance; the handler holds nothing but the environment reference.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }
    }
}
