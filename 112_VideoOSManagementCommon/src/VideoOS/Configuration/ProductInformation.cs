using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Product information.
    /// </summary>
    abstract class ProductInfoCommon
    {
        /// <summary>
        /// Company
        /// </summary>
        public const string Company = "Calbevia Systems A/S";

        /// <summary>
        /// Vendor Id
        /// </summary>
        public const string VendorId = "84594050-3C80-465c-A3AB-7C337CE4FD23";

        /// <summary>
        /// Product
        /// </summary>
        public const string Product = "Calbevia MeltaLio Corporate";

        /// <summary>
        /// Product line
        /// </summary>
        public const string ProductLine = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";

        /// <summary>
        /// SubProduct
        /// </summary>
        public const string SubProduct = "";// e.g. Client, Server, Player
        /// <summary>
        /// Copyright
        /// </summary>
        public const string Copyright = @"© 2010 Calbevia Systems. All rights reserved";
        /// <summary>
        /// Trademark
        /// </summary>
        public const string Trademark = "";
        /// <summary>
        /// Version
        /// </summary>
        public const string Major = "6";
        /// <summary>
        /// Minor Version
        /// </summary>
        public const string Minor = "0";

        /// <summary>
        /// Build Number
        /// </summary>
        public const string Build = "142";

        /// <summary>
        /// Build date
        /// </summary>
        public const string BuildDate = "30-04-2013 11:15:23";

        /// <summary>
        /// Product Version
        /// </summary>
        public const string Revision = "1";

        /// <summary>
        /// The complete product version
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// The communication version for this product version. 
        /// 
        /// This property can be used to keep track of breaking changes by just updating the number.        
        /// </summary>
        public const string CommunicationVersion = "6.0.1";

        /// <summary>
        /// Get the complete product version on the format DisplayMajorMinor
        /// 
        /// Example 1.10x
        /// </summary>
        /// <returns></returns>
        public static string GetVersionDisplayString()
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // When the pattern does not match, the raw version string is returned rather than
            // throwing.
            if (!match.Success)
                return ProductVersion; // if it doesn't match this case something has changed. Use fail-safe option"
            // Each group is made only of digits but can be empty. Convert.ToInt32 throws on an
            // empty string, so every part of ProductVersion must hold at least one digit.
            System.Version ver = new System.Version
                (Convert.ToInt32(match.Groups["Major"].Value, CultureInfo.InvariantCulture),
                Convert.ToInt32(match.Groups["Minor"].Value, CultureInfo.InvariantCulture),
                Convert.ToInt32(match.Groups["Build"].Value, CultureInfo.InvariantCulture),
                Convert.ToInt32(match.Groups["Revision"].Value, CultureInfo.InvariantCulture));
           // With Major 6, Minor 0 and Revision 1, the result is "6.0a". The build number never
           // appears in the display string.
           return CreateVersionDisplayValue(ver);
        }


        private static string CreateVersionDisplayValue(Version ver)
        {
            // Major and minor are joined with a dot, and the revision letter follows with no
            // separator.
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver.Revision));
        }

        /// <summary>
        /// Convert a revision number into a letter. 
        /// </summary>
        /// <returns></returns>
        public static string GetRevisionLetter()
        {
            // This throws a FormatException if Revision is changed to something that is not an
            // integer.
            return (GetRevisionLetter(Convert.ToInt32(Revision, CultureInfo.InvariantCulture)));                
        }

        private static string GetRevisionLetter(int revision)
        {
            const int ascii_letter_a_to_z_base = 96;
            // Only 0 to 25 map to a single character. 1 gives 'a' (97) and 25 gives 'y', while 0
            // maps to character 96, which is a backtick, not a letter.
            if ((revision >= 0) && (revision <= 25))
                return Convert.ToChar(revision + ascii_letter_a_to_z_base).ToString();

            // Values outside 0 to 25, including negatives, are shown in the form " (Rev 30)" with
            // a leading space, so the display string reads "6.0 (Rev 30)".
            return string.Format(CultureInfo.InvariantCulture, " (Rev {0})", revision);            
        }
    }

    /// <summary>
    /// The assembly version numbers here are separate from the product version numbers in
    /// ProductInfoCommon.
    /// </summary>
    abstract class AssemblyInfoCommon
    {
        /// <summary>
        /// major assembly version - see ProductInfo for product version numbers
        /// </summary>
        public const string MajorVersion = "1";
        /// <summary>
        /// Minor assembly version - see ProductInfo for product version numbers
        /// </summary>
        public const string MinorVersion = "0";
        /// <summary>
        /// Build number for internal tracking of assemblies
        /// </summary>
        public const string BuildNumber = "0";
        /// <summary>
        /// revision number for internal tracking of assemblies 
        /// </summary>
        public const string Revision = "0";
        /// <summary>
        /// A complete assembly version
        /// </summary>
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        /// <summary>
        /// Assembly file version.  File version is shown in Assembly Properties->Details - and can be used as Product version do.
        /// Windows File version only allows four number parts.
        /// </summary>
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        /// <summary>
        /// The short description of the assembly (e.g. to be displayed in a splash screen).
        /// It cannot contain line feed or carriage return characters.
        /// </summary>
        public const string Description = @"VideoOS Management Common";
        /// <summary>
        /// This can be used for comments during development - when released the intention is to extend the copyright info.
        /// It cannot contain line feed or carriage return characters.
        /// </summary>
        public const string Comments = @"";
        /// <summary>
        /// Release version or Debug version
        /// </summary>
        public const string Configuration = "Release";

        /// <summary>
        /// Full description of the assembly, the same value as 'Description'.
        /// </summary>
        public const string FullDescription = @"VideoOS Management Common";
    }
}
