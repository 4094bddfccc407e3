using System.Collections.Specialized;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.Common
{
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// Gets the int values from name value collection.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>In case of 
        /// null value or non int conversion it returns the default
        /// </returns>
        internal static int GetIntValueOrDefault(this NameValueCollection col, string key, int defaultValue)
        {
            var val = col[key];
            // A missing key returns null, which TryParse rejects. InvariantCulture allows only
            // leading and trailing whitespace and a sign, so "1,000" or a value beyond int range
            // falls back to defaultValue.
            if (!int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
            {
                return defaultValue;
            }
            return result;
        }
    }
}
