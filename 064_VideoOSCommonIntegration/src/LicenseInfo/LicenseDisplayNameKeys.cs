using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Contains keys used to relate certain installation type related names
    /// to feature names.
    /// </summary>
    public static class LicenseDisplayNameKeys
    {
        /// <summary>
        /// Creates the key application name from the specified feature name.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        public static string ApplicationNameKey(string featureName)
        {
            // Always the invariant culture. For a feature name "X" the key is "X_ApplicationName".
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", featureName, "ApplicationName");
        }

        /// <summary>
        /// Creates the SLC key from the specified feature name.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        public static string SLCKey(string featureName)
        {
            // For a feature name "X" the key is "X_SLC".
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", featureName, "SLC");
        }
    }
}
