/*
 * Default IHttpWebRequestFactory: it returns WebRequest.CreateHttp for the address, which throws
 * NotSupportedException for schemes other than http and https.
 */
#region using statements

using System.Net;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    public class HttpWebRequestFactoryDefault: IHttpWebRequestFactory
    {
        public HttpWebRequest Create(string webAddress)
        {
            return WebRequest.CreateHttp(webAddress);
        }
    }
}
