/*
 * Routes commands to recording servers and their responses back to whoever waits for them. Each
 * send registers the command under its token in one concurrent table before handing it to the
 * attached recorder's sender. There are two waiting modes. In the first, the caller pulls
 * responses from a returned collector and must dispose it to end the wait. In the second, a
 * callback is notified and a one-shot timer ends the wait. ProcessResponse looks each incoming
 * response up by token. Whoever removes a table entry first wins, whether a collector's Dispose, a
 * last expected response, the timer or a failed send, and only that path finishes the command.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server
{
    /// <summary>
    /// Sends commands to recording servers and hands each response, matched by the token of the
    /// command it answers, to the response collector or the callback that waits for it. A command
    /// without a token gets one. The commands that wait are kept until their collector is disposed,
    /// or, for a callback, until its last expected response or its timeout.
    /// </summary>
    internal sealed class MessageManager : IMessageManager, ICommandContainer
    {
        /// <summary>
        /// Supplies the attached recorders whose senders deliver the commands.
        /// </summary>
        private readonly IRecorderCommManager _recorderCommManager;
        /// <summary>
        /// Keyed by command token. An entry exists from just before sending until its wait ends,
        /// and its absence is how late responses are recognized and dropped.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, PendingCommand> _pendingCommands = new ConcurrentDictionary<Guid, PendingCommand>();

        public MessageManager(IRecorderCommManager recorderCommManager)
        {
            // Null is rejected at construction, so every send can rely on the recorder manager.
            _recorderCommManager = recorderCommManager ?? throw new ArgumentNullException(nameof(recorderCommManager));
        }

        #region IMessageManager

        /// <summary>
        /// The collector overloads differ only in the sender method they call; each returns a
        /// collector the caller reads with GetNextResponse and must dispose.
        /// </summary>
        public IMessageManagerResponseCollector SendCommand(Guid serviceId, UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendUpdateSystemConfigurationCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendPrepareMoveHardwareCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, DatabaseOperationCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendDatabaseOperationCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendChangeHardwarePasswordCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendGetHardwareNetworkSettingsCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendSetHardwareNetworkSettingsCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendGetHardwareUsersCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, PingDeviceCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendPingDeviceCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, AddHardwareUserCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendAddHardwareUserCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendDeleteHardwareUserCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendQueryDeviceEvidenceLockSizesCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendEvidenceLockOnOldRecorderCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendEvidenceLockOnOldRecorderCommand2(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendSetupInitialHardwareUserCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendFirmwareUpgradeCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, FileUploadCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendFileUploadCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendFilePresentOnRecordingServerCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendCheckExternalRecorderRegistrationCommand(command, callContextInfo));

        public IMessageManagerResponseCollector SendCommand(Guid serviceId, HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
            => Send(serviceId, command, sender => sender.SendHardwareSetupInformationCommand(command, callContextInfo));

        /// <summary>
        /// These overloads carry the same command types as above but report to a callback with a
        /// timeout instead of returning a collector.
        /// </summary>
        public void SendCommand(Guid serviceId, GetHardwareUsersCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendGetHardwareUsersCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, GetHardwareNetworkSettingsCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendGetHardwareNetworkSettingsCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, SetHardwareNetworkSettingsCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendSetHardwareNetworkSettingsCommand(command, callContextInfo));

        #endregion

        #region The commands whose responses go to a callback

        /// <summary>
        /// Callback-only commands; each follows the same register, send, then start-timer sequence.
        /// </summary>
        public void SendCommand(Guid serviceId, PtzReserveSessionCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendGetPtzReserveSessionCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, PtzReleaseSessionCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendPtzReleaseSessionCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, PtzStopSessionCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendPtzStopSessionCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, GetAbsolutePtzPositionCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendGetAbsolutePtzPositionCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, SynchronizeDevicePresetsCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendSynchronizeDevicePresetsCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, DatabaseOperationCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendDatabaseOperationCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, ServerFileSystemOperationCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendServerFileSystemOperationCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, EvidenceLockCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendEvidenceLockCommand(command, callContextInfo));

        public void SendCommand(Guid serviceId, RestoreEvidenceLockCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendRestoreEvidenceLockCommand(command, callContextInfo));

        #endregion

        /// <summary>
        /// A hardware scan, whose progress responses go to the callback until its last one.
        /// </summary>
        public void SendCommand(Guid serviceId, HardwareScanCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo)
            => Send(serviceId, command, messageManagerCallback, timeout, sender => sender.SendHardwareScanCommand(command, callContextInfo));

        /// <summary>
        /// The waiting command that the token names, or null.
        /// </summary>
        public CommandBase GetCommand(Guid token)
        {
            // Null means the command was never sent here or its wait has already ended.
            return _pendingCommands.TryGetValue(token, out PendingCommand pending) ? pending.Command : null;
        }

        /// <summary>
        /// Hands a recording server's response to whoever waits for the command it answers; a
        /// response that nobody waits for is dropped.
        /// </summary>
        internal void ProcessResponse(ResponseBase response)
        {
            // Null responses and responses whose token has no entry are dropped, including those
            // that arrive after a timeout or after a collector was disposed.
            if (response == null || !_pendingCommands.TryGetValue(response.Token, out PendingCommand pending))
            {
                return;
            }

            // A collector entry stays registered after each response, because it can receive any
            // number of them until the caller disposes it.
            if (pending.Collector != null)
            {
                pending.Collector.Add(response);
                return;
            }

            // The last expected response ends the wait before it is handled, so the timeout
            // cannot fire after it.
            if (pending.Callback.IsLastExpectedResponse(pending.Command, response))
            {
                Remove(pending.Command.Token);
            }
            // The callback runs on the thread that delivered the response, and it runs after
            // removal when this is the last response.
            pending.Callback.HandleResponse(pending.Command, response);
        }

        /// <summary>
        /// The entry is registered before sending, so a response that arrives while the send call
        /// is still running still finds its collector.
        /// </summary>
        private IMessageManagerResponseCollector Send(Guid serviceId, CommandBase command, Action<IRecorderSend> send)
        {
            var collector = new ResponseCollector(this, EnsureToken(command));
            _pendingCommands[command.Token] = new PendingCommand(command, collector, null, null);
            try
            {
                // The sender belongs to the attached recorder that serviceId names.
                send(_recorderCommManager.AttachedRecorders.GetRecorderEntry(serviceId).Sender);
            }
            catch
            {
                // Disposing removes the entry and completes the collector; the exception then
                // reaches the caller, which gets no collector.
                collector.Dispose();
                throw;
            }
            return collector;
        }

        private void Send(Guid serviceId, CommandBase command, IMessageManagerCallback callback, TimeSpan timeout, Action<IRecorderSend> send)
        {
            // Checked before any token is assigned or entry registered, so a missing callback
            // leaves nothing behind.
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            Guid token = EnsureToken(command);
            // A Timer built with only a callback is not started; it stays idle until Change below,
            // so the timeout is counted from the end of the send.
            var timer = new Timer(_ =>
            {
                // Remove succeeds for only one party, so HandleTimeout runs only when no last
                // response, failed send or earlier timeout has already ended the wait.
                if (Remove(token))
                {
                    callback.HandleTimeout(command);
                }
            });
            // Registered before sending, for the same reason as the collector entry.
            _pendingCommands[token] = new PendingCommand(command, null, callback, timer);
            try
            {
                send(_recorderCommManager.AttachedRecorders.GetRecorderEntry(serviceId).Sender);
            }
            catch
            {
                // A failed send removes the entry and disposes the idle timer; the callback is not
                // told, and the exception propagates instead.
                Remove(token);
                throw;
            }
            // One shot with no period: a 30-second timeout fires once, 30 seconds after send
            // returned, unless the entry is removed first.
            timer.Change(timeout, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// A null command throws. An empty token is replaced with a new one written into the
        /// command itself, and responses must carry that value to be matched.
        /// </summary>
        private static Guid EnsureToken(CommandBase command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            if (command.Token == Guid.Empty)
            {
                command.Token = Guid.NewGuid();
            }
            return command.Token;
        }

        /// <summary>
        /// Returns true only to the caller that actually removed the entry. Disposing the timer
        /// stops a pending timeout from firing later.
        /// </summary>
        private bool Remove(Guid token)
        {
            if (!_pendingCommands.TryRemove(token, out PendingCommand pending))
            {
                return false;
            }
            // Collector entries have no timer, hence the null check.
            pending.Timer?.Dispose();
            return true;
        }

        /// <summary>
        /// One table entry. The shown senders set either Collector alone, or Callback together with
        /// Timer, and ProcessResponse picks the mode by checking Collector.
        /// </summary>
        private sealed class PendingCommand
        {
            public PendingCommand(CommandBase command, ResponseCollector collector, IMessageManagerCallback callback, Timer timer)
            {
                Command = command;
                Collector = collector;
                Callback = callback;
                Timer = timer;
            }

            public CommandBase Command { get; }
            public ResponseCollector Collector { get; }
            public IMessageManagerCallback Callback { get; }
            public Timer Timer { get; }
        }

        /// <summary>
        /// The responses to one command, in the order they arrive; waiting longer than the timeout
        /// throws a <see cref="TimeoutException"/>.
        /// </summary>
        private sealed class ResponseCollector : IMessageManagerResponseCollector
        {
            private readonly MessageManager _manager;
            private readonly Guid _token;
            /// <summary>
            /// With no backing collection given, it is backed by a ConcurrentQueue, so responses
            /// are taken in arrival order.
            /// </summary>
            private readonly BlockingCollection<ResponseBase> _responses = new BlockingCollection<ResponseBase>();

            public ResponseCollector(MessageManager manager, Guid token)
            {
                _manager = manager;
                _token = token;
            }

            public void Add(ResponseBase response)
            {
                try
                {
                    // Called from ProcessResponse on the delivering thread; a waiting
                    // GetNextResponse wakes as soon as this adds.
                    _responses.Add(response);
                }
                catch (InvalidOperationException)
                {
                    // Completed or disposed (ObjectDisposedException) while the response arrived:
                    // nobody waits any more.
                }
            }

            public ResponseBase GetNextResponse(TimeSpan timeout)
            {
                return GetNextResponse(timeout, CancellationToken.None);
            }

            public ResponseBase GetNextResponse(TimeSpan timeout, CancellationToken cancellationToken)
            {
                // The timeout is passed in whole milliseconds: 5 seconds becomes 5000, and
                // Timeout.InfiniteTimeSpan becomes -1, which waits without limit. Cancellation
                // throws OperationCanceledException instead of returning false.
                if (!_responses.TryTake(out ResponseBase response, (int)timeout.TotalMilliseconds, cancellationToken))
                {
                    // Only an empty wait throws this; earlier responses stay consumed, and the
                    // entry stays registered until Dispose.
                    throw new TimeoutException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "No response to the command {0} within {1}.", _token, timeout));
                }
                return response;
            }

            /// <summary>
            /// Removing first stops new lookups from finding this collector. A response that
            /// already got past the lookup then hits the completed or disposed collection, and Add
            /// swallows that.
            /// </summary>
            public void Dispose()
            {
                _manager.Remove(_token);
                _responses.CompleteAdding();
                _responses.Dispose();
            }
        }
    }
}
