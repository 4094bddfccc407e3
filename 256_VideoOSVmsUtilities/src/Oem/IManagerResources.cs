using System.Drawing;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Manager process resources
    /// </summary>
    public interface IManagerResources
    {
        #region managerResources place holder
        // This is the name for the config files directory.
        string ConfigFileName{ get; }

        // This is the location of the config files directory.
        string ConfigFilePath{ get; }

        /// <summary>
        /// Shared application data folder for the manager. It is kept apart from ConfigFilePath, so
        /// the two may point at different places.
        /// </summary>
        string CommonApplicationDataFolder{ get; }

        /// <summary>
        /// Per-user application data folder, the local counterpart of CommonApplicationDataFolder.
        /// </summary>
        string LocalApplicationDataFolder{ get; }

		/// <summary>
		/// Logo shown on the login screen. It is separate from LogOnProductImage and
		/// ApplicationImageSmall.
		/// </summary>
		Image LoginLogo { get; }
		/// <summary>
		/// Held as a color name string, unlike the grid separator colors below, which are Color
		/// values.
		/// </summary>
		string LoginBarColorName1 { get; }
		/// <summary>
		/// Second login bar color name, read together with LoginBarColorName1.
		/// </summary>
		string LoginBarColorName2 { get; }

		/// <summary>
		/// Text displayed for input into server name
		/// </summary>
		string LoginServerTypeName { get; }

		/// <summary>
		/// Background color of grid separator rows. Keep it readable against
		/// GridSeparatorForegroundColor.
		/// </summary>
		Color GridSeparatorBackgroundColor { get; }

		/// <summary>
		/// Text color drawn over GridSeparatorBackgroundColor.
		/// </summary>
		Color GridSeparatorForegroundColor { get; }

		/// <summary>
		/// Application Icon
		/// </summary>
		Icon ApplicationIcon { get; }

		/// <summary>
		/// Application Image, used for 'Help>>about' dialog
		/// </summary>
		Image ApplicationImageSmall { get; }

		/// <summary>
		/// Full Application Name
		/// </summary>
		string ApplicationName { get; }

		/// <summary>
		/// Short Application Name
		/// </summary>
		string ApplicationNameShort { get; }

        // This is the left end of a horizontal banner which can be put up on screens.
        Image BannerLeft{ get; }

        // This is the middle of a horizontal banner which can be put up on screens.
        Image BannerMiddle { get; }

        // This is the right end of a horizontal banner which can be put up on screens.
        Image BannerRight { get; }

        // Logo to be put at the top of a configuration report.
        Image ConfigReportFrontPageLogo { get; }

        // Banner to be put at the top of a configuration report.
        Image ConfigReportTopBanner { get; }

		/// <summary>
		/// Background image for the log-on form. It is a separate member from the LoginLogo image.
		/// </summary>
		Image LogOnBackground { get; }

		/// <summary>
		/// Product image on the log-on form, shown alongside LogOnBackground.
		/// </summary>
		Image LogOnProductImage { get; }

        // Banner to be put at the top of a wizard form.
        Image WizardMainLogoTop { get; }

        // Middle graphic for middle of a wizard form.
        Image WizardMainLogoMiddle { get; }

        // Bottom graphic for bottom of a wizard form.
        Image WizardMainLogoBottom { get; }

        // Banner to be put at the top of a About form.
        Image AboutMainLogoTop { get; }

        // Middle graphic for middle of a About form.
        Image AboutMainLogoMiddle { get; }

        // Bottom graphic for bottom of a About form.
        Image AboutMainLogoBottom { get; }

		// Powered By logo used at bottom of install package screens
		Image PoweredByLogo { get; }

		// Powered By flag
		bool ShowPoweredByLogo { get; }

        // Main Wizard Logo
        Image WizardMainLogo { get; }

        // Small Wizard Logo
        Image WizardSmallLogo { get; }

        // Top-bar Wizard Logo
        Image WizardSmallTopBar { get; }

		// Text color for the top-bar image
		Color WizardSmallTopBarTextColor { get; }

		// Online Activation
		string OwnerInformationUrl { get; }
		/// <summary>
		/// Online activation link for creating a user. It belongs with OwnerInformationUrl above.
		/// </summary>
		string OnlineActivationCreateUserUrl { get; }

		/// <summary>
		/// If true Show the UserPrivacy link
		/// If the provided link is too large, then we need to disabled it here.
		/// </summary>
		bool ShowOnlineActivationUserPrivacyLink { get; }

		/// <summary>
		/// Online Activation Enabled
		/// </summary>
		bool OnlineActivationEnabled { get; }

		// For Eula may also need to disable this if the url is too big for the license file
		string OnlineEulaUrl { get; }
		/// <summary>
		/// Lets the EULA link be hidden when OnlineEulaUrl cannot be used, as noted for the license
		/// file.
		/// </summary>
		bool ShowOnlineEulaLink { get; }
		/// <summary>
		/// Controls whether the owner editing link is shown. It is independent of the online
		/// activation flags.
		/// </summary>
		bool ShowEditOwnerLink { get; }

		/// <summary>
		/// Online Activation Privacy Statement Content.
		/// </summary>
		string OnlineActivationPrivacyStatement { get; }

		/// <summary>
		/// Client name supplied by the reseller. It is a separate member from
		/// ViewerClientApplicationName.
		/// </summary>
		string OemClientName { get; }

        // This is the name of the viewer client application.
        string ViewerClientApplicationName { get; }

        // This is the small image used for about box display of the viewer client application.
        Image ViewerClientApplicationImageSmall { get; }

        // This is the name of the Matrix application.
        string MatrixApplicationName { get; }

        // This is the display name for the start menu shortcut.
        string StartMenuShortcutDisplayName{ get; }

        // This is the display name for the desktop shortcut.
        string DesktopShortcutDisplayName { get; }

        // This is the Add/Remove Windows for the standard entry.
        string AddRemoveProgramComment { get; }

        // This is the default installation directory.
        string DefaultInstallDirectory { get; }

        // This is the full name for the system. 
        string FullName { get; }

        // This is the simple name for the system. 
        string ApplicationNameSimple { get; }

        // This is the simple name for the system, prefixed with the version.
        string ApplicationNameSimpleWithVersion { get; }

        // This is the registry name for the system.
        string ApplicationRegistryName { get; }

        /// <summary>
        /// Registry path under the current user hive for the manager. It is separate from
        /// ApplicationRegistryName.
        /// </summary>
        string CurrentUserApplicationRegistryPath { get; }

        // URL for the help page for the vendor.
        string VendorPrimaryUrl { get; }

		// Label to be used for the support program.
		string SupportProgramName { get; } 
			
		// Label to be used for the top level of support.
		string SupportProgramLevel1 { get; } 

		// URL for the help page for the support program.
		string SupportProgramPage { get; }

		// URL for the Support Portal.
		string SupportPortalUrl { get; } 

        // URL to CEIP portal
        System.Uri CustomerExperienceProgramUrl { get; } 
        #endregion
    }
}
