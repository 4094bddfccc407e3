/*
 * Adds a typed service client and a one-retry call helper on top of ProxyClientBase.
 * Initialize(TClient) only stores the client. CallWithRetry runs a call, and if it fails with a
 * communication error, it rebuilds the proxy through the abstract Initialize and runs the call
 * once more.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace VideoOS.Platform.Util.Security
{
    abstract class ProxyClientServiceBase<TClient> : ProxyClientBase, IDisposable where TClient : class, new()
    {
        private TClient _serviceClient;

        protected TClient ServiceClient
        {
            [DebuggerStepThrough]
            get => _serviceClient;
            [DebuggerStepThrough]
            set => _serviceClient = value;
        }

        internal ProxyClientServiceBase(ConnectionSettings connectionSettings)
            : base(connectionSettings)
        {
        }

        internal void Initialize(TClient serviceClient)
        {
            _serviceClient = serviceClient;
        }

        protected void CallWithRetry(Action call)
        {
            try
            {
                call();
            }
            catch (CommunicationException e)
            {
                // This is a fault reply sent by the service rather than a channel failure, so it
                // is rethrown unchanged without a retry.
                if (e is FaultException<ExceptionDetail>)
                {
                    throw;
                }
                Initialize();
                // Only one retry is made, and any exception from this second call goes to the
                // caller.
                call();
            }
        }

        protected TResult CallWithRetry<TResult>(Func<TResult> call)
        {
            try
            {
                return call();
            }
            catch (CommunicationException e)
            {
                if (e is FaultException<ExceptionDetail>)
                {
                    throw;
                }
                Initialize();
                return call();
            }
        }
    }
}
