using System;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Checks the availability of help locations.
    /// </summary>
    public interface IHelpUriChecker
    {
        /// <summary>
        /// Checks if the offline help file exists.
        /// </summary>
        /// <param name="strOfflineUrl"></param>
        /// <returns></returns>
        bool FileExists(Uri strOfflineUrl);

        /// <summary>
        /// Checks access to the online help location.
        /// </summary>
        /// <param name="strUrl"></param>
        void CheckUriAccess(string strUrl);
    }
}
