/*
 * Shows help pages for topic numbers. Initialize stores an online and an offline URL template and
 * a locale, then queues two checks on the current thread's Dispatcher. One check probes the online
 * help and sets IsOnline. The other verifies the offline help for the current locale, falls back
 * to "en-US", or marks offline help unavailable. ShowHelp builds the page URL from the source that
 * is online, hands it to the IHelpDisplayer, and reports failure with
 * HelpManagerHelpNotAvailableException carrying the online address. Initialize must come before
 * ShowHelp, and Close allows a later Initialize.
 */
using System;
using VideoOS.Utilities.Validation;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Utilities.Help;

namespace VideoOS.RemoteClient.Application.UI.Help
{
    public class HelpManager : IHelpManager, IDisposable
    {
        #region Variables

        #region _offlineHelpAvailable
        /// <summary>
        /// Initialize resets this to true; only CheckOfflineHelp clears it, when neither the
        /// current locale's nor the default locale's offline help can be found.
        /// </summary>
        private bool _offLineHelpAvailable = true;
        #endregion
        #region _goOnline
        /// <summary>
        /// False when Initialize was asked to work offline; CheckOnlineHelp then skips its probe,
        /// so IsOnline stays false.
        /// </summary>
        private bool _goOnline = true;
        #endregion
        #region _lockIsOnline
        /// <summary>
        /// Guards the writes to IsOnline made by Initialize and CheckOnlineHelp.
        /// </summary>
        private object _lockIsOnline = new object();
        #endregion
        #region _isInitialized
        private bool _isInitialized;
        #endregion

        #endregion Variables

        #region Public properties

        #region Logger
        public ILogger Logger { get; private set; }
        #endregion
        #region IsOnline
        public bool IsOnline { get; internal set; }
        #endregion
        #region UrlTemplate
        public string UrlTemplate { get; private set; }
        #endregion
        #region OfflineUrlTemplate
        public string OfflineUrlTemplate { get; private set; }
        #endregion
        #region CurrentLocaleId
        /// <summary>
        /// Locale for offline help. CheckOfflineHelp may switch it to "en-US", while
        /// OriginalLocaleId keeps the requested locale for online URLs.
        /// </summary>
        public string CurrentLocaleId { get; private set; }
        #endregion
        #region OriginalLocaleId
        public string OriginalLocaleId { get; private set; }
        #endregion
        #endregion

        private readonly IHelpDisplayer _helpDisplayer;
        private readonly IHelpUriChecker _helpUriChecker;

        public HelpManager(IHelpDisplayer helpDisplayer, IHelpUriChecker helpUriChecker)
        {
            _helpDisplayer = helpDisplayer;
            _helpUriChecker = helpUriChecker;
        }

        #region Public methods

        #region Initialize
        /// <summary>
        /// Initializes and starts management of the Help.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="localeId"></param>
        /// <param name="workOffline"></param>"
        /// <returns></returns>
        public bool Initialize(string url, string offlineUrl, string localeId, bool workOffline)
        {
            return Initialize(url,  offlineUrl,  localeId,  workOffline, null);
        }
        /// <summary>
        /// Initializes and starts management of the Help.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="localeId"></param>
        /// <param name="workOffline"></param>"
        /// <returns></returns>
        public bool Initialize(string url, string offlineUrl, string localeId, bool workOffline, ILogger logger)
        {
            // A second Initialize without a Close in between throws.
            if (_isInitialized)
            {
                throw new HelpManagerAlreadyInitializedException();
            }

            var url1 = url;
            // All three strings go through NullCheck before any state is stored.
            url1.NullCheck();

            var offlineUrl1 = offlineUrl;
            offlineUrl1.NullCheck();

            var localeId1 = localeId;
            localeId1.NullCheck();

            OriginalLocaleId = localeId;
            CurrentLocaleId = localeId;
            UrlTemplate = url;
            OfflineUrlTemplate = offlineUrl;
            Logger = logger;

            // IsOnline starts false and becomes true only when the queued online check succeeds,
            // so help shown before that check runs uses the offline template.
            lock (_lockIsOnline)
            {
                IsOnline = false;
            }

            _goOnline = !workOffline;
            // Cleared so the offline check runs again after Close and a new Initialize.
            _isHeartbeatOfflineChecked = false;
            _offLineHelpAvailable = true;
            // Check if help is online.
            HeartbeatCheckAsync();

            // Set after the checks are queued; the checks themselves run later on the dispatcher,
            // not inside this call.
            _isInitialized = true;
            return true;
        }

