using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Utilities.Validation;
using Dispatcher = System.Windows.Threading.Dispatcher;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Helper class on online and offline help pages.
    /// <example>
    /// Example use of HelpManager:
    /// <code>
    /// static HelpManager _helpManager = new HelpManager(HelpDisplayer.Instance.Value, HelpUriChecker.Instance.Value);
    /// int topic=0;
    /// //initialize strings RemoteSetupHelpSite, LocalSetupHelpSite, Version, LocaleId
    /// _helpManager.Initialize(RemoteSetupHelpSite, LocalSetupHelpSite, Version, LocaleId, false);
    /// _helpManager.ShowHelp(topic);
    /// </code>
    /// </example>
    /// </summary>
    public class HelpManager : IHelpManager, IDisposable
    {
        #region Private fields

        private bool _isInitialized;

        private bool _isHeartbeatOfflineChecked;

        // constants
        private const string _defaultLocaleId = @"en-US";

        private readonly IHelpDisplayer _helpDisplayer;
        private readonly IHelpUriChecker _helpUriChecker;

        # endregion


        #region "Properties"

        public ILogger Logger { get; private set; }

        /// <summary>
        /// Contains a true/false if help pages are found on the remote help site.
        /// </summary>
        public bool IsOnline { get; internal set; }

        /// <summary>
        /// Contains initialized contents of the url parameter. This is an online url.
        /// </summary>
        public string UrlTemplate { get; private set; }

        /// <summary>
        /// Contains initialized of the offlineUrl parameter. This is an offline url.
        /// </summary>
        public string OfflineUrlTemplate { get; private set; }

        /// <summary>
        /// Contains initialized of the version parameter.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Contains the locale id of the current user session. Change this value to change help language at runtime. 
        /// </summary>
        public string CurrentLocaleId { get; private set; }

        /// <summary>
        /// Contains initialized of the localeId parameter.
        /// </summary>
        public string OriginalLocaleId { get; private set; }

        
        #endregion

        #region "Private fields"



        private bool _offLineHelpAvailable = true;
        private bool _goOnline = true; // User want to go online - check if server can be found
        private object _lockIsOnline = new object();
        #endregion

         // Registry value for IELockdown
        private const string regValueIELockdown = "HKEY_CURRENT_USER\\Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_LOCALMACHINE_LOCKDOWN";


        public HelpManager(
            IHelpDisplayer helpDisplayer,
            IHelpUriChecker helpUriChecker)
        {
            _helpDisplayer = helpDisplayer;
            _helpUriChecker = helpUriChecker;
        }

        /// <summary>
        /// Initializes an help instance.
        /// </summary>
        /// <param name="url">Remote url where help files are located</param>
        /// <param name="offlineUrl">Local path where local help files are installed</param>
        /// <param name="version">Version number of help</param>
        /// <param name="localeId">Language code for help contents</param>
        /// <param name="workOffline">Show offline help immediately. Do not go online</param>
        /// <returns>true if initialization is successful</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when a null reference is passed to this method; see details below.</exception>
        public bool Initialize(string url, string offlineUrl, string version, string localeId, bool workOffline)
        {
            return Initialize(url, offlineUrl, version, localeId, workOffline, null);
        }

        /// <summary>
        /// Initializes an help instance.
        /// </summary>
        /// <param name="url">Remote url where help files are located</param>
        /// <param name="offlineUrl">Local path where local help files are installed</param>
        /// <param name="version">Version number of help</param>
        /// <param name="localeId">Language code for help contents</param>
        /// <param name="workOffline">Show offline help immediately. Do not go online</param>
        /// <param name="logger">Logging instance</param>
        /// <returns>true if initialization is successful</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when a null reference is passed to this method; see details below.</exception>
        public bool Initialize(string url, string offlineUrl, string version, string localeId, bool workOffline, ILogger logger)
        {
            if (_isInitialized)
                throw new HelpManagerAlreadyInitializedException();

            url.NullCheck(nameof(url), nameof(Initialize));
            offlineUrl.NullCheck(nameof(offlineUrl), nameof(Initialize));
            version.NullCheck(nameof(version), nameof(Initialize));
            localeId.NullCheck(nameof(localeId), nameof(Initialize));

            Version = version;
            OriginalLocaleId = localeId;
            CurrentLocaleId = localeId;

            UrlTemplate = url;
            OfflineUrlTemplate = offlineUrl;
            Logger = logger;

            // By default, the offline help is shown.
            lock (_lockIsOnline)
            {
                IsOnline = false;
            }


            _goOnline = !workOffline;
            _isHeartbeatOfflineChecked = false;
            _offLineHelpAvailable = true;
            HeartbeatCheckAsync();
            _isInitialized = true;

            return true;
        }

        /// <summary>
        /// Displays the HTML help contents with a specified topic id.
        /// </summary>
        /// <param name="topicId">Identifier of the help topic. Use negative value to show the default help page</param>
        /// <returns>
        /// false if the help topic could not be resolved and the default page has therefore been shown.
        /// </returns>
        /// <exception cref="HelpManagerHelpNotAvailableException">
        /// Error with accessing the help. The inner exception contains the actual cause.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Error thrown if <see cref="Initialize(string,string,string,string,bool)"/> has not been called.
        /// </exception>
        public bool ShowHelp(int topicId)
        {
            bool retVal = true;

            if (!_isInitialized)
            {
                throw new InvalidOperationException("Instance is not initialized. Call Initialize(..) first.");
            }

            if (topicId < 0)
            {
                topicId = 0;
                retVal = false;
            }

            var onlineUri = new Uri(GetNavigationUrl(true, UrlTemplate, OriginalLocaleId, topicId));

            var uri = new Uri(GetNavigationUrl(IsOnline, IsOnline ? UrlTemplate : OfflineUrlTemplate,
                IsOnline ? OriginalLocaleId : CurrentLocaleId, topicId));

            EnsureHtmlActiveContentEnabled();

            DisplayHtmlHelp(uri, onlineUri);

            return retVal;
        }
        
        /// <summary>
        /// Gets the help navigation URL.
        /// </summary>
        /// <param name="isOnlineUrl">Flag indicating whether the supplied template URL is online</param>
        /// <param name="templateUri">The template URI.</param>
        /// <param name="localeId">The locale id.</param>
        /// <param name="topicId">The topic id.</param>
        /// <returns>The help navigation URL.</returns>
        private string GetNavigationUrl(bool isOnlineUrl, string templateUri, string localeId, int topicId)
        {
            var url = ReplaceUrlVariables(templateUri, Version, localeId, topicId);
            if (!isOnlineUrl)
            {
                // If the URL is valid, no need to convert to absolute path and the `file:///` prefix. This will
                // properly handle UNC (network) paths as well.
                try
                {
                    return new Uri(url).ToString();
                }
                catch (UriFormatException)
                {
                }

                url = ToAbsolutePathUrl(url);

                if (!url.StartsWith("file:///", StringComparison.OrdinalIgnoreCase)) // Local path must start like this.
                    url = $"file:///{url}";
            }

            return url;
        }
        
        private void HeartbeatCheckAsync()
        {
            Action[] actions = {CheckOnlineHelp, CheckOfflineHelp};
            foreach (var action in actions)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
        }

        private void CheckOnlineHelp()
        {
            if (!_goOnline) // Not allowed to go online.
                return;

            var u0 = GetNavigationUrl(true, UrlTemplate, OriginalLocaleId, 0);
            var onlineHelpAvailable = IsUrlAccessible(u0, true);
            lock (_lockIsOnline)
            {
                IsOnline = onlineHelpAvailable;
            }
        }

        internal void CheckOfflineHelp()
        {
            if (_isHeartbeatOfflineChecked)
                return;
            _isHeartbeatOfflineChecked = true;

            var u0 = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, CurrentLocaleId, 0));
            if (u0.Scheme == Uri.UriSchemeFile)
            {
                if (_helpUriChecker.FileExists(u0)) // local help page files ok
                    return;

                // u0 does not exist, try default locale for offline
                if (CurrentLocaleId == _defaultLocaleId)
                {
                    _offLineHelpAvailable = false; // no more attempts...
                    return;
                }

                var uOriginal = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, _defaultLocaleId, 0));
                if (_helpUriChecker.FileExists(uOriginal))
                {
                    // change to original locale since CurrentLocaleId is not available
                    CurrentLocaleId = _defaultLocaleId;
                    return;
                }

                // no other exists so do not "heartbeat" anymore
                _offLineHelpAvailable = false;
            }
            else if (u0.Scheme == Uri.UriSchemeHttp || u0.Scheme == Uri.UriSchemeHttps)
            {
                // For HTTP, it doesn't really matter the locale, since redirection will be provided.
                if (IsUrlAccessible(u0.ToString(), true)) // local help page http access working
                    return;

                // u0 URL is not accessible, try with the default locale.
                // When locale is invalid, it may block access to HTTP content.
                if (CurrentLocaleId == _defaultLocaleId)
                {
                    _offLineHelpAvailable = false; // no more attempts...
                    return;
                }

                var uOriginal = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, _defaultLocaleId, 0)).ToString();
                if (IsUrlAccessible(uOriginal, true))
                {
                    // change to original locale
                    CurrentLocaleId = _defaultLocaleId;
                    return;
                }

                // Not possible to access HTML offline version - we will try to shown the online version instead.
                _offLineHelpAvailable = false;
            }
            else
            {
                Logger?.LogInformation("HelpManager: Unsupported offline uri scheme: '{Schema}'", u0.Scheme);
            }
        }

        private bool IsUrlAccessible(string strUrl, bool logError)
        {
            try
            {
                _helpUriChecker.CheckUriAccess(strUrl);
            }
            catch (Exception ex)
            {
                if (logError)
                    Logger?.LogWarning("HelpManager: An error occured while accessing help at url: '{Url}'. Error: {ExceptionMessage}", strUrl, ex.Message);

                return false;
            }

            return true;
        }


        /// <summary>
        /// Print of verbose info that a Trace.Writeline(s) would print.
        /// Only enabled when compiled in Debug.
        /// </summary>
        /// <param name="s"></param>
        [Conditional("DEBUG")]
        private static void _trace(string s)
        {
#if DEBUG
            Trace.WriteLine("----- " + s);
#endif
        }

        /// <summary>
        /// Replaces the template parameters in {} in the url.
        /// </summary>
        /// <param name="urlTemplate"> </param>
        /// <param name="version"></param>
        /// <param name="localeId"></param>
        /// <param name="topicId"></param>
        /// <returns></returns>
        private static string ReplaceUrlVariables(string urlTemplate,
            string version, string localeId, int topicId)
        {
            return urlTemplate
                .Replace("{locale}", localeId)
                .Replace("{version}", version)
                .Replace("{topic}",
                    topicId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Closes the helpmanager instance.
        /// </summary>
        public void Close()
        {
            if (!_isInitialized)
                return;

            _isInitialized = false;
        }

        /// <summary>
        /// Converts the relative cache file localization path to absolute path.
        /// </summary>
        private static string ToAbsolutePathUrl(string actualUrl)
        {
            var applicationFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? @".";
            if (!IsAbsoluteUrl(actualUrl))
            {
                // Url is relative to app folder.
                actualUrl = Path.Combine(applicationFolder, actualUrl);
            }

            return actualUrl;
        }

        /// <summary>
        /// Displays the help page.
        /// </summary>
        /// <param name="url">The URI.</param>
        /// <param name="onlineUrl">The URI, used within the exception</param>
        private void DisplayHtmlHelp(Uri url, Uri onlineUrl)
        {
            if (!IsOnline && !_offLineHelpAvailable)
            {
                throw new HelpManagerHelpNotAvailableException("HelpManager: An error occured while accessing help at url: " + url.AbsoluteUri)
                { OnlineUri = onlineUrl.OriginalString };
            }
            try
            {
                _helpDisplayer.DisplayHtmlHelp(IsOnline, url);

                _trace("Sent to browser: "+url);
            }
            catch (Exception e)
            {
                throw new HelpManagerHelpNotAvailableException("Cannot open help file.", e)
                { OnlineUri = onlineUrl.OriginalString };
            }

        }

        /// <summary>
        /// HTML Applet is a feature for IE that shows help pages. Make sure this feature is enabled.
        /// </summary>
        private static void EnsureHtmlActiveContentEnabled()
        {
            try
            {
                if ((int)Registry.GetValue(regValueIELockdown, "iexplore.exe", 1) != 0)
                    Registry.SetValue(regValueIELockdown, "iexplore.exe", 0, RegistryValueKind.DWord);
            }
            catch (Exception)
             {
             }
        }

        /// <summary>
        /// Checks if actual url is an absolute URL e.g. "c:\MyFolder\Default.htm"
        /// </summary>
        private static bool IsAbsoluteUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out _);
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || !_isInitialized)
                return;

            Close();
        }

        /// <summary>
        /// Disposes the instance and all member objects.
        /// </summary>
        public void Dispose()
        {
            //tell runtime we've taken care of cleanup
            //so no need to call finalizer and add overhead in queue
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
