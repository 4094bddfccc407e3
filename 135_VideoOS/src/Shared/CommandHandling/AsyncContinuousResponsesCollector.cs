/*
 * Sends one command and collects its stream of responses until the handler reports the last one or
 * a wait times out. An instance accepts a single command, and a second SendCommand throws.
 * SendCommand registers ReceiveResponse as the callback, and each response reaches the handler
 * under internalSync. The event wakes WaitFinalResponseReceived, which re-checks the final flag
 * under the same lock and, once done, tells the sender to discard the token of the command that
 * was sent.
 */
using System;
using System.Threading;

namespace VideoOS.Shared.CommandHandling
{
    public class AsyncContinuousResponsesCollector
    {
        private ICommandSender commandSender;
        private IContinuousResponsesHandler responseHandler;
        private Command command;
        private bool finalResponseReceived;
        private object internalSync = new object();
        /// <summary>
        /// Created signaled, so the first wait returns at once and only then blocks for responses.
        /// </summary>
        private AutoResetEvent waitMethodEvent = new AutoResetEvent(true);

        public AsyncContinuousResponsesCollector(ICommandSender commandSender, IContinuousResponsesHandler responseHandler)
        {
            this.commandSender = commandSender;
            this.responseHandler = responseHandler;
        }

        public void SendCommand(Object sendingInfo, Command command)
        {
            lock (internalSync)
            {
                if (this.command != null)
                {
                    throw new System.Exception("The AsyncContinuousResponsesHandler only supports sending one commmand");
                }

                this.command = command;
            }

            this.commandSender.SendCommand(sendingInfo, command, new ResponseDelegate(ReceiveResponse));
        }

        public void ReceiveResponse(Command command, Response response)
        {
            bool responseHandled;

            lock (internalSync)
            {
                responseHandled = responseHandler.HandleResponse(command, response);

                // Combined with |= so the flag, once set, stays set even if later responses are
                // not final.
                finalResponseReceived |= responseHandler.IsLastExpectedResponse(command, response);

                if (finalResponseReceived || responseHandled)
                {
                    // Only the waiting thread is authorized to reset the event.
                    waitMethodEvent.Set();
                }
            }
        }

        public bool WaitFinalResponseReceived(TimeSpan timeout)
        {
            bool waitResponseStatus;

            // Each signal restarts a full timeout, so the total wait can exceed timeout while
            // responses keep arriving; the loop ends on a timeout or on the final response.
            do
            {
                waitResponseStatus = waitMethodEvent.WaitOne(timeout, false);

                lock (internalSync)
                {
                    if (waitResponseStatus && finalResponseReceived)
                    {
                        break;
                    }
                }
            } while (waitResponseStatus);

            lock (internalSync)
            {
                if (command != null)
                {
                    this.commandSender.DiscardResponse(this.command.Token);
                }

                return finalResponseReceived;
            }
        }
    }
}
