/*
 * Decides which prerequisites of an installation are missing and sorts them into what the
 * installer can install itself and what the user must get from the manufacturer. DoRun walks each
 * prerequisite in the prerequisite info, picks a check by manifest format, and hands the outcome
 * to ProceedPrerequisite, which fills the PackagesToInstall or PackagesCannotInstall dictionaries.
 * DoProductCheckPrerequisite dispatches each install check of a product to a matching
 * CheckPrerequisite overload: assembly, external program, system file, MSI product state, registry
 * value or registry file. Installation adapters are then asked to check themselves, and matching
 * installer packages are marked installed. Progress runs from 0 to 100 while observers are
 * notified, and MaximumProgress is reset to 0 once the task completes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Installer.ProductConfig;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer.Prerequisite;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    public partial class CheckPrerequisistesTask : Interfaces.InstallerTask
    {
        #region Public constructors

        /// <summary>
        /// Only the MSI handler is null-checked; a null prerequisite info or config is stored as is
        /// and only fails later when DoRun dereferences it.
        /// </summary>
        public CheckPrerequisistesTask(Interfaces.Msi.IClMsiHandler handlesClMsiHandler, InstallerConfig installerConfig,
            PrerequisiteInfo prerequisiteInfo)
        {
            if (handlesClMsiHandler == null)
                throw new ArgumentNullException("handlesClMsiHandler");
            ClMsiHandler = handlesClMsiHandler;
            _prerequisiteInfo = prerequisiteInfo;
            _installerConfig = installerConfig;
            MaximumProgress = 0;
        }
        /// <summary>
        /// Leaves the handler, prerequisite info and config unset, so DoRun cannot run on an
        /// instance built this way until they are provided.
        /// </summary>
        public CheckPrerequisistesTask()
        {
        }

        #endregion

        #region Public properties

        public override bool RunInHardwareManufacturerMode
        {
            get { return true; }
        }

        public override bool RunInFinalizeMode
        {
            get { return false; }
        }

        #endregion

        #region Protected methods

        protected PrerequisiteInfo _prerequisiteInfo;
        protected InstallerConfig _installerConfig;

        protected override void DoRun()
        {
            MaximumProgress = 100;
            CurrentProgress = 0;
            NotifyObservers();

            CurrentProgress++;

            // With no prerequisites and no adapters the whole branch is skipped and the task jumps
            // straight to 100 percent and success.
            if (_prerequisiteInfo.Prerequisites.Count != 0 || _prerequisiteInfo.InstallationTaskAdapter.Count != 0)
            {
                Status = TaskStatus.Running;

                // Integer share of the 100 progress points per item, e.g. 3 prerequisites plus 1
                // adapter gives 100 / 4 = 25, and 7 items give 14; the count is non-zero here
                // because of the check above.
                var delta = MaximumProgress / (_prerequisiteInfo.Prerequisites.Count + _prerequisiteInfo.InstallationTaskAdapter.Count);

                foreach (var checkPrereqisiteProp in _prerequisiteInfo.Prerequisites)
                {
                    ProductInstallInfo productInstallInfo = null;

                    // A prerequisite without manifest data, or with a format other than the two
                    // handled, keeps productInstallInfo null and is treated below as not
                    // installed.
                    if (checkPrereqisiteProp.Value.ProductInfo.ProductManifest != null &&
                        checkPrereqisiteProp.Value.ProductInfo.ProductManifest.ProductData != null)
                    {
                        if (checkPrereqisiteProp.Value.ProductInfo.ProductManifest.Format == FormatType.Microsoft)
                        {
                            productInstallInfo = DoProductCheckPrerequisite(
                                checkPrereqisiteProp.Value.ProductInfo.DisplayName.Value,
                                checkPrereqisiteProp.Value.ProductInfo.ProductManifest.ProductData,
                                checkPrereqisiteProp.Value.ProductInfo.ProductManifest.Filename);
                        }

                        else if (checkPrereqisiteProp.Value.ProductInfo.ProductManifest.Format == FormatType.Ms_Build)
                        {
                            productInstallInfo = DoPackageCheckPrerequisite();
                        }
                    }

                    // Same test as the early return in DoProductCheckPrerequisite: a null result,
                    // or one with no error but a command to run, means the prerequisite still has
                    // to be dealt with.
                    if (productInstallInfo == null ||
                        (productInstallInfo.ErrorString == null && productInstallInfo.Command != null))
                    {
                        ProceedPrerequisite(
                            checkPrereqisiteProp.Value.ProductInfo.DisplayName.Value,
                            checkPrereqisiteProp.Value.Type.ToString(),
                            productInstallInfo,
                            checkPrereqisiteProp.Value.ProductInfo.InstallationFolder,
                            checkPrereqisiteProp.Value.ProductInfo.ManufactureLink);
                    }
                    // Progress starts at 1, so with delta 25 it goes 26, 51, 76 and then clamps to
                    // 100 inside UpdateCurrentProgress once it reaches 95 or more.
                    UpdateCurrentProgress(delta);
                }

                if (_prerequisiteInfo.InstallationTaskAdapter.Count != 0)
                {
                    foreach (
                        KeyValuePair<string, InstallerTaskPluginProperties> pluginProps in
                            _prerequisiteInfo.InstallationTaskAdapter
                        )
                    {
                        // Plugins whose task does not implement IInstallationAdapter are skipped
                        // silently.
                        var newPlugin =
                            pluginProps.Value.InstallationTaskPlugin.InstallationTask as Interfaces.IInstallationAdapter;
                        if (newPlugin != null && newPlugin.CheckPrequisite(pluginProps.Value.Filename, pluginProps.Value.PackageParameters))
                        {
                            foreach (var pack in _installerConfig.InstallerPackages)
                            {
                                // Adapter keys are matched to installer packages by ID; only the
                                // first matching package is marked, and no match leaves every
                                // package unchanged.
                                if (pack.ID == pluginProps.Key)
                                {
                                    pack.InstallationTaskPlugin.IsInstalled = true;
                                    break;
                                }
                            }
                        }
                    }

                    // Progress is advanced once for the whole adapter group rather than once per
                    // adapter; the final assignment below brings it to 100 in any case.
                    UpdateCurrentProgress(delta);
                }
            }
            // Forces the end state to 100 regardless of rounding in delta, so observers always see
            // a finished bar.
            CurrentProgress = MaximumProgress;
            NotifyObservers();
            MaximumProgress = 0;
            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
        }

        protected void ProceedPrerequisite(string displayName, string type,
                                           ProductInstallInfo prodInfo, string installationFolder, string manufacturerLink)
        {
            // Prerequisites of type ByUser are never queued for installation; the manufacturer
            // link is recorded under the display name so the user can be pointed to it, even when
            // prodInfo is set.
            if (type == "ByUser")
            {
                _prerequisiteInfo.PackagesCannotInstall[displayName] = manufacturerLink;

                LogManager.Write(String.Format("Prerequisite {0} is not installed. Type: {1}",
                                              displayName,
                                              type),
                                 TraceEventType.Information);
            }
            else if (prodInfo != null)
            {
                // Keyed by installation folder, so a later prerequisite sharing the same folder
                // replaces the earlier entry.
                _prerequisiteInfo.PackagesToInstall[installationFolder] = prodInfo;

                LogManager.Write(String.Format("Prerequisite {0} is not installed. Type: {1}",
                                                prodInfo.DisplayName,
                                                type),
                                 TraceEventType.Information);
            }
            else
            {
                // Reached when the type is not ByUser and no check produced any result.
                LogManager.Write("Prerequisite not found " + displayName, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Update 'CurrentProgress' and call ObserverManager notification 
        /// </summary>
        protected void UpdateCurrentProgress(int delta)
        {
            CurrentProgress += delta;
            // Clamps to 100 once progress reaches 95, so integer rounding in delta cannot leave
            // the bar just short of full, e.g. 4 steps of 24 from 1 gives 97, shown as 100.
            if (CurrentProgress >= 95)
            {
                CurrentProgress = 100;
            }

            NotifyObservers();
        }

        protected override void PostRun()
        {
            // Same completion state that DoRun sets at its end.
            MaximumProgress = 0;
            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
        }

        protected override void PreRun()
        {
            // The resource text is passed through String.Format with no arguments, so it is used
            // as the message unchanged apart from format escapes.
            Message = String.Format(Properties.Resources.Message_CheckingPrerequisistes);
            MaximumProgress = 0;
        }

        protected ProductInstallInfo DoProductCheckPrerequisite(string displayName, Product product, string filename)
        {
            var installChecks = product.InstallChecks;
            ProductInstallInfo productInstallInfo = null;
            // Every check overwrites productInstallInfo, so for most check types the last check in
            // the list decides the result.
            foreach (var installCheck in installChecks)
            {
                if (installCheck is InstallChecksTypeAssemblyCheck)
                {
                    var assemblyCheck = installCheck as InstallChecksTypeAssemblyCheck;
                    productInstallInfo = CheckPrerequisite(assemblyCheck, displayName);
                }
                else if (installCheck is InstallChecksTypeExternalCheck)
                {
                    var externalCheck = installCheck as InstallChecksTypeExternalCheck;
                    productInstallInfo = CheckPrerequisite(externalCheck, filename, displayName);
                }
                else if (installCheck is InstallChecksTypeFileCheck)
                {
                    var fileCheck = installCheck as InstallChecksTypeFileCheck;
                    productInstallInfo = CheckPrerequisite(fileCheck, product, displayName);
                }
                else if (installCheck is InstallChecksTypeMsiProductCheck)
                {
                    var msiCheck = installCheck as InstallChecksTypeMsiProductCheck;
                    productInstallInfo = CheckPrerequisite(msiCheck, product, displayName);
                }
                else if (installCheck is InstallChecksTypeRegistryCheck)
                {
                    var registryCheck = installCheck as InstallChecksTypeRegistryCheck;
                    productInstallInfo = CheckPrerequisite(registryCheck, product, displayName);
                    // Unlike the other checks, a registry check that yields null or a pending
                    // command ends the loop at once, so later checks cannot override it.
                    if (productInstallInfo == null ||
                        (productInstallInfo.ErrorString == null && productInstallInfo.Command != null))
                    {
                        return productInstallInfo;
                    }
                }
                else if (installCheck is InstallChecksTypeRegistryFileCheck)
                {
                    var registryFileCheck = installCheck as InstallChecksTypeRegistryFileCheck;
                    productInstallInfo = CheckPrerequisite(registryFileCheck);
                }
            }
            return productInstallInfo;
        }

        /// <summary>
        /// FileCheck Information:
        /// Checks for existance of the file in the system folder.
        /// </summary>
        public ProductInstallInfo CheckPrerequisite(InstallChecksTypeFileCheck fileCheck, Product product,
                                                    string displayName)
        {
            if (fileCheck != null)
            {
                // Only the system directory is searched, e.g. FileName "x.dll" becomes the path of
                // x.dll directly under Environment.SystemDirectory.
                var path = Path.Combine(Environment.SystemDirectory, fileCheck.FileName);
                if (File.Exists(path))
                {
                    // The file version may be null when the file carries no version resource; it
                    // is passed on unchanged.
                    var version = FileVersionInfo.GetVersionInfo(path).FileVersion;
                    LogManager.Write(String.Format("File Check of {0} File='{1}' Version='{2}'", displayName, path,
                                                   version));
                    return new ProductInstallInfo(displayName, product, fileCheck.Property, version);
                }
                LogManager.Write(String.Format("File {0} doesn't exist", path));
            }
            return null;
        }

        /// <summary>
        /// RegistryCheck Information
        /// The service checks for presence of a registry value.
        /// </summary>
        /// <remarks>
        /// &lt;RegistryCheck Property="SQLEXPRESS_INSTALLED" Key="HKLM\Software\Microsoft\Microsoft SQL Server\SQLEXPRESS" Value="Version" Max="8.00.99.99" />
        /// </remarks>
        public ProductInstallInfo CheckPrerequisite(InstallChecksTypeRegistryCheck registryCheck, Product product,
                                                    string displayName)
        {
            if (registryCheck != null && product != null)
            {
                // Keys are opened under LocalMachine, so the HKLM prefix is removed; other hive
                // prefixes are left in the key text.
                var key = registryCheck.Key.Replace("HKLM\\", String.Empty);
                var registry = OpenRegistryKey(key, false);

                if (registry != null)
                {
                    LogManager.Write("Checking " + registryCheck.Value, TraceEventType.Information);
                    var versionValueObj = registry.GetValue(registryCheck.Value);
                    if (versionValueObj != null)
                    {
                        return new ProductInstallInfo(displayName, product, registryCheck.Property,
                                                      versionValueObj.ToString());
                    }
                    // When the value is missing from the normal view, the same key is retried
                    // under Wow6432Node; the raw object, possibly null, is passed on without
                    // ToString.
                    registry = OpenRegistryKey(key, true);
                    if (registry != null)
                    {
                        versionValueObj = registry.GetValue(registryCheck.Value);
                    }

                    return new ProductInstallInfo(displayName, product, registryCheck.Property, versionValueObj);
                }
                // The key could not be opened: if its last segment is a number, e.g.
                // "HKLM\Software\Vendor\Product\5", that segment is dropped and the check retried
                // on "HKLM\Software\Vendor\Product".
                var index = registryCheck.Key.LastIndexOf("\\");
                int indexValue;

                if (Int32.TryParse(registryCheck.Key.Substring(index + 1, registryCheck.Key.Length - index - 1), out indexValue))
                {
                    // This rewrites the Key of the check object itself, so the shortened key
                    // persists for any later use of the same check.
                    registryCheck.Key = registryCheck.Key.Substring(0, index);
                    return CheckPrerequisite(registryCheck, product, displayName);
                }

                // Returned when the key cannot be found and its last segment is not a number,
                // leaving the version null.
                return new ProductInstallInfo(displayName, product, registryCheck.Property, null);
            }
            return null;
        }

        /// <summary>
        /// AssemblyCheck Information:
        /// Checks the assemblies loaded in the current application domain for one whose full name contains the specified name, version and public key token.
        /// </summary>
        public ProductInstallInfo CheckPrerequisite(InstallChecksTypeAssemblyCheck assemblyCheck, string displayName)
        {
            if (assemblyCheck != null)
            {
                // Only assemblies already loaded into the running application domain are
                // inspected, not the GAC or files on disk.
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var assembly in assemblies)
                {
                    var name = assembly.FullName;
                    // Plain substring matches on the full name, so a name that is part of a longer
                    // assembly name also matches.
                    if (name.Contains(assemblyCheck.Name) && name.Contains(assemblyCheck.PublicKeyToken) &&
                        name.Contains(assemblyCheck.Version))
                    {
                        // A result carrying only the display name means the assembly is present.
                        return new ProductInstallInfo(displayName);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// ExeCheck Information:
        /// Use ExeCheck to specify an external program in the product file to run to perform the install requirement check. 
        /// </summary>
        /// <remarks>
        /// &lt;ExeCheck Package="VideoOS.Installer.Prerequisites_CheckMsMsiJetLocal.exe" Arguments="VideoOS.Installer.Prerequisites_CheckMsMsiJetLocal.Params" />
        /// </remarks>
        public ProductInstallInfo CheckPrerequisite(InstallChecksTypeExternalCheck externalCheck, string filename,
                                                    string displayName)
        {
            if (externalCheck != null)
            {
                // The check program is expected next to the product manifest: the folder is the
                // manifest filename cut at its last backslash.
                var folderName = filename.Remove(filename.LastIndexOf("\\"));
                var commands = folderName + "\\" + externalCheck.PackageFile;
                // Blocks until the external program exits; only exit code 0 counts as installed,
                // any other code returns null.
                var proc = Process.Start(commands);
                proc.WaitForExit();
                if (proc.ExitCode == 0)
                {
                    // nothing to install
                    return new ProductInstallInfo(displayName);
                }
            }
            return null;
        }

        /// <summary>
        /// MsiProductCheck Information:
        /// The service checks for presence of a MSI minor upgrade ProductCode or an MSP patch.
        /// </summary>
        /// <remarks>
        /// &lt;MsiProductCheck Property="[MSMQ]:8.0.12" Product="{89043FB7-B692-463A-8A2B-E0E06D87068E}" Version="8.0.12" />
        /// </remarks>
        public ProductInstallInfo CheckPrerequisite(InstallChecksTypeMsiProductCheck msiProductCheck, Product product,
                                                    string displayName)
        {
            if (msiProductCheck != null && product != null)
            {
                string[] products;
                // Several product codes may be given separated by semicolons; each is queried in
                // order.
                if (msiProductCheck.Product.Contains(";"))
                {
                    products = msiProductCheck.Product.Split(';');
                }
                else
                {
                    products = new[] { msiProductCheck.Product };
                }
                var msiProduct = -1;

                foreach (var cproduct in products)
                {
                    msiProduct = ClMsiHandler.MsiQueryProductState(cproduct);
                    // Stops at the first product code whose state is not -1; if every code returns
                    // -1, that -1 is what gets reported.
                    if (msiProduct != -1)
                        break;
                }

                LogManager.Write("MsiProductCheck =" + msiProduct);
                // The state number is passed on as text for the check property.
                return new ProductInstallInfo(displayName, product, msiProductCheck.Property, msiProduct.ToString());
            }
            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns null both when the key does not exist and when opening it throws; the exception
        /// is logged, not rethrown.
        /// </summary>
        private Microsoft.Win32.RegistryKey OpenRegistryKey(string key, bool isWow6432Node)
        {
            Microsoft.Win32.RegistryKey registry = null;

            if (isWow6432Node)
            {
                // The insertion point is fixed at 9 characters, which fits keys beginning with
                // "Software\", e.g. "Software\Vendor\X" becomes "Software\Wow6432Node\Vendor\X".
                const int index = 9;
                var KeyBuilder = new System.Text.StringBuilder(key);
                KeyBuilder.Insert(index, "Wow6432Node\\");
                key = KeyBuilder.ToString();
            }

            try
            {
                registry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key);
            }
            catch (System.Security.SecurityException ex)
            {
                LogManager.Write(ex.TypeAndMessage(), ex.StackTrace, System.Diagnostics.TraceEventType.Error);
            }

            catch (Exception ex)
            {
                LogManager.Write(ex.TypeAndMessage(), ex.StackTrace, System.Diagnostics.TraceEventType.Error);
            }

            return registry;
        }

        #endregion
    }
}
