/*
 * Forwards an add-hardware-user command to the recording service that owns the hardware and passes
 * its answer back. Execute checks the command type, call context and sink. It then resolves the
 * hardware id to a recorder id through a hardware config data component, and the recorder id to a
 * recorder communication service id through RecorderCommManager. Only when that service is
 * attached and connected is the command sent through MessageManager and one response awaited. A
 * lookup that yields Guid.Empty ends with a FailResponse, while unreachable or legacy recorders
 * get their own response types.
 */
using System;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class AddHardwareUserCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;

        public AddHardwareUserCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Returns this instance rather than a copy; the only field is the readonly environment
        /// reference set in the constructor.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }
    
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            AddHardwareUserCommand cmd = command as AddHardwareUserCommand;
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
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // An empty hardware id is rejected before any database query, and the warning reuses
            // the recorder-not-found text.
            if (cmd.HardwareId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            Guid recorderId = GetRecordingServerId(cmd.HardwareId);
            if (recorderId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            Guid recorderCommServiceId = _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(recorderId);
            if (recorderCommServiceId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recording service for recorder with id = {ServerId}.", recorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }
            
            // A service id that is known but not attached and connected is answered with
            // RecorderUnavailableResponse carrying that service id, not with FailResponse.
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recorderCommServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderCommServiceId));
                return;
            }

            try
            {
                IMessageManagerResponseCollector responses = _serverEnvironment.MessageManager.SendCommand(recorderCommServiceId, cmd, callContextInfo);

                // Waits up to 60 seconds for the first response from the collector and hands it
                // unchanged to the caller's sink.
                ResponseBase toResponse = responses.GetNextResponse(TimeSpan.FromSeconds(60));
                responseSink.AddResponse(toResponse);
            }
            catch (RecorderNotFoundException)
            {
                // Same response as the connection check above, for a recorder that disappears
                // during the send.
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderCommServiceId));
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                // A legacy recorder that cannot handle this command is reported with
                // RecorderNotSupportedResponse instead of a failure.
                responseSink.AddResponse(new RecorderNotSupportedResponse(recorderCommServiceId));
            }
        }

        /// <summary>
        /// The data component is disposed after the single lookup, and the result is the queried
        /// hardware's RecorderId; Execute treats Guid.Empty as not found.
        /// </summary>
        private Guid GetRecordingServerId(Guid hardwareId)
        {
            using (IHardwareConfigDataComponent hardware = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent())
                return hardware.QueryHardwareById(hardwareId).RecorderId;
        }
    }
}
