/*
 * Builds the entries of the component selection page and their starting check states.
 * CollectComponentsExecuteSequence resolves each package's condition and visibility from the
 * configured execute sequence, applying the current trek's customisation.
 * GenerateVisibleComponentList keeps packages whose target platform fits and that are not hidden.
 * It asks the installation-state provider whether each one is installed, first under the current
 * source directory, then under a previous installation's source. The resulting ComponentHelper
 * list is what GetInitialState and GetInitialStateRecommended turn into checkbox states.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Description;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Providers;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.UI
{
    public static class ComponentsPageHelper
    {
        public const string WarningSymbol = "⚠";

        /// <summary>
        /// Get initial Checkstate for defined component
        /// </summary>
        /// <param name="componentHelper"></param>
        /// <returns></returns>
        public static CheckState GetInitialState(ComponentHelper componentHelper)
        {
            // Only an existing installation pre-checks the box; the component's condition plays no
            // part here.
            if (componentHelper.IsAlreadyInstalled)
            {
                return CheckState.Checked;
            }

            return CheckState.Unchecked;
        }

        /// <summary>
        /// Get initial Checkstate for defined component when Recommended Install Components radio button is selected
        /// </summary>
        /// <param name="componentHelper"></param>
        /// <returns></returns>
        public static CheckState GetInitialStateRecommended(ComponentHelper componentHelper)
        {
            // Mandatory and Recommended components are pre-checked along with installed ones; any
            // other condition stays unchecked unless installed.
            if (componentHelper.IsAlreadyInstalled ||
                componentHelper.Condition == ConditionType.Mandatory ||
                componentHelper.Condition == ConditionType.Recommended)
            {
                return CheckState.Checked;
            }

            return CheckState.Unchecked;
        }


        /// <summary>
        /// Generates: List of visible components with determined installed state 
        /// </summary>
        /// <returns>List of VisibleComponentProperties</returns>
        internal static List<ComponentHelper> GenerateVisibleComponentList(InstallerManager installerManager, IInstallationStateProvider installationStateProvider)
        {
            var visibleComponents = new List<ComponentHelper>();
            // Without a TRECK_ID parameter the trek is null and no trek customisation applies.
            var currentTrek = installerManager.Parameters.TryGetValue("TRECK_ID", out var tmp) ? tmp : null;
            var visibilityConditions = CollectComponentsExecuteSequence(installerManager, currentTrek);
            // Enum member names compared with the upper-cased target platform, so a package
            // targeting "all" or "upgrade" in any letter case is allowed on every platform.
            var supportedPlatform = Enum.GetName(typeof(PlatformType),PlatformType.ALL);
            var upgradePlatform = Enum.GetName(typeof(PlatformType),PlatformType.UPGRADE);
            foreach (InstallerPackageType package in installerManager.InstallerConfig.InstallerPackages)
            {
                var targetPlatform = package.ProductManifest.PackageData.ProductInfo.TargetPlatform.ToUpper(CultureInfo.InvariantCulture);
                // Otherwise the upper-cased target must equal the installer's platform text
                // exactly.
                var allowedPlatform = (targetPlatform == upgradePlatform || 
                                       targetPlatform == installerManager.Platform.ToString() ||
                                       targetPlatform == supportedPlatform);

                if (!allowedPlatform)
                {
                    continue;
                }
                
                // Every platform-allowed package needs an entry in the execute sequence; the
                // dictionary indexer throws KeyNotFoundException otherwise.
                var isVisible = visibilityConditions[package.ID].Visibility != VisibilityType.Hidden;

                if (!isVisible)
                    continue;

                var installationState = false;
                var installedByThisSource = false;
                string productName = null;
                // The first check uses the current source directory and install record; the
                // previous-installation branch below replaces both.
                string packageDirectory = installerManager.CurrentDirectory;
                var installedComponents = installerManager.InstallInfo.InstalledPackages;

                // Check if component has alredy installed in current directory (uninstall & upgrade support).
                if (IsComponentPreviouslyInstalled(installerManager, package, installationStateProvider, packageDirectory, ref productName))
                {
                    // Package is installed.
                    installationState = true;

                    // Being installed is not enough: the package ID must also be in this source's
                    // installed list to count as installed by this source.
                    if (installedComponents.Any(p => p.ID == package.ID))
                    {
                        // Installation Terms: Previous or upgraded 
                        installedByThisSource = true;
                        LogManager.Write($"Component page: {package.ProductManifest.PackageData.DisplayName} installed by this source");
                    }
                }

                // Runs when nothing was found installed, or when a copy was found that is not
                // listed in the current install record.
                if (!installedByThisSource)
                { // A - Ordinary or Upgrade installation  
                    if (installerManager.OldInstallInfo != null)
                    {
                        // SingleOrDefault gives null when the old configuration has no package
                        // with this ID and throws if it has more than one.
                        var oldPackage = installerManager.OldInstallationParams.InstallerConfiguration.InstallerPackages
                            .Where(p => p.ID == package.ID)
                            .SingleOrDefault();

                        packageDirectory = installerManager.OldInstallationParams.InstallerSourceDir;
                        installedComponents = installerManager.OldInstallInfo.InstalledPackages;

                        // productName is passed by ref to both checks, so either call may update
                        // it.
                        if (oldPackage != null && IsComponentPreviouslyInstalled(installerManager, oldPackage, installationStateProvider, packageDirectory, ref productName))
                        {
                            // Package is installed.
                            installationState = true;

                            if (installedComponents.Any(p => p.ID == oldPackage.ID))
                            {
                                LogManager.Write($"Component page: {package.ProductManifest.PackageData.DisplayName} installed by a previous version of this source");
                                // Installation Terms: A
                                installedByThisSource = true;
                            }
                        }
                    }
                }

                // No PackageConfig gives an empty description; GetDescription gives null when no
                // description matches the installer language.
                string description = package.ProductManifest.PackageConfig != null ?
                    GetDescription(installerManager, package.ProductManifest.PackageConfig) :
                    string.Empty;

                // installedByThisSource becomes FoundAsInstalledPackage, so a component that is
                // installed but listed in neither install record shows as ExternalComponent.
                var visibleComponent = new ComponentHelper(package.ID, package.ProductManifest.PackageData.DisplayName, description, visibilityConditions[package.ID].Condition, installationState, installedByThisSource);

                visibleComponents.Add(visibleComponent);
            }

            return visibleComponents;
        }

        /// <summary>
        /// Resolved condition and visibility of one package for the current trek.
        /// </summary>
        public struct VisibilityCondition
        {
            public ConditionType Condition;
            public VisibilityType Visibility;
        }

        public static Dictionary<string, VisibilityCondition> CollectComponentsExecuteSequence(InstallerManager installerManager, string currentTrek)
        {
            //Read components from configuration into a Dictionary
            Dictionary<string, VisibilityCondition> visibilityConditions = new Dictionary<string, VisibilityCondition>();
            // Assigning through the indexer means a later reference with the same ID replaces an
            // earlier one.
            foreach (var packageRefType in installerManager.InstallerConfig.InstallExecuteSequence)
            {
                if (currentTrek != null)
                {
                    if (packageRefType.TrekCustomisations != null)
                    {
                        TrekCustomisationsTypeTrekCustomisation trekCustomisation = null;

                        // The first customisation whose TrekId matches the current trek wins.
                        foreach (var customTrek in packageRefType.TrekCustomisations)
                        {
                            if (customTrek.TrekId == currentTrek)
                            {
                                trekCustomisation = customTrek;
                                break;
                            }
                        }

                        if (trekCustomisation != null)
                        {
                            // Each field is overridden only when its Specified flag is set; e.g. a
                            // customisation that sets only Condition takes that Condition and
                            // keeps the reference's own Visibility.
                            visibilityConditions[packageRefType.ID] = new VisibilityCondition()
                            {
                                Condition = trekCustomisation.ConditionSpecified ? trekCustomisation.Condition : packageRefType.Condition,
                                Visibility = trekCustomisation.VisibilitySpecified ? trekCustomisation.Visibility : packageRefType.Visibility
                            };
                        }
                        else
                        {
                            visibilityConditions[packageRefType.ID] = new VisibilityCondition()
                            {
                                Condition = packageRefType.Condition,
                                Visibility = packageRefType.Visibility
                            };
                        }
                    }
                    else
                    {
                        visibilityConditions[packageRefType.ID] = new VisibilityCondition()
                        {
                            Condition = packageRefType.Condition,
                            Visibility = packageRefType.Visibility
                        };
                    }
                }
                else
                {
                    visibilityConditions[packageRefType.ID] = new VisibilityCondition()
                    {
                        Condition = packageRefType.Condition,
                        Visibility = packageRefType.Visibility
                    };
                }
            }

            return visibilityConditions;
        }

        public static bool IsComponentPreviouslyInstalled(InstallerManager installerManager, InstallerPackageType package, IInstallationStateProvider installationStateProvider, string workingPath, ref string productName)
        {
            // The provider gets an empty product code and the path of the package's first primary
            // file under workingPath, so PrimaryFile needs at least one entry.
            ComponentInstalledHelper.InstallationState installationState = installationStateProvider.ComponentIsInstalled(string.Empty, Path.Combine(workingPath, package.ProductManifest.PackageData.PrimaryFile[0]), ref productName);

            // Installed by this source or by another source both count as installed; every other
            // state returns false.
            if (installationState == ComponentInstalledHelper.InstallationState.InstalledByThisSource || installationState == ComponentInstalledHelper.InstallationState.InstalledByOtherSource)
            {
                    LogManager.Write($"Component page: Found installation existing {package.ProductManifest.PackageData.DisplayName}.");
                    return true;
            }

            return false;
        }
        
        public static string GetDescription(InstallerManager installerManager, PackageConfig packageConfig)
        {
            string description = null;

            // The first description whose Language equals the installer language wins; the result
            // is null when none matches or the list is empty.
            foreach (PackageDescriptionType packageDescription in packageConfig.PackageDescriptions)
            {
                if (packageDescription.Language == installerManager.InstallInfo.InstallerLanguage)
                {
                    description = packageDescription.Description;
                    break;
                }
            }

            return description;
        }

        public static string AppendWarningSymbols(string text)
        {
            // Example: "Disk" becomes "⚠ Disk ⚠".
            return WarningSymbol + " " + text + " " + WarningSymbol;
        }
    }
}
