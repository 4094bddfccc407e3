using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Collect responses when sending commands to a HardwareSetupInfo server in a synchronous way. The object carries 
    /// some state in it, so don't use the object from 2 different threads.
    /// </summary>
    public class LocalResponseCollector : IDisposable
    {
        private IServerCommandResponse serverManager;
        private bool disposed;
        /// <summary>
        /// Tokens of sent commands; replies whose token is not in here are dropped. Entries are
        /// never removed, so a later reply to an old command is still queued.
        /// </summary>
        private Dictionary<Guid, CommandBase> pendingCommands = new Dictionary<Guid, CommandBase>();
        /// <summary>
        /// Guarded by its own monitor, which both the event handler and GetNextResponse wait and
        /// pulse on.
        /// </summary>
        private Queue<ResponseBase> responseQueue = new Queue<ResponseBase>();

        /// <summary>
        /// Initializes a new instance of the LocalResponseCollector class
        /// </summary>
        /// <param name="serverManager">Interface to send commands and retrieve responses</param>
        public LocalResponseCollector(IServerCommandResponse serverManager)
        {
            if (serverManager == null)
            {
                throw new ArgumentNullException("serverManager");
            }

            this.serverManager = serverManager;
            // This subscription keeps the collector reachable from the server manager until
            // Dispose removes it.
            this.serverManager.ResponseReceived += serverManager_ResponseReceived;
        }

        /// <summary>
        /// Flush queues and events
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Send a command. Record this command as a command for which to wait for a response.
        /// </summary>
        /// <param name="command">The command to send</param>
        public void SendCommand(CommandBase command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The send and the registration happen under the same lock as the handler, so a reply
            // raised during SendCommand waits until its token is recorded. A duplicate token makes
            // Add throw after the command has already gone out.
            lock (this)
            {
                serverManager.SendCommand(command);
                pendingCommands.Add(command.Token, command);
            }
        }

        /// <summary>
        /// Wait for a response of any type related to the sent commands.
        /// </summary>
        /// <param name="timeout">Timeout represents the maximum time to wait for a response.</param>
        /// <returns>The received response or null if there was a break during execution.</returns>
        public ResponseBase GetNextResponse(TimeSpan timeout)
        {
            lock (responseQueue)
            {
                // A reply that arrived before this call is returned at once without waiting.
                if (responseQueue.Count > 0)
                {
                    return responseQueue.Dequeue();
                }
                // Wait returns true on any pulse, including InterruptResponse, so the queue is
                // checked again and null comes back when it is still empty; null also means the
                // timeout passed.
                if (Monitor.Wait(responseQueue, timeout))
                {
                    if (responseQueue.Count > 0)
                    {
                        return responseQueue.Dequeue();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Interrput response, used to signal end, whatever is case
        /// </summary>
        public void InterruptResponse()
        {
            lock (responseQueue)
            {
                // Wakes a thread blocked in GetNextResponse so it returns null; with no thread
                // waiting the pulse is lost.
                Monitor.Pulse(responseQueue);
            }
        }

        private void serverManager_ResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            lock (this)
            {
                // The response is read without a null check, so a null response throws here.
                if (!pendingCommands.ContainsKey(e.Response.Token))
                {
                    return;
                }

                // The collector lock is always taken before the queue lock, never the reverse,
                // which keeps this nesting from deadlocking with SendCommand.
                lock (responseQueue)
                {
                    responseQueue.Enqueue(e.Response);
                    Monitor.Pulse(responseQueue);
                }
            }
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Only the explicit Dispose path unsubscribes; the finalizer path does not
                    // touch serverManager.
                    serverManager.ResponseReceived -= serverManager_ResponseReceived;
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LocalResponseCollector()
        {
            Dispose(false);
        }
    }
}
