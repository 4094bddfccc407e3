namespace VideoOS.Installer.Interfaces
{
    /// <summary>
    /// Class that contains the different pages names for plugins
    /// </summary>
    public class PageNames
    {
        /// <summary>
        /// The language page name.
        /// </summary>
        public const string LanguagePageName = "LanguagePage";

        /// <summary>
        /// The welcome page name.
        /// </summary>
        public const string WelcomePageName = "WelcomePage";

        /// <summary>
        /// The uninstall welcome page name.
        /// </summary>
        public const string UninstallWelcomePageName = "UninstallWelcomePage";

        /// <summary>
        /// The uninstallation page name.
        /// </summary>
        public const string UninstallationPageName = "UninstallationPage";

        /// <summary>
        /// The service account page name.
        /// </summary>
        public const string ServiceAccountPageName = "ServiceAccountPage";

        /// <summary>
        /// The server selection page name.
        /// </summary>
        public const string ServerSelectionPageName = "ServerSelectionPage";

        /// <summary>
        /// The prerequisite install name.
        /// </summary>
        public const string PrerequisiteInstallName = "PrerequisiteInstall";

        /// <summary>
        /// The modify comp page name.
        /// </summary>
        public const string ModifyCompPageName = "ModifyCompPage";

        /// <summary>
        /// The installation type page name.
        /// </summary>
        public const string InstallationTypePageName = "InstallationTypePage";

        /// <summary>
        /// The install page name.
        /// </summary>
        public const string InstallPageName = "InstallPage";

        /// <summary>
        /// The initialize page name.
        /// </summary>
        public const string InitializePageName = "InitializePage";

        /// <summary>
        /// The iis setup page name.
        /// </summary>
        public const string IISSetupPageName = "IISSetupPage";

        /// <summary>
        /// The finish page name.
        /// </summary>
        public const string FinishPageName = "FinishPage";

        /// <summary>
        /// The file locator page name.
        /// </summary>
        public const string FileLocatorPageName = "FileLocatorPage";
        /// <summary>
        /// The eula page name
        /// </summary>
        public const string EulaPageName = "EulaPage";

        /// <summary>
        /// The component page name.
        /// </summary>
        public const string ComponentPageName = "ComponentPage";

        /// <summary>
        /// The treck intersection page name.
        /// </summary>
        public const string TreckIntersectionPageName = "TreckIntersectionPage";

        /// <summary>
        /// The license update page name.
        /// </summary>
        public const string LicenseUpdatePageName = "LicenseUpdatePage";

        /// <summary>
        /// The process license update page name.
        /// </summary>
        public const string ProcessLicenseUpdatePageName = "ProcessLicenseUpdatePage";

        /// <summary>
        /// The constant name and its value differ: pages are matched on "ErrorMessagePage", not
        /// "ErrorPage".
        /// </summary>
        public const string ErrorPageName = "ErrorMessagePage";
        /// <summary>
        /// The any custom plugin pages.
        /// </summary>
        public const string AnyCustomPluginPages = "AnyCustomPluginPages";

        /// <summary>
        /// The warning common page name.
        /// </summary>
        public const string WarningCommonPage = "WarningCommonPage";

        /// <summary>
        /// The certificate common page name.
        /// </summary>
        public const string CertificateCommonPage = "CertificateCommonPage";
    }
}
