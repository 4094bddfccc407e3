/*
 * Checks the command, the call context and the sink, finds the recording server service that owns
 * the command's archive storage, and sends the activation to that service's sender only when the
 * service is attached and connected. Only argument errors are thrown. Every other outcome goes
 * into the sink: a success response once the send returns, or a recorder-unavailable response that
 * names the service.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Sends an archiving activation on to the recording server service that holds the archive
    /// storage.
    /// </summary>
    internal sealed class ActivateArchivingCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The state must be the caller's call context, because it is passed along with the command
        /// to the recorder's sender.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as ActivateArchivingCommand;
            if (cmd is null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            var callContext = state as ICallContextInfo;
            if (callContext is null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink is null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            // The service id comes from a configuration lookup by archive storage id, and both the
            // connection check and the sender lookup below key on it.
            Guid serviceId = ConfigurationDataManager.FindRecordingServerServiceIdByArchiveStorageId(cmd.ArchiveStorageId);
            IRecorderCommManager recorderCommManager = Server.Instance.RecorderCommManager;
            if (!recorderCommManager.IsRecorderAttachedAndConnected(serviceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(serviceId));
                return;
            }

            try
            {
                recorderCommManager.AttachedRecorders.GetRecorderEntry(serviceId).Sender.SendActivateArchivingCommand(cmd, callContext);
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (RecorderNotFoundException)
            {
                // A recorder that drops between the connection check and the send is reported the
                // same way as a disconnected one.
                responseSink.AddResponse(new RecorderUnavailableResponse(serviceId));
            }
        }

        /// <inheritdoc />
        public ICommandHandler Clone()
        {
            // Clone hands back the same instance; the handler has no fields, so sharing it between
            // calls carries no per-call state.
            return this;
        }
    }
}
