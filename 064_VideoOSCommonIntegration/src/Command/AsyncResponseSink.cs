using System.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// A simple class used to synchronously wait for asynchronous
    /// responses from the CommandProcessor.
    /// </summary>
    public class AsyncResponseSink : IResponseSink
    {
        /// <summary>
        /// Static, so a single Shutdown() call ends the wait of every sink created in the process
        /// that passed breakOnShutdown as true; it is never reset once set.
        /// </summary>
        private static ManualResetEvent _shutdownEvent = new ManualResetEvent(false);

        private object _internalMembersLock = new object();
        private IResponseHandler _asyncResponseHandler = null;
        /// <summary>
        /// Maps a command Token to the CommandBase still waiting for a response; entries are added
        /// by ProcessSync/ProcessAsync and removed by the first response carrying that token.
        /// </summary>
        private System.Collections.Hashtable _pendingCommands = new System.Collections.Hashtable();
        /// <summary>
        /// Starts signalled, so WaitForResponses returns WaitOk at once when no command has been
        /// processed through this sink.
        /// </summary>
        private ManualResetEvent _allResponsesReceivedEvent = new ManualResetEvent(true);
        private bool _stopReceiving =  false;

        /// <summary>
        /// Construction of a AsyncResponseSink
        /// </summary>
        /// <param name="asyncResponseHandler">
        /// The handler that receives each response together with the command it belongs to.
        /// May be null.
        /// </param>
        public AsyncResponseSink(IResponseHandler asyncResponseHandler)
        {
            _asyncResponseHandler = asyncResponseHandler;
        }
        /// <summary>
        /// Returns all pending command tokens as a collection
        /// </summary>
        public System.Collections.ICollection PendingCommandTokens
        {
            get
            {
                lock (_internalMembersLock)
                {
                    // The keys of a cloned table are returned, so callers can enumerate them while
                    // responses keep removing entries from the live table.
                    return ((System.Collections.Hashtable)_pendingCommands.Clone()).Keys;
                }
            }
        }

        /// <summary>
        /// This method waits for the commands to finish.
        /// </summary>
        /// <param name="timeout">How long to wait until timeout</param>
        /// <param name="breakOnShutdown">
        /// Whether or not to break this wait if 
        /// the static AsyncResponseSink.Shutdown() is called.
        /// </param>
        /// <returns>The reason the wait ended</returns>
        public WaitResult WaitForResponses(System.TimeSpan timeout, bool breakOnShutdown)
        {
            System.Threading.WaitHandle[] waitHandles = null;

            if (breakOnShutdown)
            {
                // Index order matters: WaitAny returns 0 for all responses received and 1 for
                // shutdown, which the switch below maps to WaitOk and Shutdown.
                waitHandles = new System.Threading.WaitHandle[]{_allResponsesReceivedEvent, _shutdownEvent};
            }
            else
            {
                waitHandles = new System.Threading.WaitHandle[]{_allResponsesReceivedEvent};
            }

            // WaitAny returns WaitHandle.WaitTimeout (258) on timeout, which lands in the default
            // case.
            int waitResult = System.Threading.WaitHandle.WaitAny(waitHandles, timeout, false);

            lock (_internalMembersLock)
            {
                // After any wait, including a timeout, later responses are dropped by AddResponse
                // and the handler no longer sees them.
                _stopReceiving = true;
            }

            switch (waitResult)
            {
                case 0:
                    return WaitResult.WaitOk;
                case 1:
                    return WaitResult.Shutdown;
                default:
                    return WaitResult.WaitTimeout;
            }
        }

        /// <summary>
        /// This method shuts down all waits using this sink.
        /// </summary>
        public static void Shutdown()
        {
            _shutdownEvent.Set();
        }

        /// <summary>
        /// Called in order to add the response to this AsyncResponseSink
        /// </summary>
        /// <param name="response">The response to add</param>
        public void AddResponse(ResponseBase response)
        {
            if (response == null)
            {
                throw new System.ArgumentNullException("response");
            }

            CommandBase command = null;

            lock (_internalMembersLock)
            {
                // Responses that arrive after a wait has ended are ignored without updating the
                // pending table or the event.
                if (_stopReceiving)
                {
                     return;
                }

                // A response whose token is not pending gives a null command here, and the handler
                // is still called with that null.
                command = _pendingCommands[response.Token] as CommandBase;
                _pendingCommands.Remove(response.Token);
            }

            // The handler runs outside the lock so it can issue further commands through this sink
            // without blocking other responses.
            if(_asyncResponseHandler != null)
            {
                _asyncResponseHandler.HandleResponse(command, response);
            }

            // The count is checked after the handler runs, so commands the handler queued through
            // this sink keep the event unsignalled.
            lock (_internalMembersLock)
            {
                if (_pendingCommands.Count == 0)
                {
                    _allResponsesReceivedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Processes a synchronous command
        /// </summary>
        /// <param name="command">The command to process</param>
        /// <param name="state">The state to process it with</param>
        public void ProcessSync(CommandBase command, object state)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException("command");
            }
            lock (_internalMembersLock)
            {
                // The event is reset and the command added under one lock, so a response to
                // another command cannot set the event between the two steps.
                _allResponsesReceivedEvent.Reset();
                _pendingCommands[command.Token] = command;
            }
            // The command is registered before processing, because a direct executor may add the
            // response before this call returns.
            CommandProcessor.ProcessSync(command, state, new ChainResponseSink(command, this));
        }
        /// <summary>
        /// Processes an asynchronous command
        /// </summary>
        /// <param name="command">The command to process</param>
        /// <param name="state">The state to process it with</param>
        public void ProcessAsync(CommandBase command, object state)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException("command");
            }
            lock (_internalMembersLock)
            {
                _allResponsesReceivedEvent.Reset();
                _pendingCommands[command.Token] = command;
            }
            CommandProcessor.ProcessAsync(command, state, new ChainResponseSink(command, this));
        }
    }
}
