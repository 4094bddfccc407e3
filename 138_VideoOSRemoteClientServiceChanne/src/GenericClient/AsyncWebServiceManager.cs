/*
 * Runs a caller-supplied asynchronous service call over the inherited connection, reconnecting and
 * calling once more if the channel fails. The constructors only pass their credential variants to
 * the base class. CallWithRetryAsync ensures a connection, uses CommunicationObject if it is a
 * TChannel and otherwise Channel, then awaits the delegate. Faults, security negotiation failures
 * and identity-provider token errors propagate. Other communication errors and
 * ObjectDisposedException close the connection, reconnect and repeat the call once.
 */
using System;
using System.ServiceModel;
using VideoOS.WebService.Common;
using VideoOS.IdentityServer.Common.Handlers;
using System.ServiceModel.Channels;
using System.Security.Authentication;
using System.Runtime.ExceptionServices;
using VideoOS.WebService.Common.Framework;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    public abstract class AsyncWebServiceManager<TClient, TChannel> : WebServiceManagerBase<TClient, TChannel>
        where TClient : ClientBase<TChannel>
        where TChannel : class
    {
        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, tokenCache, exceptionHandler)
        {
        }

        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, exceptionHandler)
        {
        }

        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, userName, password, domain, exceptionHandler)
        {
        }

        protected AsyncWebServiceManager(Uri serverUrl, string namespaceName, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, userName, password, exceptionHandler)
        {
        }

        /// <summary>
        /// callAsync can run twice for a single call, so the operation it wraps should tolerate
        /// being repeated.
        /// </summary>
        public async Task<TResult> CallWithRetryAsync<TResult>(Func<TChannel, Task<TResult>> callAsync)
        {
            // FaultException and SecurityNegotiationException both derive from
            // CommunicationException, so their earlier catch clauses keep them out of the
            // reconnect path below.
            try
            {
                EnsureConnection();

                var channel = CommunicationObject as TChannel ?? Channel;

                return await callAsync(channel).ConfigureAwait(false);
            }
            catch (FaultException)
            {
                throw; // send this to the client
            }
            catch (System.ServiceModel.Security.SecurityNegotiationException)
            {
                throw; // do not retry for authentication failed
            }
            catch (CommunicationException ex)
            {
                var communicationException = ex as CommunicationException;

                if (communicationException != null && communicationException.InnerException != null)
                {
                    // A communication error that wraps an identity-provider or token exception is
                    // rethrown rather than retried.
                    if (communicationException.InnerException is global::VideoOS.IdentityServer.Common.Exceptions.IdpException ||
                        communicationException.InnerException is global::VideoOS.IdentityServer.Common.Handlers.IdentityServerTokenException)
                    {
                        var catchedException = ex as Exception;

                        // ExceptionDispatchInfo rethrows the caught exception with its original
                        // stack trace preserved.
                        if (catchedException == null)
                            throw ex;
                        else
                            ExceptionDispatchInfo.Capture(catchedException).Throw();
                    }
                }

                // The failed connection is closed before Connect, so the retry runs on a newly
                // established channel.
                CloseConnection();

                Connect();

                var newChannel = CommunicationObject as TChannel ?? Channel;

                // Any exception from this second attempt escapes to the caller, and there is no
                // further retry.
                return await callAsync(newChannel).ConfigureAwait(false);
            }
            catch (ObjectDisposedException ex)
            {
                // A disposed channel gets the same close, reconnect and single retry as a
                // communication error.
                CloseConnection();

                Connect();

                var newChannel = CommunicationObject as TChannel ?? Channel;

                return await callAsync(newChannel).ConfigureAwait(false);
            }
        }
    }
}
