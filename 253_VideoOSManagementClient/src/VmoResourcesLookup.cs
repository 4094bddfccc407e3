using System;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Diagnostics;

namespace VideoOS.Management.Client
{
	/// <summary>
	/// Provides a VMO client a means to get string used (including localized) by the VMO library
	/// </summary>
	public static class VmoResourcesLookup
	{
		/// <summary>
		/// Get the string associated with the key
		/// </summary>
		/// <param name="key">Key whose value is returned</param>
		/// <returns>the associated value, or string.Empty if the key is empty or the lookup fails</returns>
		public static string GetVmoResxVal(string key)
		{
			CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
			return GetVmoResxVal(key, ci);
		}

		/// <summary>
		/// Get the string associated with the key and for the given culture
		/// </summary>
		/// <param name="key">Key whose value is returned</param>
        /// <param name="culture">Culture to base the look up on</param>
		/// <returns>the associated value, or string.Empty if the key is empty or the lookup fails</returns>
		public static string GetVmoResxVal(string key, CultureInfo culture)
		{
			string value = string.Empty;
			// Null or empty keys return string.Empty without a lookup.
			if (! string.IsNullOrEmpty(key))
			{
				try
				{
                    // ResourceManager returns null for an unknown key, so the result can be null
                    // even though failures return empty.
                    value = Client.Properties.VmoResources.ResourceManager.GetString(key, culture);
				}
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
				{
					// Lookup failures are only traced, and the caller gets string.Empty.
					Trace.WriteLine(string.Format("Failed to look up VMO resource by key({0}). Error: {1} ", key, ex.Message));
				}
			}
			return value;
		}
	}
}
