using Microsoft.Extensions.Logging;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// The purpose of this interface is to gather all information to be able to launch the correct URL.
    /// </summary>
    public interface IHelpManager
    {
        /// <summary>
        /// Read only Is online or offline help file set.
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Urls
        /// </summary>
        string UrlTemplate { get; }

        /// <summary>
        /// Read only OfflineURL
        /// </summary>
        string OfflineUrlTemplate { get; }

        /// <summary>
        /// Read only version
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Read only Culture
        /// </summary>
        string CurrentLocaleId { get; }
        /// <summary>
        /// The system client region locale so what is set in the Windows control panel like 1030 for English Denmark.
        /// </summary>
        string OriginalLocaleId { get; }

        /// <summary>
        /// Logger
        /// </summary>
        ILogger Logger { get; }

        /// <summary>
        /// Url chosen by ManagementClient using IP address only.
        /// offlineUrl is only used in offline situations. 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="offlineUrl"></param>
        /// <param name="version"></param>
        /// <param name="localeId"></param>
        /// <param name="workOffline"></param>
        /// <returns>return true if help file location found</returns>
        bool Initialize(string url, string offlineUrl, string version, string localeId,
        bool workOffline);

        /// <summary>
        /// Url chosen by ManagementClient using IP address only.
        /// offlineUrl is only used in offline situations. 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="offlineUrl"></param>
        /// <param name="version"></param>
        /// <param name="localeId"></param>
        /// <param name="workOffline"></param>
        /// <param name="logger"></param>
        /// <returns>return true if help file location found</returns>
        bool Initialize(string url, string offlineUrl, string version, string localeId,
        bool workOffline, ILogger logger);

        /// <summary>
        /// ShowHelp for PRIBEZO application. will use topicId for both offline and online url.
        /// </summary>
        /// <param name="topicId"></param>
        /// <returns>Return true if successful. 
        /// Return false if the help file location cannot be determined. </returns>
        bool ShowHelp(int topicId);

        /// <summary>
        /// Close window (if open)
        /// </summary>
        void Close();
    }
}
