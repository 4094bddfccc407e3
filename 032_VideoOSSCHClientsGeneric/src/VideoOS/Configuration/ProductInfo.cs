using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Product and version information.
    /// </summary>
    abstract class ProductInfo
    {
        /// <summary>
        /// that is used in file (version) information 
        /// </summary>
        public const string Company = "Fabrikam Ltd";
        /// <summary>
        /// Company Id
        /// </summary>
        public const string VendorId = "84594050-3C80-465c-A3AB-7C337CE4FD23";
        /// <summary>
        /// Short Product Name
        /// </summary>
        public const string Product = "Fabrikam Surveillance Service Channel";
        /// <summary>
        /// Product line ID
        /// </summary>
        public const string ProductLine = "56E24054-38CC-461B-AF7C-64BE2F637BF4";
        /// <summary>
        /// Subproduct name, might be rolled into Product
        /// </summary>
        public const string SubProduct = "";
        /// <summary>
        /// Copyright used in File (Version Information)
        /// </summary>
        public const string Copyright = "© 2013 Fabrikam Ltd. All rights reserved";
        /// <summary>
        /// Trademark used in File (Version Information)
        /// </summary>
        public const string Trademark = "";
        /// <summary>
        /// Major version of the product (ie 6 of version 6.0)
        /// </summary>
        public const string Major = "6";
        /// <summary>
        /// Minor version of the product (ie 0 of version 6.0)
        /// </summary>
        public const string Minor = "0";
        /// <summary>
        /// Build of the product
        /// </summary>
        public const string Build = "111";
        /// <summary>
        /// Timestamp for the build of this product
        /// </summary>
        public const string BuildDate = "2013-05-07T09:46:33+02:00";
        /// <summary>
        /// Revision of this version
        /// </summary>
        public const string Revision = "1";
        /// <summary>
        /// Preliminary "version shorthand" used as both the product and file version
        /// </summary>
        public const string ProductVersion = "6.0.111.1";
        /// <summary>
        /// Communication version
        /// </summary>
        public const string CommunicationVersion = "6.0.1";
        
        /// <summary>
        /// Will return version in form n.nX
        /// </summary>
        /// <returns></returns>
        public static string GetVersionDisplayString()
        {
            Match fullVersionMatch = Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", RegexOptions.IgnoreCase );
            // A version that does not fit the pattern is shown unchanged rather than failing.
            if (fullVersionMatch.Success == false)
            {
                return ProductVersion;
            }

            // Each group uses \d*, so an empty group can match; Convert.ToInt32 on an empty string
            // throws, so every part must carry digits.
            int major = Convert.ToInt32(fullVersionMatch.Groups["Major"].Value);
            int minor = Convert.ToInt32(fullVersionMatch.Groups["Minor"].Value);
            int build = Convert.ToInt32(fullVersionMatch.Groups["Build"].Value);
            int revision = Convert.ToInt32(fullVersionMatch.Groups["Revision"].Value);
            System.Version ver = new System.Version(major, minor, build, revision);

            return CreateVersionDisplayValue(ver);
        }

        private static string CreateVersionDisplayValue(System.Version ver)
        {
            return String.Format("{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver.Revision));
        }

        /// <summary>
        /// Will get the revision into a displayable format. (i.e. 2 will return "b")
        /// </summary>
        /// <returns></returns>
        public static string GetRevisionLetter()
        {
            
            return GetRevisionLetter(Convert.ToInt32(Revision));
        }

        private static string GetRevisionLetter(int revision)
        {
            // Only display a revision letter for revisions from a-z
            // otherwise display just (Rev n).
            if ((revision >= 0) && (revision <= 25))
            {
                // Adding 96 maps 1 to 'a' and 26 would map to '{'; with the range 0..25, revision
                // 0 yields the character before 'a', and 25 yields 'y'.
                return Convert.ToChar(revision + 96).ToString();
            }
            else
            {
                // Out-of-range revisions get a leading space so the text reads as "6.0 (Rev 30)".
                return String.Format(" (Rev {0})", revision);
            }
        }
    }
}
