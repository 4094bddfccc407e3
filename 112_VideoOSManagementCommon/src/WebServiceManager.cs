/*
 * Hooks that add bearer-token behavior to an endpoint and handle exceptions with a trace callback.
 */
using System;
using System.ServiceModel.Description;

namespace VideoOS.Management.Common
{
    public interface IBearerTokenEndpointBehaviorProvider
    {
        void AddBearerTokenBehavior(ServiceEndpoint endpoint);
    }

    public interface IWebServiceManagerExceptionHandler
    {
        bool HandleException(Exception ex, Action exceptionTraceCall);
    }
}
