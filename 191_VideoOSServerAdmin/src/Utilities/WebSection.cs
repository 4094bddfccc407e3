/*
 * Holds the IIS configuration attribute and element names used as lookup keys. It also gives
 * access to the handler, directory-browsing, redirect and default-document sections of the
 * application host configuration for one location path.
 */
using Microsoft.Web.Administration;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Constants for IIS 7 AttributeName
    /// </summary>
    static class AttributeName
    {
        public static string Name { get; } = "name";
        public static string PhysicalPath { get; } = "physicalPath";
        /// <summary>
        /// Iis7ConfigHelpers uses this key to find applications by "/" plus the application name
        /// and virtual directories by "/", comparing the values case-insensitively.
        /// </summary>
        public static string Path { get; } = "path";
        public static string Enabled { get; } = "enabled";
        public static string Password { get; } = "password";
        public static string Value { get; } = "value";
        public static string AccessPolicy { get; } = "accessPolicy";
        public static string SslFlags { get; } = "sslFlags";
        public static string Destination { get; } = "destination";
        public static string ApplicationPool { get; } = "applicationPool";
        public static string Verb { get; } = "verb";
        public static string Modules { get; } = "modules";
        public static string ScriptProcessor { get; } = "scriptProcessor";
        public static string RequireAccess { get; } = "requireAccess";
        public static string PreCondition { get; } = "preCondition";
        public static string ResponseBufferLimit { get; } = "responseBufferLimit";
    }

    /// <summary>
    /// Constants for IIS 7 ElementTag
    /// </summary>
    static class ElementTag
    {
        /// <summary>
        /// FindElements compares these tag names with each element's ElementTagName ignoring case.
        /// </summary>
        public static string Site { get; } = "site";
        public static string Application { get; } = "application";
        public static string VirtualDirectory { get; } = "virtualDirectory";
        public static string Add { get; } = "add";
    }

    class WebSection
    {
        /// <summary>
        /// Despite the name, the constructor fills this from the application host configuration, so
        /// all four sections are read and edited there under the given location.
        /// </summary>
        private readonly Microsoft.Web.Administration.Configuration _webConfiguration;
        private readonly string _virtualLocation;

        /// <summary>
        /// Each access calls GetSection afresh and nothing is cached; changes are saved only when
        /// the ServerManager that supplied the configuration commits them.
        /// </summary>
        internal ConfigurationSection Handlers
        {
            get
            {
                return _webConfiguration.GetSection(
                    "system.webServer/handlers", _virtualLocation);
            }
        }

        internal ConfigurationSection DirectoryBrowse
        {
            get
            {
                return _webConfiguration.GetSection(
                    "system.webServer/directoryBrowse", _virtualLocation);
            }
        }

        internal ConfigurationSection HttpRedirect
        {
            get
            {
                return _webConfiguration.GetSection(
                    "system.webServer/httpRedirect", _virtualLocation);
            }
        }

        internal ConfigurationSection DefaultDocument
        {
            get
            {
                return _webConfiguration.GetSection(
                    "system.webServer/defaultDocument", _virtualLocation);
            }
        }

        /// <summary>
        /// The same ServerManager must later commit the changes, because the configuration object
        /// read here belongs to it.
        /// </summary>
        public WebSection(ServerManager serverManager, string virtualLocation)
        {
            _webConfiguration = serverManager.GetApplicationHostConfiguration();
            _virtualLocation = virtualLocation;
        }
    }
}
