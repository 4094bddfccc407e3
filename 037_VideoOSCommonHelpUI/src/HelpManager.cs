using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

using Microsoft.Extensions.Logging;
using Microsoft.Win32;

using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Help.UI
{
    /// <summary>
    /// HelpManager object to control help.
    /// </summary>
    public class HelpManager : IHelpManager, IDisposable
    {
        /// <summary>
        /// Set by Initialize and cleared by Close; guards against double initialization and use
        /// before initialization.
        /// </summary>
        private bool _isInitialized;

        // If all location and language options fail, then use this last chance one.
        private const string _defaultLocaleId = "en-US";

        // The IHelpDisplayer implementation.
        private readonly IHelpDisplayer _helpDisplayer;

        // The IHelpUriChecker implementation.
        private readonly IHelpUriChecker _helpUriChecker;

        /// <summary>
        /// Used to check for accessibility of the offline Help uri only once.
        /// </summary>
        private bool _isHeartbeatOfflineChecked = false;

        /// <summary>
        /// Gets a logger.
        /// </summary>
        public ILogger Logger { get; private set; }

        /// <summary>
        /// Gets a value indicating whether onlinhelp is available.
        /// </summary>
        public bool IsOnline { get; internal set; }

        /// <summary>
        /// Gets url template
        /// </summary>
        public string UrlTemplate { get; private set; }

        /// <summary>
        /// Gets offline uri template.
        /// </summary>
        public string OfflineUrlTemplate { get; private set; }

        /// <summary>
        /// Gets version
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Gets the current locale Id.
        /// </summary>
        public string CurrentLocaleId { get; private set; }

        /// <summary>
        /// Gets the original locale Id.
        /// </summary>
        public string OriginalLocaleId { get; private set; }

        /// <summary>
        /// Starts as true and only becomes false once the offline check has failed for both the
        /// current and the default locale.
        /// </summary>
        private bool _offLineHelpAvailable = true;
        private bool _goOnline = true;

        private object _lockIsOnline = new object();

        private const string regValueIELockdown = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_LOCALMACHINE_LOCKDOWN";

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpManager"/> class.
        /// </summary>
        /// <param name="helpDisplayer">Abstraction of how to display a help HTML document.</param>
        /// <param name="helpUriChecker">Abstraction of how to check the access of a Url</param>
        /// <remarks>This constructor is useful for unit testing with mocks of the abstractions</remarks>
        public HelpManager(IHelpDisplayer helpDisplayer, IHelpUriChecker helpUriChecker)
        {
            _helpDisplayer = helpDisplayer;
            _helpUriChecker = helpUriChecker;
        }

        /// <summary>
        /// Initializes the help manager.
        /// </summary>
        /// <param name="url">The help server url.</param>
        /// <param name="offlineUrl">The offline help file url.</param>
        /// <param name="version">The help version number.</param>
        /// <param name="localeId">The help language culture.</param>
        /// <param name="workOffline">if set to <c>true</c> then use offline help always.</param>
        public bool Initialize(string url, string offlineUrl, string version, string localeId, bool workOffline = false)
        {
            return Initialize(url, offlineUrl, version, localeId, workOffline, null);
        }
        
        /// <summary>
        /// Initializes the help manager.
        /// </summary>
        /// <param name="url">The help server url.</param>
        /// <param name="offlineUrl">The offline help file url.</param>
        /// <param name="version">The help version number.</param>
        /// <param name="localeId">The help language culture.</param>
        /// <param name="workOffline">if set to <c>true</c> then use offline help always.</param>
        /// <param name="logger">Logger.</param>
        public bool Initialize(string url, string offlineUrl, string version, string localeId, bool workOffline, ILogger logger)
        {
            if (_isInitialized)
            {
                throw new HelpManagerAlreadyInitializedException();
            }

            url.NullCheck();
            offlineUrl.NullCheck();
            version.NullCheck();
            localeId.NullCheck();
            
            Version = version;
            OriginalLocaleId = localeId;
            CurrentLocaleId = localeId;
            UrlTemplate = url;
            OfflineUrlTemplate = offlineUrl;

            Logger = logger;

            lock (_lockIsOnline)
            {
                IsOnline = false;
            }

            // When working offline, CheckOnlineHelp returns at once, so IsOnline stays false.
            _goOnline = !workOffline;
            _isHeartbeatOfflineChecked = false;
            _offLineHelpAvailable = true;
            // Both checks are queued on the calling thread's dispatcher and run only once that
            // thread pumps messages, so IsOnline is still false for any ShowHelp call made before
            // then.
            HeartbeatCheckAsync();

            _isInitialized = true;
            return true;
        }

        /// <summary>
        /// Displays the specific topic id in the user specified browser.
        /// </summary>
        /// <param name="topicId">The topic id to display.</param>
        public bool ShowHelp(int topicId)
        {
            bool status = true;
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Instance is not initialized. Call Initialize(..) first.");
            }

            // A negative topic falls back to topic 0; the help is still shown, but false is
            // returned to report the bad input.
            if (topicId < 0)
            {
                topicId = 0;
                status = false;
            }

            // The online URL is always built with the original locale so the exception can carry a
            // usable link even when offline help is what failed.
            var onlineUrl = new Uri(GetNavigationUrl(true, UrlTemplate, OriginalLocaleId, topicId));
            // Online help keeps the original locale; offline help uses CurrentLocaleId, which
            // CheckOfflineHelp may have switched to "en-US".
            var actualUrl = new Uri(GetNavigationUrl(IsOnline, IsOnline ? UrlTemplate : OfflineUrlTemplate, IsOnline ? OriginalLocaleId : CurrentLocaleId, topicId));
            
            EnsureHtmlActiveContentEnabled();

            DisplayHtmlHelp(actualUrl, onlineUrl);

            return status;
        }

        private string GetNavigationUrl(bool isOnlineUrl, string templateUri, string localeId, int topicId)
        {
            var url = ReplaceUrlVariables(templateUri, Version, localeId, topicId);
            if (!isOnlineUrl)
            {
                try
                {
                    return new Uri(url).ToString();
                }
                catch (UriFormatException)
                {
                    // try different tactics, it seems that that is a relative path
                }

                url = ToAbsolutePathUrl(url);

                if (!url.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                {
                    url = @"file:///" + url;
                }
            }

            return url;
        }

        /// <summary>
        /// Executes the Online and Offline help check asynchronously and sets Online and Offline properties.
        /// </summary>
        private void HeartbeatCheckAsync()
        {
            Action[] task =
            {
                CheckOnlineHelp,
                CheckOfflineHelp
            };

            foreach (var action in task)
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, action);
            }
        }

        /// <summary>
        /// Checks the online help.
        /// </summary>
        private void CheckOnlineHelp()
        {
            if (!_goOnline)
            {
                return;
            }

            string url = GetNavigationUrl(true,UrlTemplate, OriginalLocaleId, 0);
            // Check url online.
            var isAccessible = IsUrlAccessible(url, true);

            lock (_lockIsOnline)
            {
                IsOnline = isAccessible;
            }
        }

        /// <summary>
        /// Checks the offline help.
        /// </summary>
        internal void CheckOfflineHelp()
        {
            // Runs only once per initialization; Initialize resets the flag.
            if (_isHeartbeatOfflineChecked)
            {
                return;
            }

            _isHeartbeatOfflineChecked = true;

            // Check url local.
            var offlineUrl = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, CurrentLocaleId, 0));

            if (offlineUrl.Scheme == Uri.UriSchemeFile)
            {
                if (_helpUriChecker.FileExists(offlineUrl))
                {
                    return;
                }

                // No fallback is left when the current locale already is the default.
                if (CurrentLocaleId == _defaultLocaleId)
                {
                    _offLineHelpAvailable = false;
                    return;
                }

                var offlineUrlDefaultCulture = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, _defaultLocaleId, 0));

                if (!_helpUriChecker.FileExists(offlineUrlDefaultCulture))
                {
                    _offLineHelpAvailable = false;
                    return;
                }           
            
                // From now on offline help is shown in the default locale, while online help keeps
                // the original one.
                CurrentLocaleId = _defaultLocaleId;
                return;
            }

            if (offlineUrl.Scheme == Uri.UriSchemeHttp || offlineUrl.Scheme == Uri.UriSchemeHttps)
            {
                // Check destination accessibility, within 3 seconds. If it is not accessible use default/last chance culture.
                var isAccessible = IsUrlAccessible(offlineUrl.ToString(), true);
                if (isAccessible)
                    return;

                if (CurrentLocaleId == _defaultLocaleId)
                {
                    _offLineHelpAvailable = false;
                    return;
                }

                var offlineUrlDefaultCulture = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, _defaultLocaleId, 0));

                isAccessible = IsUrlAccessible(offlineUrlDefaultCulture.ToString(), true);
                if (!isAccessible)
                {
                    _offLineHelpAvailable = false;
                    return;
                }
                CurrentLocaleId = _defaultLocaleId;

                return;
            }

            // For any other scheme, _offLineHelpAvailable stays true and the locale is left
            // unchanged.
            Logger?.LogInformation("HelpManager: Unsupported offline uri scheme: '{Schema}'", offlineUrl.Scheme);
        }

        /// <summary>
        /// Determines whether the specified URL is accessible.
        /// </summary>
        /// <param name="strUrl">The URL to check</param>
        /// <param name="logError">if set to <c>true</c> then all exceptions are being logged</param>
        /// <returns>
        ///     <c>true</c> if the specified URL is accessible; otherwise, <c>false</c>.
        /// </returns>
        private bool IsUrlAccessible(string strUrl, bool logError)
        {
            // Any exception from the checker, including timeouts and HTTP errors, counts as not
            // accessible.
            try
            {
                _helpUriChecker.CheckUriAccess(strUrl);
            }
            catch (Exception ex)
            {
                if (logError)
                {
                    Logger?.LogWarning("HelpManager: An error occurred while accessing help at url: '{Url}'. Error: {ExceptionMessage}", strUrl, ex.Message);
                }

                return false;
            }

            return true;
        }

        [Conditional("DEBUG")]
        private static void _trace(string s)
        {
        }

        /// <summary>
        /// Replaces the url variables with the appropriate values.
        /// </summary>
        /// <param name="urlTemplate">The URL template.</param>
        /// <param name="version">The version.</param>
        /// <param name="localeId">The locale Id.</param>
        /// <param name="topicId">The topic Id.</param>
        /// <returns></returns>
        private static string ReplaceUrlVariables(string urlTemplate, string version, string localeId, int topicId)
        {
            return urlTemplate.Replace("{locale}", localeId).Replace("{version}", version).Replace("{topic}", topicId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            if (!_isInitialized)
            {
                return;
            }
            // Only resets the flag, so Initialize may be called again afterwards.
            _isInitialized = false;
        }

        /// <summary>
        /// Transforms an absolute URI to a path based absolute URI.
        /// </summary>
        /// <param name="actualUrl">The actual URI.</param>
        /// <returns>A path based absolute URI URI.</returns>
        private static string ToAbsolutePathUrl(string actualUrl)
        {
            string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? ".";
            if (!IsAbsoluteUrl(actualUrl))
            {
                actualUrl = Path.Combine(exePath, actualUrl);
            }
            return actualUrl;
        }

        /// <summary>
        /// Displays the specified uri in the system's default browser.
        /// </summary>
        /// <param name="url">The uri.</param>
        private void DisplayHtmlHelp(Uri url, Uri onlineUrl)
        {
            // Help is refused only when the online check has not succeeded and the offline check
            // has ruled out both locales.
            if (!IsOnline && !_offLineHelpAvailable)
            {
                throw new HelpManagerHelpNotAvailableException("HelpManager: An error occured while accessing help at url: " + url.AbsoluteUri)
                {
                    OnlineUri = onlineUrl.OriginalString
                };
            }

            try
            {
                _helpDisplayer.DisplayHtmlHelp(IsOnline, url);
            }
            catch (Exception ex)
            {
                // Any display failure is wrapped so callers handle a single exception type that
                // carries the online link.
                throw new HelpManagerHelpNotAvailableException("Cannot open help file.", ex) {OnlineUri = onlineUrl.OriginalString};
            }
        }

        /// <summary>
        /// Sets the FEATURE_LOCALMACHINE_LOCKDOWN key to 0 (disabled)
        /// </summary>
        private static void EnsureHtmlActiveContentEnabled()
        {
            try
            {
                // If the value is missing, the default of 1 triggers the write. Registry errors,
                // including a non-integer value that fails the cast, are swallowed so showing help
                // never fails on this step.
                if ((int)Registry.GetValue(regValueIELockdown, "iexplore.exe", 1) != 0)
                {
                    Registry.SetValue(regValueIELockdown, "iexplore.exe", 0, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Check if an URL is absolute
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static bool IsAbsoluteUrl(string url)
        {
            Uri resultUri;
            return Uri.TryCreate(url, UriKind.Absolute, out resultUri);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_isInitialized)
                    Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
