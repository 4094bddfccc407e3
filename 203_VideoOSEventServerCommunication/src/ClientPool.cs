using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// A class containing a pool of clients of a specific function type. If there is no client available, a new client is created until reaching a maximum amount of created clients.
    /// </summary>
    /// <typeparam name="T">Specific client function type.</typeparam>
    public sealed class ClientPool<T> : IDisposable where T : class, System.ServiceModel.ICommunicationObject
    {
        /// <summary>
        /// Called whenever the pool is empty, so the number of live clients grows with the peak
        /// number of concurrent calls.
        /// </summary>
        private readonly Func<T> _createClient;
        private readonly int _defaultRetryCount;
        /// <summary>
        /// Holds only idle clients; a client in use is removed until it is put back, so no two
        /// callers ever share one.
        /// </summary>
        private readonly HashSet<T> _clients = new HashSet<T>();
        /// <summary>
        /// Set without the lock, so a client returned after Dispose is shut down instead of being
        /// added to a pool that was already cleared.
        /// </summary>
        private bool _closed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="createClient">Function to create a client.</param>
        /// <param name="defaultRetryCount">Default retry count when executing a method on a client and receiving a <see cref="CommunicationException"/>.</param>
        public ClientPool(Func<T> createClient, int defaultRetryCount)
        {
            _createClient = createClient;
            _defaultRetryCount = defaultRetryCount;
        }
        /// <summary>
        /// Execute a method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="_defaultRetryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public Task CallWithRetryAsync(Func<T, Task> method)
        {
            return CallWithRetryAsync(method, _defaultRetryCount);
        }
        
        /// <summary>
        /// Execute a method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="retryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public async Task CallWithRetryAsync(Func<T, Task> method, int retryCount)
        {
            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            if (retryCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(retryCount), "retryCount should be greater than or equal to 0");
            }

            // retryCount counts extra attempts, so 2 allows up to 3 calls in total, and 0 allows
            // exactly one.
            var count = retryCount;

            while (true)
            {
                T client = null;

                try
                {
                    client = TakeClient();
                    // The client stays out of the pool until the awaited task finishes, so it is
                    // returned only after the whole call completes.
                    await method(client).ConfigureAwait(false);
                    break;
                }
                catch (LoginSettingsNotFoundException settingsEx)
                {
                    // A missing login is wrapped so callers handle a single exception type, and it
                    // is never retried because a new client would fail the same way.
                    throw new CommunicationException(settingsEx.Message, settingsEx);
                }
                catch (CommunicationException)
                {
                    // Retries only when the client ended Faulted; a CommunicationException that
                    // leaves the channel usable, such as a FaultException from the service, is
                    // rethrown at once.
                    if (ShouldRetry(count, client))
                    {
                        count--;
                        continue;
                    }

                    throw;
                }
                finally
                {
                    // The finally block still runs on continue, so the failed client is handed
                    // back before the next loop; PutClient shuts down a faulted one instead of
                    // pooling it.
                    if (client != null)
                    {
                        PutClient(client);
                    }
                }
            }
        }

        /// <summary>
        /// Execute a return method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="_defaultRetryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public Task<TRet> CallWithRetryAsync<TRet>(Func<T, Task<TRet>> method) where TRet : class
        {
            return CallWithRetryAsync(method, _defaultRetryCount);
        }

        /// <summary>
        /// Execute a return method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="retryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public async Task<TRet> CallWithRetryAsync<TRet>(Func<T, Task<TRet>> method, int retryCount) where TRet : class
        {
            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            if (retryCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(retryCount), "retryCount should be greater than or equal to 0");
            }

            var count = retryCount;

            while (true)
            {
                T client = null;

                try
                {
                    client = TakeClient();

                    // Returning from inside try still runs finally, which returns the client to
                    // the pool.
                    return await method(client).ConfigureAwait(false);
                }
                catch (LoginSettingsNotFoundException settingsEx)
                {
                    throw new CommunicationException(settingsEx.Message, settingsEx);
                }
                catch (CommunicationException)
                {
                    if (ShouldRetry(count, client))
                    {
                        count--;
                        continue;
                    }

                    throw;
                }
                finally
                {
                    if (client != null)
                    {
                        PutClient(client);
                    }
                }
            }
        }

        /// <summary>
        /// Execute a return method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="_defaultRetryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public TRet CallWithRetry<TRet>(Func<T, TRet> method)
        {
            return CallWithRetry(method, _defaultRetryCount);
        }

        /// <summary>
        /// Execute a return method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="retryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public TRet CallWithRetry<TRet>(Func<T, TRet> method, int retryCount)
        {
            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            if (retryCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(retryCount), "retryCount should be greater than or equal to 0");
            }

            var count = retryCount;

            while (true)
            {
                T client = null;

                try
                {
                    client = TakeClient();

                    // Synchronous variant: the client is pooled again as soon as method returns,
                    // so method must not keep using it afterwards.
                    return method(client);
                }
                catch (LoginSettingsNotFoundException settingsEx)
                {
                    throw new CommunicationException(settingsEx.Message, settingsEx);
                }
                catch (CommunicationException)
                {
                    if (ShouldRetry(count, client))
                    {
                        count--;
                        continue;
                    }

                    throw;
                }
                finally
                {
                    if (client != null)
                    {
                        PutClient(client);
                    }
                }
            }
        }

        /// <summary>
        /// Execute a method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="_defaultRetryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public void CallWithRetry(Action<T> method)
        {
            CallWithRetry(method, _defaultRetryCount);
        }

        /// <summary>
        /// Execute a method with the pooled client.
        /// If the client throws an exception of <see cref="CommunicationException"/>, retry <see cref="retryCount"/> amount of times.
        /// When in the last retry, if the client throws an exception of <see cref="CommunicationException"/>, it will throw that exception.
        /// </summary>
        public void CallWithRetry(Action<T> method, int retryCount)
        {
            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            if (retryCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(retryCount), "retryCount should be greater than or equal to 0");
            }

            var count = retryCount;

            while (true)
            {
                T client = null;

                try
                {
                    client = TakeClient();

                    method(client);
                    break;
                }
                catch (LoginSettingsNotFoundException settingsEx)
                {
                    throw new CommunicationException(settingsEx.Message, settingsEx);
                }
                catch (CommunicationException)
                {
                    if (ShouldRetry(count, client))
                    {
                        count--;
                        continue;
                    }

                    throw;
                }
                finally
                {
                    if (client != null)
                    {
                        PutClient(client);
                    }
                }
            }
        }

        /// <summary>
        /// Execute a method with the pooled client and retry functionality
        /// </summary>
        public Task<TRes> CallWithRetry<TRes>(
            Func<T, AsyncCallback, IAsyncResult> begin, Func<T, IAsyncResult, TRes> end,
            AsyncCallback callback, object asyncState)
        {
            // Wraps the Begin/End pattern in a Task; asyncState becomes Task.AsyncState so the
            // caller's callback can read it.
            var tcs = new TaskCompletionSource<TRes>(asyncState);

            T client;
            try
            {
                client = TakeClient();
            }
            catch (LoginSettingsNotFoundException settingsEx)
            {
                tcs.SetException(new CommunicationException(settingsEx.Message, settingsEx));
                // The callback is also invoked on early failure, so callers get exactly one
                // completion however the call ends.
                callback?.Invoke(tcs.Task);
                return tcs.Task;
            }

            AsyncCallback onCompleted = ar =>
            {
                try
                {
                    var res = end(client, ar);
                    tcs.SetResult(res);
                    callback?.Invoke(tcs.Task);
                }
                catch (FaultException fault)
                {
                    // A service fault means the channel still works, so it is passed on without a
                    // retry; this catch must stay ahead of CommunicationException, which it
                    // derives from.
                    tcs.SetException(fault);
                    callback?.Invoke(tcs.Task);
                }
                catch (CommunicationException)
                {
                    // in case of communication exception then try again new client
                    {
                        T newClient;
                        try
                        {
                            newClient = TakeClient();
                        }
                        catch (LoginSettingsNotFoundException settingsEx)
                        {
                            tcs.SetException(new CommunicationException(settingsEx.Message, settingsEx));
                            callback?.Invoke(tcs.Task);
                            return;
                        }

                        // Only one retry on this path, with no ShouldRetry check or retry count;
                        // any failure on the second client goes straight to the task.
                        try
                        {
                            begin(newClient, ar2 =>
                            {
                                try
                                {
                                    var res = end(newClient, ar2);
                                    tcs.SetResult(res);
                                    callback?.Invoke(tcs.Task);
                                }
                                catch (Exception cb)
                                {
                                    tcs.SetException(cb);
                                    callback?.Invoke(tcs.Task);
                                }
                                finally
                                {
                                    PutClient(newClient);
                                }
                            });
                        }
                        catch (Exception beginEx)
                        {
                            tcs.SetException(beginEx);
                            callback?.Invoke(tcs.Task);
                            PutClient(newClient);
                        }
                    }
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                    callback?.Invoke(tcs.Task);
                }
                finally
                {
                    // Runs as soon as the retry has been started, so the first client goes back to
                    // the pool while the second is still in use.
                    PutClient(client);
                }
            };
            // If begin throws synchronously, the exception escapes to the caller and the client
            // taken above is never returned.
            begin(client, onCompleted);

            return tcs.Task;
        }

        /// <summary>
        /// Dispose the pool - Close all created clients.
        /// </summary>
        public void Dispose()
        {
            // Set before taking the lock so that clients returned at the same time are shut down
            // and not added back.
            _closed = true;
            lock (_clients)
            {
                foreach (var client in _clients)
                {
                    ShutdownClient(client);
                }
                _clients.Clear();
            }
        }

        private static bool ShouldRetry(int count, T client)
        {
            // A null client means TakeClient itself failed; nothing was sent, so there is nothing
            // to retry.
            return count > 0 && client != null && client.State == CommunicationState.Faulted;
        }

        private T TakeClient()
        {
            lock (_clients)
            {
                // A new client is created inside the lock, so a slow or failing factory holds up
                // every other caller of the pool.
                if (_clients.Count == 0)
                {
                    // In case the VMS (either Client Pool or the client) is logged out, LoginSettingsNotFoundException is thrown
                    return _createClient();
                }

                var res = _clients.First();
                _clients.Remove(res);
                return res;
            }
        }

        private void PutClient(T client)
        {
            // Only Created or Opened clients go back into the pool; anything closing, closed or
            // faulted is discarded so the next caller never gets a dead channel.
            if (_closed || client.State == CommunicationState.Closing || client.State == CommunicationState.Closed || client.State == CommunicationState.Faulted)
            {
                ShutdownClient(client);
            }
            else
            {
                lock (_clients)
                {
                    _clients.Add(client);
                }
            }
        }

        private static void ShutdownClient(T client)
        {
            if (client == null)
            {
                return;
            }

            try
            {
                // Close on a faulted channel throws, so faulted clients go straight to Abort in
                // finally.
                if (client.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                // Makes sure the client always ends up closed or aborted, even when Close returned
                // without reaching Closed.
                if (client.State != CommunicationState.Closed)
                {
                    client.Abort();
                }
            }
        }
    }
}
