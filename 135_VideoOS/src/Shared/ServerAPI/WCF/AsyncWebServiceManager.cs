/*
 * Adds asynchronous call forms on top of a base manager that owns the connection, the channel and
 * a synchronous retrying call. Two of the forms run that synchronous call on a separate task and
 * hand the result or exception to a callback instead of throwing. The third form wraps a begin/end
 * pair of channel methods as a task. It reconnects and retries once on communication or
 * disposed-object failures.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;

namespace VideoOS.Shared.ServerAPI.WCF
{
    public abstract class AsyncWebServiceManager<TClient, TChannel> : WebServiceManagerBase<TClient, TChannel>
        where TClient : ClientBase<TChannel>
        where TChannel : class
    {
        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null) : base(serverUrl, namespaceName, tokenCache, exceptionHandler)
        {
        }

        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, IWebServiceManagerExceptionHandler exceptionHandler = null) : base(serverUrl, namespaceName, exceptionHandler)
        {
        }

        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null) : base(serverUrl, namespaceName, userName, password, domain, exceptionHandler)
        {
        }

        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null) : base(serverUrl, namespaceName, userName, password, exceptionHandler)
        {
        }

        public async Task CallWithRetryAsync([NotNull] Action<TChannel> asyncCall, [NotNull] Action<Exception, bool> eventHandler)
        {
            asyncCall.NullCheck();
            eventHandler.NullCheck();

            // The synchronous retry runs on a task from the task factory. ConfigureAwait(true)
            // resumes on the captured context, so the callback also runs there.
            Task task = Task.Factory.StartNew(() => CallWithRetry(asyncCall));
            try
            {
                await task.ConfigureAwait(true);
                eventHandler(null, task.IsCanceled);
            }
            catch (Exception exception)
            {
                // The exception is passed to the callback with the cancel flag false and is not
                // rethrown, so the returned task completes normally.
                eventHandler(exception, false);
            }
        }

        public async Task CallWithRetryAsync<TResult>([NotNull] Func<TChannel, TResult> asyncCall, [NotNull] Action<TResult, Exception, bool> eventHandler)
        {
            asyncCall.NullCheck();
            eventHandler.NullCheck();

            Task<TResult> task = Task.Factory.StartNew(() => CallWithRetry(asyncCall));
            try
            {
                await task.ConfigureAwait(true);
                eventHandler(task.Result, null, task.IsCanceled);
            }
            catch (Exception exception)
            {
                // On failure the callback gets the default of TResult, for example null for a
                // reference type or 0 for int.
                eventHandler(default(TResult), exception, false);
            }
        }
        
        public async Task<TResult> CallWithRetryAsync<TResult>([NotNull] Func<TChannel, AsyncCallback, object, IAsyncResult> beginMethod, [NotNull] Func<TChannel, IAsyncResult, TResult> endMethod, CancellationToken cancellationToken)
        {
            beginMethod.NullCheck();
            endMethod.NullCheck();

            try
            {
                try
                {
                    EnsureConnection();
                    // The communication object is used when it implements the channel interface;
                    // otherwise the base's Channel property is used.
                    var channel = (this.CommunicationObject as TChannel) ?? Channel;

                    // FromAsync turns the begin/end pair into a task. The cancellation token is
                    // not passed here, so it does not stop a call that has already started.
                    var result = await Task.Factory.FromAsync((asyncCallback, asyncState) => beginMethod(channel, asyncCallback, asyncState), (asyncResult) => endMethod(channel, asyncResult), null);

                    return result;
                }
                catch (FaultException)
                {
                    // FaultException and SecurityNegotiationException derive from
                    // CommunicationException, so these catches must come first or these errors
                    // would be retried.
                    throw;
                }
                catch (System.ServiceModel.Security.SecurityNegotiationException)
                {
                    throw;
                }
                catch (CommunicationException communicationException)
                {
                    if (communicationException.InnerException != null)
                    {
                        // Identity provider and token errors would fail again on a new connection,
                        // so they are rethrown without a retry.
                        if (communicationException.InnerException is IdpException || communicationException.InnerException is IdentityServerTokenException)
                        {
                            // do not retry 
                            throw;
                        }
                    }

                    // The connection is closed, cancellation is checked, and then the retry runs
                    // once. A failure in the retry leaves this catch and is rethrown by the outer
                    // handlers.
                    CloseConnection();

                    cancellationToken.ThrowIfCancellationRequested();

                    Connect();
                    {
                        var channel = (this.CommunicationObject as TChannel) ?? Channel;
                        var result = await Task.Factory.FromAsync((asyncCallback, asyncState) => beginMethod(channel, asyncCallback, asyncState), (asyncResult) => endMethod(channel, asyncResult), null);
                        return result;
                    }
                }
                catch (ObjectDisposedException)
                {
                    // A disposed object gets the same single reconnect and retry, without the
                    // identity error check.
                    CloseConnection();

                    cancellationToken.ThrowIfCancellationRequested();

                    Connect();
                    {
                        var channel = (this.CommunicationObject as TChannel) ?? Channel;
                        var result = await Task.Factory.FromAsync((asyncCallback, asyncState) => beginMethod(channel, asyncCallback, asyncState), (asyncResult) => endMethod(channel, asyncResult), null);
                        return result;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Both outer handlers rethrow, so every exception reaches the awaiting caller
                // unchanged.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
