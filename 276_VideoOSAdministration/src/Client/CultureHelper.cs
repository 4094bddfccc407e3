using System;
using System.Globalization;
using System.Linq;
using System.Diagnostics;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Helper class to get culture info by a culture name string.
	/// </summary>
	public static class CultureHelper
	{
		private static CultureInfo DEFAULT_CULTUREINFO = new CultureInfo("en-US");

		/// <summary>
		/// Get System.Globalization.CultureInfo object by a culture name. No default culture info is returned if the culture name argument is incorrect.
		/// </summary>
		/// <param name="name">The culture name such as en-US, sv-SE ...</param>
		/// <returns>System.Globalization.CultureInfo object or NULL.</returns>
		public static CultureInfo GetCultureInfoByName(string name)
		{
			return GetCultureInfoByName(name, false);
		}


		/// <summary>
		/// Get System.Globalization.CultureInfo object by a culture name. If the wrong culture name is specified, then default culture info (en-US) is returned.
		/// </summary>
		/// <param name="name">The culture name such as en-US, sv-SE ...</param>
		/// <returns>System.Globalization.CultureInfo object</returns>
		public static CultureInfo GetCultureInfoOrDefaultByName(string name)
		{
			return GetCultureInfoByName(name, true);
		}


		/// <summary>
		/// Shared lookup for both public overloads. Both names are trimmed and compared ignoring
		/// case, so " EN-us " finds en-US. A null or empty name skips the search.
		/// </summary>
		private static CultureInfo GetCultureInfoByName(string name, bool orDefaultCultureInfo)
{
    CultureInfo ci = null;
    if (!string.IsNullOrEmpty(name))
    {
        try 
        {
            ci = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(e
                => String.Equals(e.Name.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
        }
        catch (OutOfMemoryException) 
        { 
            // Out-of-memory is rethrown. Any other failure during the search is only traced and
            // treated as no match.
            throw; 
        }
        catch
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "No such culture name ({0}) exists", name));
        }
    }
    
    // The en-US fallback applies only when the caller asked for it; otherwise an unknown name
    // returns null.
    if (ci == null && orDefaultCultureInfo)
        ci = DEFAULT_CULTUREINFO;

    return ci;
}
	}
}
