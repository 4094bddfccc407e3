using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// This command handler handles the SetHardwareNetworkSettings Command.
    /// </summary>
    internal sealed class SetHardwareNetworkSettingsCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;

        private Microsoft.Extensions.Logging.ILogger Logger => _serverEnvironment.Server.Logger;

        /// <summary>
        /// Constructs new instance of the SetHardwareNetworkSettingsCommandHandler class.
        /// </summary>
        public SetHardwareNetworkSettingsCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException(nameof(serverEnvironment));
            }

            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Clones this command handler.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <remarks>
        /// May add one of the following responses to the response sink:
        /// FailResponse if failed.
        /// TimeoutResponse if a timeout occurs
        /// RecorderUnavailableResponse if unable to locate or communicate with the recorder
        /// RecorderNotSupportedResponse if unable to perform the requested function
        /// </remarks>
        /// <param name="command">The command to execute.</param>
        /// <param name="state">The state to use during the command execution.</param>
        /// <param name="responseSink">Always required, will not run if not given.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as SetHardwareNetworkSettingsCommand;
            if (cmd == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));
            }

            // The pattern variable callContextInfo is definitely assigned only after this check
            // passes.
            if (!(state is VideoOS.Common.Integration.ICallContextInfo callContextInfo))
            {
                throw new ArgumentException(@"Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink), @"A response sink was not passed to the Execute() method.");
            }

            // Check if hardware is valid
            if (cmd.HardwareId == Guid.Empty)
            {
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // This function should work even when the hardware station is disabled, so use the plain Config object
            // and not the enabled one.
            Guid recorderId = GetRecordingServerId(cmd.HardwareId);

            if (recorderId == Guid.Empty)
            {
                Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Find the recorder id dynamically in case of failover. If the recorder isn't running as a failover server or
            // master server then don't run the command. Because this command is solely targeted at hw devices and are only
            // disabled during failover.
            Guid serviceId = QueryActiveRecordingServer(recorderId);
            if (serviceId == Guid.Empty)
            {
                Logger.LogWarning("Could not find recorder with id = {ServerId}.", recorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Check if recorder is attached: avoid wrapping exception in MessageSendException unnecessarily to get more specific failresult
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(serviceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(serviceId));
                return;
            }

            // The using block disposes the wait event, so the method has to block until the
            // callback is done before leaving it.
            using (MessageManagerCallback messageCallback = new MessageManagerCallback(responseSink))
            {
                try
                {
                    // The one-minute timeout is what bounds the WaitForCompletion call below.
                    _serverEnvironment.MessageManager.SendCommand(
                        serviceId,
                        cmd,
                        messageCallback,
                        TimeSpan.FromMinutes(1),
                        callContextInfo);
                }
                catch (RecorderNotFoundException)
                {
                    // An early return on a send failure skips the wait. That is valid, since no
                    // callback is pending for that send.
                    responseSink.AddResponse(new RecorderUnavailableResponse(serviceId));
                    return;
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(serviceId));
                    return;
                }

                // Wait for the response to come in, so that we can dispose the
                // resources of the MessageManagerCallback at the right time.
                messageCallback.WaitForCompletion();
            }
        }

        private Guid GetRecordingServerId(Guid hardwareId)
        {
            using (var dcHcd = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                // This lookup uses the hardware config whether or not the hardware is enabled.
                return dcHcd.QueryHardwareById(hardwareId).RecorderId;
            }
        }

        private Guid QueryActiveRecordingServer(Guid recorderId)
        {
            return _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(recorderId);
        }



        /// <summary>
        /// This class implements the IMessageManagerCallback interface.
        /// </summary>
        private class MessageManagerCallback : IMessageManagerCallback, IDisposable
        {
            private readonly IResponseSink _responseSink;
            private readonly System.Threading.ManualResetEvent _completeEvent;

            /// <summary>
            /// Constructs a new instance of the MessageManagerCallback class.
            /// </summary>
            /// <param name="responseSink">The response sink used to return the result.</param>
            public MessageManagerCallback(IResponseSink responseSink)
            {
                _responseSink = responseSink;
                _completeEvent = new System.Threading.ManualResetEvent(false);
            }

            /// <summary>
            /// Waits for the message manager response.
            /// </summary>
            public void WaitForCompletion()
            {
                _completeEvent.WaitOne();
            }

            /// <summary>
            /// Handles any messagemanager timeouts.
            /// </summary>
            /// <param name="command">The command that timed out.</param>
            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                _responseSink.AddResponse(new TimeoutResponse());
                // Setting the event after adding the response ensures the sink holds it before
                // Execute returns.
                _completeEvent.Set();
            }

            /// <summary>
            /// Sets the response to the message manager request.
            /// </summary>
            /// <param name="command">The command in the response.</param>
            /// <param name="response">The response to the request.</param>
            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                _responseSink.AddResponse(response);
            }

            /// <summary>
            /// Checks if response is the last to be expected.
            /// </summary>
            /// <param name="command">The command in the response </param>
            /// <param name="response">The response to the command</param>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                // The event is set here, before the response is handled. Execute may therefore
                // return, and dispose the event, before HandleResponse adds the reply, depending
                // on the message manager's call order.
                _completeEvent.Set();
                return true;
            }

            /// <summary>
            /// Dispose the resources within the callback class.
            /// </summary>
            public void Dispose()
            {
                _completeEvent.Close();
            }
        }
    }
}
