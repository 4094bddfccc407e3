using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core.Arguments;
using VideoOS.Installer.Core.Arguments.Interfaces;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Sequencer;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// The installer's one manager: it loads the product configuration (InstallerConfig.xml beside
    /// the installer) and the plug-ins that it names, holds the parameters that the pages collect,
    /// checks licences through the configured licence provider, and runs the install and uninstall
    /// sequences.
    /// </summary>
    public sealed class InstallerManager
    {
        /// <summary>
        /// The name of the arguments file that --generateargsfile writes into its folder.
        /// </summary>
        public const string ArgumentsFileName = "Arguments.xml";

        private const string InstallerConfigFileName = "InstallerConfig.xml";
        private const string InstallInfoFileName = "InstallInfo.xml";

        private static readonly InstallerManager _instance = new InstallerManager();

        private readonly HashSet<string> _parametersNotSaved = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private Mutex _instanceMutex;
        private bool _isDebugMode;
        private bool _isUninstall;

        private InstallerManager()
        {
            CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Parameters = new Dictionary<string, string>();
            InstallInfo = new InstallInfo();
            ModelRepository = new ModelRepository();
            SubscriptionPlugins = new SubscriptionPlugins();
            Plugins = new List<Plugin>();
            PageSetupActions = new Dictionary<string, IPageSetupActions>();
            FormShowConfirmClosing = true;
        }

        public static InstallerManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The folder that holds the installer and its configuration.
        /// </summary>
        public string CurrentDirectory { get; set; }

        public InstallerConfig InstallerConfig { get; private set; }

        public InstallInfo InstallInfo { get; private set; }

        /// <summary>
        /// The installation's parameters: the command line's and the ones the pages collect.
        /// </summary>
        public Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// The language of the installer and the product, such as "en-US".
        /// </summary>
        public string Language { get; private set; }

        public ModelRepository ModelRepository { get; private set; }

        public SubscriptionPlugins SubscriptionPlugins { get; private set; }

        /// <summary>
        /// The wizard-page plug-ins of the configuration, in its order.
        /// </summary>
        public IList<Plugin> Plugins { get; private set; }

        /// <summary>
        /// The custom page setup actions of the configuration, by page name.
        /// </summary>
        public Dictionary<string, IPageSetupActions> PageSetupActions { get; private set; }

        /// <summary>
        /// The licence provider that the configuration names; null when it names none.
        /// </summary>
        public ILicenseProvider LicenseProvider { get; private set; }

        public IClMsiHandler ClMsiHandler { get; set; }

        public SequenceManager SequenceManager { get; private set; }

        public ISequenceManagerWrapper SequenceManagerWrapper { get; private set; }

        /// <summary>
        /// Whether closing the installer window asks for confirmation first.
        /// </summary>
        public bool FormShowConfirmClosing { get; set; }

        /// <summary>
        /// Loads the configuration and the plug-ins and sets up the parameters of this run. Returns
        /// false, after logging why, when the configuration cannot be loaded.
        /// </summary>
        public bool PrepareInstallation(bool isModify, bool isUninstall, string languageId, int acceptStatistics, string partnerId,
            bool isMsiLog, bool isDebugMode, string idmId, bool doContinue, bool showLangPage, string executableLocation,
            string manufacturerInfoPath, string callerProcess)
        {
            _isDebugMode = isDebugMode;
            _isUninstall = isUninstall;
            try
            {
                if (!string.IsNullOrEmpty(executableLocation))
                {
                    CurrentDirectory = executableLocation;
                }

                InstallerConfig = InstallerConfigManager.LoadInstallerConfigFromFile(InstallerConfigFileName, CurrentDirectory, Environment.Is64BitOperatingSystem);

                var installInfoPath = Path.Combine(CurrentDirectory, InstallInfoFileName);
                if (File.Exists(installInfoPath))
                {
                    InstallInfo = InstallerConfigManager.LoadInstallInfo(installInfoPath) ?? new InstallInfo();
                }

                LoadPlugins();

                Language = string.IsNullOrEmpty(languageId) ? CultureInfo.CurrentUICulture.Name : languageId;
                Parameters["LANGUAGE"] = Language;
                Parameters["ACCEPTSTATISTICS"] = acceptStatistics.ToString(CultureInfo.InvariantCulture);
                SetIfGiven("PARTNER_ID", partnerId);
                SetIfGiven("IDM_ID", idmId);
                SetIfGiven("MANUFACTURERINFOPATH", manufacturerInfoPath);
                SetIfGiven("CALLER_PROCESS", callerProcess);
                Parameters["MSILOG"] = isMsiLog.ToString();
                Parameters["SHOWLANGPAGE"] = showLangPage.ToString();
                Parameters["CONTINUE"] = doContinue.ToString();
                Parameters["INSTALLATION_CONTEXT"] = isUninstall ? "uninstall" : isModify ? "modify" : "install";
                foreach (var setting in GlobalData.Settings ?? new List<IPackageParameter>())
                {
                    Parameters[setting.Target] = setting.Value;
                }

                LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Preparation done: {0} package(s), {1} plug-in(s).",
                    InstallerConfig.InstallerPackages?.Length ?? 0, Plugins.Count));
                return true;
            }
            catch (Exception e)
            {
                LogManager.Write(e);
                return false;
            }
        }

        /// <summary>
        /// Loads the wizard-page plug-ins, the custom page setup actions, the page subscriptions, the
        /// packages' installation tasks and the licence provider that the configuration names, from
        /// the installer's folder.
        /// </summary>
        private void LoadPlugins()
        {
            var loader = new PluginLoader(InstallerConfig, new PluginTypeLoader(CurrentDirectory));
            Plugins = loader.LoadPlugins().ToList();
            PageSetupActions = loader.LoadCustomPageSetup();
            SubscriptionPlugins = loader.LoadSubscriptionPlugins();
            SubscriptionPlugins.BypassFilter = new SubscriptionBypassFilter(InstallerConfig);
            loader.LoadInstallationTaskPlugins();

            LicenseProvider = null;
            var licenseAssembly = InstallerConfig.LicenseProvider?.PluginAssembly?.Filename;
            if (licenseAssembly != null)
            {
                var providerType = new PluginTypeLoader(CurrentDirectory).GetSpecificTypes(licenseAssembly, typeof(ILicenseProvider)).FirstOrDefault();
                if (providerType != null)
                {
                    LicenseProvider = (ILicenseProvider)Activator.CreateInstance(providerType);
                }
            }
        }

        private void SetIfGiven(string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Parameters[name] = value;
            }
        }

        /// <summary>
        /// True when another installer of this product runs; the first call claims the product's
        /// installer mutex.
        /// </summary>
        public bool AnotherInstanceRunning()
        {
            if (_instanceMutex != null)
            {
                return false;
            }
            bool createdNew;
            var mutex = new Mutex(true, "Global\\VideoOS.Installer." + (InstallerConfig?.InstallerInfo?.ID ?? "Installer"), out createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                return true;
            }
            _instanceMutex = mutex;
            return false;
        }

        /// <summary>
        /// Checks a licence with the configured licence provider. A licence that it does not accept
        /// throws LicenseCheckException; an accepted one is kept in the LICENSE parameter.
        /// </summary>
        /// <param name="license">The licence file, or the key.</param>
        /// <param name="licenseType">"LicenseFile", "LicenseKey" or "LicenseService".</param>
        /// <param name="owner">The window the check belongs to; null for a check without UI.</param>
        public void RunCheckLicense(string license, string licenseType, System.Windows.Forms.IWin32Window owner)
        {
            if (LicenseProvider == null)
            {
                throw new LicenseCheckException(licenseType, "No licence provider is configured.");
            }

            string productKey;
            Parameters.TryGetValue("PRODUCT-SKU", out productKey);
            var status = LicenseProvider.CheckLicense(license ?? string.Empty, licenseType ?? "LicenseFile", productKey);
            LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Licence check ({0}): {1}", licenseType, status));
            if (status != LicenseStatus.Ok)
            {
                throw new LicenseCheckException(licenseType, string.Format(CultureInfo.InvariantCulture, "The licence was not accepted: {0}.", status));
            }

            Parameters["LICENSE"] = license;
            GlobalData.SetValue("LICENSE", license, "InstallerManager.RunCheckLicense()");
            InstallInfo.IsTrialVersion = false;
        }

        /// <summary>
        /// The licence file that an earlier installation recorded in the registry; null when none
        /// did.
        /// </summary>
        public string LookupLicenseRegistryEntry()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(GlobalData.InstallationRegistryPath.InstallationRegirstryPath))
                {
                    return key?.GetValue("LicenseFile") as string;
                }
            }
            catch (Exception e)
            {
                LogManager.Write(e.TypeAndMessage(), TraceEventType.Warning);
                return null;
            }
        }

        /// <summary>
        /// Writes the parameters of this run as an arguments file (ArgumentsXmlV2) into the folder,
        /// for a later quiet installation with --arguments.
        /// </summary>
        public void ExtractArgumentsFile(string folder)
        {
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, ArgumentsFileName);
            using (var stream = File.Create(file))
            {
                ArgumentsInterpreter.CreateXmlStreamFromArguments(new ArgumentCollection(Parameters), stream);
            }
            LogManager.Write("Arguments file written: " + file);
        }

        /// <summary>
        /// Reads an arguments file into the parameters; its values replace the ones already set.
        /// </summary>
        public void ReadArgumentsFile(string file)
        {
            IArgumentCollection arguments;
            using (var stream = File.OpenRead(file))
            {
                arguments = ArgumentsInterpreter.CreateArgumentsFromXmlStream(stream);
            }
            if (arguments == null)
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "{0} is not an arguments file.", file));
            }
            foreach (var argument in arguments)
            {
                Parameters[argument.Name] = argument.Value;
            }
        }

        /// <summary>
        /// Copies the packages' installer files (each package's primary file) into the folder.
        /// </summary>
        public void ExtractMSIFiles(string folder)
        {
            Directory.CreateDirectory(folder);
            foreach (var package in InstallerConfig.InstallerPackages ?? new InstallerPackageType[0])
            {
                var primary = (package.ProductManifest?.ManifestData as Configuration.Package.PackageType)?.PrimaryFile;
                foreach (var file in primary ?? new string[0])
                {
                    var source = Path.Combine(CurrentDirectory, file);
                    if (File.Exists(source))
                    {
                        File.Copy(source, Path.Combine(folder, Path.GetFileName(file)), true);
                    }
                }
            }
        }

        /// <summary>
        /// Installs without UI: the arguments file and the command line's arguments set the
        /// parameters, the licence is checked, and the install sequence runs. Returns the exit code.
        /// </summary>
        public int RunInstallationInQuietMode(string argumentFile, string licensePath, string licenseType, bool doContinue, Dictionary<string, string> commandLineArguments)
        {
            try
            {
                if (!string.IsNullOrEmpty(argumentFile))
                {
                    ReadArgumentsFile(argumentFile);
                }
                foreach (var argument in commandLineArguments ?? new Dictionary<string, string>())
                {
                    Parameters[argument.Key] = argument.Value;
                }

                if (!string.IsNullOrEmpty(licensePath))
                {
                    RunCheckLicense(licensePath, licenseType ?? "LicenseFile", null);
                }
                else if (!InstallInfo.IsTrialVersion && !Parameters.ContainsKey("PRODUCT-SKU"))
                {
                    throw new LicenseCheckException(licenseType, "No licence is given.");
                }

                UpdatePackageParameters();
                CreateSequenceManager();
                SequenceManager.PackagesToInstall = (InstallerConfig.InstallExecuteSequence ?? new PackageRefType[0]).Select(p => p.ID).ToList();
                SequenceManager.Install();
                UpdateInstallerInfo();
                return SequenceManager.FailedInstallPackages.Count == 0 ? 0 : 1;
            }
            catch (Exception e)
            {
                LogManager.Write(e);
                return 1;
            }
        }

        /// <summary>
        /// Removes the installed packages without UI. Returns the exit code.
        /// </summary>
        public int RunUnInstallationInQuietMode()
        {
            try
            {
                UpdateParametersFromInstallInfoAndServerConfigurator();
                UpdatePackageParameters();
                CreateSequenceManager();
                SequenceManager.PackagesToUninstall = InstallInfo.InstalledPackages.Select(p => p.ID).ToList();
                SequenceManager.Uninstall();
                VerifyCurrentMachineState(false);
                UpdateInstallerInfo();
                return SequenceManager.FailedUninstallationPackages.Count == 0 ? 0 : 1;
            }
            catch (Exception e)
            {
                LogManager.Write(e);
                return 1;
            }
        }

        /// <summary>
        /// Creates the sequence manager for this installation, with the MSI handler that is set
        /// (in debug mode one that installs nothing is used).
        /// </summary>
        public void CreateSequenceManager()
        {
            var current = new InstallationParams(CurrentDirectory, InstallerConfig, InstallInfo, PackageParameters());
            var taskSequencer = new TaskSequencer();
            SequenceManager = new SequenceManager(ClMsiHandler ?? new ClMsiHandler(), current, null, LogManager.InnerLog,
                ProcessorArchitectureHelper.GetPlatformType(), WebsitePort(), taskSequencer, _isDebugMode);
            SequenceManagerWrapper = new SequenceManagerWrapper { SequenceManager = SequenceManager, TaskSequencer = taskSequencer };
        }

        private int WebsitePort()
        {
            string port;
            int value;
            return Parameters.TryGetValue("WebSitePort", out port) && int.TryParse(port, out value) ? value : 80;
        }

        /// <summary>
        /// Each package gets every parameter of the installation.
        /// </summary>
        private Dictionary<string, List<IPackageParameter>> PackageParameters()
        {
            var parameters = Parameters.Select(p => (IPackageParameter)new PackageParameter(p.Key, p.Value)).ToList();
            return (InstallerConfig.InstallerPackages ?? new InstallerPackageType[0]).ToDictionary(p => p.ID, p => parameters);
        }

        /// <summary>
        /// Copies the parameters into the global data that the packages read.
        /// </summary>
        public void UpdatePackageParameters()
        {
            foreach (var parameter in Parameters)
            {
                GlobalData.SetValue(parameter.Key, parameter.Value, "InstallerManager.UpdatePackageParameters()");
            }
        }

        /// <summary>
        /// Takes the parameters that the earlier installation recorded in InstallInfo, where this
        /// run has not set them itself.
        /// </summary>
        public void UpdateParametersFromInstallInfoAndServerConfigurator()
        {
            foreach (var parameter in InstallInfo.InstallEnvironment?.Parameters ?? new KeyValueParameters<string, string>[0])
            {
                if (!Parameters.ContainsKey(parameter.Key))
                {
                    Parameters[parameter.Key] = parameter.Value;
                }
            }
        }

        /// <summary>
        /// Keeps these parameters out of the InstallInfo that is saved.
        /// </summary>
        public void DoNotSaveParameterInInstallerInfo(params string[] parameterNames)
        {
            foreach (var name in parameterNames)
            {
                _parametersNotSaved.Add(name);
            }
        }

        /// <summary>
        /// Records the installed packages and the parameters in InstallInfo.xml beside the
        /// installer.
        /// </summary>
        public void UpdateInstallerInfo()
        {
            if (SequenceManager != null)
            {
                InstallInfo.InstalledPackages = InstallInfo.InstalledPackages
                    .Where(p => !SequenceManager.UninstalledPackages.Contains(p.ID))
                    .Concat(SequenceManager.InstalledPackages.Select(id => new PackageRefType { ID = id }))
                    .GroupBy(p => p.ID).Select(g => g.First()).ToList();
            }
            SaveInstallInfo();
        }

        /// <summary>
        /// Saves InstallInfo with the page to continue from after the break.
        /// </summary>
        public void SaveIntermediateInstallInfo(string pageName, BreakAction breakAction)
        {
            Parameters["CONTINUE_FROM_PAGE"] = pageName;
            Parameters["BREAK_ACTION"] = breakAction.ToString();
            SaveInstallInfo();
        }

        private void SaveInstallInfo()
        {
            InstallInfo.InstallEnvironment = new Configuration.InstallEnvironment
            {
                Parameters = Parameters.Where(p => !_parametersNotSaved.Contains(p.Key) && p.Key.IndexOf("PASSWORD", StringComparison.OrdinalIgnoreCase) < 0)
                    .Select(p => new KeyValueParameters<string, string> { Key = p.Key, Value = p.Value }).ToArray()
            };
            InstallInfo.InstallerLanguage = Language;
            if (!_isDebugMode)
            {
                using (var writer = new StreamWriter(Path.Combine(CurrentDirectory, InstallInfoFileName)))
                {
                    new XmlSerializer(typeof(InstallInfo)).Serialize(writer, InstallInfo);
                }
            }
        }

        /// <summary>
        /// Checks that the packages that InstallInfo lists as installed still are, dropping the ones
        /// that are not.
        /// </summary>
        public void VerifyCurrentMachineState(bool logOnly)
        {
            if (ClMsiHandler == null)
            {
                return;
            }
            foreach (var package in InstallInfo.InstalledPackages.ToList())
            {
                var productCode = (InstallerConfig.InstallerPackages ?? new InstallerPackageType[0])
                    .FirstOrDefault(p => p.ID == package.ID)?.ProductManifest?.ManifestData is Configuration.Package.PackageType data
                    ? data.ProductInfo?.ProductCode : null;
                // 5 is INSTALLSTATE_DEFAULT: installed for this user or the machine.
                if (productCode != null && ClMsiHandler.MsiQueryProductState(productCode) != 5)
                {
                    LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Package {0} is no longer installed.", package.ID));
                    if (!logOnly)
                    {
                        InstallInfo.InstalledPackages.Remove(package);
                    }
                }
            }
        }

        /// <summary>
        /// The detection rule of the configuration that matches a product already on this machine,
        /// with that product's name and version; null when none does.
        /// </summary>
        public InstallerPrerequisitesTypeSystemDetections DetectSystems(out string existingProductAndVersionName, out string existingVersion)
        {
            existingProductAndVersionName = string.Empty;
            existingVersion = string.Empty;
            if (ClMsiHandler == null)
            {
                return null;
            }
            foreach (var detection in InstallerConfig.InstallerPrerequisites?.SystemDetections ?? new InstallerPrerequisitesTypeSystemDetections[0])
            {
                var version = ClMsiHandler.GetProductInfo(detection.ProductCode, "VersionString");
                if (!string.IsNullOrEmpty(version))
                {
                    existingVersion = version;
                    existingProductAndVersionName = ClMsiHandler.GetProductInfo(detection.ProductCode, "ProductName") + " " + version;
                    return detection;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the "Why Uninstalling" survey address that the last page opens after an uninstall.
        /// </summary>
        public void SetupWhyUninstallParams()
        {
            var url = InstallerConfig?.UninstallerInfo?.WhyUninstallUrl;
            if (_isUninstall && !string.IsNullOrEmpty(url))
            {
                Parameters["Why Uninstalling"] = url;
            }
        }

        /// <summary>
        /// Removes the shortcut that starts this installer from the Start menu.
        /// </summary>
        public void RemoveInstallerShortcut()
        {
            var shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms),
                GlobalData.OemHelper.CompanyName ?? string.Empty, (InstallerConfig?.InstallerInfo?.DisplayName ?? "Installer") + ".lnk");
            if (File.Exists(shortcut))
            {
                File.Delete(shortcut);
            }
        }

        /// <summary>
        /// Deletes the installer's files from the folder once the product is removed; files in use
        /// are left.
        /// </summary>
        public void DeleteFiles(string folder)
        {
            foreach (var file in Directory.GetFiles(folder))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    LogManager.Write(e.TypeAndMessage(), TraceEventType.Warning);
                }
            }
        }

        /// <summary>
        /// The parameters as the arguments of an arguments file.
        /// </summary>
        private sealed class ArgumentCollection : IArgumentCollection
        {
            private readonly List<IArgument> _arguments;

            public ArgumentCollection(Dictionary<string, string> parameters)
            {
                _arguments = parameters.Select(p => (IArgument)new ArgumentValue(p.Key, p.Value)).ToList();
            }

            public IArgument this[string argumentName] => _arguments.FirstOrDefault(a => a.Name == argumentName);

            public Core.Arguments.Interfaces.LicenseType LicenseType => Core.Arguments.Interfaces.LicenseType.Unspecified;

            public IEnumerator<IArgument> GetEnumerator() => _arguments.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private sealed class ArgumentValue : IArgument
        {
            public ArgumentValue(string name, string value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; }

            public string Description => null;

            public string Value { get; }
        }
    }
}
