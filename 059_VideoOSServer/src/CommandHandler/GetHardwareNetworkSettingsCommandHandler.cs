/*
 * Forwards a hardware network settings request to the recording server that currently hosts the
 * hardware and relays that server's reply to the response sink. Execute resolves the hardware id
 * to its recorder id through the hardware configuration data component, resolves the recorder id
 * to the active recording server service id, checks that this server is attached and connected,
 * and then sends the command through the message manager with a one minute timeout. Each failed
 * step adds one failure response and returns. The nested MessageManagerCallback copies replies
 * into the sink and releases Execute, which blocks on its event until a reply or a timeout
 * arrives.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handles the GetHardwareNetworkSettingsCommand
    /// </summary>
    internal class GetHardwareNetworkSettingsCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The only state held; Logger is read through it on each use.
        /// </summary>
        private readonly IServerEnvironment _serverEnvironment;

        private ILogger Logger => _serverEnvironment.Server.Logger;

        public GetHardwareNetworkSettingsCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException(nameof(serverEnvironment));
            }

            _serverEnvironment = serverEnvironment;
        }

        #region Interface: ICommandHandler

        public ICommandHandler Clone()
        {
            // The handler keeps no per-command state, so the same instance is returned.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            GetHardwareNetworkSettingsCommand cmd = command as GetHardwareNetworkSettingsCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }
            ICallContextInfo callCtxInfo = state as ICallContextInfo;
            if (callCtxInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }
            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");
            }

            // Find the recorder ID that the hardware is placed in
            if (cmd.HardwareId == Guid.Empty)
            {
                // An empty hardware id is answered with a plain FailResponse before any lookup is
                // made.
                responseSink.AddResponse(new FailResponse());
                return;
            }
            Guid recorderId = GetRecordingServerId(cmd.HardwareId);
            if (recorderId == Guid.Empty)
            {
                Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Route the command to the recorder that has this recorder active
            Guid recServerServiceId = QueryActiveRecordingServer(recorderId);
            if (recServerServiceId == Guid.Empty)
            {
                Logger.LogWarning("Could not find recorder with id = {ServerId}.", recorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // A known but disconnected recorder is reported as RecorderUnavailableResponse rather
            // than FailResponse, and nothing is sent.
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recServerServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recServerServiceId));
                return;
            }

            // The callback owns a ManualResetEvent, so the using block closes it after the wait or
            // after an early return from a catch.
            using (MessageManagerCallback c = new MessageManagerCallback(responseSink))
            {
                try
                {
                    _serverEnvironment.MessageManager.SendCommand(recServerServiceId, cmd, c, TimeSpan.FromMinutes(1.0), callCtxInfo);
                }
                catch (RecorderNotFoundException)
                {
                    // A RecorderNotFoundException from the send is reported the same way as the
                    // disconnected case above.
                    responseSink.AddResponse(new RecorderUnavailableResponse(recServerServiceId));
                    return;
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(recServerServiceId));
                    return;
                }
                // Blocks the calling thread until the callback signals a timeout or a reply; the
                // replies themselves reach the sink from the callback.
                c.WaitForCompletion();
            }
        }

        #endregion

        /// <summary>
        /// Finds the recorder ID that a given hardware is connected to
        /// </summary>
        private Guid GetRecordingServerId(Guid hardwareId)
        {
            // The data component is disposed after the single lookup, and the recorder id of the
            // returned hardware is what routes the command.
            using (var configComponent = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                return configComponent.QueryHardwareById(hardwareId).RecorderId;
            }
        }

        /// <summary>
        /// Finds the current active recording server in the cluster for the specified recorder
        /// </summary>
        private Guid QueryActiveRecordingServer(Guid recorderId)
        {
            return _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(recorderId);
        }

        /// <summary>
        /// Bridges message manager callbacks to the response sink and to the blocking wait in
        /// Execute.
        /// </summary>
        private class MessageManagerCallback : IMessageManagerCallback, IDisposable
        {
            private IResponseSink responseSink;
            private ManualResetEvent completeEvent;

            public MessageManagerCallback(IResponseSink responseSink)
            {
                this.responseSink = responseSink;
                completeEvent = new ManualResetEvent(false);
            }

            public void WaitForCompletion()
            {
                completeEvent.WaitOne();
            }

            #region IMessageManagerCallback implementation
            /// <summary>
            /// A timeout adds a TimeoutResponse and releases the waiting Execute.
            /// </summary>
            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                responseSink.AddResponse(new TimeoutResponse());
                completeEvent.Set();
            }

            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                responseSink.AddResponse(response);
            }

            /// <summary>
            /// Every reply is treated as the last one: the event is set and true returned, so the
            /// first reply checked ends the wait.
            /// </summary>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                completeEvent.Set();
                return true;
            }
            #endregion

            public void Dispose()
            {
                // Releases the event's handle; the using block in Execute calls this.
                completeEvent.Close();
            }
        }
    }
}
