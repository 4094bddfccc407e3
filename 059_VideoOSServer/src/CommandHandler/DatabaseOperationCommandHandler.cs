/*
 * Forwards a DatabaseOperationCommand to the recording server named by its RecorderId and relays
 * the reply to the response sink. First it checks the request: an empty id or an unknown recorder
 * gives a FailResponse. A recorder that is not of type RecordingServer, or that is not attached
 * and connected, gives a RecorderUnavailableResponse. Only then is the command sent through the
 * server's MessageManager, and the outcome comes back through the nested MessageManagerCallback
 * instead of a return value.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;


namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Command handler for generic database operation commands.
    /// </summary>
    internal sealed class DatabaseOperationCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Supplies RecorderCommManager and MessageManager for the forwarding, while warnings are
        /// logged through Server.Instance.
        /// </summary>
        private Server _server;
        public DatabaseOperationCommandHandler(Server server)
        {
            _server = server;
        }

        /// <summary>
        /// Execute the command on the server.
        /// </summary>
        /// <param name="command">The received <see cref="CommandBase"/> instance. Must be a <see cref="DatabaseOperationCommand"/> instance.</param>
        /// <param name="state">The <see cref="object"/> instance that implements <see cref="ICallContextInfo"/>.</param>
        /// <param name="responseSink">The <see cref="IResponseSink"/> instance where the response must be delivered.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as DatabaseOperationCommand;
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

            // An empty id fails without any lookup or log entry.
            if (cmd.RecorderId == Guid.Empty)
            {
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Only active recording servers are found; an inactive or unknown id takes the
            // not-found branch below.
            var recorder = DataComponents.ConfigurationObjects.RecordingServer.QueryActiveRecordingServer(cmd.RecorderId);
            if (recorder is null)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", cmd.RecorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Failover servers are refused with RecorderUnavailableResponse, the same response
            // used for a disconnected recorder, rather than with FailResponse.
            if (recorder.Type != RecordingServerServiceType.RecordingServer)
            {
                Server.Instance.Logger.LogWarning("Not possible to run database command on failover server. RecorderId = {RecorderId}.", cmd.RecorderId);
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                return;
            }

            // Checked by ServiceId, the id the command is later sent to, not by RecorderId.
            if (_server.RecorderCommManager.IsRecorderAttachedAndConnected(recorder.ServiceId) is false)
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                return;
            }

            // Keeps the sink so that the reply or a timeout can be written after SendCommand hands
            // the command off.
            var messageManagerCallback = new MessageManagerCallback(responseSink);
            try
            {
                // Large timeout value as most operations can take a considerable time
                _server.MessageManager.SendCommand(recorder.ServiceId, cmd, messageManagerCallback, TimeSpan.FromMinutes(10), callContext);
            }
            catch (RecorderCommunication.RecorderNotFoundException)
            {
                // Send failures are mapped to responses: a recorder missing at send time counts as
                // unavailable, and a legacy recorder gives RecorderNotSupportedResponse.
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
            }
            catch (RecorderCommunication.NotSupportedByLegacyRecorderException)
            {
                responseSink.AddResponse(new RecorderNotSupportedResponse(cmd.RecorderId));
            }
        }

        /// <inheritdoc />
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Adapts MessageManager callbacks to the sink: a timeout becomes a TimeoutResponse, and
        /// any reply is passed through unchanged.
        /// </summary>
        private class MessageManagerCallback : IMessageManagerCallback
        {
            private IResponseSink responseSink;
            public MessageManagerCallback(IResponseSink responseSink)
            {
                this.responseSink = responseSink;
            }
            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                responseSink.AddResponse(new TimeoutResponse());
            }
            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                responseSink.AddResponse(response);
            }
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                // Returns true for every response, so the first reply ends the exchange.
                return true;
            }
        }
    }
}
