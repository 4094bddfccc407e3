/*
 * Forwards a hardware user delete command to the recording service that hosts the hardware.
 * Execute checks its arguments and looks up the hardware's recorder id in the configuration data.
 * It then asks the recorder communication manager for that recorder's service id and whether it is
 * connected, and only then sends the unchanged command through the message manager. Every path
 * that does not throw adds exactly one response: a failure, an unavailable or unsupported recorder
 * response, or the recorder's own answer.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// DeleteHardwareUserCommand handler
    /// </summary>
    internal sealed class DeleteHardwareUserCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverEnvironment">An adapter to the server stuff like, configuration database, recorder communication and internal messages.</param>
        public DeleteHardwareUserCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            _serverEnvironment = serverEnvironment;
        }

        #region ICommandHandler implementation

        /// <summary>
        /// Clone the CommandHandler
        /// </summary>
        /// <returns>CommandHander</returns>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="command">The command to execute. Must be a <code><see cref="DeleteHardwareUserCommand"/></code>.</param>
        /// <param name="state">State object that contains an <see cref="ICallContextInfo"/> object.</param>
        /// <param name="responseSink">The <code><see cref="IResponseSink"/></code> that will receive the response</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DeleteHardwareUserCommand cmd = command as DeleteHardwareUserCommand;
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

            // An empty hardware id is rejected before any database query; the log text is the same
            // as when no recorder is found.
            if (cmd.HardwareId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }
            var recordingServerId = GetRecordingServerId(cmd.HardwareId);
            // An empty recorder id from the lookup means the hardware has no recorder to send to.
            if (recordingServerId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Turns the recording server id from the configuration into the service id used for
            // recorder communication; Guid.Empty means no service is known for it.
            Guid recorderServiceId = _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(recordingServerId);
            if (recorderServiceId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Could not find recording service for recorder with id = {ServerId}.", recordingServerId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // A service that is not attached and connected is answered with
            // RecorderUnavailableResponse, and the command is not sent.
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recorderServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderServiceId));
                return;
            }

            try
            {
                var collector = this._serverEnvironment.MessageManager.SendCommand(recorderServiceId, cmd, callContextInfo);

                // Only the first response within 60 seconds is read and forwarded unchanged; later
                // responses from the recorder are not collected.
                ResponseBase response = collector.GetNextResponse(TimeSpan.FromSeconds(60));
                responseSink.AddResponse(response);
            }
            catch (RecorderNotFoundException)
            {
                // A RecorderNotFoundException from the send gives the same unavailable response as
                // the connection check above.
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderServiceId));
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                // A NotSupportedByLegacyRecorderException becomes RecorderNotSupportedResponse for
                // that service id instead of a failure.
                responseSink.AddResponse(new RecorderNotSupportedResponse(recorderServiceId));
            }
        }

        /// <summary>
        /// Opens a hardware configuration data component just for this lookup and disposes it
        /// before returning; the hardware's RecorderId is returned as stored.
        /// </summary>
        private Guid GetRecordingServerId(Guid hardwareId)
        {
            using (IHardwareConfigDataComponent component = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                return component.QueryHardwareById(hardwareId).RecorderId;
            }
        }
        #endregion
    }
}
