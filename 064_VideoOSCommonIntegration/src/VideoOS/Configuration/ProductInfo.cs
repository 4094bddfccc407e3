using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        #region
        // Company
        public const string Company = "Calbevia Systems A/S";

        // Server identification info
        public const string VendorId = "84594050-3C80-465c-A3AB-7C337CE4FD23";
        public const string Product = "Calbevia MeltaLio Corporate";
        public const string ProductLine = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";
        public const string SubProduct = "";

        // Copyright and Trademarks
        public const string Copyright = "© 2010 Calbevia Systems. All rights reserved";
        public const string Trademark = "";

        // Version data
        // These constants should only be updated by the builder
        public const string Major = "5";
        public const string Minor = "0";
        public const string Build = "560";
        public const string BuildDate = "20-09-2012 11:07:42";
        public const string Revision = "2";

        // These constants will be created automatically based on the constants above.  They should never be updated.
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
        // DO NOT PUT A SERVER BUILD NUMBER HERE.  This needs to be the same across all sofware builds that need to communicate
        public const string CommunicationVersion = Major + "." + Minor + "." + Revision;

        public static string GetVersionDisplayString()
        {
            // The pattern allows letters between the minor number and the build digits, so a build
            // written like "560" or "s560" both match; with the constants above it yields 5, 0,
            // 560 and 2.
            Match m = Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", RegexOptions.IgnoreCase);
            // If the version ever stops matching, the raw version string is shown unchanged.
            if (!m.Success)
                return ProductVersion;
            // It is a build version. Generate display

            Version minVer = new Version(
                Convert.ToInt32(m.Groups["Major"].Value, CultureInfo.InvariantCulture),
                Convert.ToInt32(m.Groups["Minor"].Value, CultureInfo.InvariantCulture),
                Convert.ToInt32(m.Groups["Build"].Value, CultureInfo.InvariantCulture),
                Convert.ToInt32(m.Groups["Revision"].Value, CultureInfo.InvariantCulture)
                );

            return CreateVersionDisplayValue(minVer);
        }
        private static string CreateVersionDisplayValue(Version ver)
        {
            // Major and minor are joined by a dot and the revision letter follows directly, with
            // no separator.
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}.{1}{2}",
                ver.Major, ver.Minor, GetRevisionLetter(ver.Revision)
                );
        }
        public static string GetRevisionLetter()
        {
            // Reads the Revision constant, so with revision 2 this returns "b".
            return GetRevisionLetter(Convert.ToInt32(Revision, CultureInfo.InvariantCulture));
        }
        private static string GetRevisionLetter(int revision)
        {
            // Revisions 0 to 25 map to single letters; anything outside that range, including
            // negatives, falls back to a textual suffix.
            if (revision >= 0 && revision <= 25)
            {
                // Adds 96 so that revision 1 becomes 'a' and 25 becomes 'y'; revision 0 gives the
                // character just before 'a', not a letter.
                return Convert.ToChar(revision + 96).ToString();
            }
            else
            {
                // The leading space keeps the suffix apart from the minor number, e.g. "5.0 (Rev
                // 30)".
                return string.Format(CultureInfo.InvariantCulture, " (Rev {0})", revision);
            }
        }
        #endregion
    }
}
