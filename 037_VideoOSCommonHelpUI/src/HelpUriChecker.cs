using System;
using System.IO;
using System.Net;

namespace VideoOS.Common.Help.UI
{
    public class HelpUriChecker : IHelpUriChecker
    {
        public static readonly Lazy<IHelpUriChecker> Instance = new Lazy<IHelpUriChecker>(() => new HelpUriChecker());

        private HelpUriChecker()
        {
        }

        /// <summary>
        /// Only meaningful for file URIs; it checks the local path of the URI.
        /// </summary>
        public bool FileExists(Uri strOfflineUrl)
        {
            return File.Exists(strOfflineUrl.LocalPath);
        }
        
        /// <summary>
        /// Signals failure only by throwing, for example a WebException or a timeout; returning
        /// normally means the URL is accessible.
        /// </summary>
        public void CheckUriAccess(string strUrl)
        {
            var req = WebRequest.Create(strUrl);

            // The HTML header should be substantially smaller than regular data, speeding up the acccessibility check.
            req.Method = "HEAD";

            // Existing default help was 200ms on Google, allowing for slower networks and other conditions, we'll wait 3 seconds.
            req.Timeout = 3000;

            // Connection test is done once on first heartbeat.
            // Just test if we there is a WebException, that should indicate there is something wrong.
            var httpWebResponse = req.GetResponse();
            // Release socket - just in case.
            httpWebResponse.Close();
        }
    }
}
