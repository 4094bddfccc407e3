using System;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.ManagementServer
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// A service to retrieve Management Server Options
    /// </summary>
    /// <example>
    /// <code>
    /// var options = ManagementService.Instance;
    /// options.Refresh();
    /// TimeSpan playbackWindowSize = options.ServerOptions.LogAuditPlaybackWindowSize;
    /// </code>
    /// </example>
    public class ManagementService
    {
        /// <summary>
        /// A singleton instance.
        /// </summary>
        public static ManagementService Instance = new ManagementService();

        /// <summary>
        /// The lock guards only the write; reads take no lock and depend on reference assignment
        /// being atomic.
        /// </summary>
        private readonly object _serverOptionsLock = new object();

        private ManagementServerOptions _serverOptions;

        /// <summary>
        /// Obtain the management server options.
        /// </summary>
        public ManagementServerOptions ServerOptions
        {
            get { return _serverOptions; }
            private set
            {
                lock (_serverOptionsLock)
                {
                    _serverOptions = value;
                }
            }
        }

        /// <summary>
        /// Refresh Management Server options by retrieving them from the server.
        /// </summary>
        public void Refresh()
        {
            Log.TraceBegin("Refresh");
            try
            {
                // If any single fetch throws, every option falls back to its default, not just the
                // one that failed.
                var logServerOptions = ToolOptions.GetServerLogOptions();
                var privacySettingsOptions = ToolOptions.GetPrivacySettingOptions();
                var bookmarkOptions = ToolOptions.GetBookmarkOptions();
                var loginProvidersOptions = LoginProviders.GetLoginProviders();
                ServerOptions = new ManagementServerOptions(logServerOptions, privacySettingsOptions, bookmarkOptions, loginProvidersOptions);
            }
            catch (Exception exception)
            {
                Log.Error("ManagementService.Refresh()",
                    "Exception getting Tools Options. Default values will be used");
                Log.Exception(exception);

                // After this, LoginProvidersAuthority is null.
                ServerOptions = new ManagementServerOptions();
            }

            Log.TraceEnd("Refresh");
        }
    }
}
