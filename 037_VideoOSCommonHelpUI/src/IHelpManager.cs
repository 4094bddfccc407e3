using System;

using Microsoft.Extensions.Logging;

namespace VideoOS.Common.Help.UI
{
    /// <summary>
    /// Chooses between online and offline help, with a locale fallback, and opens help topics.
    /// </summary>
    public interface IHelpManager
    {
        /// <summary>
        /// Gets a value indicating whether this instance is online.
        /// </summary>
        bool IsOnline { get; }
        /// <summary>
        /// Gets url template
        /// </summary>
        string UrlTemplate { get; }
        /// <summary>
        /// Gets offline uri template.
        /// </summary>
        string OfflineUrlTemplate { get; }
        /// <summary>
        /// Gets version
        /// </summary>
        string Version { get; }
        /// <summary>
        /// Gets the current locale Id.
        /// </summary>
        string CurrentLocaleId { get; }
        /// <summary>
        /// Gets the original locale Id.
        /// </summary>
        string OriginalLocaleId { get; }
        /// <summary>
        /// Gets logger.
        /// </summary>
        ILogger Logger { get; }
        /// <summary>
        /// Initializes the help manager.
        /// </summary>
        /// <param name="url">The help server url.</param>
        /// <param name="offlineUrl">The offline help file url.</param>
        /// <param name="version">The help version number.</param>
        /// <param name="localeId">The help language culture.</param>
        /// <param name="workOffline">if set to <c>true</c> then use offline help always.</param>
        bool Initialize(string url, string offlineUrl, string version, string localeId, bool workOffline = false);
        
        /// <summary>
        /// Initializes the help manager.
        /// </summary>
        /// <param name="url">The help server url.</param>
        /// <param name="offlineUrl">The offline help file url.</param>
        /// <param name="version">The help version number.</param>
        /// <param name="localeId">The help language culture.</param>
        /// <param name="workOffline">if set to <c>true</c> then use offline help always.</param>
        /// <param name="logger">Logger.</param>
        bool Initialize(string url, string offlineUrl, string version, string localeId, bool workOffline, ILogger logger);
        
        /// <summary>
        /// Displays the specific topic id in the user specified browser.
        /// </summary>
        /// <param name="topicId">The topic id to display.</param>
        bool ShowHelp(int topicId);

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();
    }
}
