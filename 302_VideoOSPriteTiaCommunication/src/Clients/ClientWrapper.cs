/*
 * Wraps one lazily built WCF client per instance and runs Begin/End operation pairs through it as
 * awaitable tasks. The Client property creates the client on first read. Close, and the failure
 * path of a call, drop the client so that the next read builds a new one, and _clientLock guards
 * every such change. Each call holds _callLock for its whole round trip. Timeouts, faults and
 * protocol errors become AxisCommunicationException, and other communication errors get one retry.
 * Subclasses supply CreateClient and their typed operations, and Dispose ends in Close.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.PriteTia.Communication.Clients
{
    /// <summary>
    /// T must be both the WCF client class and its channel interface, so the created client can be
    /// handed out directly as TChannel.
    /// </summary>
    public abstract class ClientWrapper<T, TChannel> : IDisposable, IClientWrapper
        where T : ClientBase<TChannel>, TChannel
        where TChannel : class
    {
        /// <summary>
        /// Page size that subclasses pass to their list requests.
        /// </summary>
        protected const int ItemLimit = 100;

        /// <summary>
        /// Guards creating, closing and discarding _client. Close never takes _callLock, so it does
        /// not wait for a call in progress.
        /// </summary>
        private object _clientLock = new object();
        // Mono's WCF client cannot end two outstanding asynchronous calls on one channel (the
        // second End never returns), so the calls through one client take turns.
        private readonly SemaphoreSlim _callLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Null until the first Client read, and null again after Close or after a faulted client
        /// is aborted.
        /// </summary>
        private T _client = null;

        public ClientWrapper(Uri baseUri, String userName, String password)
        {
            this.BaseUri = baseUri;
            this.UserName = userName;
            this.Password = password;
        }

        protected abstract T CreateClient();

        protected Uri BaseUri { get; private set; }
        protected String UserName { get; private set; }
        protected String Password { get; private set; }

        /// <summary>
        /// The unlocked null test skips the lock once a client exists. The second test inside the
        /// lock stops two threads that both saw null from each creating a client.
        /// </summary>
        protected TChannel Client
        {
            get
            {
                if (_client == null)
                {
                    lock (_clientLock)
                    {
                        if (_client == null)
                        {
                            _client = CreateClient();
                        }
                    }
                }
                return _client; 
            }
        }

        public void Close()
        {
            lock (_clientLock)
            {
                if (_client != null)
                {
                    // A faulted WCF client throws on Close, so it is only aborted.
                    if (_client.State == CommunicationState.Faulted)
                    {
                        _client.Abort();
                        _client = null;
                    }
                    else
                    {
                        // A normal close can still fail. Communication and timeout errors are
                        // absorbed by aborting, and any other error aborts and is rethrown.
                        try
                        {
                            _client.Close();
                        }
                        catch (CommunicationException)
                        {
                            _client.Abort();
                        }
                        catch (TimeoutException)
                        {
                            _client.Abort();
                        }
                        catch (Exception)
                        {
                            _client.Abort();
                            throw;
                        }

                        // Cleared on both paths, so the next Client read builds a fresh one.
                        _client = null;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the client only when it is faulted. A client that is still open is kept and reused
        /// by the retry.
        /// </summary>
        private void AbortIfFailed()
        {
            lock (_clientLock)
            {
                if (_client != null && _client.State == CommunicationState.Faulted)
                {
                    _client.Abort();
                    _client = null;
                }
            }
        }

        /// <summary>
        /// The factories receive the current channel on each attempt, so a retry binds to a fresh
        /// client when the old one was discarded.
        /// </summary>
        protected async Task CallWithRetryAsync(
            Func<TChannel, Func<AsyncCallback, Object, IAsyncResult>> beginFactory, 
            Func<TChannel, Action<IAsyncResult>> endFactory)
        {
            Boolean connectionRetried = false;
            TChannel client;

            // The loop runs at most twice. Exceptions of types not caught below leave it
            // unwrapped.
            while (true)
            {
                try
                {
                    // Read before waiting on _callLock, so a retry picks up the client rebuilt
                    // after AbortIfFailed.
                    client = Client;

                    await _callLock.WaitAsync();
                    try
                    {
                        // FromAsync invokes the Begin delegate at once, and the task completes
                        // when End returns or throws.
                        await Task.Factory.FromAsync(
                            beginFactory(client),
                            endFactory(client),
                            null);
                    }
                    finally
                    {
                        // Released in finally, so a failed call does not block later calls on this
                        // wrapper.
                        _callLock.Release();
                    }

                    break;
                }
                catch (TimeoutException e)
                {
                    throw new AxisCommunicationException(e.Message, e);
                }
                catch (FaultException<String> e)
                {
                    // This catch sits before the plain FaultException catch and the
                    // CommunicationException catch because both fault types derive from
                    // CommunicationException. The string detail is passed on.
                    throw new AxisCommunicationException(e.Message, e.Detail, e);
                }
                catch (FaultException e)
                {
                    throw new AxisCommunicationException(e.Message, e);
                }
                catch (ProtocolException e)
                {
                    throw new AxisCommunicationException(e.Message, e);
                }
                catch (CommunicationException e)
                {
                    // The first CommunicationException falls through to the retry, and the second
                    // is wrapped and thrown. Example: attempt one fails on a faulted channel,
                    // AbortIfFailed discards it, attempt two runs on a new client, and a failure
                    // there surfaces.
                    if (connectionRetried)
                    {
                        throw new AxisCommunicationException(e.Message, e);
                    }
                }

                // Reached only after a first CommunicationException.
                this.AbortIfFailed();
                connectionRetried = true;
            }
        }

        /// <summary>
        /// Same locking, error mapping and single retry as the overload above, but returns the
        /// result of the End call.
        /// </summary>
        protected async Task<TRet> CallWithRetryAsync<TRet>(
            Func<TChannel, Func<AsyncCallback, Object, IAsyncResult>> beginFactory,
            Func<TChannel, Func<IAsyncResult, TRet>> endFactory)
            where TRet : class
        {
            Boolean connectionRetried = false;
            TChannel client;

            while (true)
            {
                try
                {
                    client = Client;

                    await _callLock.WaitAsync();
                    try
                    {
                        // Returning from inside the try still runs the finally, so _callLock is
                        // released before the method completes.
                        return await Task.Factory.FromAsync<TRet>(
                            beginFactory(client),
                            endFactory(client),
                            null);
                    }
                    finally
                    {
                        _callLock.Release();
                    }
                }
                catch (TimeoutException e)
                {
                    throw new AxisCommunicationException(e.Message, e);
                }
                catch (FaultException<String> e)
                {
                    throw new AxisCommunicationException(e.Message, e.Detail, e);
                }
                catch (FaultException e)
                {
                    throw new AxisCommunicationException(e.Message, e);
                }
                catch (ProtocolException e)
                {
                    throw new AxisCommunicationException(e.Message, e);
                }
                catch (CommunicationException e)
                {
                    if (connectionRetried)
                    {
                        throw new AxisCommunicationException(e.Message, e);
                    }
                }

                this.AbortIfFailed();
                connectionRetried = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path closes the client.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                Close();
            }
        }
    }
}