        #endregion

        #region ShowHelp

        /// <summary>
        /// Show help for the requested help topic.
        /// </summary>
        /// <param name="topicId"></param>
        /// <returns></returns>
        public bool ShowHelp(int topicId)
        {
            bool showResult = true;

            if (!_isInitialized)
                throw new InvalidOperationException("Instance is not initialized. Call Initialize(..) first.");

            // A negative topic falls back to topic 0 and the method returns false, but help is
            // still shown.
            if (topicId < 0)
            {
                topicId = 0;
                showResult = false;
            }

            // onlineUri is always the online address in the original locale and is used only for
            // the exception's OnlineUri, while uri is the page actually opened. For example, with
            // IsOnline false and CurrentLocaleId switched to "en-US", uri comes from the offline
            // template in "en-US" and onlineUri from the online template in the original locale.
            var onlineUri = new Uri(GetNavigationUrl(true, UrlTemplate, OriginalLocaleId, topicId));
            var uri = new Uri(GetNavigationUrl(IsOnline, IsOnline ? UrlTemplate : OfflineUrlTemplate, IsOnline ? OriginalLocaleId : CurrentLocaleId, topicId));
            
            // Runs before every display; it only adjusts a registry value, and any failure is
            // swallowed inside.
            EnsureHtmlActiveContentEnabled();
            DisplayHtmlHelp(uri, onlineUri);

            return showResult;
        }

        #endregion ShowHelp

        #region GetNavigationUrl
        private static string GetNavigationUrl(bool isOnlineUrl, string templateUri, string localeId, int topicId)
        {
            var navigateString = ReplaceUrlVariables(templateUri, localeId, topicId);

            if (!isOnlineUrl)
            {
                try
                {
                    var uri = new Uri(navigateString);
                    return uri.ToString();
                }
                catch (UriFormatException)
                {
                }
                navigateString = ToAbsolutePathUrl(navigateString);

                if (!navigateString.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                {
                    navigateString = "file:///" + navigateString;
                }
            }
            return navigateString;
        }
        #endregion GetNavigationUrl

        #region Private methods

        #region HeartbeatCheck
        /// <summary>
        /// Check if Help system is online.
        /// </summary>
        private void HeartbeatCheckAsync()
        {
            // BeginInvoke only queues the work, so both checks run later and in order on this
            // thread's dispatcher, and only while that dispatcher is processing its queue.
            Action[] actions = { CheckOnlineHelp, CheckOfflineHelp };
            foreach (var action in actions)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
        }
        #endregion HeartbeatCheck

        #region IsUrlAccessible
        private void CheckOnlineHelp()
        {
            if (!_goOnline)
            {
                return;
            }

            // Probes topic 0 in the original locale; any failure sets IsOnline to false.
            var onlineUrl = GetNavigationUrl(true, UrlTemplate, OriginalLocaleId, 0);
            bool result = IsUrlAccessible(onlineUrl, true);
            lock (_lockIsOnline)
            {
                IsOnline = result;
            }
        }

        bool _isHeartbeatOfflineChecked;
        internal void CheckOfflineHelp()
        {
            // The flag limits this check to one run per Initialize.
            if (_isHeartbeatOfflineChecked)
                return;
            _isHeartbeatOfflineChecked = true;

            var offlineUri = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, CurrentLocaleId, 0));
            // File URIs are checked on disk, and http and https by a request. In both branches a
            // missing current-locale page leads to trying "en-US": "da-DK" missing and "en-US"
            // present switches CurrentLocaleId to "en-US", while "en-US" missing too marks offline
            // help unavailable.
            if (offlineUri.Scheme == Uri.UriSchemeFile)
            {
                // Offline help is a file
                if (_helpUriChecker.FileExists(offlineUri))
                {
                    return; //Default help locale version found
                }
                else
                {
                    //Default help version not found,
                    //Check if we already checked the defaultLocaleId
                    if (CurrentLocaleId == _defaultLocaleId)
                    {
                        _offLineHelpAvailable = false;
                        return;
                    }

                    //Try to switch to the defaultLocaleId version of the help system
                    var defaultLocaleOfflineResourceUri = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, _defaultLocaleId, 0));
                    if (!_helpUriChecker.FileExists(defaultLocaleOfflineResourceUri))
                    {
                        _offLineHelpAvailable = false;
                        return;
                    }

