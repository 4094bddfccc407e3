/*
 * Holds product and assembly constants and turns the product version into a short display form.
 * GetVersionDisplayString parses ProductVersion into a Version, then CreateVersionDisplayValue
 * joins major and minor with a suffix chosen by GetRevisionLetter.
 */
using System;
using System.Text.RegularExpressions;

namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Fabrikam Imaging ApS. All rights reserved";
        public const string Trademark = "";
        public const string Major = "23";
        public const string Minor = "1";
        public const string Build = "13";
        public const string Revision = "1";
        public const string ProductVersion = "23.1.13.1";
        public const string CommunicationVersion = "23.1.1";

        public static string GetVersionDisplayString()
        {
            // The build number must follow a single letter after the second dot, as in "5.2.b7.3";
            // a string without that letter does not match and is returned unchanged.
            Match m = Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.[a-z](?<Build>\d*)\.(?<Revision>\d*)", RegexOptions.IgnoreCase);
            if (!m.Success)
                return ProductVersion;

            Version ver = new Version(Convert.ToInt32(m.Groups["Major"].Value),
                                     Convert.ToInt32(m.Groups["Minor"].Value),
                                     Convert.ToInt32(m.Groups["Build"].Value),
                                     Convert.ToInt32(m.Groups["Revision"].Value));

            return CreateVersionDisplayValue(ver);
        }

        private static string CreateVersionDisplayValue(Version ver)
        {
            // The build number is left out of the display, so 5.2.b7.3 becomes "5.2c".
            return string.Format("{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver));
        }

        private static string GetRevisionLetter(Version ver)
        {
            // Revisions 1 to 25 map to letters a to y by adding 96 to the character code, so 3
            // becomes 'c'. Larger values fall back to a " (Rev n)" suffix.
            if ((ver.Revision >= 0) && (ver.Revision <= 25))
                return Convert.ToChar(ver.Revision + 96).ToString();
            return string.Format(" (Rev {0})", ver.Revision);
        }
    }

    internal abstract class AssemblyInfo
    {
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "1";
        public const string Version = "1.0.0.1";
        public const string FileVersion = "1.0.0.1";
        public const string Description = "Common Driver Resources";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = "Common Driver Resources";
    }
}
