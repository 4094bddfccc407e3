using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using VideoOS.Configuration;

namespace VideoOS.Common.DriverResources
{
    /// <summary>Contains all the driver resourcess</summary>
    /// <remarks>
    /// <para>
    /// The driver names are read through a resource manager over the embedded drivers resources and
    /// their culture specific satellite assemblies.
    /// </para>
    /// <para>
    /// Entries are queried by their guid name and the localized resource is returned.
    /// </para></remarks>
    public static class DriverResourcesLookup
    {
        /// <summary>
        /// Gets the resource manager for all the driver resources
        /// </summary>
        /// <returns>
        ///  resource manager that encapsulates all the driver files 
        /// </returns>
        public static ResourceManager getResourceManager()
        {
            return _driverResources;
        }

        /// <summary>
        /// Retrieves the value of the specified string resource using the current thread's UI culture. This is a convenenet passthru to
        /// the innner resources. If the lookup fails, an empty string is returned.
        /// </summary>
        /// <param name="guid"> Guid that was generated for the display name </param>
        /// <returns>
        /// The value of the resource localized for the caller's current UI culture.
        /// </returns>
        public static string GetDisplayNameByGuid(string guid)
        {
            // Reads the UI culture, not CurrentCulture, so the lookup follows the user's display
            // language rather than number and date formatting.
            CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
            return GetDisplayNameByGuid(guid, ci);
        }

        /// <summary>
        /// Retrieves the value of the specified string resource using the specified culture name. This is a convenenet passthru to
        /// the innner resources. If the lookup fails, an empty string is returned.
        /// </summary>
        /// <param name="guid"> Guid that was generated for the display name </param>
        /// <param name="cultureName"> Culture name to load</param>
        /// <returns>
        /// The value of the resource localized for the specified culture, or the caller's current UI culture.
        /// </returns>
        public static string GetDisplayNameByGuid(string guid, string cultureName)
        {
            CultureInfo ci = null;
            // A null or empty name leaves ci null, and the lookup then uses the thread's UI
            // culture.
            if (!string.IsNullOrEmpty(cultureName)) //blank culture means use local thread culture
            {
                // An unknown or malformed name is only traced; ci stays null, so the call falls
                // back to the thread's UI culture instead of failing.
                try
                {
                    ci = new CultureInfo(cultureName);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Culture name({0}) is not supported. Error: {1}",cultureName,ex.Message));
                }
            }
            return GetDisplayNameByGuid(guid, ci);
        }

        /// <summary>
        /// Retrieves the value of the specified string resource using the specified culture . This is a convenenet passthru to
        /// the innner resources. If the lookup fails, an empty string is returned.
        /// </summary>
        /// <param name="guid"> Guid that was generated for the display name </param>
        /// <param name="culture"> CultureInfo to load the resources </param>
        /// <returns>
        /// The value of the resource localized for the specified culture. If you don't pass
        /// a value to culture, the culture comes from the CurrentUICulture property of the current thread.
        /// </returns>
        public static string GetDisplayNameByGuid(string guid, CultureInfo culture)
        {
            // Starts empty so that a null or empty guid, or a lookup that throws, returns an empty
            // string instead of propagating the error.
            string name = string.Empty;
            if (!string.IsNullOrEmpty(guid))
            {
                try
                {
                    // A null culture makes the resource manager use the thread's CurrentUICulture,
                    // which is what the other overloads rely on.
                    name = _driverResources.GetString(guid, culture);
                }
                catch (Exception ex)
                {
                    // Failures are traced and swallowed, so callers cannot tell a failed lookup
                    // from an entry that is empty.
                    System.Diagnostics.Trace.WriteLine(string.Format("Failed to look up driver resource by guid({0}). Error: {1} ",guid,ex.Message));
                }
            }
            return name;
        }

        // driver name resource object
        private static ResourceManager _driverResources = new ResourceManager(string.Format("{0}.DriversResources.drivers", typeof(DriverResourcesLookup).Namespace), Assembly.GetExecutingAssembly());

    }
}
