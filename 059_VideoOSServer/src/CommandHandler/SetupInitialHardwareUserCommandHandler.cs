/*
 * Forwards a hardware pre-configuration command to the recording service that owns the named
 * recorder and relays that service's reply to the caller. Execute validates its arguments and then
 * resolves the recorder id to a service id through the recorder communication manager. It confirms
 * that service is attached and connected, writes an audit entry, sends the command and waits for
 * one response. Every early exit and both handled exceptions add a single response to the sink,
 * while other exceptions propagate. The only state is the injected environment, which is why Clone
 * can return the same instance.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handles setup initial hardware user command
    /// </summary>
    internal sealed class SetupInitialHardwareUserCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Supplies the logger, recorder communication manager, message manager, audit logger and
        /// configuration lookup used below; it is assigned once, in the constructor.
        /// </summary>
        private readonly IServerEnvironment _serverEnvironment;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupInitialHardwareUserCommandHandler"/> class.
        /// </summary>
        /// <param name="serverEnvironment">The server environment object.</param>
        public SetupInitialHardwareUserCommandHandler(IServerEnvironment serverEnvironment)
        {
            // Rejecting null here lets Execute and the helpers dereference the environment without
            // further checks.
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException(nameof(serverEnvironment));
            }

            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Makes a clone of this instance.
        /// </summary>
        /// <returns>Cloned object</returns>
        public ICommandHandler Clone()
        {
            // immutable class
            return this;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="state">The state.</param>
        /// <param name="responseSink">The response sink.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command is not SetupInitialHardwareUserCommand cmd)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            // The state must carry the caller's identity; it is forwarded with the command and
            // supplies the audit entry's user name and source IP.
            if (state is not ICallContextInfo callContextInfo)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");
            }

            // An empty recorder id is answered with a plain failure before any lookup is
            // attempted.
            if (cmd.RecorderId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("(SetupInitialHardwareUserCommand) Empty Recorder Id sent");
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Messages are routed by recording service id, so the recorder id is translated first;
            // Guid.Empty means no service is known for that recorder.
            Guid recorderServiceId = _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(cmd.RecorderId);
            if (recorderServiceId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("(SetupInitialHardwareUserCommand) Could not find recording service for recorder with id = {RecorderId}.", cmd.RecorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // A known but unreachable service is reported as unavailable, keyed by the service id
            // rather than the recorder id.
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recorderServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderServiceId));
                return;
            }

            try
            {
                // The audit entry is written before sending, so it exists even if the send then
                // fails.
                CreateAuditLogEntry(cmd, callContextInfo);
                IMessageManagerResponseCollector responseCollector = _serverEnvironment.MessageManager.SendCommand(recorderServiceId, cmd, callContextInfo);
                // Only the first response is taken, waiting at most 90 seconds, and it is
                // forwarded to the sink unchanged.
                ResponseBase response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(90));
                responseSink.AddResponse(response);
            }
            catch (RecorderNotFoundException)
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderServiceId));
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                responseSink.AddResponse(new RecorderNotSupportedResponse(recorderServiceId));
            }
        }

        private void CreateAuditLogEntry(SetupInitialHardwareUserCommand cmd, ICallContextInfo callContextInfo)
        {
            string userName = callContextInfo.UserDomainAccountName;
            string sourceIP = callContextInfo.LocationIPAddress;
            string recorderName = FindRecorderNameByRecorderId(cmd.RecorderId);

            _serverEnvironment.ServerLogManager.AuditLogger.AuditHardwarePreConfigurationStarted(cmd.HardwareUri.ToString(), cmd.HardwareUri.Host.ToString(), recorderName, userName, sourceIP);
        }

        private string FindRecorderNameByRecorderId(Guid recorderID)
        {
            // Any lookup failure other than OutOfMemoryException is swallowed and the empty string
            // is returned, so a missing name never stops the audit entry or the send.
            string recorderName = string.Empty;
            try
            {
                recorderName = _serverEnvironment.ServerConfigurationLookup.FindRecorderDisplayName(recorderID);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }

            return recorderName;
        }
    }
}
