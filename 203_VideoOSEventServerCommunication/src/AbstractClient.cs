/*
 * Base class for event-server clients that wraps a WCF channel owned by a subclass and adds retry
 * logic around calls to it. The constructor creates a RequestQueueManager for the server address
 * and opens it at once, passing in the subclass's HandleRequestObject and FireFaultException;
 * Enqueue hands RequestObjects to that manager. Subclasses own the channel through RecreateClient,
 * CloseClient and State. Open builds the channel, and Close stops the queue manager before closing
 * the channel. The Retry overloads rebuild the channel after a communication error, and the static
 * helpers tune or tear down a ClientBase that a subclass creates.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable 1591
namespace VideoOS.EventServer.Communication
{
    public abstract class AbstractClient
    {
        /// <summary>
        /// Upper bound on the items the data-contract serializer may read or write in one message
        /// graph; EnsureLargeObjectGraphsAllowed applies it to each operation.
        /// </summary>
        const int MAX_ITEMS = 1000000;
        /// <summary>
        /// Default number of attempts for the Retry overloads, so a call runs at most three times.
        /// </summary>
        const int DEFAULT_RETRY_COUNT = 3;

        RequestQueueManager _requestQueueManager;

        /// <summary>
        /// Static, so every instance of every subclass shares one counter and request ids are
        /// unique across clients rather than per client.
        /// </summary>
        static int _requestNumber;

        protected string _uri;

        protected AbstractClient(string eventServerAddress, int eventServerVersion, string uri)
        {
            EventServerVersion = eventServerVersion;
            _uri = uri;

            // The queue manager is created and opened in the constructor, so it is running even
            // before Open builds the subclass channel.
            _requestQueueManager = new RequestQueueManager(eventServerAddress, HandleRequestObject, FireFaultException);
            _requestQueueManager.Open();
        }

        abstract protected void HandleRequestObject(RequestObject requestObject);

        protected abstract void FireFaultException(Exception exception, int requestId);

        public int EventServerVersion { get; private set; }

        protected abstract void RecreateClient();

        protected abstract void CloseClient();

        public abstract CommunicationState State { get; }

        public void Open()
        {
            RecreateClient();
        }

        public void Close()
        {
            _requestQueueManager.Close();
            CloseClient();
        }

        protected static void ShutdownClient<T>(ClientBase<T> client) where T : class
        {
            if (client == null)
                return;

#pragma warning disable 0168
            try
            {
                // Close on a faulted channel throws, so a faulted client skips Close and is
                // aborted in the finally block. A Close that throws is aborted in the catch.
                if (client.State != CommunicationState.Faulted)
                    client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                // Anything not fully closed by this point, including faulted clients, is aborted
                // so the channel's resources are released.
                if (client.State != CommunicationState.Closed)
                    client.Abort();
            }
#pragma warning restore 0168
        }

        protected static void EnsureLargeObjectGraphsAllowed<T>(ClientBase<T> client) where T : class
        {
            // Each contract operation that uses the data-contract serializer gets
            // MaxItemsInObjectGraph raised to MAX_ITEMS. Operations without that behavior are left
            // unchanged.
            foreach (OperationDescription operation in client.Endpoint.Contract.Operations)
            {
                var behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (behavior != null)
                    behavior.MaxItemsInObjectGraph = MAX_ITEMS;
            }
        }

        protected static void AddClientSessionIdHeaderBehavior<T>(ClientBase<T> client) where T : class
        {
            Headers.ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior(client);
        }

        /// <summary>
        /// Interlocked gives concurrent callers distinct ids. The counter starts at zero, so the
        /// first id returned is 1.
        /// </summary>
        public int NextRequestId() => Interlocked.Increment(ref _requestNumber);

        protected void Enqueue(RequestObject requestObject)
        {
            _requestQueueManager.Enqueue(requestObject);
        }

        protected TResult Retry<TResult>(Func<TResult> call) => Retry(call, DEFAULT_RETRY_COUNT);

        /// <summary>
        /// Attempt counting: with retryCount 3 the loop body runs with 2, 1 and 0 left after the
        /// decrement, so call runs at most three times. A count of zero or less skips the loop and
        /// returns default(TResult) without calling.
        /// </summary>
        protected TResult Retry<TResult>(Func<TResult> call, int retryCount)
        {
            while (retryCount-- > 0)
            {
                try
                {
                    return call.Invoke();
                }
                catch (FaultException)
                {
                    // Intentionally not a retryable exception
                    throw;
                }
                catch (TimeoutException)
                {
                    // Intentionally not a retryable exception
                    throw;
                }
                catch (CommunicationException)
                {
                    // A CommunicationException is retried only if attempts remain and the subclass
                    // reports a Faulted channel; otherwise it propagates. FaultException is caught
                    // earlier because it derives from CommunicationException and must not be
                    // retried.
                    if (retryCount == 0 || State != CommunicationState.Faulted)
                        throw;

                    // The channel is closed and rebuilt before the next attempt, so call has to
                    // reach the subclass's current client each time rather than a captured
                    // instance.
                    CloseClient();
                    RecreateClient();
                }
            }
            return default;
        }

        protected void Retry(Action call) => Retry(call, DEFAULT_RETRY_COUNT);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected void Retry(Action call, int retryCount)
        {
            while (retryCount-- > 0)
            {
                try
                {
                    call.Invoke();
                    // Leaves the loop once the action succeeds; without it the action would repeat
                    // until the count ran out.
                    break;
                }
                catch (FaultException)
                {
                    // Intentionally not a retryable exception
                    throw;
                }
                catch (TimeoutException)
                {
                    // Intentionally not a retryable exception
                    throw;
                }
                catch (CommunicationException)
                {
                    // Same rule as the generic overload: the action is repeated only when attempts
                    // remain and the channel is Faulted, after rebuilding it.
                    if (retryCount == 0 || State != CommunicationState.Faulted) throw;

                    CloseClient();
                    RecreateClient();
                }
            }
        }


        /// <summary>
        /// Begin/End variant. It starts begin on the client from getClient and completes the
        /// returned task inside the AsyncCallback. A CommunicationException from end, other than
        /// FaultException, causes one rebuild and a second begin on a freshly fetched client; any
        /// other outcome completes the task directly. If callback is given it receives the finished
        /// task, and asyncState becomes the task's AsyncState.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected Task<TRes> Retry<TRes, TClient>(Func<TClient> getClient, Func<TClient, AsyncCallback, IAsyncResult> begin, Func<TClient, IAsyncResult, TRes> end, AsyncCallback callback, object asyncState)
        {
            var tcs = new TaskCompletionSource<TRes>(asyncState);

            // Captured once, so end is called on the same instance that begin used.
            var client = getClient.Invoke();

            AsyncCallback acb = delegate (IAsyncResult ar)
            {
                try
                {
                    // We call end here to get rid of the response of the communication (whenever its because of an exception or because we got a response)
                    var res = end.Invoke(client, ar);
                    tcs.SetResult(res);
                    if (callback != null)
                        callback.Invoke(tcs.Task);
                }
                catch (FaultException fex)
                {
                    // Intentionally not a retryable exception
                    tcs.SetException(fex);
                    if (callback != null)
                        callback.Invoke(tcs.Task);
                    return;
                }
                catch (CommunicationException)
                {
                    try
                    {
                        // Unlike the synchronous overloads, the rebuild here does not check State
                        // and happens only once. A TimeoutException is not retried; it falls to
                        // the general catch below.
                        CloseClient();
                        RecreateClient();

                        // getClient is called again after RecreateClient so the second attempt
                        // runs on the rebuilt channel.
                        var newClient = getClient.Invoke();
                        AsyncCallback acb2 = delegate (IAsyncResult ar2)
                        {
                            try
                            {
                                // We call end here to get rid of the response
                                var res = end.Invoke(newClient, ar2);
                                tcs.SetResult(res);
                                if (callback != null)
                                    callback.Invoke(tcs.Task);
                            }
                            catch (Exception ex)
                            {
                                // Intentionally not a retryable exception
                                tcs.SetException(ex);
                                if (callback != null)
                                    callback.Invoke(tcs.Task);
                            }
                        };
                        begin.Invoke(newClient, acb2);
                    }
                    catch (Exception ex)
                    {
                        // TrySetException leaves an already completed task untouched, so callback
                        // fires only when this catch is what completed the task.
                        if (tcs.TrySetException(ex) && callback != null)
                            callback.Invoke(tcs.Task);
                    }
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                    if (callback != null)
                        callback.Invoke(tcs.Task);
                }
            };

            // begin may invoke acb synchronously or later on another thread, so the task returned
            // here may already be completed or still pending.
            begin.Invoke(client, acb);
            return tcs.Task;
        }
    }
}
