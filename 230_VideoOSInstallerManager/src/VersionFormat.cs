/*
 * Builds the product name, window caption and version shown by the installer from the installer
 * configuration, or from a license customisation picked by the PRODUCT-SKU parameter. Results are
 * cached in static fields and reused until the requested SKU changes, when UpdateProductInfo
 * reloads version, display name and caption from the matching entry. Uninstall mode sets
 * _productKey so SKU lookups stop and cached or default values are used. The version must be set
 * before the display name is built, because the name embeds it.
 */
using System;

using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Manager
{
	public static class VersionFormat
	{
		/// <summary>
		/// Holds "default" until a SKU entry is applied; once set to the uninstall key, it blocks
		/// all SKU lookups for the rest of the process.
		/// </summary>
		private static string _productKey = "default";
		private static string _displayName;
		private static string _caption;
		private static System.Version _version;
        private const string UninstalKey = "uninstall";

        /// <summary>
        /// Switches to uninstall mode permanently and returns the cached display name, building it
        /// from the default configuration only if none exists yet.
        /// </summary>
        public static string GenerateProductNameWithVersionUninstallMode()
        {
            _productKey = UninstalKey;
            if (_version == null)
            {
                _version = GetVersion(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Visible);
            }
            if (_displayName == null)
            {
                GenerateDisplayName(InstallerManager.Instance.InstallerConfig.InstallerInfo.DisplayName);
            }
            return _displayName;
        }

        public static string GenerateProductNameWithVersion()
		{
            if (AllowedGetProductSku())
            {
                string productKey = InstallerManager.Instance.Parameters["PRODUCT-SKU"];
                // The SKU already applied returns the cached name without searching the
                // customisations again.
                if (productKey == _productKey)
                {
                    return _displayName;
                }
                // If no customisation matches, _productKey stays unchanged and the default values
                // below are used; the search then repeats on each call.
                UpdateProductInfo(productKey);
            }
            if (_version == null)
			{
				_version = GetVersion(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Visible);
			}
			if (_displayName == null)
			{
				GenerateDisplayName(InstallerManager.Instance.InstallerConfig.InstallerInfo.DisplayName);
			}
			return _displayName;
		}

        private static bool AllowedGetProductSku()
        {
            return InstallerManager.Instance.Parameters.ContainsKey("PRODUCT-SKU") &&
                   (!_productKey.Equals(UninstalKey));
        }

		private static void GenerateDisplayName(string displayName)
		{
			// Builds the name only once; callers that need a new name, such as UpdateProductInfo,
			// clear _displayName first.
			if (_displayName == null)
			{
				// A major of 0, as produced by GetVersion for a hidden version, shows the plain
				// name. Example: major 7, minor 2, revision 2 gives "Name 7.2b".
				if(_version.Major == 0)
				{
					_displayName = displayName;
				}
				else
				{
					_displayName =
						displayName + " " + String.Format("{0}.{1}{2}", _version.Major, _version.Minor, GetRevisionLetter(_version.Revision)); 
				}
			}
		}
		/// <summary>
		/// Returns the product brand name
		/// </summary>
		/// <returns>Product brand name (Ex. “MeltaLio Corporate”) </returns>
		public static string GetNeutralProductName()
        {
            return InstallerManager.Instance.InstallerConfig.InstallerInfo.DisplayName;
        }

        public static string GetProductName()
        {
            return InstallerManager.Instance.InstallerConfig.InstallerInfo.DisplayName.ToString();
        }

        public static string GetFormCaption()
		{
            if (AllowedGetProductSku())
            {
                string productKey = InstallerManager.Instance.Parameters["PRODUCT-SKU"];
                if (productKey == _productKey)
                {
                    return _caption;
                }
                UpdateProductInfo(productKey);
            }
            if (_caption == null)
			{
				_caption = InstallerManager.Instance.InstallerConfig.InstallerCaption;
			}
			return _caption;
		}

		private static void UpdateProductInfo(string needProdKey)
		{
			if (InstallerManager.Instance.InstallerConfig.LicenseProvider != null &&
				InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseCustomisations != null &&
				InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseCustomisations.LicenseCustom != null &&
				InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseCustomisations.LicenseCustom.Length > 0)
			{
				foreach (LicenseCustomisationsTypeLicenseCustom productinfo in
						InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseCustomisations.LicenseCustom)
				{
					// No break follows a match, so if several entries share the key, the last one
					// wins.
					if (productinfo.ProductKey == needProdKey)
					{
						_productKey = needProdKey;
                        // DisplayVersion "7" gives version 7.0 and "7.2" gives 7.2; parts after
                        // the second are ignored. The two-part Version leaves Revision at -1, so
                        // the display name gets no letter.
                        if (productinfo.DisplayVersion.IndexOf('.') == -1)
							_version = new Version(TryParseToInt(productinfo.DisplayVersion), 0);
						else
							_version = new Version(TryParseToInt(productinfo.DisplayVersion.Split('.')[0]),
							                       TryParseToInt(productinfo.DisplayVersion.Split('.')[1]));
						// Cleared so GenerateDisplayName rebuilds the name with the version just
						// set.
						_displayName = null;
						GenerateDisplayName(productinfo.DisplayName);
						_caption = productinfo.Caption;
					}
				}
			}
		}

		internal static Version GetProductVersion()
		{
			if (AllowedGetProductSku())
			{
				string productKey = InstallerManager.Instance.Parameters["PRODUCT-SKU"];
				if (productKey == _productKey)
				{
					return _version;
				}
				UpdateProductInfo(productKey);
			}
			if (_version == null)
			{
				_version = GetVersion(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Visible);
			}

			return _version;
		}

		internal static Version GetVersion(bool visible)
		{
			if (!visible)
			{
				return new Version("0.0.0.0");
			}
			else
			{
				return new Version(TryParseToInt(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Major),
					TryParseToInt(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Minor),
					TryParseToInt(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Build),
					TryParseToInt(InstallerManager.Instance.InstallerConfig.InstallerInfo.Version.Revision));
			}
		}

		private static int TryParseToInt(string number)
		{
			int ret = -1;
			// Int32.TryParse writes 0 on failure, so unparsable or empty text returns 0.
			Int32.TryParse(number, out ret);
			if (ret != -1)
			{
				return ret;
			}
			else
			{
				return 0;
			}
		}

		internal static string GetARPDisplayVersion()
		{
			Version v = GetProductVersion();
			return String.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Revision, v.Build);
		}

		private static string GetRevisionLetter(int revision)
		{
			// Maps 1 to 'a' through 25 to 'y' by adding the character code just below 'a'; 0,
			// negatives and larger values give no letter.
			if (revision > 0 && revision <= 25)
			{
				return Convert.ToChar(revision + 96).ToString();
			}
			return "";
		}

		private static int GetRevisionNumber(char revLetter)
		{
			// Inverse of GetRevisionLetter: 'b' gives 2.
			return Convert.ToInt32(revLetter) - 96;
		}

		/// <summary>
		/// Fix faulty version-strings (from Image or File Version?)
		/// Example: 7.2b is stored as 7.2.0.2
		///          7.2c is stored as 7.2.0.3
		///          7.2.4 has no revision number, returns as is
		///          But 7.2.a can be stored as 7.2.0.1, returns 7.2b
		///          The rev number is stored as the 4'th item in the version: (1=a, 2=b, 3=c, and so on)
		///          The rev letter is stored as the 3'th item in the version: (1=a, 2=b, 3=c, and so on)
		/// Returns input string (myVersion) if version is not valid.
		/// </summary>
		/// <param name="myVersion">Version string, like "7.2.0.3"</param>
		/// <returns></returns>
		internal static string GetValidVersionString(string myVersion)
		{
			int major = -1;
			int minor = -1;
			int revNr = -1;
			int build = -1;
			string versionNumber;

			if (myVersion.IndexOf(".") != -1)
			{
				string[] parts = myVersion.Split('.');

				if (parts.Length > 0)
					major = TryParseToInt(parts[0]);

				// TryParse sets minor to 0 when the part is not a number, so a minor is always
				// appended. For text like "2b", the first character becomes the minor and the
				// second is turned into the revision number.
				if (parts.Length > 1 && !Int32.TryParse(parts[1], out minor) && parts[1].Length > 1) // Letter or Major.Minor
				{
					char[] chars = parts[1].ToCharArray();
					minor = TryParseToInt(chars[0].ToString());
					revNr = GetRevisionNumber(chars[1]);
				}

				if (parts.Length > 2)
					build = TryParseToInt(parts[2]);

				if (parts.Length > 3)
					revNr = TryParseToInt(parts[3]);
			}

			versionNumber = major != -1 ? major.ToString() : myVersion;

			if (minor != -1)
				versionNumber = string.Format("{0}.{1}", versionNumber, minor);

			if (build != -1)
				versionNumber = string.Format("{0}.{1}", versionNumber, build);

			if (revNr != -1)
				versionNumber = string.Format("{0}.{1}", versionNumber, revNr);

			return versionNumber;
		}
    }
}
