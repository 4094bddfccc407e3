using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Oem
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Thin static wrapper over the PRIBEZO OEM resource manager. Every lookup funnels through
    /// GetOemResource, so a failure never propagates to callers; they only ever see null.
    /// </summary>
    internal class PribeZoWrapperOem
    {
        /// <summary>
        /// Define the key to be used to look-up OEM large-logo
        /// </summary>
        public const string LogoLargeName = "LogoLarge";

        /// <summary>
        /// Define the key to be used to look-up OEM small-logo
        /// </summary>
        public const string LogoSmallName = "LogoSmall";

        /// <summary>
        /// Define the key to be used to look-up OEM web-logo
        /// </summary>
        public const string LogoWebName = "LogoWeb";

        /// <summary>
        /// Define the key to be used to look-up OEM cobrand link
        /// </summary>
        public const string CobrandLinkName = "CobrandLink";

        /// <summary>
        /// Define the key to be used to look-up OEM server description
        /// </summary>
        public const string ServerDescriptionName = "ServerDescription";

        /// <summary>
        /// Get the value of the OEM defined resource, as defined by key
        /// </summary>
        /// <param name="key">The key name to lookup</param>
        /// <returns>The resource, or null if not available</returns>
        public static object GetOemResource(string key)
        {
            object result = null;
            try
            {
                // Any exception from the SDK chain is swallowed and logged, leaving result null,
                // so callers must treat null as "not available" rather than as an error.
                result = Platform.EnvironmentManager.Instance.LicenseManager.OemResourceManager.GetOemResource(key);
            }
            catch (System.Exception ex)
            {
                // log as much as we can in this very rare occurring unexpected error
                Log.Error("DrarivelAskWrapperOem.GetOemResource()", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the image for the OEM defined resource, as defined by key
        /// </summary>
        /// <param name="key">The key name to lookup</param>
        /// <returns>The image or null if not available</returns>
        public static System.Drawing.Image GetOemImage(string key)
        {
            // The "as" cast yields null both when the key is missing and when the resource exists
            // but is not an Image.
            return GetOemResource(key) as System.Drawing.Image;
        }

        /// <summary>
        /// Get the string for the OEM defined resource, as defined by key
        /// The string returned as-is (which may be multi-line)
        /// </summary>
        /// <param name="key">The key name to lookup</param>
        /// <returns>The string or null if not available</returns>
        public static string GetOemString(string key)
        {
            // A resource of another type, such as an image stored under this key, also comes back
            // as null instead of throwing.
            return GetOemResource(key) as string;
        }

        /// <summary>
        /// Get the string for the OEM defined resource, as defined by key
        /// The string returned will be normalized to single-line (making the
        /// handling in the layout easier
        /// </summary>
        /// <param name="key">The key name to lookup</param>
        /// <returns>The string or null if not available</returns>
        public static string GetOemStringSingleLine(string key)
        {
            string result = GetOemString(key);
            if (null != result)
                result = System.Text.RegularExpressions.Regex.Replace(result, @"\r\n?|\n", "");
            return result;
        }
    }
}
