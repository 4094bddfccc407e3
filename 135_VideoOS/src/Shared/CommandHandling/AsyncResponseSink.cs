using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace VideoOS.Shared.CommandHandling
{
    /// <summary>
    /// AsyncResponseSink.
    /// </summary>
    public class AsyncResponseSink : IResponseSink
    {
        /// <summary>
        /// The possible return values of a call to <see cref="WaitForResponses(TimeSpan,bool)"/>
        /// </summary>
        public enum WaitResult
        {
            /// <summary>
            /// The maximum timeout passed or we were awakened by calling <see cref="Shutdown()"/>
            /// </summary>
            Shutdown,

            /// <summary>
            /// The maximum wait timeout passed.
            /// </summary>
            WaitTimeout,

            /// <summary>
            /// The result was successfully delivered.
            /// </summary>
            WaitOK
        }
        /// <summary>
        /// Process-wide event shared by every sink; once set by Shutdown it is never reset in this
        /// class, so later waits with breakOnShutdown return Shutdown at once.
        /// </summary>
        static ManualResetEvent _shutdownEvent = new ManualResetEvent(false);

        private IResponseHandler _asyncResponseHandler;
        /// <summary>
        /// Maps command token to the Command still awaiting its response; guarded by
        /// _internalMembersLock.
        /// </summary>
        private Hashtable _pendingCommands = new Hashtable();
        private object _internalMembersLock = new object();
        private bool _stopReceiving = false;
        /// <summary>
        /// Starts signalled so a wait with no registered commands returns WaitOK immediately; each
        /// ProcessSync/ProcessAsync resets it.
        /// </summary>
        private ManualResetEvent _allResponsesReceivedEvent = new ManualResetEvent(true);

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncResponseSink"/> class.
        /// </summary>
        /// <param name="asyncResponseHandler">The async response handler.</param>
        public AsyncResponseSink(IResponseHandler asyncResponseHandler)
        {
            _asyncResponseHandler = asyncResponseHandler;
        }

        /// <summary>
        /// Gets the pending command tokens.
        /// </summary>
        /// <value>The pending command tokens.</value>
        public ICollection PendingCommandTokens
        {
            get
            {
                ICollection ret;
                lock (_internalMembersLock)
                {
                    // Clones under the lock so callers enumerate a snapshot that later adds and
                    // removes cannot change.
                    ret = ((Hashtable) _pendingCommands.Clone()).Keys;
                }
                return ret;
            }
        }

        /// <summary>
        /// Waits for responses.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="breakOnShutdown">if set to <c>true</c> [break on shutdown].</param>
        /// <returns><see cref="WaitResult"/></returns>
        public WaitResult WaitForResponses(TimeSpan timeout, bool breakOnShutdown)
        {
            // Wait for all responses to be received (timeout or shutdown)
            WaitHandle[] waitEvents;
            if (breakOnShutdown)
                waitEvents = new WaitHandle[] {_allResponsesReceivedEvent, _shutdownEvent};
            else
                waitEvents = new WaitHandle[] {_allResponsesReceivedEvent};
        	
            // Index 0 is the all-received event; index 1 exists only when breakOnShutdown is true.
            // If both are signalled, WaitAny reports the lower index, so WaitOK wins over
            // Shutdown.
            int index = WaitHandle.WaitAny(waitEvents, timeout, false);
            // Set after every wait outcome, so this sink accepts no responses afterwards and
            // cannot be reused for a second batch.
            lock (_internalMembersLock)
            {
                // To avoid race condition prohibit response handling (after we return with WaitOK or WaitTimeout)
                _stopReceiving = true;
            }
            switch (index)
            {
                case 0: // All responses received
                    return WaitResult.WaitOK;
                case 1: // Shutdown
                    return WaitResult.Shutdown;
                case WaitHandle.WaitTimeout:
                default:
                    return WaitResult.WaitTimeout;
            }
        }

        /// <summary>
        /// Call to have all <see cref="WaitResult.Shutdown"/> break <see cref="WaitForResponses"/>
        /// that was called with breakOnShutdown = <c>true</c> 
        /// </summary>
        public static void Shutdown()
        {
            _shutdownEvent.Set();
        }

        /// <summary>
        /// Sets the response.
        /// </summary>
        /// <param name="response">The response.</param>
	    /// <param name="mapResponse">If set to <c>true</c> map the incoming response</param>
		public void AddResponse(Response response, bool mapResponse)
        {
            Command command = null;
            lock (_internalMembersLock)
            {
                // Late responses after the wait has returned are dropped without calling the
                // handler and without touching the pending table.
                if (_stopReceiving) // If we are not interested in any more responseses
                    return;
                Trace.WriteLine("AsyncResponsSink.ProcessAsync response received, token=" + response.Token.ToString());
                // An unknown or duplicate token yields a null command, which is still passed to
                // the handler.
                command = _pendingCommands[response.Token] as Command;

                _pendingCommands.Remove(response.Token);
            }
            // The handler runs outside the lock so a slow or re-entrant handler cannot block other
            // responses or registrations.
            if (_asyncResponseHandler != null)
                _asyncResponseHandler.HandleResponse(command, response);
            lock (_internalMembersLock)
            {
                // Checked after the handler so waiters are released only once every handler call
                // has finished.
                if (_pendingCommands.Count == 0)
			    	_allResponsesReceivedEvent.Set();
            }
        }

        /// <summary>
        /// Processes a command and sends the response to all processors added.
        /// </summary>
        /// <param name="command">The command.</param>
	    /// <param name="mapResponse">If set to <c>true</c> map the incoming response</param>
    	public void ProcessSync(Command command, bool mapResponse)
        {
            lock (_internalMembersLock)
            {
                Trace.WriteLine("AsyncResponsSink.ProcessAsync command registered, token=" + command.Token.ToString());
                // Reset and registration happen before dispatch so a response arriving during
                // processing is matched and cannot signal completion early.
                _allResponsesReceivedEvent.Reset();
                // Indexer assignment means a reused token replaces the earlier command instead of
                // throwing.
                _pendingCommands[command.Token] = command;
            }

            CommandProcessor.ProcessSync(command, new ChainResponseSink(command, this, mapResponse));
        }

        /// <summary>
        /// Processes a command and sends the response to all processors added.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="mapResponse">If set to <c>true</c> map the incoming response</param>
        public void ProcessAsync(Command command, bool mapResponse)
        {
            lock (_internalMembersLock)
            {
                Trace.WriteLine("AsyncResponsSink.ProcessAsync command registered, token=" + command.Token.ToString());
                _allResponsesReceivedEvent.Reset();
                _pendingCommands[command.Token] = command;
            }

            CommandProcessor.ProcessAsync(command, new ChainResponseSink(command, this, mapResponse));
        }
    }
}
