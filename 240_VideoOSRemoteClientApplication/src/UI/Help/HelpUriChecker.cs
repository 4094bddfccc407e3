/*
 * Answers the help manager's availability checks: file URIs are tested on disk and other URLs with
 * an HTTP HEAD request.
 */
using System;
using System.IO;
using System.Net;
using VideoOS.Utilities.Help;

namespace VideoOS.RemoteClient.Application.UI.Help
{
    public class HelpUriChecker : IHelpUriChecker
    {
        public static readonly Lazy<IHelpUriChecker> Instance = new Lazy<IHelpUriChecker>(() =>  new HelpUriChecker());

        private HelpUriChecker(){}

        public bool FileExists(Uri strOfflineUrl)
        {
            return File.Exists(strOfflineUrl.LocalPath);
        }

        public void CheckUriAccess(string strUrl)
        {
            var request = WebRequest.Create(strUrl);
            request.Method = "HEAD";
            // Three-second timeout. A failure throws from GetResponse, and HelpManager treats that
            // as inaccessible.
            request.Timeout = 3000;
            var response = request.GetResponse();
            response.Close();
        }
    }
}
