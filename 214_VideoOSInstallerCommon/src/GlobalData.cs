using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common
{
    /// <summary>
    /// Class containing the global data of the installation. 
    /// An object of this class can be accessed in all Forms inside the installer.
    /// </summary>
    public static class GlobalData
    {
        #region Nested Types
        /// <summary>
        /// Both values stay null until SetInstallationRegirstryPath is called.
        /// </summary>
        public static class InstallationRegistryPath
        {
            private const string _unformattedInstallationRegPath = @"SOFTWARE\{0}\Installation\{1}";

            private static string _installationRegirstryPath;
            private static string _productId;

            public static string InstallationRegirstryPath
            {
                get { return _installationRegirstryPath; }
            }

            public static string ProductId
            {
                get { return _productId; }
            }

            public static void SetInstallationRegirstryPath(string id)
            {
                _productId = id;
                // Example: id "X1" gives SOFTWARE\<CompanyName>\Installation\X1. This also creates
                // OemHelper on first use.
                _installationRegirstryPath = string.Format(CultureInfo.CurrentCulture, _unformattedInstallationRegPath, GlobalData.OemHelper.CompanyName, id);
            }
        }

        public static class Constants
        {
            public const string ExistingDatabaseName = "Surveillance";
        }
        #endregion


        #region fields

        /// <summary>
        /// Holder for the OemHelper (To Prevent heavy object creation).
        /// </summary>
        private static System.Lazy<OemHelper> _oemHelper = new System.Lazy<OemHelper>(
             () =>
             {
                 // Created on the first OemHelper access. Lazy's default mode is thread-safe, so
                 // only one instance is ever built.
                 return new OemHelper();
             });

        #endregion

        static GlobalData()
        {
            // Settings starts empty; it can only become null through the public setter.
            Settings = new List<IPackageParameter>();
        }

        /// <summary>
        /// Gets or sets the read only settings.
        /// </summary>
        /// <value>
        /// The read only settings.
        /// </value>
        public static List<IPackageParameter> Settings { get; set; }

        /// <summary>
        /// Exports Settings as a dictionary (sorted by Target).
        /// </summary>
        public static Dictionary<string, string> ToDict()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            foreach (var par in Settings)
            {
                // For duplicate targets the last one wins. Keys are case-sensitive here, unlike
                // the lookups below, so "A" and "a" are both kept.
                ret[par.Target] = par.Value;
            }

            return ret;
        }

        /// <summary>
        /// Determines whether the specified parameter name has parameter.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <returns>
        ///   <c>true</c> if the specified parameter name has parameter; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasParameter(string paramName)
        {
            // Matching ignores case. A null Target in the list throws.
            return Settings.Any((p) => p.Target.Equals(paramName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the parameters value if parameter is present.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static bool TryGetValue(string paramName, out string value)
        {
            var search = Settings.FirstOrDefault((p) => p.Target.Equals(paramName, StringComparison.OrdinalIgnoreCase));
            // Value is empty both when the parameter is missing and when its value is null; only
            // the return value tells the two apart.
            value = search?.Value ?? string.Empty;
            return search != null;
        }

        /// <summary>
        /// Gets the value of the parameter as boolean.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <returns></returns>
        public static bool GetValueAsBoolean(string paramName)
        {
            var search = Settings.FirstOrDefault((p) => p.Target.Equals(paramName, StringComparison.OrdinalIgnoreCase));

            bool val = false;
            // Missing, empty or anything other than true/false in any case gives false.
            if (!bool.TryParse(search?.Value, out val))
                return false;

            return val;
        }

        /// <summary>
        /// Gets the value of the parameter as nullable bool.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <returns></returns>
        public static bool? GetValueAsNullableBoolean(string paramName)
        {
            var search = Settings.FirstOrDefault((p) => p.Target.Equals(paramName, StringComparison.OrdinalIgnoreCase));

            // Three outcomes: missing or empty gives null, unparsable gives false, otherwise the
            // parsed value.
            if (search == null || string.IsNullOrEmpty(search.Value))
                return null;

            bool val;
            if (!bool.TryParse(search?.Value, out val))
                return false;

            return val;
        }

        public static OemHelper OemHelper
        {
            get
            {
                return _oemHelper.Value;
            }
        }

        public static string PublisherKey
        {
            get
            {
                // Gives SOFTWARE\<CompanyName>.
                return Path.Combine("SOFTWARE", GlobalData.OemHelper.CompanyName);
            }
        }

        public static string ManufacturerInfoReg
        {
            get
            {
                return Path.Combine(GlobalData.PublisherKey, @"Installation\ManufacturerInfo");
            }
        }

        /// <summary>
        /// Adds the parameter value (adds the parameter if not found, else modify it).
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <param name="location">Location of the parameter call.</param>
        /// <remarks><paramref name="location" /> is only for log purpose. Call this method with "Classname.Methodname" syntax. </remarks>
        public static void SetValue(string paramName, string value, string location)
        {
            // Masks values whose name contains "password" or "secret" in any case, or equals
            // ENRYPTED_SLC exactly.
            string printvalue = paramName.ToLower().Contains("password") || paramName.ToLower().Contains("secret") || paramName.Equals("ENRYPTED_SLC") ? "****" : value;
            // Hardware lists are logged as empty text. This match is case-sensitive.
            printvalue = new[] { "ScannedHardware", "SelectedHardware", "AddedHardware", "ConfiguredHardware" }.Any(c => paramName.Contains(c)) ? "" : printvalue;

            foreach (var package in Settings)
            {
                // Only the first case-insensitive match is updated, and it keeps its existing name
                // casing.
                if (package.Target.Equals(paramName, StringComparison.OrdinalIgnoreCase))
                {
                    package.Value = value;
                    LogManager.Write(string.Format(CultureInfo.CurrentCulture, "Parameter '{0}' was changed to '{1}' from '{2}' ", paramName, printvalue, location), System.Diagnostics.TraceEventType.Information);
                    return;
                }
            }
            LogManager.Write(string.Format(CultureInfo.CurrentCulture, "Parameter '{0}' was added with value '{1}' from '{2}' ", paramName, printvalue, location), System.Diagnostics.TraceEventType.Information);
            // New entries keep paramName exactly as given.
            Settings.Add(new PackageParameter(paramName, value));
        }

        /// <summary>
        /// Removes the parameter if found.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        public static void RemoveValue(string paramName)
        {
            // Matching is case-sensitive, unlike SetValue. Returning right after Remove stops the
            // foreach before the changed list makes it throw.
            foreach (var package in Settings)
            {
                if (package.Target == paramName)
                {
                    Settings.Remove(package);
                    return;
                }
            }
        }
    }
}
