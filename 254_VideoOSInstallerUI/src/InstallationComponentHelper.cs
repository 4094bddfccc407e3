/*
 * Builds lists of display names of visible components for the installer pages. Both public methods
 * first map each InstallExecuteSequence entry from pack ID to visibility, and packs marked hide
 * are skipped. The install variant lists packs recorded as installed in InstallInfo, taking names
 * from InstallerPackages and adding each ID once. The modify variant lists installed packs that
 * SequenceManager has not queued for uninstall. It then adds packs not yet installed that are
 * either queued for install or reported by ComponentIsInstalled as not installed or installed by
 * this source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.FormsSupport;

namespace VideoOS.Installer.UI
{
    public static class InstallationComponentHelper
    {
        public static IEnumerable<string> GetInstalledComponentsOnModify()
        {
            Dictionary<string, VisibilityType> packages = GetPackages();
            return GetAllComponentList(packages);
        }

        public static IEnumerable<string> GetInstalledComponentsOnInstall()
        {
            var packages = GetPackages();
            return GetCurrentInstalledComponents(packages);
        }

        private static Dictionary<string, VisibilityType> GetPackages()
        {
            var packages = new Dictionary<string, VisibilityType>();
            foreach (var pack in InstallerManager.Instance.InstallerConfig.InstallExecuteSequence)
            {
                // Indexer assignment means a repeated ID keeps its last visibility instead of
                // throwing.
                packages[pack.ID] = pack.Visibility;
            }

            return packages;
        }

        #region Get Modify page components

        private static List<string> GetCurrentInstalledComponents(Dictionary<string, VisibilityType> packages)
        {
            List<string> names = new List<string>();
            List<string> packIds = new List<string>();
            // A null installed list gives an empty result.
            if (InstallerManager.Instance.InstallInfo.InstalledPackages != null)
            {
                foreach (PackageRefType packageRefType in InstallerManager.Instance.InstallInfo.InstalledPackages)
                {
                    foreach (InstallerPackageType pack in InstallerManager.Instance.InstallerConfig.InstallerPackages)
                    {
                        // Each matching installed ID must be present in the visibility map or the
                        // indexer throws; packIds keeps an ID from being listed twice when it
                        // repeats in either list.
                        if (pack.ID == packageRefType.ID && packages[pack.ID] != VisibilityType.hide &&
                            !packIds.Contains(packageRefType.ID))
                        {
                            names.Add(pack.ProductManifest.PackageData.DisplayName);
                            packIds.Add(packageRefType.ID);
                        }
                    }
                }
            }

            return names;
        }

        private static List<string> GetAllComponentList(Dictionary<string, VisibilityType> packages)
        {
            List<string> names = new List<string>();
            Dictionary<string, InstallerPackageType> allPacks = new Dictionary<string, InstallerPackageType>();
            foreach (var pack in InstallerManager.Instance.InstallerConfig.InstallerPackages)
            {
                // When IDs repeat, the last package with that ID is the one used.
                allPacks[pack.ID] = pack;
            }

            foreach (PackageRefType packageRefType in InstallerManager.Instance.InstallInfo.InstalledPackages)
            {
                // Installed packs stay listed unless SequenceManager has queued them for
                // uninstall, and here each ID must exist in allPacks and in the visibility map.
                if (packages[packageRefType.ID] != VisibilityType.hide &&
                    !InstallerManager.Instance.SequenceManager.UninstalledPackages.Contains(packageRefType.ID))
                {
                    names.Add(allPacks[packageRefType.ID].ProductManifest.PackageData.DisplayName);
                }
            }

            foreach (PackageRefType packageRefType in InstallerManager.Instance.InstallInfo.NotInstalledPackages)
            {
                if (packages[packageRefType.ID] != VisibilityType.hide && allPacks.ContainsKey(packageRefType.ID))
                {
                    InstallerPackageType sePackage = allPacks[packageRefType.ID];
                    string displayName = null;
                    // The detection may fill displayName through the ref argument; the file
                    // checked is the first primary file joined to the current directory.
                    ComponentInstalledHelper.InstallationState state = ComponentInstalledHelper.ComponentIsInstalled(sePackage.ProductManifest.PackageData.ProductInfo.ProductCode, Path.Combine(InstallerManager.Instance.CurrentDirectory, sePackage.ProductManifest.PackageData.PrimaryFile[0]), ref displayName);
                    // A pack queued for install counts as installed, whatever the detected state
                    // says.
                    if (InstallerManager.Instance.SequenceManager.InstalledPackages.Contains(packageRefType.ID))
                    {
                        // If pack was set for install, lets write installed for modify too
                        names.Add(allPacks[packageRefType.ID].ProductManifest.PackageData.DisplayName);
                    }
                    else if (state == ComponentInstalledHelper.InstallationState.NotInstalled || state == ComponentInstalledHelper.InstallationState.InstalledByThisSource)
                    {
                        // Example: with Publisher "Pub", a detected "Pub Client" becomes "Client";
                        // a null name, or one without the publisher, falls back to the manifest
                        // display name.
                        if (displayName != null && displayName.Contains(InstallerManager.Instance.InstallerConfig.InstallerInfo.Publisher))
                            displayName = displayName.Replace(
                                String.Format(CultureInfo.InvariantCulture, "{0} ", InstallerManager.Instance.InstallerConfig.InstallerInfo.Publisher), "");
                        else
                            displayName = allPacks[packageRefType.ID].ProductManifest.PackageData.DisplayName;
                        // Packs in any other detected state are left out of the list.
                        names.Add(displayName); 
                    }
                }
            }

            return names;
        }
        #endregion
    }
}
