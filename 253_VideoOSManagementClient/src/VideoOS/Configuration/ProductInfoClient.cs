/*
 * Holds product identity and version constants and turns ProductVersion into a short display
 * string. GetVersionDisplayString parses the version into a System.Version, then
 * CreateVersionDisplayValue keeps major and minor and appends a revision letter from
 * GetRevisionLetter. If the pattern fails to match, the raw ProductVersion is returned.
 */
namespace VideoOS.Configuration
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    internal abstract class ProductInfoClient
    {
        // ReSharper disable InconsistentNaming
        public const string Company = "";
        public const string VendorId = "84594050-3C80-465c-A3AB-7C337CE4FD23";
        public const string Product = "VideoOS";
        public const string ProductLine = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";
        public const string SubProduct = "";
        public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        public const string Trademark = "";
        public const string Major = "6";
        public const string Minor = "1";
        public const string Build = "105";
        public const string BuildDate = "25-08-2014 09:18:29";
        public const string Revision = "1";
        /// <summary>
        /// GetVersionDisplayString parses this string, not the separate Major, Minor, Build and
        /// Revision constants.
        /// </summary>
        public const string ProductVersion = "6.1.105.1";

        // ReSharper restore InconsistentNaming
        public const string CommunicationVersion = "6.1.1";

        /// <summary>
        /// Versions with decimal numbers might contain other values after build number, prefixed with a "." for minor revisions,
        /// or "a" to "z" for revision versions
        /// </summary>
        public static string GetVersionDisplayString()
        {
            System.Text.RegularExpressions.Match m;

            // Expected version: "10.0.b" or "10.0.b.1"
            m = System.Text.RegularExpressions.Regex.Match(ProductInfoClient.ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (m.Success)
            {
                Version version = new Version(Convert.ToInt32(m.Groups["Major"].Value, CultureInfo.InvariantCulture), Convert.ToInt32(m.Groups["Minor"].Value, CultureInfo.InvariantCulture), Convert.ToInt32(m.Groups["Build"].Value, CultureInfo.InvariantCulture), Convert.ToInt32(m.Groups["Revision"].Value, CultureInfo.InvariantCulture));
                return CreateVersionDisplayValue(version);
            }

            // no known display format
            return ProductVersion;
        }

        private static string CreateVersionDisplayValue(Version ver)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver.Revision));
        }

        public static string GetRevisionLetter()
        {
            return GetRevisionLetter(Convert.ToInt32(Revision, CultureInfo.InvariantCulture));
        }

        private static string GetRevisionLetter(int revision)
        {
            if (revision >= 0 && revision <= 25)
            {
                // Adding 96 maps revision 1 to 'a' and 25 to 'y'.
                return Convert.ToChar(revision + 96).ToString();
            }
            // A revision of 30 gives "6.1 (Rev 30)".
            return string.Format(CultureInfo.InvariantCulture, " (Rev {0})", revision);
        }
    }
}
