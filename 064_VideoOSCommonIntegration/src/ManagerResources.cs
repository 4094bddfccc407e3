using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using static VideoOS.Utilities.Colors.ColorConverter;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Gets specific resources from the OEM resource package related to the smart client application.
    /// </summary>
    public class ManagerResources : ApplicationResources, IManagerResources
    {
        /// <summary>
        /// Internal, so instances only come from inside this assembly.
        /// </summary>
        internal ManagerResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        #region Public properties

        /// <summary>
        /// Gets the name of the configuration file.
        /// </summary>
        public string ConfigFileName
        {
            // Fixed name, not read from the package.
            get { return "AdminConfig.xml"; }
        }

        /// <summary>
        /// Gets the full path to the configuration file.
        /// </summary>
        public string ConfigFilePath
        {
            // GetFullPath turns the combined path into an absolute, normalized path.
            get { return Path.GetFullPath(Path.Combine(this.CommonApplicationDataFolder, ConfigFileName)); }
        }

        /// <summary>
        /// Gets the common application data folder.
        /// </summary>
        public string CommonApplicationDataFolder
        {
            get 
            {
                // Reads the shared OemResources singleton, not this instance's package, so both
                // must point to the same branding.
                return Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        OemResources.Instance.App.CompanyName),
                    OemResources.Instance.Manager.DefaultInstallDirectory);
            }
        }

        /// <summary>
        /// Gets the local application data folder.
        /// </summary>
        public string LocalApplicationDataFolder
        {
            get 
            { 
                // Same layout as CommonApplicationDataFolder, but under the per-user local data
                // root.
                return Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        OemResources.Instance.App.CompanyName),
                   OemResources.Instance.Manager.DefaultInstallDirectory);
            }
        }

        /// <summary>
        /// Gets the company logo that is displayed on the login screens.
        /// </summary>
        public Image LoginLogo
        {
            get { return GetResourceImage("LoginLogo"); }
        }

        /// <summary>
        /// Gets the name of the first color that customizes the login bar.
        /// </summary>
        public string LoginBarColorName1
        {
            get { return GetResourceString("LoginBarColorName1"); }
        }

        /// <summary>
        /// Gets the name of the second color that customizes the login bar.
        /// </summary>
        public string LoginBarColorName2
        {
            get { return GetResourceString("LoginBarColorName2"); }
        }

        /// <summary>
        /// Gets the server type name that will appear in the login dialog.
        /// </summary>
        public string LoginServerTypeName
        {
            get { return GetResourceString("ManagerLoginServerTypeName"); }
        }

        /// <summary>
        /// Gets the custom grid separator background color.
        /// </summary>
        public Color GridSeparatorBackgroundColor
        {
            // An unknown color name gives a color with zero ARGB instead of throwing.
            get { return Color.FromName(GetResourceString("GridSeparatorBackgroundColorName")); }
        }

        /// <summary>
        /// Gets the custom grid separator foreground color.
        /// </summary>
        public Color GridSeparatorForegroundColor
        {
            get { return Color.FromName(GetResourceString("GridSeparatorForegroundColorName")); }
        }

        /// <summary>
        /// Gets the primary color.
        /// </summary>
        public System.Drawing.Color PrimaryColor
        {
            get
            {
                // The resource holds an HSL string that is turned into RGB; the components are
                // cast to int without clamping.
                RGB rgb = new HSL(GetResourceString("Primary_Color")).ToRGB();
                return System.Drawing.Color.FromArgb((int) rgb.R, (int) rgb.G, (int) rgb.B);
            }
        }

        #endregion

        #region Public properties - Manager specific

        /// <summary>
        /// Gets the application icon.
        /// </summary>
        public Icon ApplicationIcon
        {
            get { return GetResourceIcon("ManagerApplicationIcon"); }
        }

        /// <summary>
        /// Gets the smaller application image.
        /// </summary>
        public Image ApplicationImageSmall
        {
            get { return GetResourceImage("ManagerApplicationImageSmall"); }
        }

        /// <summary>
        /// Gets the application name.
        /// </summary>
        public string ApplicationName
        {
            get { return GetResourceString("ManagerApplicationName"); }
        }

        /// <summary>
        /// Gets the short version of the application name.
        /// </summary>
        public string ApplicationNameShort
        {
            get { return GetResourceString("ManagerApplicationNameShort"); }
        }

        /// <summary>
        /// Gets the left part of the banner image.
        /// </summary>
        public Image BannerLeft
        {
            get { return GetResourceImage("BannerLeft"); }
        }

        /// <summary>
        /// Gets the middle part of the banner image.
        /// </summary>
        public Image BannerMiddle
        {
            get { return GetResourceImage("BannerMiddle"); }
        }

        /// <summary>
        /// Gets the right part of the banner image.
        /// </summary>
        public Image BannerRight
        {
            get { return GetResourceImage("BannerRight"); }
        }

        /// <summary>
        /// Gets a configuration report front page logo.
        /// </summary>
        public Image ConfigReportFrontPageLogo
        {
            get { return GetResourceImage("ConfigReportFrontPageLogo"); }
        }

        /// <summary>
        /// Gets a configuration report top banner.
        /// </summary>
        public Image ConfigReportTopBanner
        {
            get { return GetResourceImage("ConfigReportTopBanner"); }
        }

        /// <summary>
        /// Gets the background logo for the login screen.
        /// </summary>
        public Image LogOnBackground
        {
            get { return GetResourceImage("LoginBackground"); }
        }

        /// <summary>
        /// Gets the product banner for the login screen.
        /// </summary>
        public Image LogOnProductImage
        {
            get { return GetResourceImage("LoginProductImage"); }
        }

        /// <summary>
        /// Gets the wizard main logo (top).
        /// </summary>
        public Image WizardMainLogoTop
        {
            get { return GetResourceImage("WizardMainLogoTop"); }
        }

        /// <summary>
        /// Gets the wizard main logo (middle).
        /// </summary>
        public Image WizardMainLogoMiddle
        {
            get { return GetResourceImage("WizardMainLogoMiddle"); }
        }

        /// <summary>
        /// Gets the wizard main logo (bottom).
        /// </summary>
        public Image WizardMainLogoBottom
        {
            get { return GetResourceImage("WizardMainLogoBottom"); }
        }

        /// <summary>
        /// Gets the wizard about logo (top).
        /// </summary>
        public Image AboutMainLogoTop
        {
            get { return GetResourceImage("AboutMainLogoTop"); }
        }

        /// <summary>
        /// Gets the wizard about logo (middle).
        /// </summary>
        public Image AboutMainLogoMiddle
        {
            get { return GetResourceImage("AboutMainLogoMiddle"); }
        }

        /// <summary>
        /// Gets the wizard about logo (bottom).
        /// </summary>
        public Image AboutMainLogoBottom
        {
            get { return GetResourceImage("AboutMainLogoBottom"); }
        }

        /// <summary>
        /// Gets the 'powered by' logo image.
        /// </summary>
        public Image PoweredByLogo
        {
            get { return GetResourceImage("PoweredByLogo"); }
        }

        /// <summary>
        /// Gets a value indicating if the 'powered by' logo should be shown anywhere in the UI.
        /// </summary>
        public bool ShowPoweredByLogo
        {
            // Only "true" or "false" in any case is accepted; other text throws FormatException.
            get { return Boolean.Parse(GetResourceString("PoweredByFlag")); }
        }

        /// <summary>
        /// Gets the wizard logo.
        /// </summary>
        public Image WizardMainLogo
        {
            get { return GetResourceImage("WizardMainLogo"); }
        }

        /// <summary>
        /// Gets the wizard small logo.
        /// </summary>
        public Image WizardSmallLogo
        {
            get { return GetResourceImage("WizardSmallLogo"); }
        }

        /// <summary>
        /// Gets the top bar for small wizards.
        /// </summary>
        public Image WizardSmallTopBar
        {
            get { return GetResourceImage("WizardSmallTopBar"); }
        }

        /// <summary>
        /// Gets the text color in the wizard top bar for small wizards.
        /// </summary>
        public Color WizardSmallTopBarTextColor
        {
            get { return Color.FromName(GetResourceString("WizardSmallTopBarTextColorName")); }
        }

        #endregion

        #region Public properties - Manager specific, registration specific

        /// <summary>
        /// Gets the URL for owner information.
        /// </summary>
        public string OwnerInformationUrl
        {
            get { return GetResourceString("ManagerOwnerInformationUrl"); }
        }

        /// <summary>
        /// Gets the URL for user creation KB article.
        /// </summary>
        public string OnlineActivationCreateUserUrl
        {
            get { return GetResourceString("ManagerOnlineActivationCreateUserUrl"); }
        }

        /// <summary>
        /// Gets a flag indicating if the link to user privacy statement should be visible in OnlineActivation.
        /// </summary>
        public bool ShowOnlineActivationUserPrivacyLink
        {
            // Only exactly 1 turns the flag on; 0 or any other value means off.
            get { return GetResourceInt32("ShowOnlineActivationUserPrivacyLink") == 1; }
        }

        /// <summary>
        /// Gets a flag indicating if onlineactivation should be used.
        /// </summary>
        public bool OnlineActivationEnabled
        {
            get { return GetResourceInt32("OnlineActivationEnabled") == 1; }
        }

        /// <summary>
        /// Gets the URL for online activation privacy statement.
        /// </summary>
        public string OnlineActivationPrivacyStatement
        {
            get
            {
                // Looks up the current UI culture, then its parents, then en-US; this property
                // never returns null.
                string onlineActivationPrivacyStatement = GetResourceString("ManagerOnlineActivationPrivacyStatement", CultureInfo.CurrentUICulture, new CultureInfo("en-US", false), OemResourceCultureLookupOption.ExactThenParent);
                return onlineActivationPrivacyStatement != null ? onlineActivationPrivacyStatement : String.Empty;
            }
        }

        /// <summary>
        /// Gets a flag indicating if the link to the online EULA should be visible in the login dialog.
        /// </summary>
        public bool ShowOnlineEulaLink
        {
            get { return GetResourceInt32("ShowOnlineEulaLink") == 1; }
        }

        /// <summary>
        /// Gets a flag indicating if the the user should be allowed to edit the owner in the login.
        /// </summary>
        public bool ShowEditOwnerLink
        {
            get { return GetResourceInt32("ShowEditOwnerLink") == 1; }
        }

        /// <summary>
        /// Gets the URL for the online end user license agreement (EULA).
        /// </summary>
        public string OnlineEulaUrl
        {
            get
            {
                // Uses the same culture fallback as the privacy statement, with an empty string
                // when nothing is found.
                string onlineEulaUrl = GetResourceString("ManagerOnlineEulaStatement", CultureInfo.CurrentUICulture, new CultureInfo("en-US", false), OemResourceCultureLookupOption.ExactThenParent);
                return onlineEulaUrl != null ? onlineEulaUrl : String.Empty;
            }
        }

        #endregion

        #region Public properties - Manager specific, installer specific

        /// <summary>
        /// Gets the installer client name.
        /// </summary>
        public string OemClientName
        {
            get { return GetResourceString("OemClientName"); }
        }

        /// <summary>
        /// Gets the viewer client application name.
        /// </summary>
        public string ViewerClientApplicationName
        {
            get { return GetResourceString("ViewerClientApplicationName"); }
        }

        /// <summary>
        /// Gets the smaller version of the viewer client application.
        /// </summary>
        public System.Drawing.Image ViewerClientApplicationImageSmall
        {
            get { return GetResourceImage("ViewerClientApplicationImageSmall"); }
        }

        /// <summary>
        /// Gets the name of the Matrix application.
        /// </summary>
        public string MatrixApplicationName
        {
            get { return GetResourceString("MatrixBasedApplicationName"); }
        }

        /// <summary>
        /// Gets the start menu shortcut name to use for manager install.
        /// </summary>
        public string StartMenuShortcutDisplayName
        {
            get { return GetResourceString("ManagerStartMenuShortcutDisplayName"); }
        }

        /// <summary>
        /// Gets the desktop shortcut name to use for manager install.
        /// </summary>
        public string DesktopShortcutDisplayName
        {
            get { return GetResourceString("ManagerDesktopShortcutDisplayName"); }
        }

        /// <summary>
        /// Gets the comment of a manager in add-remove programs.
        /// </summary>
        public string AddRemoveProgramComment
        {
            get { return GetResourceString("ManagerAddRemoveProgramComment"); }
        }

        /// <summary>
        /// Gets the manager default installation directory.
        /// </summary>
        public string DefaultInstallDirectory
        {
            get { return GetResourceString("ManagerInstallDir"); }
        }

        #endregion

        #region Public properties - Manager specific, general

        /// <summary>
        /// Gets the full name of the manager.
        /// </summary>
        public string FullName
        {
            // Replaces every "VERSION" placeholder with the package Version string.
            get { return GetResourceString("ManagerFullName").Replace("VERSION", Version); }
        }

        /// <summary>
        /// Gets the simple application name.
        /// </summary>
        public string ApplicationNameSimple
        {
            get { return GetResourceString("ManagerApplicationNameSimple"); }
        }

        /// <summary>
        /// Gets the simple application name including the version.
        /// </summary>
        public string ApplicationNameSimpleWithVersion
        {
            get { return GetResourceString("ManagerApplicationNameSimpleWithVersion"); }
        }

        /// <summary>
        /// Gets the application registry name.
        /// </summary>
        public string ApplicationRegistryName
        {
            get { return GetResourceString("ManagerApplicationRegistryName"); }
        }

        /// <summary>
        /// Gets the registry path for the manager in the current user registry hive.
        /// </summary>
        public string CurrentUserApplicationRegistryPath
        {
            // Builds the path under HKEY_CURRENT_USER from the company name and the registry name.
            get { return string.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\Software\{0}\{1}", OemResources.Instance.App.CompanyName, ApplicationRegistryName); }
        }

        /// <summary>
        /// Gets the main URL for the current vendor.
        /// </summary>
        public string VendorPrimaryUrl
        {
            get { return GetResourceString("VendorPrimaryUrl"); }
        }

        /// <summary>
        /// Gets the name of the support program.
        /// </summary>
        public string SupportProgramName
        {
            get { return GetResourceString("SupportProgramName"); }
        }

        /// <summary>
        /// Gets the support level contact name.
        /// </summary>
        public string SupportProgramLevel1
        {
            get { return GetResourceString("SupportProgramLevel1"); }
        }

        /// <summary>
        /// Gets the direct URL to the support program.
        /// </summary>
        public string SupportProgramPage
        {
            get { return GetResourceString("SupportProgramPage"); }
        }

        /// <summary>
        /// Gets the common support website.
        /// </summary>
        public string SupportPortalUrl
        {
            get { return GetResourceString("SupportPortalUrl"); }
        }

        /// <summary>
        /// Gets the URL for online help of the manager.
        /// </summary>
        public string ApplicationHelpUrl
        {
            get { return GetResourceString("ManagerApplicationHelpUrl"); }
        }

        /// <summary>
        /// Gets the product version string - do not confuse with application version.
        /// </summary>
        public string ProductVersion
        {
            get { return GetResourceString("ProductVersion"); }
        }

        /// <summary>
        /// Gets the customer experience program URL.
        /// </summary>
        public Uri CustomerExperienceProgramUrl
        {
            get
            {
                // The key is spelled as stored in the package and must not be corrected.
                string url = GetResourceString("ManagerCustomerExpirProgrUrl");
                if (string.IsNullOrEmpty(url))
                    return null;

                // A badly formed URL in the resource gives null here instead of an exception, the
                // same as an empty one.
                try
                {
                    return new Uri(url);
                }
                catch (UriFormatException)
                {
                    return null; //Invalid URL in resource
                }
            }
        }

        #endregion
    }
}
