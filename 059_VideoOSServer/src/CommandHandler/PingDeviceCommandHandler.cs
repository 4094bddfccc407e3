/*
 * Checks a ping request, finds the recorder it names, and forwards the command through the message
 * manager. It forwards only when that recorder is active, of type
 * RecordingServerServiceType.RecordingServer, and attached and connected. Wrong argument types and
 * a null sink throw. Every other outcome, success or failure, is reported by adding one response
 * to the sink. The reply is awaited synchronously from a response collector.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Clone returns this same instance, so every clone shares the one server environment
    /// reference.
    /// </summary>
    internal sealed class PingDeviceCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;

        public PingDeviceCommandHandler(IServerEnvironment server)
        {
            _serverEnvironment = server;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Preconditions are that command is a PingDeviceCommand, state implements ICallContextInfo
        /// and responseSink is not null; breaking one throws. After these checks, results reach the
        /// caller only through responseSink.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command is not PingDeviceCommand cmd)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (state is not ICallContextInfo callContext)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink",
                    "A response sink was not passed to the Execute() method.");
            }

            // An empty recorder id is answered with FailResponse before any lookup is made.
            if (cmd.RecorderId == Guid.Empty)
            {
                responseSink.AddResponse(new FailResponse());
                return;
            }

            RecordingServer recordingServerPS = RecordingServer.QueryActiveRecordingServer(cmd.RecorderId);

            if (recordingServerPS == null)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", cmd.RecorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // A recorder of any other service type is reported as unavailable rather than failed.
            if (recordingServerPS.Type != RecordingServerServiceType.RecordingServer)
            {
                Server.Instance.Logger.LogWarning(
                    "Not possible to run database command on failover server. RecorderId = {RecorderId}.",
                    cmd.RecorderId);
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                return;
            }

            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recordingServerPS.ServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                return;
            }

            try
            {
                IMessageManagerResponseCollector responseCollector =
                    _serverEnvironment.MessageManager.SendCommand(recordingServerPS.ServiceId, cmd, callContext);
                // Only the first response is read, and the wait is the command's own timeout plus
                // one second: a 5 second timeout waits up to 6 seconds.
                ResponseBase response = responseCollector.GetNextResponse(cmd.Timeout.Add(TimeSpan.FromSeconds(1)));
                responseSink.AddResponse(response);
            }
            catch (RecorderNotFoundException)
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                responseSink.AddResponse(new RecorderNotSupportedResponse(cmd.RecorderId));
            }
        }
    }
}
