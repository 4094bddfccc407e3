using System;
using System.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Class used to handle several responses from 1 command.
    /// </summary>
    public class AsyncContinuousResponsesCollector
    {
        /// <summary>
        /// The pipe that sends the command and later hands back its responses through
        /// ReceiveResponse.
        /// </summary>
        private ICommandSender commandSender;
        private IContinuousResponsesHandler responseHandler;

        /// <summary>
        /// Guards the command, the handler calls and finalResponseReceived, because responses can
        /// arrive on other threads.
        /// </summary>
        private object internalSync = new object();
        private CommandBase command;
        /// <summary>
        /// Starts signaled, so the first WaitOne returns at once; the loop then checks
        /// finalResponseReceived and waits again if it is still false.
        /// </summary>
        private AutoResetEvent waitMethodEvent = new AutoResetEvent(true);
        /// <summary>
        /// Once true it stays true, because ReceiveResponse only ORs into it.
        /// </summary>
        private bool finalResponseReceived;

        /// <summary>
        /// Creates a continuous response collector.
        /// </summary>
        /// <param name="commandSender">Pipe that handles communication.</param>
        /// <param name="responseHandler">User defined class that handles responses..</param>
        public AsyncContinuousResponsesCollector(ICommandSender commandSender, IContinuousResponsesHandler responseHandler)
        {
            this.commandSender = commandSender;
            this.responseHandler = responseHandler;
        }

        /// <summary>
        /// This method is used for sending command.
        /// </summary>
        /// <param name="command">Command that should be sent.</param>
        /// <param name="state">State object allows the application to post an object containing information to be used during the response.</param>
        public void SendCommand(CommandBase command, object state)
        {
            // Claiming the single command slot under the lock means two concurrent callers cannot
            // both send.
            lock (internalSync)
            {
                if (this.command != null)
                {
                    throw new NotSupportedException("The response collector only supports sending one command");
                }
                this.command = command;
            }

            // Sent outside the lock, so a response that arrives at once can still take
            // internalSync in ReceiveResponse.
            commandSender.SendCommand(command, state, ReceiveResponse);
        }

        /// <summary>
        /// ReceiveResponse receives the responses and forwards them to the user implemented responseHandler.
        /// </summary>
        /// <param name="command">Command that is recieved.</param>
        /// <param name="response">The response corresponding to the command.</param>
        public void ReceiveResponse(CommandBase command, ResponseBase response)
        {
            bool exitWait;
            lock (internalSync)
            {
                // The handler runs under the lock, so responses are handled one at a time.
                exitWait = responseHandler.HandleResponse(command, response);
                finalResponseReceived |= responseHandler.IsLastExpectedResponse(command, response);

                // Wakes the waiter either on the final response or when the handler asks to exit
                // the wait.
                if (finalResponseReceived || exitWait)
                {
                    waitMethodEvent.Set();
                }
            }
        }

        /// <summary>
        /// WaitFinalResponesReceived waits the given amount of time before the command is timed out.
        /// </summary>
        /// <param name="timeout">The timeout time reference.</param>
        public bool WaitFinalResponseReceived(TimeSpan timeout)
        {
            bool signaled;
            do
            {
                // Each wait gets the full timeout again, so a steady stream of responses can keep
                // this loop running past a single timeout.
                signaled = waitMethodEvent.WaitOne(timeout, false);
                lock (internalSync)
                {
                    // Ending on a timeout leaves finalResponseReceived false, unless it became
                    // true in the meantime.
                    if (!signaled)
                    {
                        break; // Done - timed out
                    }
                    if (finalResponseReceived)
                    {
                        break; // Done - final response received
                    }
                }
            } while (true);

            lock (internalSync)
            {
                // Null only when SendCommand was never called.
                if (command != null)
                {
                    // Tells the sender to drop any later responses for this command's token, after
                    // a timeout as well as after completion.
                    commandSender.DiscardResponse(command.Token);
                }
            }

            return finalResponseReceived;
        }

        /// <summary>
        /// Called when we want to stop waiting while collecting (for whatever reason).
        /// The caller of the collector may not know when to stop, and get no error messages from the
        /// transmission off commands - but for whatever reason - stop the collecting.
        /// </summary>
        public void StopCollecting()
        {
            // Makes WaitFinalResponseReceived end and return true, as if the final response had
            // arrived.
            finalResponseReceived = true;
            waitMethodEvent.Set();
        }
    }
}