                    //Change currentLocaleId to the default locale id
                    CurrentLocaleId = _defaultLocaleId;
                }
            }
            else
            {
                if (offlineUri.Scheme == Uri.UriSchemeHttp || offlineUri.Scheme == Uri.UriSchemeHttps)
                {
                    // Offline help is on a web server (the portable SmartClient use case)
                    if (IsUrlAccessible(offlineUri.ToString(), true))
                    {
                        return; //Default help locale version found
                    }
                    else
                    {
                        //Default help version not found,
                        //Check if we already checked the defaultLocaleId
                        if (CurrentLocaleId == _defaultLocaleId)
                        {
                            _offLineHelpAvailable = false;
                            return;
                        }

                        //Try to switch to the defaultLocaleId version of the help system
                        var defaultLocaleurl = new Uri(GetNavigationUrl(false, OfflineUrlTemplate, _defaultLocaleId, 0)).ToString();
                        if (!IsUrlAccessible(defaultLocaleurl, true))
                        {
                            _offLineHelpAvailable = false;
                            return;
                        }

                        //Change currentLocaleId to the default locale id
                        CurrentLocaleId = _defaultLocaleId;
                    }
                }
                else
                {
                    // Any other scheme is only logged, and _offLineHelpAvailable stays true.
                    Logger?.LogInformation("HelpManager: Unsupported offline uri scheme: '{Schema}'", offlineUri.Scheme);
                }
            }
        }

        /// <summary>
        /// Turns any exception from CheckUriAccess into false and logs a warning when asked. Logger
        /// is null when the four-argument Initialize was used, hence the null-conditional calls.
        /// </summary>
        private bool IsUrlAccessible(string strUrl, bool logError)
        {
            try
            {
                _helpUriChecker.CheckUriAccess(strUrl);
            }
            catch (Exception e)
            {
                if (logError)
                    Logger?.LogWarning("HelpManager: An error occurred while accessing help at url: '{Url}'. Error: {ExceptionMessage}", strUrl, e.Message);
                return false;
            }
            return true;
        }
        #endregion IsUrlAccessible

        #region _trace
        [Conditional("DEBUG")]
        static void _trace(string s)
        {
        }
        #endregion _trace

        #region ReplaceUrlVariables
        /// <summary>
        /// Replaces variables in a format {<variable name>}
        /// </summary>
        /// <param name="localeId"></param>
        /// <param name="topicId"></param>
        /// <returns></returns>
        private static string ReplaceUrlVariables(string urlTemplate, string localeId, int topicId)
        {
            // Replacement is literal and case-sensitive, every occurrence is replaced, and a
            // template without placeholders is returned unchanged; the topic number is formatted
            // with the invariant culture.
            return urlTemplate.Replace("{locale}", localeId).Replace("{topic}", topicId.ToString(CultureInfo.InvariantCulture));
        }
        #endregion ReplaceUrlVariables
        #endregion Private methods

        #region Close
        /// <summary>
        /// Closes and stops the management of the Help files.
        /// </summary>
        public void Close()
        {
            // Only clears the initialized flag. Checks that are already queued still run, and the
            // stored templates and locales remain.
            if (!_isInitialized)
                return; //did not Initialize, nothing to close
            _isInitialized = false;
        }            
        #endregion Close
        #endregion Public methods

        /// <summary>
        /// Fallback locale for offline help when the page for the requested locale is missing.
        /// </summary>
        private const string _defaultLocaleId = "en-US";
        #region ToAbsolutePathUrl
        private static string ToAbsolutePathUrl(string actualUrl)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Relative offline paths are resolved against the executing assembly's directory
            // rather than the working directory, and "." is used when that directory cannot be
            // found.
            var assemblyPath = Path.GetDirectoryName(assembly.Location) ?? ".";

            if (!IsAbsoluteUrl(actualUrl))
            {
                actualUrl = Path.Combine(assemblyPath, actualUrl);
            }
            return actualUrl;
        }
        #endregion
        #region DisplayHtmlHelp
        private void DisplayHtmlHelp(Uri url, Uri onlineUrl)
        {
            // Throws only when the online check has not succeeded and the offline check found no
            // help; offline help that has not been checked yet is still tried.
            if (!IsOnline && !_offLineHelpAvailable)
            {
                throw new HelpManagerHelpNotAvailableException(
                    "HelpManager: An error occured while accessing help at url: " + url.AbsoluteUri)
                {
                    OnlineUri = onlineUrl.OriginalString
                };
            }
            try
            {
                _helpDisplayer.DisplayHtmlHelp(IsOnline,url);
            }
            catch (Exception ex)
            {
                // Any display error is wrapped, so callers see only
                // HelpManagerHelpNotAvailableException, with OnlineUri set in both throw paths.
                throw new HelpManagerHelpNotAvailableException("Cannot open help file.", ex)
                {
                    OnlineUri = onlineUrl.OriginalString
                };
            }
        }
        #endregion
        #region EnsureHtmlActiveContentEnabled
        /// <summary>
        /// Try to fix registry key iexplore.exe = 1 in 'FEATURE_LOCALMACHINE_LOCKDOWN'
        /// </summary>
        private static void EnsureHtmlActiveContentEnabled()
        {
            //Try to fix registry key
            try
            {
                const string regValueIeLockdown = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_LOCALMACHINE_LOCKDOWN";

                // GetValue returns the default 1 when the key exists without the value, which
                // leads to writing 0. When the key itself is absent it returns null, the cast
                // throws, and the empty catch leaves the registry unchanged.
                if ((int) Registry.GetValue(regValueIeLockdown, "iexplore.exe", 1) != 0)
                {
                    Registry.SetValue(regValueIeLockdown, "iexplore.exe", 0, RegistryValueKind.DWord);
                }
            }
            catch { }
        }
        #endregion
        #region IsAbsoluteUrl
        /// <summary>
        /// Indicates whether the specified URL is absolute.
        /// </summary>
        /// <param name="url">The URL string.</param>
        /// <returns><b>true</b> if the URL is absolute; otherwise, <b>false</b>.</returns>
        private static bool IsAbsoluteUrl(string url)
        {
            Uri result;
            return Uri.TryCreate(url, UriKind.Absolute, out result);
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// Only an initialized manager is closed. With no finalizer, a call with disposing false
        /// does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _isInitialized)
            {
                Close();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
    /// <summary>
    /// Shared base type, so callers can catch both help exceptions with one handler.
    /// </summary>
    public abstract class HelpManagerException : Exception
    {
        public HelpManagerException() { }
        public HelpManagerException(string message) : base(message) { }
        public HelpManagerException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// This exception is thrown when the help file is not available.
    /// </summary>
    public class HelpManagerHelpNotAvailableException : HelpManagerException
    {
        /// <summary>
        /// Online help address, set by HelpManager so a caller can offer it when local display
        /// fails.
        /// </summary>
        public string OnlineUri { get; set; }
        public HelpManagerHelpNotAvailableException() { }
        public HelpManagerHelpNotAvailableException(string message) : base(message) { }
        public HelpManagerHelpNotAvailableException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// This exception is thrown when the Help has already been initialized. You can and should only initialize it once.
    /// </summary>
    public class HelpManagerAlreadyInitializedException : HelpManagerException
    {
        public HelpManagerAlreadyInitializedException() { }
        public HelpManagerAlreadyInitializedException(string message) : base(message) { }
        public HelpManagerAlreadyInitializedException(string message, Exception inner) : base(message, inner) { }
    }
}
