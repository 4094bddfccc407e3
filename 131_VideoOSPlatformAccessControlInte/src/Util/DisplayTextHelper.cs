using System;
using System.Globalization;
using VideoOS.Platform.Resources;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    /// <summary>
    /// The manager to handle assembly resources
    /// </summary>
    public static class DisplayTextHelper
    {
        /// <summary>
        /// Get the built in display name
        /// </summary>
        /// <param name="key"></param>
        /// <param name="fallbackValue"></param>
        /// <returns>string</returns>
        public static string GetBuiltInDisplayName(string key, string fallbackValue = "")
        {
            string retval = null;

            try
            {
                // The resource name is "AccessControl" followed by the key with dots turned into
                // underscores, so "Door.Open" is looked up as "AccessControlDoor_Open". Any
                // exception, including a null key, is swallowed and ends in the fallback.
                retval = Strings.ResourceManager.GetString("AccessControl" + key.Replace('.', '_'));
            }catch (Exception){}

            // A missing resource comes back as null and is replaced by the fallback, which
            // defaults to an empty string.
            if (retval == null)
            {
                retval = fallbackValue;
            }
            return retval;
        }
        /// <summary>
        /// Get the built in display name
        /// </summary>
        /// <param name="key"></param>
        /// <param name="culture"></param>
        /// <param name="fallbackValue"></param>
        /// <returns>string</returns>
        public static string GetBuiltInDisplayName(string key, CultureInfo culture, string fallbackValue = "")
        {
            string retval = null;

            try
            {
                // Same naming rule as the overload without a culture; a null culture leaves the
                // choice of culture to the resource manager.
                retval = Strings.ResourceManager.GetString("AccessControl" + key.Replace('.', '_'), culture);
            }
            catch (Exception)
            {
            }

            if (retval == null)
            {
                retval = fallbackValue;
            }
            return retval;
        }
    }
}
