using System.Globalization;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// VmoResources
	/// </summary>
	public static class VmoResourcesLookup
	{
		/// <summary>
		/// Gets the localized string for the supplied key
		/// </summary>
		/// <param name="key"></param>
		/// <param name="culture"></param>
		/// <returns>If key cannot be found, string.Empty is returned</returns>
		public static string GetErrorMessage(string key, CultureInfo culture)
		{
			string result = string.Empty;
			if (!string.IsNullOrEmpty(key))
			{
				// ResourceManager.GetString returns null for a missing key, so the documented
				// empty-string result holds only for a null or empty key.
				result = VmoResources.ResourceManager.GetString(key, culture);
			}
			return result;
		}

		/// <summary>
		/// Gets the localized message parameter string for the supplied key
		/// </summary>
		/// <param name="key">message parameter key</param>
		/// <param name="culture">culture info</param>
		/// <returns>If key cannot be found, string.Empty is returned</returns>
		public static string GetMessageParameterString(string key, CultureInfo culture)
		{
			string result = string.Empty;
			if (!string.IsNullOrEmpty(key))
			{
				// A missing key yields null here as well, and a null culture falls back to the
				// thread's CurrentUICulture.
				result = VmoMessageParamsResources.ResourceManager.GetString(key, culture);
			}
			return result;
		}
	}
}
