/*
 * Downloads a string synchronously over HttpClient by running the request on the thread pool and
 * polling until it finishes. Failures are logged and give null.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Net
{
    public class WebClient : IWebClient
    {
        private readonly System.Net.Http.HttpClient _webClient;
        private readonly ManualResetEvent _handle = new ManualResetEvent(false);

        public WebClient()
        {
            _webClient = new HttpClient();
            // Replaces the connection header with Close, asking the server to end the connection
            // after each response.
            _webClient.DefaultRequestHeaders.Connection.Clear();
            _webClient.DefaultRequestHeaders.Connection.Add("Close");
        }

        public string DownloadString(string location)
        {
            string result = null;

            bool processed = false;
            Task.Run(async () =>
            {
                try
                {
                    result = await _webClient.GetStringAsync(location);
                }
                catch (Exception e)
                {
                    Logger.Instance.Log(LogContent.Error, GetCallerName("DownloadString"), e.Message);
                }

                processed = true;
            });

            while (!processed)
            {
                // The event is never set here, so each wait times out after 10 ms before the flag
                // is checked again.
                _handle.WaitOne(10);
            }

            return result;
        }

        /// <summary>
        /// Returns the name passed in; the attribute supplies a value only when the argument is
        /// omitted.
        /// </summary>
        private static string GetCallerName([CallerMemberName] string methodName = "")
        {
            return methodName;
        }
    }
}
