/*
 * Exposes the Manager application's OEM branding, URLs, flags and local paths as typed properties
 * over the resource package from ApplicationResources. Most getters return one item by key; others
 * combine or convert values: the folder and registry paths join the company name and install
 * directory read through OemResources.Instance, colors come from named-color strings, flags come
 * from integer or Boolean items, and the privacy and EULA texts use culture lookup with an en-US
 * fallback. Nothing is cached, so each access reads the package again.
 */
namespace VideoOS.Vms.Utilities.Oem
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;

    using VideoOS.Utilities.OemResource;

    public class ManagerResources : ApplicationResources, IManagerResources
    {
    	internal ManagerResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        public string ConfigFileName
        {
            // Fixed name, not read from the package; ConfigFilePath appends it to the common
            // application data folder.
            get { return "AdminConfig.xml"; }
        }

    	public string ConfigFilePath
        {
            get
            {
                // With common data folder D, company C and install directory M, the result is
                // D\C\M\AdminConfig.xml; GetFullPath turns it into a normalized absolute path.
                return Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName));
            }
        }

    	public string CommonApplicationDataFolder
        {
            get
            {
                // Reads the company name and install directory through OemResources.Instance
                // rather than this object's package directly. Path.Combine discards earlier parts
                // when a later part is rooted, so a rooted install directory replaces the whole
                // prefix.
                return Path.Combine(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName),
                    OemResources.Instance.Manager.DefaultInstallDirectory);
            }
        }

    	public string LocalApplicationDataFolder
    	{
    		get
    		{
    			// Same layout as CommonApplicationDataFolder, but under the current user's local
    			// application data folder.
    			return Path.Combine(
    				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), OemResources.Instance.App.CompanyName),
    				OemResources.Instance.Manager.DefaultInstallDirectory);
    		}
    	}

        public Image LoginLogo
    	{
    		get{ return GetResourceImage("LoginLogo");}
    	}

        public string LoginBarColorName1
		{
			// Returned as the raw color name string, not converted to a Color as the grid
			// separator colors are.
			get{ return(GetResourceString("LoginBarColorName1"));}
		}

    	public string LoginBarColorName2
		{
			get{ return(GetResourceString("LoginBarColorName2"));}
		}

		public string LoginServerTypeName
		{
			get{ return GetResourceString("ManagerLoginServerTypeName");}
		}
	
		public Color GridSeparatorBackgroundColor
		{
			// Color.FromName does not throw on an unknown name; it returns a color whose ARGB
			// value is zero, so an unrecognized resource name shows as transparent black.
			get{ return(Color.FromName(GetResourceString("GridSeparatorBackgroundColorName")));}
		}

		public Color GridSeparatorForegroundColor
		{
			get{ return(Color.FromName(GetResourceString("GridSeparatorForegroundColorName")));}
		}

		public Icon ApplicationIcon
		{
			get{ return GetResourceIcon("ManagerApplicationIcon");}
		}

		public Image ApplicationImageSmall
		{
			get{ return GetResourceImage("ManagerApplicationImageSmall");}
		}

		public string ApplicationName
		{
			get{ return GetResourceString("ManagerApplicationName");}
		}

		public string ApplicationNameShort
		{
			get{ return GetResourceString("ManagerApplicationNameShort");}
		}

		public Image BannerLeft
		{
			get{ return GetResourceImage("BannerLeft");}
		}

		public Image BannerMiddle
		{
			get{ return GetResourceImage("BannerMiddle");}
		}

		public Image BannerRight
		{
			get{ return GetResourceImage("BannerRight");}
		}

		public Image ConfigReportFrontPageLogo
		{
			get{ return GetResourceImage("ConfigReportFrontPageLogo");}
		}

		public Image ConfigReportTopBanner
		{
			get{ return GetResourceImage("ConfigReportTopBanner");}
		}

		public Image LogOnBackground
		{
			// The property says LogOn while the key says Login; the next property follows the same
			// pattern.
			get{ return GetResourceImage("LoginBackground");}
		}

		public Image LogOnProductImage
		{
			get{ return GetResourceImage("LoginProductImage");}
		}

		public Image WizardMainLogoTop
		{
			get{ return GetResourceImage("WizardMainLogoTop");}
		}

		public Image WizardMainLogoMiddle
		{
			get{ return GetResourceImage("WizardMainLogoMiddle");}
		}

		public Image WizardMainLogoBottom
		{
			get{ return GetResourceImage("WizardMainLogoBottom");}
		}

		public Image AboutMainLogoTop
		{
			get{ return GetResourceImage("AboutMainLogoTop");}
		}

		public Image AboutMainLogoMiddle
		{
			get{ return GetResourceImage("AboutMainLogoMiddle");}
		}

		public Image AboutMainLogoBottom
		{
			get{ return GetResourceImage("AboutMainLogoBottom");}
		}

		public Image PoweredByLogo
		{
			get{ return GetResourceImage("PoweredByLogo");}
		}

		public bool ShowPoweredByLogo
		{
			// bool.Parse accepts only True or False, ignoring case and surrounding white space;
			// any other text throws FormatException, unlike AppResources.IsOem, which treats
			// everything but False as true.
			get { return bool.Parse(GetResourceString("PoweredByFlag")); }
		}

		public Image WizardMainLogo
		{
			get{ return GetResourceImage("WizardMainLogo");}
		}

		public Image WizardSmallLogo
		{
			get{ return GetResourceImage("WizardSmallLogo");}
		}

		public Image WizardSmallTopBar
		{
			get{ return GetResourceImage("WizardSmallTopBar");}
		}

		public Color WizardSmallTopBarTextColor
		{
			get{ return Color.FromName(GetResourceString("WizardSmallTopBarTextColorName"));}
		}

		public string OwnerInformationUrl
		{
			get{ return GetResourceString("ManagerOwnerInformationUrl");}
		}

		public string OnlineActivationCreateUserUrl
		{
			get{ return GetResourceString("ManagerOnlineActivationCreateUserUrl");}
		}

		public bool ShowOnlineActivationUserPrivacyLink
		{
			// Only the integer 1 counts as true; 0, 2 or -1 all give false, and the other integer
			// flags below follow the same rule.
			get{ return (GetResourceInt32("ShowOnlineActivationUserPrivacyLink") == 1);}
		}

		public bool OnlineActivationEnabled
		{
			get{ return (GetResourceInt32("OnlineActivationEnabled") == 1);}
		}

		public string OnlineActivationPrivacyStatement
		{
			get{ 
				
				// For UI culture fr-CA the keys tried are
				// ManagerOnlineActivationPrivacyStatement.fr-CA, then .fr, then .en-US; if none
				// exists the null result becomes an empty string.
				var retVal = (string)GetResourceString(
					"ManagerOnlineActivationPrivacyStatement",
					CultureInfo.CurrentUICulture,
					new CultureInfo("en-US", false),
					OemResourceCultureLookupOption.ExactThenParent);
				if(retVal == null)
					return string.Empty;
				return(retVal);
			}
		}

		public bool ShowOnlineEulaLink
		{
			get{ return (GetResourceInt32("ShowOnlineEulaLink") == 1);}
		}

		public bool ShowEditOwnerLink
		{
			get{ return (GetResourceInt32("ShowEditOwnerLink") == 1);}
		}

		public string OnlineEulaUrl
		{
			get{ 
				
				// Uses the same culture lookup as OnlineActivationPrivacyStatement under the key
				// ManagerOnlineEulaStatement, and likewise returns an empty string when nothing is
				// found.
				var retVal = (string)GetResourceString(
					"ManagerOnlineEulaStatement",
					CultureInfo.CurrentUICulture,
					new CultureInfo("en-US", false),
					OemResourceCultureLookupOption.ExactThenParent);
				if(retVal == null)
					return string.Empty;
				return(retVal);
			}
		}

		public string OemClientName
		{
			get{ return GetResourceString("OemClientName");}
		}

        public string ViewerClientApplicationName
        {
            get { return GetResourceString("ViewerClientApplicationName"); }
        }

        public Image ViewerClientApplicationImageSmall
        {
            get { return GetResourceImage("ViewerClientApplicationImageSmall"); }
        }

        public string MatrixApplicationName 
        {
            get { return GetResourceString("MatrixBasedApplicationName"); }
        }

        public string StartMenuShortcutDisplayName
        {
            get { return GetResourceString("ManagerStartMenuShortcutDisplayName"); }
        }

    	public string DesktopShortcutDisplayName
		{
			get { return GetResourceString("ManagerDesktopShortcutDisplayName"); }
		}

        public string AddRemoveProgramComment
        {
            get { return GetResourceString("ManagerAddRemoveProgramComment"); }
        }

        public string DefaultInstallDirectory
        {
            // Also the last path segment of CommonApplicationDataFolder and
            // LocalApplicationDataFolder, which read it there through OemResources.Instance.
            get { return GetResourceString("ManagerInstallDir"); }
        }

		/// <summary>
		/// Gets a <see cref="string"/> which is the FullName of the Application,
		/// with the VERSION placeholder replaced by the Version.
		/// </summary>
		public string FullName
		{
			get 
			{ 
				string name = GetResourceString("ManagerFullName");
				// Replace is case-sensitive and swaps every occurrence, so a template Manager
				// VERSION with Version 2.0 becomes Manager 2.0; Version is the virtual property
				// from ApplicationResources, read from the Version key.
				name = name.Replace("VERSION", Version);
				return name; 
			}
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the ApplicationName without the
		/// CompanyName.
		/// </summary>
		public string ApplicationNameSimple
		{
			get{ return GetResourceString("ManagerApplicationNameSimple");}
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the ApplicationName combines with version number:
		/// without the CompanyName.
		/// </summary>
		public string ApplicationNameSimpleWithVersion
		{
			get{ return GetResourceString("ManagerApplicationNameSimpleWithVersion"); }
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the <see cref="string"/> that identifies the
		/// Manager application in the registry undes the "Software" registry key
		/// under the User-based (HKCU) registry hive.
		/// </summary>
		public string ApplicationRegistryName
		{
			get{ return GetResourceString("ManagerApplicationRegistryName");}
		}

		/// <summary>
		/// Gets the HKEY_CURRENT_USER path to the Application registry settings.
		/// </summary>
		public string CurrentUserApplicationRegistryPath
		{
			get{ 
				// Formats with the invariant culture, so company C and registry name R give
				// HKEY_CURRENT_USER\Software\C\R; the company name again comes through
				// OemResources.Instance.
				return(
					string.Format(
					CultureInfo.InvariantCulture,
					"HKEY_CURRENT_USER\\Software\\{0}\\{1}",
					OemResources.Instance.App.CompanyName,
					ApplicationRegistryName)
					);
			}
		}

		/// <summary>
		/// Gets primary url for vendor
		/// </summary>
		public string VendorPrimaryUrl
		{
			get { return GetResourceString("VendorPrimaryUrl"); }
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the SupportProgramName
		/// </summary>
		public string SupportProgramName
		{
			get { return GetResourceString("SupportProgramName"); }
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the SupportProgramLevel1
		/// </summary>
		public string SupportProgramLevel1
		{
			get { return GetResourceString("SupportProgramLevel1"); }
		}

		/// <summary>
		/// Gets a <see cref="string"/> which describes the support resource
		/// </summary>
		public string SupportProgramPage
		{
			get { return GetResourceString("SupportProgramPage"); }
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the SupportPortalUrl
		/// </summary>
		public string SupportPortalUrl
		{
			get { return GetResourceString("SupportPortalUrl"); }
		}

        /// <summary>
        /// Gets the <see cref="Uri"/> of the Customer Experience Program
        /// </summary>
        public Uri CustomerExperienceProgramUrl
        {
            get
            {
                // The key is abbreviated and differs from the property name.
                string url = GetResourceString("ManagerCustomerExpirProgrUrl");

                // Null or empty text means no program link, so the caller gets null rather than an
                // exception.
                if (string.IsNullOrEmpty(url))
                    return null;

                Uri uri = null;
                try
                {
                    // new Uri(string) needs an absolute URI; a relative or malformed value throws
                    // UriFormatException, which is swallowed so the property returns null.
                    uri = new Uri(url);
                }
                catch (UriFormatException)
                {
                }

                return uri;
            }
        }
	}
}
