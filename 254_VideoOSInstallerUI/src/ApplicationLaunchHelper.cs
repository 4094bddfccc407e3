/*
 * Launches programs once installation is done, using values from the manager's Parameters
 * collection. Both public OpenClientAction overloads check the manager and pass an executable name
 * to OpenClient. That name comes either from the "Run Application" parameter or from the caller.
 * OpenClient joins the name to the TARGETDIR parameter and starts the file if it exists. If the
 * named pack targets x64, it first drops a " (x86)" marker from that folder.
 * OpenGettingStartedAction builds a path from the "Getting Started" parameter, may insert the
 * LANGUAGE parameter, and expands bracketed parameter names before starting the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.FormsSupport;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Presents the Application Launch options
    /// </summary>
    public static class ApplicationLaunchHelper
    {
        #region OpenClient
        /// <summary>
        /// Open Client application for the specified Pack
        /// </summary>
        public static void OpenClientAction(string dependentPackId, InstallerManager installerManager)
        {
            if (installerManager == null)
                throw new ArgumentNullException("installerManager");

            // The executable name is read from the "Run Application" parameter, while the other
            // overload lets the caller choose it.
            OpenClient(dependentPackId, installerManager.Parameters["Run Application"], installerManager);
        }

        /// <summary>
        /// Open Client application for the specified Pack
        /// </summary>
        public static void OpenClientAction(string dependentPackId, string runApp, InstallerManager installerManager)
        {
            if (installerManager == null)
                throw new ArgumentNullException("installerManager");

            OpenClient(dependentPackId, runApp, installerManager);
        }

        /// <summary>
        /// Open Client application for the specified Pack
        /// </summary>
        private static void OpenClient(string dependentPackId, string runApp, InstallerManager installerManager)
        {
            if (installerManager == null)
                throw new ArgumentNullException("installerManager");

            // Assuming Client installation path. Installer.exe is put in Client folder!
            string showInstallLocation = installerManager.Parameters["TARGETDIR"];
            // Example: "C:\Program Files (x86)\App" becomes "C:\Program Files\App" when the pack's
            // manifest says x64; a null, empty or unknown pack ID keeps the (x86) folder.
            if (showInstallLocation.Contains(" (x86)") && IsDependentPackage64(dependentPackId, installerManager))
                showInstallLocation = showInstallLocation.Replace(" (x86)", "");

            string exeFile = Path.Combine(showInstallLocation, runApp);
            // A missing executable is only logged as a warning, with no exception, so callers get
            // no signal that nothing was started.
            if (File.Exists(exeFile))
            {
                Process.Start(exeFile);
            }
            else
            {
                LogManager.Write(String.Format(CultureInfo.InvariantCulture, "Application path '{0}' doesn't exist.", exeFile), TraceEventType.Warning);
            }
        }

        /// <summary>
        /// Find out if the ID of the Pack have ProductInfo.TargetPlatform=x64
        /// </summary>
        private static bool IsDependentPackage64(string dependentPackId, InstallerManager installerManager)
        {
            // The first package whose ID matches decides the result; both sides are upper-cased
            // with the invariant culture, so "x64" and "X64" both count as 64-bit.
            if (!String.IsNullOrEmpty(dependentPackId))
                foreach (InstallerPackageType installerPackage in installerManager.InstallerConfig.InstallerPackages)
                    if (installerPackage.ID == dependentPackId)
                        return installerPackage.ProductManifest.PackageData.ProductInfo.TargetPlatform.ToUpper(CultureInfo.InvariantCulture) == PlatformType.x64.ToString().ToUpper(CultureInfo.InvariantCulture);

            return false;
        }

        #endregion

        #region OpenGettingStarted
        /// <summary>
        /// Open GettingStarted application
        /// </summary>
        public static void OpenGettingStartedAction(
            InstallerManager installerManager)
        {
            if (installerManager == null)
                throw new ArgumentNullException("installerManager");

            string appString;
            // With a placeholder, "GettingStarted_{0}.pdf" and LANGUAGE "en" give
            // "GettingStarted_en.pdf"; without one the parameter is used unchanged.
            if (installerManager.Parameters["Getting Started"].Contains("{0}")) // Language add file naming like: GettingStartup_{0}.pdf
            {
                appString = String.Format(CultureInfo.InvariantCulture, 
                    installerManager.Parameters["Getting Started"], installerManager.Parameters["LANGUAGE"]);
            }
            else
            {
                appString = installerManager.Parameters["Getting Started"];
            }

            Process.Start(ExpandParameters(appString, installerManager));
        }

        /// <summary>
        /// Expand Installer Parameters in string
        /// </summary>
        private static string ExpandParameters(string inString, InstallerManager installerManager)
        {
            string workStr = inString;
            // Keys are replaced in the dictionary's enumeration order, so a value that itself
            // holds "[OtherKey]" is only expanded if that key comes later.
            foreach (KeyValuePair<string,string> kv in installerManager.Parameters)
            {
                // Example: "[TARGETDIR]\Guide.pdf" with TARGETDIR "C:\App" becomes
                // "C:\App\Guide.pdf"; the search and replacement ignore case.
                string searchParam = string.Format(CultureInfo.InvariantCulture, "[{0}]", kv.Key);
                if (workStr.IndexOf(searchParam, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Regex.Escape makes the brackets literal, doubling "$" stops the value being
                    // read as a substitution reference, and a null value is replaced by an empty
                    // string.
                    workStr = Regex.Replace(workStr, Regex.Escape(searchParam), (kv.Value ?? string.Empty).Replace("$", "$$"), RegexOptions.IgnoreCase);
                }
            }
            return workStr;
        }
        #endregion
    }
}
