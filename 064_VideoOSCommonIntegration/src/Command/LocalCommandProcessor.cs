/*
 * Passes commands to CommandProcessor.ProcessAsync with one of two response sinks. The first is a
 * ResponseCollector, which queues responses for the caller to pull with a timeout. The second is a
 * small handler that forwards each response to a delegate the caller supplies. The collector keeps
 * only responses whose Token matches the command it was built for. Its queue is guarded by a
 * monitor: readers wait on it, and the callback pulses it after each enqueue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Immediately and sychronously processes
    /// the <see cref="CommandBase"/> requests.
    /// </summary>
    public class LocalCommandProcessor : ILocalCommandProcessor
    {
        /// <summary>
        /// The singleton instance of the <see cref="LocalCommandProcessor"/>.
        /// </summary>
        public static LocalCommandProcessor Instance { get; } = new LocalCommandProcessor();
         
        /// <summary>
        /// Registers the command's token in a new collector and hands the collector's callback to
        /// the processor as the sink. It returns the collector so the caller can read responses
        /// with GetNextResponse.
        /// </summary>
        public IResponseCollector ProcessCommandAsync<TCommand>(TCommand command, object state) where TCommand : CommandBase
        {
            var responseCollector = new ResponseCollector(command);
            CommandProcessor.ProcessAsync(command, state, responseCollector.ProcessCommandCallback);
            return responseCollector;
        }

        /// <summary>
        /// Unlike the collector overload, this applies no token filter: every response delivered to
        /// the handler goes straight to responseAction.
        /// </summary>
        public void ProcessCommandAsync<TCommand>(TCommand command, object state, Action<TCommand, ResponseBase> responseAction) where TCommand : CommandBase
        {
            // The check runs before processing starts, so a missing callback fails at the call
            // instead of when a response arrives.
            if (responseAction == null)
                throw new ArgumentNullException("responseAction");

            var responseHandler = new InternalResponseHandler<TCommand>(responseAction);
            CommandProcessor.ProcessAsync(command, state, responseHandler);
        }

        private class InternalResponseHandler<TCommand> : IResponseHandler
            where TCommand : CommandBase
        {
            private Action<TCommand, ResponseBase> responseCallback;

            public InternalResponseHandler(Action<TCommand, ResponseBase> responseCallback)
            {
                this.responseCallback = responseCallback;
            }

            public void HandleResponse(CommandBase command, ResponseBase response)
            {
                // Because of "as TCommand", the callback receives null for the command when the
                // delivered command is not a TCommand; no exception is thrown.
                responseCallback(command as TCommand, response);
            }
        }
        
        internal class ResponseCollector : IResponseCollector
        {
            /// <summary>
            /// Holds only the command given to the constructor, and nothing here adds or removes
            /// entries. It works purely as the token filter used by ProcessCommandCallback.
            /// </summary>
            private Dictionary<Guid, CommandBase> pendingCommands = new Dictionary<Guid, CommandBase>();
            private Queue<ResponseBase> responseQueue = new Queue<ResponseBase>();


            public ResponseCollector(CommandBase command)
            {
                // A null command throws here when Token is read.
                pendingCommands.Add(command.Token, command);
            }

            public ResponseBase GetNextResponse(TimeSpan timeout)
            {
                // This source is never cancelled, so only the timeout can end the wait.
                using (var tokenSource = new CancellationTokenSource())
                {
                    return GetNextResponse(timeout, tokenSource.Token);
                }
            }

            public ResponseBase GetNextResponse(TimeSpan timeout, CancellationToken cancellationToken)
            {
                ResponseBase response = null;
                // The blocking read runs on a pool thread, so the caller's wait can be abandoned
                // through cancellationToken.
                var task = Task.Run(() => { response = GetResponseFromQueue(timeout, cancellationToken); });
                try
                {
                    // This wait has no timeout of its own; the Monitor.Wait inside
                    // GetResponseFromQueue limits it to the timeout.
                    task.Wait(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // On cancellation, wakes the pool thread blocked in Monitor.Wait so it stops
                    // waiting early; that thread then returns null and leaves any queued response
                    // for the next reader.
                    lock (responseQueue)
                    {
                        System.Threading.Monitor.Pulse(responseQueue);
                    }
                    throw new OperationCanceledException();
                }
                // Null means the read timed out or woke to an empty queue, and both cases are
                // reported as TimeoutException.
                if (response == null)
                    throw new TimeoutException();
                return response;
            }

            private ResponseBase GetResponseFromQueue(TimeSpan timeout, CancellationToken cancellationToken)
            {
                lock (responseQueue)
                {
                    if (!cancellationToken.IsCancellationRequested && responseQueue.Count > 0)
                        return responseQueue.Dequeue();
                    // Monitor.Wait releases the lock while blocked and returns false if the
                    // timeout passes with no pulse.
                    bool pulsed = !cancellationToken.IsCancellationRequested
                        && System.Threading.Monitor.Wait(responseQueue, timeout);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Hands the wake-up on so a queued response reaches another reader.
                        if (responseQueue.Count > 0)
                            System.Threading.Monitor.Pulse(responseQueue);
                        return null;
                    }
                    // A pulse can come from a cancelling reader when nothing is queued, so the
                    // count is checked again before dequeuing.
                    if (pulsed && responseQueue.Count > 0)
                        return responseQueue.Dequeue();
                    return null;
                }
            }

            /// <summary>
            /// Null arguments throw. A response whose Token is not the registered command's token
            /// is dropped without notice.
            /// </summary>
            public void ProcessCommandCallback(CommandBase command, ResponseBase response)
            {
                if (command == null)
                    throw new ArgumentNullException("command");

                if (response == null)
                    throw new ArgumentNullException("response");

                // Locks are taken in the order this, then responseQueue; readers only ever take
                // responseQueue.
                lock (this)
                {
                    if (!pendingCommands.ContainsKey(response.Token))
                    {
                        return;
                    }
                    lock (responseQueue)
                    {
                        responseQueue.Enqueue(response);
                        // One pulse per enqueued response wakes at most one waiting reader.
                        System.Threading.Monitor.Pulse(responseQueue);
                    }
                }
            }
        }
    }
}
