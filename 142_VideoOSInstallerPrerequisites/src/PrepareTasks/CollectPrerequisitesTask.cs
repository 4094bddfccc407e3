/*
 * Decides which installer packages will actually run and gathers their prerequisites and
 * installation task plugins into the shared PrerequisiteInfo. DoRun first records each package's
 * condition from the install execute sequence, then walks the configured packages: it loads each
 * prerequisite's manifest from disk, validates the list and checks the package's install
 * conditions against the recorded conditions. Packages that pass contribute prerequisites and
 * plugin adapters, while packages whose conditions all fail are switched to Skip in both the
 * install and uninstall sequences. In modify mode only the package IDs given to the constructor
 * are considered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    public class CollectPrerequisitesTask : InstallerTask
    {
        /// <summary>
        /// Per-package parameter lists keyed by package ID, attached to a package's task plugin
        /// adapter when an entry exists.
        /// </summary>
        protected Dictionary<string, List<IPackageParameter>> _packageParameters;
        protected InstallerConfig _installerConfig;
        protected PrerequisiteInfo _prerequisiteInfo;

        /// <summary>
        /// Set only by the modify-mode constructor, which is also the only one that turns on
        /// _isModifyMode, so DoRun reads it only in that mode.
        /// </summary>
        List<string> _packagesToInstall;
        private bool _isModifyMode;

        public CollectPrerequisitesTask(string targetDir, Dictionary<string, List<IPackageParameter>> parameters, InstallerConfig installerConfig, PrerequisiteInfo prerequisiteInfo)
        {
            TargetDir = targetDir;
            _packageParameters = parameters;
            _installerConfig = installerConfig;
            _prerequisiteInfo = prerequisiteInfo;
            _packagesToInstall = null;
            MaximumProgress = 0;

        }

        /// <summary>
        /// Leaves every field unset; _installerConfig and _prerequisiteInfo must be assigned before
        /// DoRun runs.
        /// </summary>
        public CollectPrerequisitesTask()
        {
        }

        public CollectPrerequisitesTask(string targetDir, InstallerConfig installerConfig, List<string> packagesToInstall, Dictionary<string, List<IPackageParameter>> parameters, PrerequisiteInfo prerequisiteInfo)
        {
            TargetDir = targetDir;
            _packageParameters = parameters;
            _installerConfig = installerConfig;
            _packagesToInstall = packagesToInstall;
            _prerequisiteInfo = prerequisiteInfo;
            _isModifyMode = true;
        }

        public override bool RunInHardwareManufacturerMode => true;
        public override bool RunInFinalizeMode => false;

        protected override void DoRun()
        {
            var progressStep = 0;
            Dictionary<string, ConditionType> packageState = new Dictionary<string, ConditionType>();

            Status = TaskStatus.Running;

            Message = string.Format(Resources.Message_CollectPrerequisites);
            LogManager.Write(Message);

            MaximumProgress = 100;
            CurrentProgress = 0;
            NotifyObservers();

            CurrentProgress += 1;

            // packageState is a separate dictionary filled before the loop, so later Skip changes
            // made by SetConditionForThisPackage do not reach it, and every install condition is
            // judged against the starting conditions.
            foreach (var runStatus in _installerConfig.InstallExecuteSequence)
            {
                packageState[runStatus.ID] = runStatus.Condition;
            }


            // With 3 packages each step is 33, so progress ends at 1 + 99 = 100.
            progressStep = MaximumProgress / _installerConfig.InstallerPackages.Length;
            var validator = new PrerequisitesValidator();
            foreach (var installerPackage in _installerConfig.InstallerPackages)
            {
                if (_isModifyMode)
                {
                    // Unselected packages are skipped entirely in modify mode, including their
                    // progress step.
                    if (_packagesToInstall.Contains(installerPackage.ID) == false)
                    {
                        continue;
                    }
                    
                    // Manifests are loaded first, so the prerequisite entries collected below
                    // already hold their ManifestData.
                    LoadPrerequisiteXml(installerPackage);
                }
                else
                {
                    LoadPrerequisiteXml(installerPackage);
                }

                validator.Check(installerPackage.ProductManifest?.PackageData?.Prerequisites, installerPackage.Name);


                var chkInstallPackage = false;
                // Packages missing from the execute sequence, or already marked Skip there, are
                // neither collected nor changed; they only advance progress.
                if (packageState.ContainsKey(installerPackage.ID) &&
                    packageState[installerPackage.ID] != ConditionType.Skip)
                {
                    // Check if there is install condition for this package.
                    if (installerPackage.InstallConditions != null)
                    {
                        // The first satisfied condition includes the package: an Installed
                        // condition holds when the referenced ID is in the sequence and not
                        // skipped, and any other condition holds when the referenced ID is
                        // skipped. For example, a single Installed condition on ID A includes the
                        // package when A's condition is anything but Skip, and leads to Skip when
                        // A is skipped or absent.
                        foreach (var installcond in installerPackage.InstallConditions)
                        {
                            if (installcond.Condition == InstallStateType.Installed)
                            {
                                if (packageState.ContainsKey(installcond.ID))
                                {
                                    if (packageState[installcond.ID] != ConditionType.Skip)
                                    {
                                        chkInstallPackage = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (packageState.ContainsKey(installcond.ID))
                                {
                                    if (packageState[installcond.ID] == ConditionType.Skip)
                                    {
                                        chkInstallPackage = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A package without install conditions is always included.
                        chkInstallPackage = true;
                    }

                    if (chkInstallPackage)
                    {
                        if (installerPackage.ProductManifest?.PackageData?.Prerequisites != null)
                        {
                            foreach (var prerequisite in installerPackage.ProductManifest.PackageData.Prerequisites)
                            {
                                try
                                {
                                    // The first package to list a product code wins; later
                                    // duplicates are ignored.
                                    if (prerequisite != null && _prerequisiteInfo.Prerequisites.ContainsKey(prerequisite.ProductInfo.ProductCode) == false)
                                    {
                                        _prerequisiteInfo.Prerequisites[prerequisite.ProductInfo.ProductCode] = prerequisite;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failure on one prerequisite is logged and the rest of the
                                    // list is still collected.
                                    LogManager.Write(e);
                                }
                            }
                        }

                        if (installerPackage.InstallationTaskPlugin != null)
                        {
                            // Clears the plugin's installed flag and registers an adapter keyed by
                            // package ID with the manifest filename and, when supplied for this
                            // ID, the package parameters.
                            installerPackage.InstallationTaskPlugin.IsInstalled = false;
                            var taskPluginProperties = new InstallerTaskPluginProperties();
                            taskPluginProperties.Filename = installerPackage.ProductManifest.Filename;
                            taskPluginProperties.InstallationTaskPlugin = installerPackage.InstallationTaskPlugin;
                            if (_packageParameters.ContainsKey(installerPackage.ID))
                            {
                                taskPluginProperties.PackageParameters = _packageParameters[installerPackage.ID];
                            }
                            _prerequisiteInfo.InstallationTaskAdapter[installerPackage.ID] = taskPluginProperties;
                        }
                    }
                    else
                    {
                        // Every condition failed, so the package is marked Skip for both
                        // installing and uninstalling.
                        var skipCondition = ConditionType.Skip;
                        SetConditionForThisPackage(installerPackage, skipCondition);
                    }
                }


                CurrentProgress += progressStep;
                NotifyObservers();
            }

            MaximumProgress = 0;
            NotifyObservers();

            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
        }

        /// <summary>
        /// Updates only the first matching entry in each of the install execute sequence and the
        /// uninstaller sequencer; a package absent from a list leaves that list unchanged.
        /// </summary>
        private void SetConditionForThisPackage(InstallerPackageType installerPackage, ConditionType condition)
        {
            foreach (var runStatus in _installerConfig.InstallExecuteSequence)
            {
                if (installerPackage.ID == runStatus.ID)
                {
                    runStatus.Condition = condition;
                    break;
                }
            }

            foreach (var uninstallerPackage in _installerConfig.UninstallerInfo.UninstallerSequencer)
            {
                if (installerPackage.ID == uninstallerPackage.ID)
                {
                    uninstallerPackage.Condition = condition;
                    break;
                }
            }

        }

        /// <summary>
        /// For each prerequisite that names a manifest, builds the path TargetDir,
        /// InstallationFolder, Filename and loads it by format: Ms_Build through LoadPackage,
        /// Microsoft through LoadProduct; any other format leaves ManifestData untouched.
        /// Path.Combine drops TargetDir when the installation folder is rooted.
        /// </summary>
        private void LoadPrerequisiteXml(InstallerPackageType package)
        {
            string manifestFullPath = null;
            if (package.ProductManifest?.PackageData?.Prerequisites != null)
            {
                foreach (var prerequisite in package.ProductManifest.PackageData.Prerequisites)
                {
                    if (prerequisite.ProductInfo.ProductManifest != null)
                    {
                        try
                        {
                            manifestFullPath = Path.Combine(TargetDir, Path.Combine(prerequisite.ProductInfo.InstallationFolder, prerequisite.ProductInfo.ProductManifest.Filename));
                            if (prerequisite.ProductInfo.ProductManifest.Format == FormatType.Ms_Build)
                            {
                                prerequisite.ProductInfo.ProductManifest.ManifestData = InstallerConfigManager.LoadPackage(manifestFullPath);
                            }

                            if (prerequisite.ProductInfo.ProductManifest.Format == FormatType.Microsoft)
                            {
                                prerequisite.ProductInfo.ProductManifest.ManifestData = InstallerConfigManager.LoadProduct(manifestFullPath);
                            }
                        }
                        catch (Exception e)
                        {
                            // A manifest that fails to load is logged and left as it was, so the
                            // package is still processed.
                            LogManager.Write(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports success whatever DoRun did.
        /// </summary>
        protected override void PostRun()
        {
            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
        }
    }
}
