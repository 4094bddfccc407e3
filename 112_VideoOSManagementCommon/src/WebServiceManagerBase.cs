using System;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Keeps one client in Instance, creates it on demand, and on a dropped link closes it,
    /// reconnects and repeats the call once.
    /// </summary>
    public abstract class WebServiceManagerBase<TClient, TChannel> : IDisposable
        where TClient : ICommunicationObject
        where TChannel : class
    {
        /// <summary>
        /// In cases where the reference handling of exceptions need to be implemented in a specific way.
        /// </summary>
        private IWebServiceManagerExceptionHandler _exceptionHandler;

        /// <summary>
        /// This method will creates the object client to use. This should be impleneted by the inherited class.
        /// </summary>
        /// <returns>Specific instance for the client</returns>
        protected abstract TClient CreateClientObject();

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceManagerBase&lt;TClient, TChannel&gt;"/> class.
        /// </summary>
        protected WebServiceManagerBase() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceManagerBase&lt;TClient, TChannel&gt;"/> class.
        /// </summary>
        /// <param name="exceptionHandler">The exception handler.</param>
        protected WebServiceManagerBase(IWebServiceManagerExceptionHandler exceptionHandler)
        {
            // This constructor requires a handler. The parameterless one leaves it null, which
            // means every unrecovered exception is rethrown.
            if (exceptionHandler == null)
            {
                throw new ArgumentNullException("exceptionHandler"); 
            }
            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Gets or sets the instance to the object client which communicates with the product service.
        /// </summary>
        /// <value>The instance.</value>
        public TClient Instance
        {
            // A value assigned here replaces the current client without closing it.
            get;
            set;
        }
        
       

        private void Connect()
        {
            InitializeConnection();
        }

        /// <summary>
        /// Instance is cleared so that the next EnsureConnection creates a new client.
        /// </summary>
        private void Disconnect()
        {
            CloseConnection();
            Instance = default(TClient);
        }

        /// <summary>
        /// Closes the connection from web client to the service part.
        /// </summary>
        protected internal virtual void CloseConnection()
        {
            // Closing tries a graceful close first. Communication and timeout errors fall back to
            // Abort and are swallowed so a reconnect can proceed. Any other error is rethrown
            // after Abort. Instance keeps the old object until Connect overwrites it.
            if (Instance != null)
            {
                try
                {
                    Instance.Close();
                }
                catch (CommunicationException)
                {
                    Instance.Abort();
                }
                catch (TimeoutException)
                {
                    Instance.Abort();
                }
                catch (Exception)
                {
                    Instance.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes the connection to the service, and opens the connection.
        /// </summary>
        protected internal virtual void InitializeConnection()
        {
            // Instance is assigned before Open, so if Open throws, the failed client stays in
            // Instance and EnsureConnection decides what to do with it on the next call.
            Instance = CreateClientObject();
            Instance.Open();
        }

        /// <summary>
        /// Creates the default binding for this interface.
        /// </summary>
        /// <returns>An instance of a WSHttpBinding binding.</returns>
        protected static System.ServiceModel.Channels.Binding CreateDefaultBinding()
        {
            // 2147483647 is Int32.MaxValue, so buffer pool and message size are effectively
            // unbounded. This uses Windows message security with ten-minute timeouts.
            return new WSHttpBinding
                       {
                           Security = {
                               Message = { ClientCredentialType = MessageCredentialType.Windows }
                           },
                           MaxBufferPoolSize = 2147483647,
                           MaxReceivedMessageSize = 2147483647,
                           CloseTimeout = TimeSpan.FromMinutes(10),
                           ReceiveTimeout = TimeSpan.FromMinutes(10),
                           SendTimeout = TimeSpan.FromMinutes(10),
                           BypassProxyOnLocal = false,
                           TransactionFlow = false,
                           HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                           MessageEncoding = WSMessageEncoding.Text,
                           TextEncoding = System.Text.Encoding.UTF8,
                           UseDefaultWebProxy = true,
                           AllowCookies = false,
                           ReaderQuotas = XmlDictionaryReaderQuotas.Max
                       };
        }
        /// <summary>
        /// The method can be used when calling a method on the proxy to make a try and reconnect to the server if the tcp connection is lost.
        /// </summary>
        /// <param name="call">The actual method being called. 
        /// The method should be declared with a lambda expression similar to the following, which would be the same as 'proxy.Method()':
        /// <example> 
        ///       call: c => c.Method()
        /// </example></param>
        /// <param name="exceptionTraceCall">This call will called if there is an unhandled excpetion.</param>
        public void CallWithRetry(Action<TClient> call, Action exceptionTraceCall)
        {
            // With a registered handler, the handler decides whether to rethrow. Without one,
            // every unrecovered exception propagates.
            if (_exceptionHandler != null)
            {
                CallWithRetry(call, exceptionTraceCall, _exceptionHandler.HandleException);
            }
            else
            {
                CallWithRetry(call, exceptionTraceCall, null);
            }
        }

        /// <summary>
        /// The method can be used when calling a method on the proxy to make a try and reconnect to the server if the tcp connection is lost.
        /// </summary>
        /// <typeparam name="TResult">He type of return value of the instance.</typeparam>
        /// <param name="call">The actual method being called. 
        /// The method should be declared with a lambda expression similar to the following, which would be the same as 'proxy.Method()':
        /// <example> 
        ///       call: c => c.Method()
        /// </example>
        /// Use special double cast syntax 'c => ((TproxyClass)(TproxyInterface)c).Method()' if the method is explicit implemented in the proxy class.
        /// </param>
        /// <param name="exceptionTraceCall">This call will called if there is an unhandled excpetion.</param>
        public TResult CallWithRetry<TResult>(Func<TClient, TResult> call, Action exceptionTraceCall)
        {
            if (_exceptionHandler != null)
            {
                return CallWithRetry(call, exceptionTraceCall, _exceptionHandler.HandleException);
            }
            return CallWithRetry(call, exceptionTraceCall, null);

        }

        /// <summary>
        /// The method can be used when calling a method on the proxy to make a try and reconnect to the server if the tcp connection is lost.
        /// </summary>
        /// <param name="call">The actual method being called. 
        /// The method should be declared with a lambda expression similar to the following, which would be the same as 'proxy.Method()':
        /// <example> 
        ///       call: c => c.Method()
        /// </example></param>
        /// <param name="exceptionTraceCall">This call will called if there is an unhandled excpetion.</param>
        /// <param name="manualErrorHandler">Use this method to setup your own exception handler which will be called if there is expection occured. 
        /// The method should return true if the exception is not be concidered hanlded; the exception will then be re-thrown.
        /// When it returns false the default value is returned.</param>
        public void CallWithRetry(Action<TClient> call, Action exceptionTraceCall, Func<Exception, Action, bool> manualErrorHandler)
        {
            // The Action is wrapped as a Func that returns null, so both overloads share one retry
            // path.
            CallWithRetry<object>(s =>
                              {
                                  call(s);
                                  return null;
                              }, exceptionTraceCall, manualErrorHandler);
        }

        /// <summary>
        /// The method can be used when calling a method on the proxy to make a try and reconnect to the server if the tcp connection is lost.
        /// </summary>
        /// <typeparam name="TResult">The type of the value returned from the method invoked using the call function.</typeparam>
        /// <param name="call">The actual method being called. 
        /// The method should be declared with a lambda expression similar to the following, which would be the same as 'proxy.Method()':
        /// <example> 
        ///       call: c => c.Method()
        /// </example>
        /// Use special double cast syntax 'c => ((TproxyClass)(TproxyInterface)c).Method()' if the method is explicit implemented in the proxy class.
        /// </param>
        /// <param name="exceptionTraceCall">This call will called if there is an unhandled excpetion.</param>
        /// <param name="manualErrorHandler">Use this method to setup your own exception handler which will be called if there is expection occured. 
        /// The method should return true if the exception is not be concidered hanlded; the exception will then be re-thrown.
        /// When it returns false the default value is returned.</param>
        public TResult CallWithRetry<TResult>(Func<TClient, TResult> call, Action exceptionTraceCall, Func<Exception, Action, bool> manualErrorHandler)
        {
            if (call == null)
            {
                throw new ArgumentNullException("call");
            }
            try
            {
                try
                {
                    
                    // The connection is ensured before each call, so a client that closed or
                    // faulted since the last call is replaced before use.
                    EnsureConnection();

                    // The catch order below matters. FaultException derives from
                    // CommunicationException, and catching it first keeps server-side faults from
                    // causing a reconnect and a second call.
                    return call(Instance);
                }
                catch (FaultException) { throw; } //dont re-create the session if exception occurs in server code
                catch (CommunicationException) //try to re-create the session
                {
                    // Only one retry: the repeated call sits outside the inner try, so a second
                    // failure goes straight to the outer handlers. If the first attempt reached
                    // the server before the link dropped, the operation runs twice.
                    CloseConnection();
                    Connect();
                    return call(Instance);
                }
                catch (ObjectDisposedException) //try to re-create the session
                {
                    // A disposed client is treated like a dropped link: the connection is rebuilt
                    // and the call repeated once.
                    CloseConnection();
                    Connect();
                    return call(Instance);
                }
            }
            catch (OutOfMemoryException) //Do not trace in this cases
            {
                // Rethrown before the general handler, so neither the trace callback nor the error
                // handler runs.
                throw;
            }
            catch (Exception ex)
            {
                // The trace callback runs here only when there is no manual handler. Otherwise it
                // is passed to the handler, which decides whether to call it.
                if (exceptionTraceCall != null && manualErrorHandler == null)
                {
                    exceptionTraceCall();
                }

                if (manualErrorHandler != null)
                {
                    // If the handler returns true, the exception is rethrown. If it returns false,
                    // the exception is swallowed and default(TResult) is returned, for example
                    // null for arrays or 0 for an int.
                    if (manualErrorHandler(ex, exceptionTraceCall))
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
                return default(TResult);
            }
        }

        /// <summary>
        /// Method can be used to ensure that the service manager has an working connection to the server.
        /// In case the connection was not working a new connection will automatically be created.
        /// </summary>
        public void EnsureConnection()
        {
            // A missing or Closed client is recreated. A Faulted one is aborted through
            // CloseConnection first. Created, Opening, Opened and Closing clients are used as they
            // are.
            if (Instance == null)
            {
                Connect();
            }
            else
            {
                switch (Instance.State)
                {
                    case CommunicationState.Closed:
                        Connect();
                        break;
                    case CommunicationState.Faulted:
                        CloseConnection();
                        Connect();
                        break;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, 
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Diposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path does nothing, so the client is never touched during finalization.
            if (disposing)
            {
                Disconnect();
            }
        }

        #endregion
    }
}
