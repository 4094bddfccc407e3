/*
 * Finds the recorder that owns the PTZ device, checks that it is active and connected, then sends
 * the release command with a per-call callback object. The callback copies each reply into the
 * caller's sink. It sets a ManualResetEvent on a final reply or a timeout, and Execute blocks on
 * that event. Execute disposes the callback, closing the event, only after the wait ends or after
 * an early return. Argument errors and OutOfMemoryException are thrown. Lookup failures and
 * unreachable recorders become responses.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Releases a PTZ session by sending the command to the recorder that owns the device and
    /// blocking until the release reply, an error or failure reply or a timeout arrives.
    /// </summary>
    internal sealed class PtzReleaseSessionCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Supplies the RecorderCommManager and MessageManager used by Execute.
        /// </summary>
        private readonly Server server;

        public PtzReleaseSessionCommandHandler(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Returning the same instance is possible because all per-call state lives in the callback
        /// created inside Execute.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command is not PtzReleaseSessionCommand releaseCommand)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (state is not ICallContextInfo callContext)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            Guid recorderId = Guid.Empty;

            try
            {
                // Any exception from this lookup except OutOfMemoryException is converted into a
                // response instead of escaping.
                recorderId = ConfigurationDataManager.QueryRecorderIdByDeviceId(releaseCommand.DeviceId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // When the exception maps to a resource string, the caller gets ErrorResponse with
                // code 1 and that text; otherwise a bare FailResponse.
                string errorMessage = ExceptionHandling.GetResourceString(exception);
                if (string.IsNullOrEmpty(errorMessage))
                    responseSink.AddResponse(new FailResponse());
                else
                    responseSink.AddResponse(new ErrorResponse(1, errorMessage));

                return;
            }

            // No owning recorder gives FailResponse, whereas an owner with no active recording
            // server below gives RecorderNotFoundResponse.
            if (recorderId == Guid.Empty)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder for device with id = {DeviceId}.",
                    releaseCommand.DeviceId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            RecordingServer recordingServer = RecordingServer.QueryActiveRecordingServer(recorderId);

            if (recordingServer == null)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", recorderId);
                responseSink.AddResponse(new RecorderNotFoundResponse(recorderId));
                return;
            }

            // A recorder that is not connected is answered at once, so Execute never enters the
            // blocking wait for it.
            if (!server.RecorderCommManager.IsRecorderAttachedAndConnected(recordingServer.ServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                return;
            }

            // wait for completion, the recorder will send us back the response from the camera/driver
            using (MessageManagerCallback messageManagerCallback = new MessageManagerCallback(responseSink))
            {
                try
                {
                    // The two minute limit is what ends the wait below if the recorder never sends
                    // the release reply or an error or failure reply.
                    server.MessageManager.SendCommand(recordingServer.ServiceId, releaseCommand,
                        messageManagerCallback, TimeSpan.FromMinutes(2), callContext);
                }
                catch (RecorderNotFoundException)
                {
                    // Returning here skips WaitForCompletion, so Execute does not block; the using
                    // block still closes the event.
                    responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                    return;
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(recorderId));
                    return;
                }

                // WaitOne has no limit of its own, so this returns only after HandleTimeout or
                // IsLastExpectedResponse sets the event.
                messageManagerCallback.WaitForCompletion();
            }
        }

        /// <summary>
        /// Bridges the message manager's callbacks to the blocking Execute call; one instance
        /// serves one command and writes into the caller's sink.
        /// </summary>
        private class MessageManagerCallback : IMessageManagerCallback, IDisposable
        {
            /// <summary>
            /// Starts unset and is set either by a final reply or by a timeout, which releases
            /// WaitForCompletion.
            /// </summary>
            private ManualResetEvent completeEvent;
            private IResponseSink responseSink;

            public MessageManagerCallback(IResponseSink responseSink)
            {
                this.responseSink = responseSink;
                this.completeEvent = new ManualResetEvent(false);
            }

            public void WaitForCompletion()
            {
                completeEvent.WaitOne();
            }

            #region IMessageManagerCallback Members

            /// <summary>
            /// The TimeoutResponse is added before the event is set, so it is in the sink when
            /// Execute returns.
            /// </summary>
            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                responseSink.AddResponse(new TimeoutResponse());
                completeEvent.Set();
            }

            /// <summary>
            /// Every reply is forwarded, intermediate ones included; whether the exchange is over
            /// is decided only in IsLastExpectedResponse.
            /// </summary>
            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                responseSink.AddResponse(response);
            }

            /// <summary>
            /// Completion is signaled here rather than in HandleResponse; any other response type
            /// returns false and leaves Execute waiting.
            /// </summary>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                // A ReleasePtzSessionResponse, ErrorResponse or FailResponse ends the exchange.
                if (response is ReleasePtzSessionResponse || response is ErrorResponse || response is FailResponse)
                {
                    completeEvent.Set();
                    return true;
                }

                return false;
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Called by the using block in Execute once the wait ends or an early return leaves
            /// it.
            /// </summary>
            public void Dispose()
            {
                completeEvent.Close();
            }

            #endregion
        }
    }
}
