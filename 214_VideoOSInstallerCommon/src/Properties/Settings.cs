namespace VideoOS.Installer.Common.Properties
{
    /// <summary>
    /// The application settings that the installer's parts share (the registry keys they write and
    /// the folder the installer files are unpacked to).
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The machine's uninstall key, below which each installed product has a key named by its
        /// product code.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall")]
        public string SoftwareKey
        {
            get
            {
                return ((string)(this["SoftwareKey"]));
            }
        }

        /// <summary>
        /// The key below HKLM where each installed package records the services it installed
        /// (service type = service name).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"SOFTWARE\VideoOS\Installers")]
        public string InstallersOverviewRegEntry
        {
            get
            {
                return ((string)(this["InstallersOverviewRegEntry"]));
            }
        }

        /// <summary>
        /// The folder, below the working directory, that the files of the installer with the ID
        /// {0} are unpacked to.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"Installer\{0}")]
        public string InstallationFolder
        {
            get
            {
                return ((string)(this["InstallationFolder"]));
            }
        }
    }
}
