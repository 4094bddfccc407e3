/*
 * Relays a device-preset synchronization command to the recording server it names and hands the
 * reply back through a callback. Execute validates its arguments, looks up the active recording
 * server and checks that its service is attached and connected. It then sends the command with a
 * one-minute timeout. The nested callback writes either the recorder's response or a
 * TimeoutResponse into the caller's sink. Failures found before sending are answered with
 * responses keyed by the recorder id.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.DataComponents.ConfigurationObjects;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class SynchronizeDevicePresetsCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Provides the recorder communication manager and message manager; assigned only in the
        /// constructor.
        /// </summary>
        private Server server;

        public SynchronizeDevicePresetsCommandHandler(Server server)
        {
            this.server = server;
        }

        public ICommandHandler Clone()
        {
            // Class is immutable, clone not required
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command is not SynchronizeDevicePresetsCommand cmd)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }
            
            if (state is not ICallContextInfo callContextInfo)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // A null result means no active recording server has this id.
            RecordingServer recorder = RecordingServer.QueryActiveRecordingServer(cmd.RecorderId);

            // Check that the recorder exists
            if (recorder == null)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", cmd.RecorderId);
                responseSink.AddResponse(new RecorderNotFoundResponse(cmd.RecorderId));
                return;
            }

            // Check that the recorder is attached and connected
            if (!server.RecorderCommManager.IsRecorderAttachedAndConnected(recorder.ServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                return;
            }

            // Send command and wait for response
            MessageManagerCallback callback = new MessageManagerCallback(responseSink);
            try
            {
                // The reply or a timeout reaches the sink through the callback, not through a
                // return value here.
                server.MessageManager.SendCommand(recorder.ServiceId, cmd, callback, TimeSpan.FromMinutes(1.0), callContextInfo);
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

        /// <summary>
        /// Adapter that forwards message manager events to the sink captured at construction.
        /// </summary>
        private class MessageManagerCallback : IMessageManagerCallback
        {
            private VideoOS.Common.Integration.Command.IResponseSink responseSink;

            public MessageManagerCallback(VideoOS.Common.Integration.Command.IResponseSink responseSink)
            {
                this.responseSink = responseSink;
            }

            #region IMessageManagerCallback Members

            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                responseSink.AddResponse(new TimeoutResponse());
            }

            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                responseSink.AddResponse(response);
            }

            /// <summary>
            /// Returning true marks whatever response arrives first as the last expected one.
            /// </summary>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                // return immediately
                return true;
            }

            #endregion IMessageManagerCallback Members
        }
    }
}
