using System;
using System.Text.RegularExpressions;
namespace VideoOS.Configuration
{
    /// <summary>
    /// Represents Version Information
    /// </summary>
    internal abstract class ProductInfo
    {
        /// <summary>
        /// Company name (PRIBEZO version identity)
        /// </summary>
        public const string Company = "Fabrikam Systems A/S";

        /// <summary>
        /// VendorId value to be published to Gates for communication protection (PRIBEZO version identity)
        /// </summary>
        public const string VendorId = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Complete product (i.e. combination of product line and sub product) formal name (PRIBEZO version identity)
        /// </summary>
        public const string Product = "Fabrikam MeltaLio Service Channel";

        /// <summary>
        /// Product line (PRIBEZO version identity) ["56E24054-38CC-461B-AF7C-64BE2F637BF4" = MeltaLio Integration Platform]
        /// </summary>
        public const string ProductLine = "56E24054-38CC-461B-AF7C-64BE2F637BF4";

        /// <summary>
        /// Sub product formal name (PRIBEZO version identity)
        /// </summary>
        public const string SubProduct = "";

        /// <summary>
        /// Copyright for the product
        /// </summary>
        public const string Copyright = "© 2012 Fabrikam Systems. All rights reserved";

        /// <summary>
        /// Trademark
        /// </summary>
        public const string Trademark = "";

        /// <summary>
        /// Product version major (PRIBEZO Major)
        /// </summary>
        public const string Major = "5";

        /// <summary>
        /// Product version minor (PRIBEZO Minor)
        /// </summary>
        public const string Minor = "0";

        /// <summary>
        /// Product version build (PRIBEZO Build)
        /// </summary>
        public const string Build = "11";

        /// <summary>
        /// the product version build date, use W3C XSD format (a profile of ISO 8601) i.e. "yyyy-mm-ddThh:mm:ss+hh:mm"
        /// </summary>
        public const string BuildDate = "2012-04-11T13:35:18+02:00";

        /// <summary>
        /// Product version revision (PRIBEZO Revision)
        /// </summary>
        public const string Revision = "2";

        /// <summary>
        /// Product version (PRIBEZO version identity)
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// Communication protocol version
        /// </summary>
        public const string CommunicationVersion = Major + "." + Minor + "." + "2";


        /// <summary>
        /// Gets Version Display String based on Product Version information 
        /// </summary>
        /// <returns>Version Display string</returns>
        public static string GetVersionDisplayString()
        {
            Match matchVersionNumbers = Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", RegexOptions.IgnoreCase);
            
            // return full version string in case of unsuccessful match
            if (!matchVersionNumbers.Success)
            {
                // If there is no match, the raw constant is shown unchanged, so the method still
                // returns something to display.
                return ProductVersion;
            }

            // The Build group is parsed but not shown; only Major, Minor and Revision reach the
            // display string.
            Version fileVersion = new Version(
                            Convert.ToInt32(matchVersionNumbers.Groups["Major"].Value),
                            Convert.ToInt32(matchVersionNumbers.Groups["Minor"].Value),
                            Convert.ToInt32(matchVersionNumbers.Groups["Build"].Value),
                            Convert.ToInt32(matchVersionNumbers.Groups["Revision"].Value));

            return CreateVersionDisplayValue(fileVersion);
        }


        /// <summary>
        /// Creates Version Display String from Version object
        /// </summary>
        /// <returns>Version Display string</returns>
        private static string CreateVersionDisplayValue(Version ver)
        {
            // Major and minor are joined by a dot, and the revision suffix follows with no
            // separator, e.g. "5.0" + "b".
            return String.Format("{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver.Revision));
        }


        /// <summary>
        /// Converts number string into revision letter
        /// </summary>
        /// <returns>Revision letter</returns>
        public static string GetRevisionLetter()
        {
            // Reads the Revision constant, so this overload always reflects the compiled value,
            // which is 2, giving "b".
            int rev = Convert.ToInt32(Revision);
            return GetRevisionLetter(rev);
        }


        /// <summary>
        /// Maps a revision number to a lower-case suffix: 1 gives 'a', 2 gives 'b', and so on up to
        /// 25, which gives 'y'.
        /// </summary>
        private static string GetRevisionLetter(int revision)
        {
            // Only 0..25 become a single character; 96 + revision lands in the ASCII range just
            // before and inside 'a'..'z'.
            if ((revision >= 0) && (revision <= 25))
            {
                // Adding 96 turns 1 into code 97, which is 'a'.
                return Convert.ToChar(revision + 96).ToString();
            }
            
            // if revision is missing display something else
            return String.Format(" (Rev {0})", revision);
        }
    }
}
