/*
 * Abstracts the file-existence and web-reachability checks used to probe help locations.
 */
using System;

namespace VideoOS.Common.Help.UI
{
    public interface IHelpUriChecker
    {
        bool FileExists(Uri strOfflineUrl);
        void CheckUriAccess(string strUrl);
    }
}
