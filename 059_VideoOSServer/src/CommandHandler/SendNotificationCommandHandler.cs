/*
 * Runs one notification command synchronously through the server's notification manager and
 * reports success or failure to the response sink, after checking that the command type, call
 * context and sink are all present.
 */
using System;

using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class SendNotificationCommandHandler : ICommandHandler
    {
        private Server _server;

        public SendNotificationCommandHandler(Server server)
        {
            _server = server;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SendNotificationCommand cmd = command as SendNotificationCommand;
            if (cmd == null)
            {
                throw new ArgumentException($@"Command/Command handler type mismatch", nameof(command));
            }

            // The call context is checked but not passed on; the notification manager receives
            // only the command.
            VideoOS.Common.Integration.ICallContextInfo callContextInfo = state as VideoOS.Common.Integration.ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException($@"Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            try
            {
                // SendNotification has to return before SuccessResponse is added, so success here
                // means the manager finished without throwing.
                _server.NotificationManager.SendNotification(cmd);
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException propagates to the caller; every other exception is logged
                // as a warning, written to the server log and the system log, and turned into a
                // FailResponse.
                throw;
            }
            catch (Exception e)
            {
                Server.Instance.Logger.LogWarning("Failed to execute SendNotification command. Error: {ExceptionMessage}", e.Message);
                ServerLogManager.Instance.AddLogEntry(LogEntryId.SendNotificationError, e.ToString());
                _server.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.SendNotificationError, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.SendNotificationError, e.ToString());
                responseSink.AddResponse(new FailResponse());
            }
        }

        public ICommandHandler Clone()
        {
            return this;
        }
    }
}
