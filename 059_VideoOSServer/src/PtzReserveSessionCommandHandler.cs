/*
 * Reserves a PTZ session by forwarding the command to the recording server that owns the device,
 * then blocks until that recorder answers. Execute checks its arguments and turns the device id
 * into a recorder id. It then confirms the recorder is active and connected, sends the command
 * with a two-minute timeout and waits on a private callback. Each failure along the way adds one
 * response to the sink and returns, and responses from the recorder are copied into the same sink.
 */
namespace VideoOS.Server
{
    using System;
    using System.Threading;
    using Common.Integration;
    using Common.Integration.Command;
    using DataComponents;
    using DataComponents.ConfigurationObjects;
    using Microsoft.Extensions.Logging;

    internal sealed class PtzReserveSessionCommandHandler : ICommandHandler
    {
        private Server server;

        public PtzReserveSessionCommandHandler(Server server)
        {
            this.server = server;
        }

        #region ICommandHandler Members

        /// <summary>
        /// Returns the same instance instead of a copy, so every clone shares the single server
        /// reference.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            PtzReserveSessionCommand reserveSessionCommand = command as PtzReserveSessionCommand;
            if (reserveSessionCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            // The state must carry call context, which travels with the command to the recorder.
            if (!(state is ICallContextInfo info))
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            Guid recorderId = Guid.Empty;
            try
            {
                // A lookup that throws is turned into a response, while a lookup that finds
                // nothing returns Guid.Empty and is handled below.
                recorderId = ConfigurationDataManager.QueryRecorderIdByDeviceId(reserveSessionCommand.DeviceId);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown instead of being turned into a response like the other
                // exceptions.
                throw;
            }
            catch (Exception ex)
            {
                var resourceString = ExceptionHandling.GetResourceString(ex);
                // With a resource string the client gets an application error carrying that text;
                // without one it gets a bare FailResponse.
                if (String.IsNullOrEmpty(resourceString))
                {
                    responseSink.AddResponse(new FailResponse());
                }
                else
                {
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.ErrorType.Application, resourceString));
                }

                return;
            }

            if (recorderId == Guid.Empty)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder for device with id = {DeviceId}.", reserveSessionCommand.DeviceId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Having a recorder id is not enough: the recorder must also be active, or the client
            // gets RecorderNotFoundResponse.
            RecordingServer mainRecorder = RecordingServer.QueryActiveRecordingServer(recorderId);
            if (mainRecorder == null)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", recorderId);
                responseSink.AddResponse(new RecorderNotFoundResponse(recorderId));
                return;
            }

            // Connection is checked by the recorder's service id, not by the recorder id used in
            // the responses.
            if (!server.RecorderCommManager.IsRecorderAttachedAndConnected(mainRecorder.ServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                return;
            }

            // The using block closes the callback's wait handle once the wait ends or a send
            // exception leaves the block.
            using (MessageManagerCallback callback = new MessageManagerCallback(responseSink))
            {
                try
                {
                    // A recorder that is missing or too old to support the command is reported as
                    // a response. Any other exception from SendCommand propagates to the caller.
                    server.MessageManager.SendCommand(
                        mainRecorder.ServiceId, reserveSessionCommand, callback, TimeSpan.FromMinutes(2), info);
                }
                catch (RecorderCommunication.RecorderNotFoundException)
                {
                    responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                    return;
                }
                catch (RecorderCommunication.NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(recorderId));
                    return;
                }

                // Blocks this thread until the callback sets its event, on timeout or on the
                // PtzReserveSessionResponse, so Execute returns only after the final answer is in
                // the sink.
                callback.WaitForCompletion();
            }
        }

        #endregion

        /// <summary>
        /// Bridges message-manager callbacks to the response sink and to a ManualResetEvent that
        /// Execute waits on.
        /// </summary>
        private class MessageManagerCallback : IMessageManagerCallback, IDisposable
        {
            IResponseSink responseSink;
            ManualResetEvent completeEvent;

            public MessageManagerCallback(IResponseSink responseSink)
            {
                this.responseSink = responseSink;
                completeEvent = new ManualResetEvent(false);
            }

            public void WaitForCompletion()
            {
                completeEvent.WaitOne();
            }

            #region IMessageManagerCallback Members

            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                responseSink.AddResponse(new TimeoutResponse());
                completeEvent.Set();
            }

            /// <summary>
            /// Every response is copied to the sink, including any that arrive before the final
            /// one.
            /// </summary>
            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                responseSink.AddResponse(response);
            }

            /// <summary>
            /// Only a PtzReserveSessionResponse ends the wait; any other response type leaves the
            /// event unset.
            /// </summary>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                if (response is PtzReserveSessionResponse)
                {
                    completeEvent.Set();
                    return true;
                }

                return false;
            }

            #endregion

            /// <summary>
            /// Close releases the wait handle, so no callback may set the event after disposal.
            /// </summary>
            public void Dispose()
            {
                completeEvent.Close();
            }
        }
    }
}
