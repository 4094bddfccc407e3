/*
 * Forwards a file-system operation to a recording server and relays the recorder's reply to the
 * caller's response sink. The target must be an active recording server that is not a failover
 * server and that is attached and connected. Each failed check adds a specific response and stops.
 * The command then goes through the server's message manager with a 30-second timeout. A nested
 * callback adds either the recorder's response or a TimeoutResponse to the same sink. Log servers
 * and unknown server types get a FailResponse.
 */
using System;

using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// This command handler handles the ServerFileSystemOperation Command.
    /// </summary>
    internal sealed class ServerFileSystemOperationCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Creates an instance of the ServerFileSystemOperationCommandHandler class.
        /// </summary>
        public ServerFileSystemOperationCommandHandler()
        {
        }

        /// <summary>
        /// Clones this command handler.
        /// </summary>
        public ICommandHandler Clone()
        {
            // Returns the same instance; the handler keeps no per-call state of its own, because
            // every call builds its own callback.
            return this;
        }

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <param name="responseSink">Can respond with the following responses:
        /// <c>TimeoutResponse</c>
        /// <c>RecorderUnavailableResponse</c>
        /// <c>RecorderNotFoundResponse</c>
        /// <c>FailResponse</c>
        /// <c>RecorderNotSupportedResponse</c>
        /// <c>RecorderResponse</c>
        /// </param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as ServerFileSystemOperationCommand;
            if (cmd == null)
            {
                throw new ArgumentException($@"Command/Command handler type mismatch", nameof(command));
            }

            VideoOS.Common.Integration.ICallContextInfo callContextInfo = state as VideoOS.Common.Integration.ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException($@"Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            switch (cmd.ServerType)
            {
            case ServerFileSystemServerType.RecordingServer:
                // Looks up the server by id as an active recording server; the checks below run in
                // order, and each one adds exactly one response before leaving the switch.
                RecordingServer recordingServer = RecordingServer.QueryActiveRecordingServer(cmd.ServerId);

                if (recordingServer == null)
                {
                    Server.Instance.Logger.LogWarning("Could not find recorder with id = {ServerId}.", cmd.ServerId);
                    responseSink.AddResponse(new RecorderNotFoundResponse(cmd.ServerId));
                    break;
                }

                // A server of any other type, such as a failover server, is refused with
                // RecorderUnavailableResponse rather than RecorderNotFoundResponse.
                if (recordingServer.Type != RecordingServerServiceType.RecordingServer)
                {
                    Server.Instance.Logger.LogWarning("Not possible to run a server file system operation on a failover server. RecorderId = {ServerId}.", cmd.ServerId);
                    responseSink.AddResponse(new RecorderUnavailableResponse(cmd.ServerId));
                    break;
                }

                // Check if recorder is attached: avoid wrapping exception in MessageSendException unnecessarily to get more specific failresult
                if (!Server.Instance.RecorderCommManager.IsRecorderAttachedAndConnected(recordingServer.ServiceId))
                {
                    responseSink.AddResponse(new RecorderUnavailableResponse(cmd.ServerId));
                    break;
                }

                // Use MessageManager to ensure support for GisPoints added to QueryFileSystem response
                MessageManagerCallback messageCallback = new MessageManagerCallback(responseSink);

                try
                {
                    // Only RecorderNotFoundException and NotSupportedByLegacyRecorderException are
                    // caught below, mapped to unavailable and not-supported responses; any other
                    // exception propagates out of Execute.
                    Server.Instance.MessageManager.SendCommand(
                        recordingServer.ServiceId,
                        cmd,
                        messageCallback,
                        TimeSpan.FromSeconds(30),
                        callContextInfo);
                }
                catch (RecorderNotFoundException)
                {
                    responseSink.AddResponse(new RecorderUnavailableResponse(cmd.ServerId));
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(cmd.ServerId));
                }
                break;
            // Log servers are recognised but get the same FailResponse as an unrecognised server
            // type.
            case ServerFileSystemServerType.LogServer:
                // Log Server FilesystemODC is not supported
                responseSink.AddResponse(new FailResponse());
                break;
            default:
                responseSink.AddResponse(new FailResponse());
                break;
            }
        }

        /// <summary>
        /// Adapts message-manager events to the caller's sink: a timeout becomes a TimeoutResponse,
        /// and a reply is passed through unchanged.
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
                // Returning true tells the message manager that the first reply completes the
                // command.
                return true;
            }
        }
    }
}
