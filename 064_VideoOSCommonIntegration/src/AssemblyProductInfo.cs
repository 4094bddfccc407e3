using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The product's version, as this assembly's version gives it.
    /// </summary>
    public static class AssemblyProductInfo
    {
        private static readonly Version ProductAssemblyVersion = typeof(AssemblyProductInfo).Assembly.GetName().Version;

        public static int Major => ProductAssemblyVersion.Major;

        public static int Minor => ProductAssemblyVersion.Minor;

        public static int Build => ProductAssemblyVersion.Build;

        public static Version Version => ProductAssemblyVersion;

        public static string ProductVersion => ProductAssemblyVersion.ToString();

        /// <summary>
        /// The version as the product shows it: major.minor, with the revision as a letter (1 = a)
        /// where there is one.
        /// </summary>
        public static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;
                int revision = ProductAssemblyVersion.Revision;
                if (revision > 0 && revision <= 26)
                    displayVersion += (char)('a' + revision - 1);
                return displayVersion;
            }
        }
    }
}
