using System;
using System.Net;
using System.Reflection;
using VideoOS.Mobile.Portable.Http.WebClient;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Windows.Net
{
    public class CustomWebClient : System.Net.WebClient
    {
        /// <summary>
        /// This flag is never read; GetWebRequest always sends requests without keep-alive.
        /// </summary>
        public bool KeepALive { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);

            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                // Forces one connection per request whatever KeepALive says.
                httpRequest.KeepAlive = false;
                // In general, when this property is false the underlying ServicePoint connection counter will be decremented very quickly, allowing more connections to be opened. 
                // In return, we don't receive as many performance benfits from having a persistent connection to the destination server.
            }

            return request;
        }
    }


    /// <summary>
    /// Our implementation of an HTTP webclient.
    /// </summary>
    public class WebClientImplementer : IWebClient
    {
        private CustomWebClient _webClient;

        public WebClientImplementer()
        {
            _webClient = new CustomWebClient();
        }



        /// <summary>
        /// Returns null instead of throwing on any failure, after logging the message as an error.
        /// </summary>
        public string DownloadString(string location)
        {
            string result = null;

            try
            {
                _webClient.KeepALive = true;

                result = _webClient.DownloadString(location);

            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, MethodBase.GetCurrentMethod().Name, e.Message);
            }
            finally
            {
                // The client is disposed after the first call, so an instance serves a single
                // download.
                _webClient.Dispose();
            }
            return result;
        }
    }
}
