// Stand-in for SSCMStringLibrary: it holds no translated names, so groups, products, platforms and
// pages are named as given, and a language by its culture's own name.
using System.Globalization;

namespace SSCMStringLibrary
{
    public static class SSCMStringLibrary
    {
        public static string GetGroupStringSingle(string group, string language, CultureInfo culture)
        {
            return group;
        }

        public static string GetGroupDescriptionString(string group, string language, CultureInfo culture)
        {
            return group;
        }

        /// <summary>The display name, where the arguments give one, else the product.</summary>
        public static string GetProductString(string group, string product, string language, string displayName, CultureInfo culture)
        {
            return string.IsNullOrEmpty(displayName) ? product : displayName;
        }

        public static string GetLocalizedLanguage(string group, string language, CultureInfo culture)
        {
            return new CultureInfo(language).NativeName;
        }

        public static string GetPlatformString(string platform, CultureInfo culture)
        {
            return platform;
        }

        public static string GetPageHeaderString(string systemId, string name, string language, CultureInfo culture)
        {
            return name;
        }
    }
}
