/*
 * Gives typed access to the IIS authentication and access sections of the application host
 * configuration, each read for one location path that is fixed when the object is constructed.
 */
using Microsoft.Web.Administration;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Constants for IIS 7 AccessRights
    /// </summary>
    static class AccessRights
    {
        public static string Execute { get; } = "Execute";
        public static string Read { get; } = "Read";
        public static string Script { get; } = "Script";
        public static string Write { get; } = "Write";
    }

    class HostSection
    {
        private readonly Microsoft.Web.Administration.Configuration _appHostConfiguration;
        private readonly string _virtualLocation;

        /// <summary>
        /// Each getter calls GetSection again rather than caching, and returns the section as seen
        /// from _virtualLocation; edits made on the returned section reach disk only when the
        /// owning ServerManager commits its changes.
        /// </summary>
        internal ConfigurationSection AnonymousAuthentication
        {
            get
            {
                return _appHostConfiguration.GetSection("system.webServer/security/authentication/anonymousAuthentication",
                    _virtualLocation);
            }
        }

        internal ConfigurationSection BasicAuthentication
        {
            get
            {
                return _appHostConfiguration.GetSection("system.webServer/security/authentication/basicAuthentication",
                    _virtualLocation);
            }
        }

        internal ConfigurationSection WindowsAuthentication
        {
            get
            {
                return _appHostConfiguration.GetSection("system.webServer/security/authentication/windowsAuthentication",
                    _virtualLocation);
            }
        }

        internal ConfigurationSection DigestAuthentication
        {
            get
            {
                return _appHostConfiguration.GetSection("system.webServer/security/authentication/digestAuthentication",
                    _virtualLocation);
            }
        }

        internal ConfigurationSection Access
        {
            get
            {
                return _appHostConfiguration.GetSection("system.webServer/security/access", _virtualLocation);
            }
        }

        /// <summary>
        /// The configuration object belongs to serverManager, so changes made through these
        /// sections stay pending in that manager, and another ServerManager will not see them until
        /// they are committed.
        /// </summary>
        public HostSection(ServerManager serverManager, string virtualLocation)
        {
            _appHostConfiguration = serverManager.GetApplicationHostConfiguration();
            _virtualLocation = virtualLocation;
        }
    }

}
