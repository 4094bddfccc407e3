/*
 * Creates a native request for a URI and wraps it by runtime type. HTTP and HTTPS requests come
 * back as IHttpWebRequest, and other schemes as a plain IWebRequest.
 */
using System;
using VideoOS.Common.EnvironmentServices.Web;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public class WebRequestFactory : IWebRequestFactory
    {
        public IWebRequest Create(Uri uri)
        {
            return WrapRequest(System.Net.WebRequest.Create(uri));
        }
        
        internal static IWebRequest WrapRequest(System.Net.WebRequest request)
        {
            // A null request gives null rather than a wrapper.
            if(request == null)
                return null;
            switch (request)
            {
                // The more specific HTTP case must come before the default case, or every request
                // would get the plain wrapper.
                case System.Net.HttpWebRequest httpWebRequest:
                    return new HttpWebRequest(httpWebRequest);
                default:
                    return new VideoOS.Common.EnvironmentServices.Web.WebRequest(request);
            }
        }
    }
}
