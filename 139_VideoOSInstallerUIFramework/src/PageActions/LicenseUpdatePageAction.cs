/*
 * Decides whether the license update page is activated, using values read from and written to
 * GlobalData. When an encrypted license path is set and the upgrade helper finds a newer version
 * name, that name is stored and BeforeActivatePage returns true. Otherwise it looks for a
 * "license.lic.new" file in the folder of NEW_SLC_PATH and, if found, records that file as LICENSE
 * and flags the update as not required. Any exception during the check is logged as a warning and
 * the method returns false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.UI.Framework.PageActions
{
    /// <summary>
    /// Upgrade License page
    /// </summary>
    public class LicenseUpdatePageAction : PageSetupActionsBase
    {
        /// <summary>
        /// Gets Page name
        /// </summary>
        public override string PageName
        {
            get
            {
                return "LicenseUpdatePage";
            }
        }

        /// <summary>
        /// Before Activate Page
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <returns>To skip the page or not</returns>
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            // The wait cursor is disposed when the block exits, including through the early
            // return.
            using (var wc = new ShowWaitCursor())
            {
                string latestLicensePath;
                // Without ENRYPTED_SLC nothing is checked and the method returns false.
                if (GlobalData.TryGetValue("ENRYPTED_SLC", out latestLicensePath) == true)
                {
                    try
                    {
                        using (var licService = new LicenseUpgradeHelper(GlobalData.InstallationRegistryPath.ProductId, latestLicensePath))
                        {
                            var latestVersion = string.Empty;
                            // A found version is stored under UPDATE_TO_PRODUCTNAME; the using
                            // block disposes the helper before the true result is returned.
                            if (licService.TryGetLatestMeltaLioVersionName(out latestVersion))
                            {
                                GlobalData.SetValue("UPDATE_TO_PRODUCTNAME", latestVersion, "LicenseUpdatePageAction.BeforeActivatePage()");
                                return true;
                            }
                            else
                            {
                                string NewLicenseLocation = string.Empty;
                                if (GlobalData.TryGetValue("NEW_SLC_PATH", out NewLicenseLocation))
                                {
                                    string FolderPath = string.Empty;
                                    // Both conditions must hold: the new license file exists next
                                    // to NEW_SLC_PATH, and the failed lookup left no version name.
                                    if (CheckLicensenNewFile(NewLicenseLocation, out FolderPath) && string.IsNullOrEmpty(latestVersion))
                                    {
                                        LogManager.Write(string.Format("License upgrade is not required because it has been updated already"), TraceEventType.Information);
                                        GlobalData.SetValue("LICENSE", Path.Combine(FolderPath, "license.lic.new"), "LicenseUpdatePAgeLocation.BeforeActivate()");
                                        GlobalData.SetValue("UPDATE_LECENSE_NOT_REQUIRED", "true", "LicenseUpdatePAgeLocation.BeforeActivate()");
                                    }
                                    // A version name left by the failed lookup only produces a log
                                    // entry; no settings are changed.
                                    if (!string.IsNullOrEmpty(latestVersion))
                                    {
                                        LogManager.Write(string.Format("License upgrade is not required so old license will be reused '{0}'. New product name '{1}' ", NewLicenseLocation, latestVersion), TraceEventType.Information);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is logged, and control falls through to the
                        // false result.
                        LogManager.Write("License Update exited with exception: " + ex.Message, TraceEventType.Warning);
                    }
                }

            }
            // Every path except a found newer version ends here.
            return false;
        }

        private bool CheckLicensenNewFile(string licLocation, out string path)
        {
            // For "C:\lic\x.slc" this checks "C:\lic\license.lic.new"; a null or empty directory
            // makes the check fail.
            path = Path.GetDirectoryName(licLocation);
            if (!string.IsNullOrEmpty(path) && File.Exists(Path.Combine(path, "license.lic.new")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Before Leave Page
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <returns>Before leave page</returns>
        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            // Leaving the page is always allowed and writes no settings.
            return true;
        }
    }
}
