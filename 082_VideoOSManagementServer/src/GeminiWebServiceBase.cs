using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Base of the WCF services (one instance per call): it holds the call's request context,
    /// marks the web method's start and end in it, and turns exceptions into the faults that
    /// clients expect. Services built with checkConnect true require the CONNECT permission when
    /// a method is entered; the others call CheckConnect where they need it.
    /// </summary>
    internal abstract class GeminiWebServiceBase : IDisposable
    {
        private readonly bool _checkConnect;

        protected GeminiWebServiceBase() : this(true)
        {
        }

        protected GeminiWebServiceBase(bool checkConnect)
        {
            _checkConnect = checkConnect;
            RequestContext = GeminiApplicationCore.RuntimeServiceHost.CreateContext(RequestContextType.UserContext, HostRequestType.Wcf, null);
        }

        protected GeminiRequestContext RequestContext { get; }

        protected void EnterWebMethod(MethodInformation methodInformation)
        {
            RequestContext.EnterMethod(methodInformation);
            if (_checkConnect)
                CheckConnect();
        }

        protected void LeaveWebMethod()
        {
            RequestContext.LeaveMethod();
        }

        protected void CheckConnect()
        {
            ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, "CONNECT");
        }

        /// <summary>
        /// Returns the fault to throw for the exception (a fault that is already one is returned as it is).
        /// </summary>
        protected Exception HandleException(Exception ex)
        {
            new WcfWebServiceManagerExceptionHandler().HandleException(ex, null);
            return ex;
        }

        public void Dispose()
        {
            try
            {
                RequestContext.EndRequest();
            }
            finally
            {
                RequestContext.Dispose();
            }
        }
    }
}
