/*
 * Marks the stream as secured, so the HttpStream constructor, calling the virtual IsSecured,
 * builds its client context with Create(true) and uses that context's protocol in the address.
 */
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class HttpSecureStream : HttpStream
    {
        public override bool IsSecured { get { return true; } }

        public HttpSecureStream(IRequestStreamResponse response, string extension, IConnectionEndPoint endPoint) :
            base(response, extension, endPoint)
        {
            
        }
    }
}
