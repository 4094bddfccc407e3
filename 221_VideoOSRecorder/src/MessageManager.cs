/*
 * Matches command responses from the communication manager to callers through each command's
 * token, and times out commands that get no response. A command is registered, with its timer
 * running, before it is sent, so even an immediate response finds its entry. Each response stops
 * the timer. When the callback says more responses are expected, the timer restarts; otherwise the
 * command is removed. A timer firing removes the command and reports a timeout. Callbacks run
 * outside the dictionary lock, and the identity of the timer that fired decides whether a timeout
 * is still current.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class MessageManager : IMessageManager
    {
        private ICommManager commManager;
        /// <summary>
        /// Keyed by command token. The dictionary doubles as the lock for all pending-command
        /// state.
        /// </summary>
        private Dictionary<Guid, PendingCommand> pendingCommands = new Dictionary<Guid, PendingCommand>();

        public MessageManager(ICommManager commManager)
        {
            this.commManager = commManager;
            this.commManager.ResponseReceived += CommManager_ResponseReceived;
        }

        #region Registration of commands

        /// <summary>
        /// A duplicate token makes `Dictionary.Add` throw before the timer starts.
        /// </summary>
        private void RegisterCommand(CommandBase command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout)
        {
            PendingCommand pendingCommand = new PendingCommand(command, messageManagerCallback, timeout);

            pendingCommand.Timeout += PendingCommand_Timeout;

            lock (pendingCommands)
            {
                pendingCommands.Add(command.Token, pendingCommand);
                pendingCommand.StartTimer();
            }
        }

        /// <summary>
        /// Used only when sending fails. An unknown token is ignored.
        /// </summary>
        private void UnregisterCommand(Guid token)
        {
            lock (pendingCommands)
            {
                PendingCommand pendingCommand;
                if (pendingCommands.TryGetValue(token, out pendingCommand))
                {
                    pendingCommand.CancelTimer();
                    pendingCommands.Remove(pendingCommand.Command.Token);

                    pendingCommand.Timeout -= PendingCommand_Timeout;
                    pendingCommand.Dispose();
                }
            }
        }

        #endregion

        #region Handling received data

        // Event sent from comm manager on receipt of response.
        private void CommManager_ResponseReceived(object sender, ResponseEventArgs e)
        {
            PendingCommand pendingCommand;

            lock (pendingCommands)
            {
                // Responses whose token is not pending are dropped. This covers commands that
                // already timed out, already finished or were never registered.
                if (!pendingCommands.TryGetValue(e.Response.Token, out pendingCommand))
                {
                    return;
                }

                pendingCommand.CancelTimer();
            }

            // The callback runs without the lock, so it can call back into the manager without
            // deadlocking.
            pendingCommand.HandleResponse(e.Response);

            bool finish = pendingCommand.IsLastExpectedResponse(e.Response);

            lock (pendingCommands)
            {
                if (finish)
                {
                    pendingCommands.Remove(pendingCommand.Command.Token);

                    pendingCommand.Timeout -= PendingCommand_Timeout;
                    pendingCommand.Dispose();
                }
                else
                {
                    // More responses are expected, so a fresh timer gives the next response the
                    // full timeout again.
                    pendingCommand.StartTimer();
                }
            }
        }

        /// <summary>
        /// Carries the timer that fired, so the handler can tell a current timeout from one raised
        /// by a timer that was already replaced or cancelled.
        /// </summary>
        private class CommandTimeoutEventArgs : EventArgs
        {
            public CommandTimeoutEventArgs(Guid commandToken, System.Timers.Timer timer)
            {
                this.commandToken = commandToken;
                this.timer = timer;
            }

            public Guid CommandToken => commandToken;

            public System.Timers.Timer SourceTimer => timer;

            private Guid commandToken;
            private System.Timers.Timer timer;
        }

        /// <summary>
        /// Holds one command, its callback and its current response timer. `timer` is swapped on
        /// every restart, and its reference is what identifies a live timeout.
        /// </summary>
        private class PendingCommand : IDisposable
        {
            #region IDisposable implementation

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    CancelTimer();
                }
            }

            #endregion

            public CommandBase Command => command;

            public System.Timers.Timer Timer => timer;

            public IMessageManagerCallback MessageManagerCallback => messageManagerCallback;

            public event EventHandler<CommandTimeoutEventArgs> Timeout;

            private void OnTimeout(CommandTimeoutEventArgs e)
            {
                if (Timeout != null)
                {
                    Timeout(this, e);
                }
            }

            private CommandBase command;
            private System.Timers.Timer timer;
            private IMessageManagerCallback messageManagerCallback;
            private TimeSpan responseTimeout;

            public PendingCommand(CommandBase command, IMessageManagerCallback messageManagerCallback, TimeSpan responseTimeout)
            {
                this.command = command;
                this.messageManagerCallback = messageManagerCallback;
                this.responseTimeout = responseTimeout;
            }

            public void HandleResponse(ResponseBase response)
            {
                messageManagerCallback.HandleResponse(command, response);
            }

            // Use this method if the driver uses multiple responses as there might also be a timeout.
            public bool IsLastExpectedResponse(ResponseBase response)
            {
                return messageManagerCallback.IsLastExpectedResponse(command, response);
            }

            public void HandleTimeout()
            {
                messageManagerCallback.HandleTimeout(command);
            }

            /// <summary>
            /// Creates a one-shot timer (`AutoReset` false) after disposing any previous one.
            /// `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, and a zero or
            /// negative timeout makes the `Interval` setter throw.
            /// </summary>
            public void StartTimer()
            {
                CancelTimer();
                timer = new System.Timers.Timer();
                timer.AutoReset = false;
                timer.Interval = responseTimeout.TotalMilliseconds;
                timer.Elapsed += timer_Elapsed;
                timer.Start();
            }

            /// <summary>
            /// After this call `timer` is null, so an `Elapsed` event that was already queued no
            /// longer matches and is ignored by PendingCommand_Timeout.
            /// </summary>
            public void CancelTimer()
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Elapsed -= timer_Elapsed;
                    timer.Dispose();
                    timer = null;
                }
            }

            private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
            {
                // Treat in MessageManager to ensure that it actually was the same timer that timed out - there might be a race condition
                OnTimeout(new CommandTimeoutEventArgs(command.Token, (System.Timers.Timer)sender));
            }
        }

        /// <summary>
        /// Example: a response arrives and cancels timer A while A's Elapsed is already queued. The
        /// handler then finds the entry but compares A with null, sees no match and does nothing.
        /// Only a match removes the entry and runs HandleTimeout. The finally block detaches the
        /// handler even if the callback throws.
        /// </summary>
        private void PendingCommand_Timeout(object sender, CommandTimeoutEventArgs e)
        {
            bool commandIsTimedOut = false;
            PendingCommand timedOutCommand;
            lock (pendingCommands)
            {
                // Make a number of checks to ensure that it was actually 'this' command that timed out.
                // If the command token (key) isn't there, it's ok.
                if (!pendingCommands.TryGetValue(e.CommandToken, out timedOutCommand))
                {
                    return;
                }

                // Check if the timer is the one in this command instance.
                // If a response has been received when the timer times out, the timer was stopped.
                // If the timer is null, it has been handled. If it's not null, the response has come later
                if (object.ReferenceEquals(timedOutCommand.Timer, e.SourceTimer))
                {
                    // Ok, it was the same command and the same timer!
                    commandIsTimedOut = pendingCommands.Remove(e.CommandToken);
                }
            }

            // Do the rest when lock has been released, so that the callbacks regarding the outcome has a chance of re-entering MessageManager
            if (commandIsTimedOut)
            {
                try
                {
                    timedOutCommand.HandleTimeout();
                }
                finally
                {
                    timedOutCommand.Timeout -= PendingCommand_Timeout;
                    timedOutCommand.Dispose();
                }
            }
        }

        #endregion Handling received data

        #region Sending commands

        /// <summary>
        /// Registration comes before sending so the timer covers the whole exchange. Only
        /// `ConfigurationIncompatibleException` undoes the registration. Any other exception leaves
        /// the command pending until its timer fires.
        /// </summary>
        public void SendCommand(UpdateHardwareDriverCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout)
        {
            RegisterCommand(command, messageManagerCallback, timeout);
            try
            {
                commManager.SendUpdateHardwareDriverCommandAsync(command);
            }
            catch (ConfigurationIncompatibleException)
            {
                UnregisterCommand(command.Token);
                throw;
            }
        }

        #endregion
    }
}
