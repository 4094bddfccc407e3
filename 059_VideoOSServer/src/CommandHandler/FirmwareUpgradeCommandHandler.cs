/*
 * Relays a firmware upgrade command for a piece of hardware to the recorder that owns it and
 * passes the recorder's replies back to the caller. Execute maps the hardware id to a recording
 * server id through the hardware configuration data component, then to a recorder service id
 * through the recorder communication manager. It then checks that the recorder is connected and
 * sends the original command unchanged. Progress responses are forwarded until the first
 * non-progress reply, which is forwarded last. Any lookup that yields an empty Guid ends the call
 * with FailResponse.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.RecorderCommunication;
using ICallContextInfo = VideoOS.Common.Integration.ICallContextInfo;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class FirmwareUpgradeCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;
        
        public FirmwareUpgradeCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
                throw new ArgumentNullException(nameof(serverEnvironment));

            _serverEnvironment = serverEnvironment;
        }

        #region ICommandHandler members

        /// <summary>
        /// No per-call state is held in fields, so the same instance is returned.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            FirmwareUpgradeCommand cmd = command as FirmwareUpgradeCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo context = state as ICallContextInfo;
            if (context == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // An empty hardware id is rejected before any database query; the warning text is the
            // same as for a failed lookup.
            if (cmd.HardwareId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            Guid serverId = GetRecordingServerId(cmd.HardwareId);

            if (serverId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // A recording server id is not the address used for messaging, so it is translated to
            // the recorder service id that SendCommand and the connection check expect.
            Guid recorderId = _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(serverId);
            if(recorderId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recording service for recorder with id = {ServerId}.", serverId);

                responseSink.AddResponse(new FailResponse());
                return;
            }

            // First verify that recorder is online
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recorderId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                return;
            }

            try
            {
                // Send firmware command to recorder
                TimeSpan timeout = TimeSpan.FromSeconds(60);
                IMessageManagerResponseCollector recorderResponseCollector = _serverEnvironment.MessageManager.SendCommand(recorderId, cmd, context);

                // Pass on firmware progress messages, then finish with a success or fail response
                ResponseBase recorderResponse = recorderResponseCollector.GetNextResponse(timeout);
                // Each wait has its own 60-second limit, so the whole upgrade can take longer than
                // 60 seconds as long as progress keeps arriving.
                while (recorderResponse is ProgressResponse)
                {
                    responseSink.AddResponse(recorderResponse);
                    recorderResponse = recorderResponseCollector.GetNextResponse(timeout);
                }

                responseSink.AddResponse(recorderResponse);
            }
            catch (RecorderNotFoundException)
            {
                // Only these two recorder exceptions become responses; any other exception
                // propagates to the caller.
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                responseSink.AddResponse(new RecorderNotSupportedResponse(recorderId));
            }
        }

        /// <summary>
        /// Returns the RecorderId stored on the hardware record; the using block disposes the data
        /// component after the query.
        /// </summary>
        private Guid GetRecordingServerId(Guid hardwareId)
        {
            using (var hwSearch = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                return hwSearch.QueryHardwareById(hardwareId).RecorderId;
            }
        }

        #endregion ICommandHandler members
    }
}
