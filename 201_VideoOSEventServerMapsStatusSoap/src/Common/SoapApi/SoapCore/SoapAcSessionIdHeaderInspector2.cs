/*
 * Runs for every incoming SOAP message. Only the request side does work, and returning null passes
 * no correlation state to BeforeSendReply.
 */
using System.ServiceModel.Channels;
using Microsoft.AspNetCore.Http;
using SoapCore.Extensibility;
using SoapCore.ServiceModel;

namespace VideoOS.EventServer.Common.SoapApi.SoapCore
{
    /// <summary>
    /// Reads the client's session id SOAP header ("client-session-id", namespace "csid") of each
    /// incoming message into the request's items, where
    /// <see cref="SessionAwareWebServiceCommandBaseSoapCore"/> finds it.
    /// </summary>
    public class SoapAcSessionIdHeaderInspector2 : IMessageInspector2
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public SoapAcSessionIdHeaderInspector2(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public object AfterReceiveRequest(ref Message message, ServiceDescription serviceDescription)
        {
            var context = _httpContextAccessor.HttpContext;
            // FindHeader returns -1 when the message has no such header.
            int index = message.Headers.FindHeader(SessionAwareWebServiceCommandBaseSoapCore.ClientSessionIdHeaderName, SessionAwareWebServiceCommandBaseSoapCore.ClientSessionIdHeaderNamespace);
            // Without an HttpContext or without the header, nothing is stored for the request.
            if (context != null && index > -1)
            {
                // The header's content is read as a string and stored under the header's own name
                // as the key.
                context.Items[SessionAwareWebServiceCommandBaseSoapCore.ClientSessionIdHeaderName] = message.Headers.GetHeader<string>(index);
            }
            return null;
        }

        public void BeforeSendReply(ref Message reply, ServiceDescription serviceDescription, object correlationState)
        {
        }
    }
}
