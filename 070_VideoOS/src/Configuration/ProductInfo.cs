using System;
using System.Text.RegularExpressions;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Provides information about the product, and information about revision builds etc. of the product
    /// GENERATED CODE - bulk changes to this file will quickly result in errors at buildtime - don't do this!
    /// </summary>
    internal abstract class ProductInfo
    {
        /// <summary>
        /// Company
        /// </summary>
        public const String Company = "";
        /// <summary>
        /// Vendor Id (System.Guid)
        /// </summary>
        public const String VendorId = "84594050-3C80-465c-A3AB-7C337CE4FD23";
        /// <summary>
        /// Product
        /// </summary>
        public const String Product = "VideoOS";
        /// <summary>
        /// ProductLine (System.Guid)
        /// </summary>
        public const String ProductLine = "56E24054-38CC-461B-AF7C-64BE2F637BF4";
        /// <summary>
        /// SubProduct
        /// </summary>
        public const String SubProduct = "";
        /// <summary>
        /// Copyright
        /// </summary>
        public const String Copyright = "Copyright © Example Vendor Ltd. All rights reserved";
        /// <summary>
        /// Trademark
        /// </summary>
        public const String Trademark = "";
        /// <summary>
        /// Major Product Version
        /// </summary>
        public const String Major = "7";
        /// <summary>
        /// Minor Product Version
        /// </summary>
        public const String Minor = "0";
        /// <summary>
        /// Product build number
        /// </summary>
        public const String Build = "189";
        /// <summary>
        /// The date for which the build was created
        /// </summary>
        public const String BuildDate = "02-02-2015 14:33:32";
        /// <summary>
        /// Product revision number
        /// </summary>
        public const String Revision = "4";
        /// <summary>
        /// Product buildadditional information (fx prerelease# etc)
        /// </summary>
        public const String ProductVersion = "7.0.189.4";

        /// <summary>
        /// Product version that should be communication wise (make sure this is stringwise correct)
        /// </summary>
        public const String CommunicationVersion = "7.0.4";

        #region Product display string
        /// <summary>
        /// Get a version display string for the specified version object.
        /// </summary>
        /// <returns>The display string for the version.</returns>
        public static String GetVersionDisplayString()
        {
            Match match = Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", RegexOptions.IgnoreCase);
            // If the pattern does not match, the raw version text is shown unchanged.
            if (match.Success == false)
                return ProductVersion;

            // A group can match an empty string, and Convert.ToInt32 of an empty string throws, so
            // each of the four parts must hold digits. A number above int range also throws.
            Version v = new Version(Convert.ToInt32(match.Groups["Major"].Value),
                Convert.ToInt32(match.Groups["Minor"].Value),
                Convert.ToInt32(match.Groups["Build"].Value),
                Convert.ToInt32(match.Groups["Revision"].Value));

            return CreateVersionDisplayValue(v);
        }

        /// <summary>
        /// Create a version display string (Major.Minor - a to z - revision). fx 7.0 a.
        /// </summary>
        /// <param name="ver">The version object to create the string from</param>
        /// <returns>The version display string</returns>
        private static String CreateVersionDisplayValue(Version ver)
        {
            // There is no separator between minor and letter: 7, 0 and revision 4 give "7.0d",
            // while revision 27 gives "7.0 (Rev 27)".
            return String.Format("{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver.Revision));
        }

        /// <summary>
        /// Gets the revision letter from the product revision number
        /// E.g. rev.3 = c and rev. 27 = (Rev 27)
        /// </summary>
        /// <returns>The letter representing the revision</returns>
        public static String GetRevisionLetter()
        {
            // Throws if the Revision constant does not parse as an int.
            return GetRevisionLetter(Convert.ToInt32(Revision));
        }

        /// <summary>
        /// Gets the revision letter from the value of the specified integer
        /// </summary>
        /// <returns>The letter representing the revision</returns>
        private static String GetRevisionLetter(int revision)
        {
            // Revision 0 maps to character 96, which is not a letter; revisions 1 to 25 give "a"
            // to "y", so revision 3 gives "c".
            if (revision >= 0 && revision <= 25)
                return Convert.ToChar(revision + 96).ToString();
            // Negative values and values above 25 fall through to this text, whose leading space
            // separates it from the minor version.
            return String.Format(" (Rev {0})", revision);
        }
        #endregion
    }
}
