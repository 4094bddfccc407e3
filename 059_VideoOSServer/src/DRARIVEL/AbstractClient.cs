/*
 * Wraps a WCF client whose actual ClientBase instance is owned by a subclass: Open and Close
 * delegate to the subclass's RecreateClient and CloseClient, and State reports that instance's
 * state. The Retry overloads run a service call up to a given number of times. They close and
 * recreate the client before trying again only when a CommunicationException has left the channel
 * Faulted, so the next attempt runs on a fresh channel. Static helpers shut a client down without
 * leaving it half open, and raise the object-graph item limit on every operation of a client's
 * contract.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel;

namespace VideoOS.Server.DRARIVEL
{
    public abstract class AbstractClient
    {
        /// <summary>
        /// Item limit that EnsureLargeObjectGraphsAllowed writes into each operation's
        /// DataContractSerializer behavior.
        /// </summary>
        private const int MAX_ITEMS = 1000000;
        private const int DEFAULT_RETRY_COUNT = 3;

        public void Open() { RecreateClient(); }
        public void Close() { CloseClient(); }
        protected abstract void RecreateClient();
        protected abstract void CloseClient();
        public abstract CommunicationState State { get; }

        /// <summary>
        /// Shutdown the client after first closing it, or aborting it on failure.
        /// </summary>
        /// <param name="client">The client to shutdown.</param>
        protected static void ShutdownClient<T>(ClientBase<T> client) where T : class
        {
            if (client == null)
            {
                return;
            }

            try
            {
                try
                {
                    // A faulted channel is not closed gracefully; Close is skipped and the finally
                    // block aborts it instead.
                    if (client.State != CommunicationState.Faulted)
                    {
                        client.Close();
                    }
                }
                catch (CommunicationObjectFaultedException)
                {
                    client.Abort();
                }
                catch (TimeoutException)
                {
                    client.Abort();
                }
            }
            finally
            {
                // This also covers exceptions not handled above: whatever made Close fail, a
                // channel that did not reach Closed is aborted before the exception continues to
                // the caller.
                if (client.State != CommunicationState.Closed)
                {
                    client.Abort();
                }
            }
        }

        protected static void EnsureLargeObjectGraphsAllowed<T>(ClientBase<T> client) where T : class
        {
            if (client != null)
            {
                // Only operations that carry a DataContractSerializerOperationBehavior get the new
                // limit; the others are left unchanged.
                foreach (OperationDescription operation in client.Endpoint.Contract.Operations)
                {
                    DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                    if (behavior != null)
                    {
                        behavior.MaxItemsInObjectGraph = MAX_ITEMS;
                    }
                }
            }
        }

        protected T Retry<T>(Func<T> call) { return Retry<T>(call, DEFAULT_RETRY_COUNT); }
        protected T Retry<T>(Func<T> call, int retryCount)
        {
            int retry = retryCount;
            // The post-decrement makes retryCount the maximum number of attempts. With 3, the body
            // runs with retry at 2, 1 and 0, and a communication failure on the last attempt is
            // rethrown. With a retryCount of zero or less, no attempt runs and default(T) is
            // returned.
            while (retry-- > 0)
            {
                try
                {
                    if (call != null) { return call(); }
                    else { throw new ArgumentException("Call function is null"); }
                }
                catch (FaultException) { throw; }
                catch (TimeoutException) { throw; }
                catch (CommunicationException)
                {
                    // FaultException is caught first and rethrown because it derives from
                    // CommunicationException and must not trigger a retry; timeouts also go
                    // straight to the caller. Only a failure that left the client Faulted, with
                    // attempts still left, leads to recreating it.
                    if (retry == 0 || State != CommunicationState.Faulted) { throw; }

                    // The old client is closed before the new one is created, and the loop then
                    // repeats the same call on the new client.
                    CloseClient();
                    RecreateClient();
                }
            }

            return default(T);
        }

        protected void Retry(Action call) { Retry(call, DEFAULT_RETRY_COUNT); }
        protected void Retry(Action call, int retryCount)
        {
            int retry = retryCount;
            // Counts attempts the same way as the generic overload. The return after the call ends
            // the loop on the first success, and with a retryCount of zero or less the call is
            // never made.
            while (retry-- > 0)
            {
                try
                {
                    if (call != null) { call(); }
                    else { throw new ArgumentException("Call function is null"); }
                    return;
                }
                catch (FaultException) { throw; }
                catch (TimeoutException) { throw; }
                catch (CommunicationException)
                {
                    // The same rule applies: rethrow on the last attempt or when the channel is
                    // not Faulted, otherwise rebuild the client and try again.
                    if (retry == 0 || State != CommunicationState.Faulted) { throw; }

                    CloseClient();
                    RecreateClient();
                }
            }
        }
    }
}
