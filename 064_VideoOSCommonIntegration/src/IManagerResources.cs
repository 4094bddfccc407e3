using System;
using System.Drawing;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface specifying things managers should extract in multiple versions.
    /// </summary>
    public interface IManagerResources
    {
        /// <summary>
        /// The name of the CONFIG file.
        /// </summary>
        string ConfigFileName { get; }
        /// <summary>
        /// The full path for the config file.
        /// </summary>
        string ConfigFilePath { get;  }
        /// <summary>
        /// Retrieves the global application data folder for Common application configuration files.
        /// <para>The folder is created if it does not exist.</para>
        /// </summary>
        string CommonApplicationDataFolder { get; }
        /// <summary>
        /// Retrieves the environment-specific application data folder for Common application configuration files.
        /// <para>The folder is created if it does not exist.</para>
        /// </summary>
        string LocalApplicationDataFolder { get; }

        /// <summary>
        /// Login logo for the manager.
        /// </summary>
        Image LoginLogo { get; }

        /// <summary>
        /// Top color of the login window.
        /// </summary>
        string LoginBarColorName1 { get; }

        /// <summary>
        /// Bottom color of the login window.
        /// </summary>
        string LoginBarColorName2 { get; }

        /// <summary>
        /// Login server type.
        /// </summary>
        string LoginServerTypeName { get; }

        /// <summary>
        /// The grid separator background color used in the plugins.
        /// </summary>
        Color GridSeparatorBackgroundColor { get; }

        /// <summary>
        /// The grid separator foreground color used in the plugins.
        /// </summary>
        Color GridSeparatorForegroundColor { get; }

        /// <summary>
        /// The Primary Color used to distinguish the application.
        /// </summary>
        Color PrimaryColor { get; }

        /// <summary>
        /// The icon for the application.
        /// </summary>
        Icon ApplicationIcon { get; }

        /// <summary>
        /// 30x30 image for the application.
        /// </summary>
        Image ApplicationImageSmall { get; }

        /// <summary>
        /// A long description of the application, used in wizards.
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// A shorter description of the application, used when titles need to be kept minimal.
        /// </summary>
        string ApplicationNameShort { get; }

        /// <summary>
        /// The image left of the 'big' logo.
        /// </summary>
        Image BannerLeft { get; }

        /// <summary>
        /// The image for the 'big' logo middle area (fill).
        /// </summary>
        Image BannerMiddle { get; }

        /// <summary>
        /// The image right of the 'big' logo.
        /// </summary>
        Image BannerRight { get; }

        /// <summary>
        /// Front page logo for the configuration report presented of login.
        /// </summary>
        Image ConfigReportFrontPageLogo { get; }

        /// <summary>
        /// Top banner for the configuration report presented of login.
        /// </summary>
        Image ConfigReportTopBanner { get; }

        /// <summary>
        /// The login window background.
        /// </summary>
        Image LogOnBackground { get; }

        /// <summary>
        /// The product image for the login window.
        /// </summary>
        Image LogOnProductImage { get; }

        /// <summary>
        /// The top left part of the small product logo for wizards.
        /// </summary>
        Image WizardMainLogoTop { get; }

        /// <summary>
        /// The middle part of the small product logo for wizards.
        /// </summary>
        Image WizardMainLogoMiddle { get; }

        /// <summary>
        /// The bottom right part of the small product logo for wizards.
        /// </summary>
        Image WizardMainLogoBottom { get; }

        /// <summary>
        /// The top left part of the small product logo for about boxes.
        /// </summary>
        Image AboutMainLogoTop { get; }

        /// <summary>
        /// The middle part of the small product logo for about boxes.
        /// </summary>
        Image AboutMainLogoMiddle { get; }

        /// <summary>
        /// The bottom right part of the small product logo for about boxes.
        /// </summary>
        Image AboutMainLogoBottom { get; }

        /// <summary>
        /// The 'Powered by' logo, if available.
        /// </summary>
        Image PoweredByLogo { get; }

        /// <summary>
        /// Indicator whether or not the 'Powered by' logo is to be used.
        /// </summary>
        bool ShowPoweredByLogo { get; }

        /// <summary>
        /// Obsolete, (see WizardMainLogoTop/Middle/Bottom)
        /// </summary>
        Image WizardMainLogo { get; }


        /// <summary>
        /// Obsolete.
        /// </summary>
        Image WizardSmallLogo { get; }

        /// <summary>
        /// The small logo used on top bar for small wizards.
        /// </summary>
        Image WizardSmallTopBar { get; }

        /// <summary>
        /// Color of application texts in the top bar of small wizards.
        /// </summary>
        Color WizardSmallTopBarTextColor { get; }

        /// <summary>
        /// Web address to the owner information.
        /// </summary>
        string OwnerInformationUrl { get; }

        /// <summary>
        /// Web address to the online activation create user.
        /// </summary>
        string OnlineActivationCreateUserUrl { get; }

        /// <summary>
        /// true if a privacy link should be shown in Account manager.
        /// </summary>
        bool ShowOnlineActivationUserPrivacyLink { get; }

        /// <summary>
        /// true if online activation is enabled.
        /// </summary>
        bool OnlineActivationEnabled { get; }

        /// <summary>
        /// Web address to EULA information for online activation.
        /// </summary>
        string OnlineEulaUrl { get; }

        /// <summary>
        /// true if a link to EULA should be shown in Account manager.
        /// </summary>
        bool ShowOnlineEulaLink { get; }

        /// <summary>
        /// true if a link to edit owner information should be shown in Account manager.
        /// </summary>
        bool ShowEditOwnerLink { get; }

        /// <summary>
        /// Text for privacy statement on createuser in Account manager
        /// </summary>
        string OnlineActivationPrivacyStatement { get; }

        /// <summary>
        /// Nick name for the product with plug-ins installed.
        /// </summary>
        string OemClientName { get; }

        /// <summary>
        /// Nick name for the product requiring only the standard native Viewer
        /// </summary>
        string ViewerClientApplicationName { get; }

        /// <summary>
        /// The icon for the viewer application.
        /// </summary>
        Image ViewerClientApplicationImageSmall { get; }

        /// <summary>
        /// Nick name for web clients the product is in a Matrix
        /// </summary>
        string MatrixApplicationName { get; }

        /// <summary>
        /// Shortcut display name in Start Menu folder
        /// </summary>
        string StartMenuShortcutDisplayName { get; }

        /// <summary>
        /// Shortcut display name on Windows desktop
        /// </summary>
        string DesktopShortcutDisplayName { get; }

        /// <summary>
        /// Comment to be displayed in Control panel --> Add Remove Programs
        /// </summary>
        string AddRemoveProgramComment { get; }

        /// <summary>
        /// The default install directory for the manager program
        /// </summary>
        string DefaultInstallDirectory { get; }

        /// <summary>
        /// Product full name
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Product nick/short name
        /// </summary>
        string ApplicationNameSimple { get; }

        /// <summary>
        /// Product nick/short name plus product version
        /// </summary>
        string ApplicationNameSimpleWithVersion { get; }

        /// <summary>
        /// Registry name for the manager
        /// </summary>
        string ApplicationRegistryName { get; }

        /// <summary>
        /// The base name of the registry path (including HKEY_CURRENT_USER\Software) to a folder with current user specific values for this application
        /// </summary>
        string CurrentUserApplicationRegistryPath { get; }

        /// <summary>
        /// Primary vendor/OEM support url
        /// </summary>
        string VendorPrimaryUrl { get; }

        /// <summary>
        /// Full name of support program
        /// </summary>
        string SupportProgramName { get; }

        /// <summary>
        /// Short name of support program (for menu items)
        /// </summary>
        string SupportProgramLevel1 { get; }

        /// <summary>
        /// Specific support program webpage
        /// </summary>
        string SupportProgramPage { get; }

        /// <summary>
        /// Support web portal
        /// </summary>
        string SupportPortalUrl { get; }

        /// <summary>
        /// Help web page
        /// </summary>
        string ApplicationHelpUrl { get; }

        /// <summary>
        /// Product version
        /// </summary>
        string ProductVersion { get; }

        /// <summary>
        /// Customer Experience Program Url
        /// </summary>
        Uri CustomerExperienceProgramUrl { get; }
    }
}
