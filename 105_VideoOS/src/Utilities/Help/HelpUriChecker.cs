/*
 * Provides the help availability probes: a file test on a URI's local path and an HTTP HEAD
 * request, both reached through the lazy Instance.
 */
using System;
using System.IO;
using System.Net;

namespace VideoOS.Utilities.Help
{
    public class HelpUriChecker : IHelpUriChecker
    {
        public static readonly Lazy<IHelpUriChecker> Instance =
            new Lazy<IHelpUriChecker>(() => new HelpUriChecker());

        private HelpUriChecker()
        {
        }

        public bool FileExists(Uri strOfflineUrl)
        {
            return File.Exists(strOfflineUrl.LocalPath);
        }


        public void CheckUriAccess(string strUrl)
        {
            var webRequest = WebRequest.Create(strUrl);
            webRequest.Method = "HEAD";
            webRequest.Timeout = 3000; //3 second timeout

            // Failure or timeout throws rather than returning false. The response is closed at
            // once, since only success matters.
            webRequest.GetResponse().Close();
        }
    }
}
