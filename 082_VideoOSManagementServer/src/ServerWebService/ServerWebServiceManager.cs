using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Server;
using VideoOS.WebService.Common;

namespace VideoOS.Server.Webservice.Shared
{
    /// <summary>
    /// The management server's connection to the server service's web service on this machine
    /// (http://localhost:{port}/ServerWebService, the plain HTTP endpoint of the engine's host). A call
    /// that fails to communicate is retried once on a new connection (WebServiceManagerBase); a
    /// failure that remains goes to the error handler of the call, else to the manager's exception
    /// handler: true rethrows it, false gives the default result.
    /// </summary>
    public sealed class ServerWebServiceManager : WebServiceManagerBase<ServerWebServiceClient, IServerWebService>
    {
        private const string ServerWebServiceNamespace = "http://schemas.videoos/ServerWebService/2012/11/01";

        public ServerWebServiceManager(int port)
            : this(null, port)
        {
        }

        public ServerWebServiceManager(IWebServiceManagerExceptionHandler exceptionHandler, int port)
            : base(new Uri(string.Format(CultureInfo.InvariantCulture, "http://localhost:{0}/ServerWebService", port)), ServerWebServiceNamespace, exceptionHandler)
        {
        }

        /// <summary>
        /// Set while a request of the server's client pool (ServerClientService) uses this manager.
        /// </summary>
        public bool Active { get; set; }

        protected override ServerWebServiceClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
        {
            return new ServerWebServiceClient(binding, remoteAddress);
        }

        protected override void Initialize()
        {
            var binding = new BasicHttpBinding
            {
                Namespace = ServerWebServiceNamespace,
                SendTimeout = Timeout,
                ReceiveTimeout = Timeout,
                MaxReceivedMessageSize = int.MaxValue
            };
            Instance = CreateClientObject(binding, new EndpointAddress(ServerUrl));
        }

        public TResult CallWithRetry<TResult>(Func<ServerWebServiceClient, TResult> call, Action exceptionTraceCall, Func<Exception, Action, bool> errorHandler = null)
        {
            return CallWithRetry(channel => call((ServerWebServiceClient)channel), ex => HandleError(ex, exceptionTraceCall, errorHandler));
        }

        public void CallWithRetry(Action<ServerWebServiceClient> call, Action exceptionTraceCall, Func<Exception, Action, bool> errorHandler = null)
        {
            CallWithRetry(channel => call((ServerWebServiceClient)channel), ex => HandleError(ex, exceptionTraceCall, errorHandler));
        }

        private bool HandleError(Exception ex, Action exceptionTraceCall, Func<Exception, Action, bool> errorHandler)
        {
            exceptionTraceCall?.Invoke();
            if (errorHandler != null)
            {
                return errorHandler(ex, exceptionTraceCall);
            }
            return ExceptionHandler == null || ExceptionHandler.HandleException(ex);
        }
    }
}
