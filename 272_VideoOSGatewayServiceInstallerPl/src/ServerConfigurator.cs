/*
 * Configures the installed gateway service during install and takes it down during uninstall,
 * reporting progress through OnProgressChanged. The constructor maps installer package parameters
 * into a dictionary keyed by ServerParameters, and every later step reads that dictionary.
 * RunInstall works in a fixed order: it rewrites appsettings.json and nlog.config in the
 * destination folder, creates the ProgramData folder, stores registry keys, sets up IIS with
 * certificate registration passed in as a callback, enables IIS WebSockets, and then registers the
 * service with the management server. While IIS setup runs, a timer on another thread advances
 * progress. RunUninstall removes the site and, unless upgrading, unregisters the service and
 * clears the registry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using VideoOS.GatewayService.InstallerPlugin.GatewayServiceInstallerUtils;
using VideoOS.GatewayService.Utilities;
using VideoOS.GatewayService.Utilities.Oem;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Dism;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.ServerConfigurator;
using VideoOS.Server.Admin.Utilities;
using VideoOS.ServerConfigurator.Interfaces;
using Microsoft.Extensions.Logging;
using ILogger = Microsoft.Extensions.Logging.ILogger;


namespace VideoOS.GatewayService.InstallerPlugin
{
    public class ServerConfigurator : IServerConfigurator
    {
        /// <summary>
        /// Filled once by InitParams. A target the installer did not supply has no key here, so the
        /// direct indexing used by the install and uninstall steps throws KeyNotFoundException for
        /// it.
        /// </summary>
        private Dictionary<ServerParameters, string> _serverParameters;

        private ILogger LogComponent { get; }

        private const int _numbTasksInstallation = 3;
        /// <summary>
        /// Progress budget: an install has a maximum of 3 + 15 = 18, made of three direct
        /// UpdateProgress calls plus fifteen steps reserved for IIS setup. An uninstall has a
        /// maximum of 3.
        /// </summary>
        private const int _iisUpdateSteps = 15;
        private const int _numbTasksUninstallation = 3;

        private IGatewayServiceOemResource OemResource { get; }

        /// <summary>
        /// Counts timer ticks during IIS setup. It is incremented on the timer thread and read by
        /// StopTimerForIIS after the timer stops.
        /// </summary>
        private int _iisUpdateProgress;
        private int _progress;
        private int _maxProgress;

        public int MaxProgress => _maxProgress;
        /// <summary>
        /// Set only by EnableWebSockets, when DISM reports RebootRequired, and never cleared
        /// afterwards.
        /// </summary>
        public bool RebootRequiered { get; private set; }

        /// <summary>
        /// Collaborators are held behind interfaces, so the second constructor can supply
        /// replacements for every one of them.
        /// </summary>
        private IRegistryHelper _registryHelper;
        private ITimerWrapper _iisUpdateTimer;
        private IEncryptHelperWrapper _encryptHelper;
        private IXmlHelper _xmlHelper;
        private ISecureFolderFactory _secureFolderFactory;
        private ISetupIISFactory _setupIIISFactory;
        private IServerConfigurationDataModelProviderWrapper _serverConfigurationDataModelProviderWrapper;
        private IDismSessionFactory _dismSessionFactory;
        private IGatewayServiceRegistrationWrapper _gatewayServiceRegistrationWrapper;
        private IUriHelper _uriHelper;
        private IDnsHelper _dnsHelper;

        /// <summary>
        /// Raised by UpdateProgress while it holds _threadLock. It can therefore fire on the timer
        /// thread as well as on the caller's thread.
        /// </summary>
        public event ProgressChangedEventHandler OnProgressChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="installParameters"></param>
        /// <param name="installation"></param>
        public ServerConfigurator(IEnumerable<IPackageParameter> installParameters, bool installation)
        {
            // Builds the concrete helpers itself. LogComponent and _encryptHelper must be assigned
            // before InitParams, because InitParams logs and decrypts the password.
            OemResource = new GatewayServiceOemResource();
            _registryHelper = new RegistryHelper(OemResource);

            _maxProgress = installation ? _numbTasksInstallation + _iisUpdateSteps : _numbTasksUninstallation;
            LogComponent = LogManager.InnerLog;
            _iisUpdateTimer = new TimerWrapper();
            _encryptHelper = new EncryptHelperWrapper();
            _xmlHelper = new XmlHelper();
            _secureFolderFactory = new SecureFolderFactory();
            _setupIIISFactory = new SetupIISFactory();
            _serverConfigurationDataModelProviderWrapper = new ServerConfigurationDataModelProviderWrapper();
            _dismSessionFactory = new DismSessionFactory();
            _gatewayServiceRegistrationWrapper = new GatewayServiceRegistrationWrapper();
            _uriHelper = new UriHelper(LogComponent);
            _dnsHelper = new DnsHelper();

            // Must come after the helper assignments above, since InitParams calls _encryptHelper
            // and LogComponent.
            InitParams(installParameters, installation);
        }

        /// <summary>
        /// Takes every collaborator as an argument and ends in the same state as the other
        /// constructor. Setting _maxProgress after InitParams is harmless because InitParams never
        /// reads it.
        /// </summary>
        public ServerConfigurator(
            IGatewayServiceOemResource oemResource,
            IRegistryHelper registryHelper,
            ILogger logComponent,
            ITimerWrapper timer,
            IEncryptHelperWrapper encryptHelper,
            IXmlHelper xmlHelper,
            ISecureFolderFactory secureFolderFactory,
            ISetupIISFactory setupIISFactory,
            IServerConfigurationDataModelProviderWrapper serverConfigurationDataModelProviderWrapper,
            IDismSessionFactory dismSessionFactory,
            IGatewayServiceRegistrationWrapper gatewayServiceRegistrationWrapper,
            IUriHelper uriHelper,
            IDnsHelper dnsHelper,
            IEnumerable<IPackageParameter> installParameters,
            bool installation)
        {
            OemResource = oemResource;
            _registryHelper = registryHelper;
            LogComponent = logComponent;
            _iisUpdateTimer = timer;
            _encryptHelper = encryptHelper;
            _xmlHelper = xmlHelper;
            _secureFolderFactory = secureFolderFactory;
            _setupIIISFactory = setupIISFactory;
            _serverConfigurationDataModelProviderWrapper = serverConfigurationDataModelProviderWrapper;
            _dismSessionFactory = dismSessionFactory;
            _gatewayServiceRegistrationWrapper = gatewayServiceRegistrationWrapper;
            _uriHelper = uriHelper;
            _dnsHelper = dnsHelper;

            InitParams(installParameters, installation);

            _maxProgress = installation ? _numbTasksInstallation + _iisUpdateSteps : _numbTasksUninstallation;
        }

        /// <summary>
        /// Translates installer target names into ServerParameters keys. Unknown targets are
        /// ignored, and a repeated target overwrites the earlier value with the last one.
        /// </summary>
        private void InitParams(IEnumerable<IPackageParameter> installParameters, bool installation)
        {
            _serverParameters = new Dictionary<ServerParameters, string>();

            // The parameters from the installer mapped to internal names
            foreach (IPackageParameter param in installParameters)
            {
                switch (param.Target)
                {
                    case "INSTALLFOLDER":
                        _serverParameters[ServerParameters.DestinationDir] = param.Value;
                        break;
                    case "WebSiteId":
                        _serverParameters[ServerParameters.WebSiteId] = param.Value;
                        break;
                    case "WebSiteAddress":
                        _serverParameters[ServerParameters.WebSiteName] = param.Value;
                        break;
                    case "USERACCOUNT":
                        _serverParameters[ServerParameters.UserAccount] = param.Value;
                        break;
                    case "ACCOUNTNAME":
                        _serverParameters[ServerParameters.AccountName] = param.Value;
                        break;

                    case "ENCRYPTEDPASSWORD":
                        // Leaves AccountPassword absent outside installation; only
                        // ServerConfigure, reached from RunInstall, reads that key.
                        if (!installation)
                        {
                            break; // Maintenance
                        }

                        _serverParameters[ServerParameters.AccountPassword] = _encryptHelper.DecryptPassword(param.Value, true);
                        break;

                    case "MANAGEMENTSERVERURI":
                        _serverParameters[ServerParameters.ManagementServerUri] = param.Value;
                        break;

                    case "IS_UPGRADE":
                        _serverParameters[ServerParameters.IsUpgrade] = param.Value;
                        break;

                    case "SQL-CREATE-DATABASE":
                        _serverParameters[ServerParameters.CreateDatabase] = param.Value;
                        break;
                }
            }

            // A missing destination is only logged here. The first install step that indexes
            // DestinationDir is what throws.
            if (!_serverParameters.ContainsKey(ServerParameters.DestinationDir))
            {
                LogComponent.LogDebug("An error has occurred while running the installation, no destination folder found");
            }

            LogComponent.LogDebug("Using following parameters");
            // The key name AccountPassword contains "password" in a case-insensitive match, so its
            // value is logged as "*" while the other values are logged as they are.
            foreach (var keyValuePair in _serverParameters)
            {
                // Do not put the password in the log
                if (keyValuePair.Key.ToString().IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LogComponent.LogDebug(string.Format(CultureInfo.InvariantCulture, "{0}={1}", keyValuePair.Key, "*"));
                    continue;
                }

                LogComponent.LogDebug(string.Format(CultureInfo.InvariantCulture, "{0}={1}", keyValuePair.Key, keyValuePair.Value));
            }
        }

        public void RunInstall()
        {
            // First of three direct progress ticks; the IIS timer and StopTimerForIIS supply the
            // rest.
            UpdateProgress();

            // Update gateway config and NLog config on DestinationDir because the service will read it from this folder
            UpdateGatewayConfig();
            // Both files are written before the registry and IIS steps, so a failure in either
            // aborts the install before IIS is touched.
            UpdateNLogConfig();

            CreateSecureProgramDataFolder();

            StoreParametersInRegistry();

            // The finally block stops the timer even when IIS setup throws, so the timer does not
            // keep raising progress afterwards.
            InitTimerForIIS();
            try
            {
                // RegisterGatewayService is handed over as a callback and runs inside
                // setupIIS.Install rather than after it.
                ServerConfigure(RegisterGatewayService);
            }
            finally
            {
                StopTimerForIIS();
            }

            // Runs only after IIS setup succeeds, and may set RebootRequiered.
            EnableWebSockets();

            UpdateProgress();

            // CreateDatabase is read as "yes"/"no" text, while IsUpgrade below goes through
            // bool.TryParse, which accepts "true"/"false".
            var sqlCreateDatabase = GetYesNoParameterAsBoolean(ServerParameters.CreateDatabase);

            // A false result becomes a GatewayServiceRegistrationException naming the management
            // server URI. Install failures throw, unlike uninstall, which only logs.
            if (!_gatewayServiceRegistrationWrapper.TryRegisterService(
                GetTrueFalseParameterAsBoolean(ServerParameters.IsUpgrade),
                sqlCreateDatabase,
                _serverParameters[ServerParameters.ManagementServerUri],
                _serverParameters[ServerParameters.WebSiteId]))
            {
                throw new GatewayServiceRegistrationException($"Gateway Service registration failed. Management Server Uri: {_serverParameters[ServerParameters.ManagementServerUri]}.");
            }

            // Final tick of the install. For example, if the timer ticked 4 times, progress is 1 +
            // 4 + 11 (top-up) + 1 + 1 = 18.
            UpdateProgress();

            LogComponent.LogDebug("Configuration is done");
        }

        /// <summary>
        /// Opens a DISM session, enables the IIS WebSockets feature and closes the session.
        /// Exceptions are logged with their stack trace and rethrown.
        /// </summary>
        private void EnableWebSockets()
        {
            IDismSession dismSession = null;
            // Starts as Success, so a failure before EnableFeature returns does not mark a reboot
            // as required.
            var status = DismStatus.Success;

            try
            {
                LogComponent.LogDebug("Enable WebSockets for IIS");
                dismSession = _dismSessionFactory.CreateSession(LogComponent);

                dismSession.Open();

                status = dismSession.EnableFeature(Feature.IISWebSockets, true);

                dismSession.Close();
            }
            catch (Exception le)
            {
                LogComponent.LogDebug(le.Message);
                LogComponent.LogDebug(le.StackTrace);
                throw;
            }
            finally
            {
                // Runs even when the try block threw, so the reboot flag is recorded and the
                // session is shut down. An exception from Shutdown propagates in place of any
                // earlier one.
                try
                {
                    if (status == DismStatus.RebootRequired)
                    {
                        RebootRequiered = true;
                    }

                    // The null check covers CreateSession throwing before dismSession was
                    // assigned.
                    dismSession?.Shutdown();
                }
                catch (Exception le)
                {
                    LogComponent.LogDebug(le.Message);
                    LogComponent.LogDebug(le.StackTrace);
                    throw;
                }
            }

            LogComponent.LogDebug("Done enabling WebSockets for IIS");
        }

        /// <summary>
        /// Three ticks, matching the uninstall maximum of 3. Any exception is logged and rethrown,
        /// and the remaining steps are skipped.
        /// </summary>
        public void RunUninstall()
        {
            UpdateProgress();

            try
            {
                LogComponent.LogDebug("Calling IIS to remove site");
                // Needs WebSiteId; if it is absent, KeyNotFoundException is thrown and lands in
                // the catch below.
                _setupIIISFactory.CreateSetupIIS().Uninstall(_serverParameters[ServerParameters.WebSiteId]);

                UpdateProgress();

                // A missing or unparsable IsUpgrade counts as false, so unregistration and
                // registry cleanup then run.
                if (!GetTrueFalseParameterAsBoolean(ServerParameters.IsUpgrade))
                {
                    // While upgrading from 21.1 and earlier versions, Uninstall script also being called
                    // UnregisterService is not required to call in such scenario as this is already taken care of in Install script.
                    if (!_gatewayServiceRegistrationWrapper.TryUnregisterService(_serverParameters[ServerParameters.ManagementServerUri]))
                    {
                        // Unregistration failure is logged and the uninstall continues with
                        // registry cleanup.
                        LogComponent.LogDebug($"Gateway Service unregistration failed. Management Server Uri: {_serverParameters[ServerParameters.ManagementServerUri]}.");
                    }

                    RemoveParametersFromRegistry();
                }

                UpdateProgress();
            }
            catch (Exception le)
            {
                LogComponent.LogDebug(le.Message);
                LogComponent.LogDebug(le.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns false for a missing key or for text that bool.TryParse rejects. For example,
        /// "True" gives true, while "1" and "yes" give false.
        /// </summary>
        private bool GetTrueFalseParameterAsBoolean(ServerParameters parameter)
        {
            bool result;

            if (!_serverParameters.ContainsKey(parameter))
                return false;

            if (!bool.TryParse(_serverParameters[parameter], out result))
                return false;

            return result;
        }

        private bool GetYesNoParameterAsBoolean(ServerParameters parameter)
        {
            // Case-insensitive match on "yes". For example, "YES" gives true, while "true" or a
            // missing key gives false.
            return _serverParameters.TryGetValue(parameter, out var result) && result.Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the destination folder and web site id that the install uses. A missing parameter
        /// or a registry failure is logged and rethrown.
        /// </summary>
        private void StoreParametersInRegistry()
        {
            LogComponent.LogDebug("Storing parameters in registry");

            try
            {
                _registryHelper.WriteKey(RegistryKeys.DestinationFolder, _serverParameters[ServerParameters.DestinationDir]);
                _registryHelper.WriteKey(RegistryKeys.WebsiteId, _serverParameters[ServerParameters.WebSiteId]);
            }
            catch (Exception e)
            {
                LogComponent.LogDebug("Failed to update registry. Exception: " + e.Message);
                LogComponent.LogDebug(e.StackTrace);
                throw e;
            }
        }

        /// <summary>
        /// Runs only for a non-upgrade uninstall. A failure is logged and rethrown, which aborts
        /// RunUninstall.
        /// </summary>
        private void RemoveParametersFromRegistry()
        {
            LogComponent.LogDebug("Clean up parameters in registry");

            try
            {
                _registryHelper.CleanUpRegistry();
            }
            catch (Exception e)
            {
                LogComponent.LogDebug("Failed clean registry. Exception: " + e.Message);
                LogComponent.LogDebug(e.StackTrace);
                throw e;
            }
        }

        /// <summary>
        /// Sets up the secure binding from the web site id and management URI, builds the service
        /// account from AccountName and the decrypted AccountPassword, then installs the site,
        /// running registerGatewayService inside that call. Any failure, including one from the
        /// callback, is logged one inner exception deep and wrapped in an ArgumentException that
        /// keeps the original as its inner exception.
        /// </summary>
        private void ServerConfigure(Action registerGatewayService)
        {
            try
            {
                ISetupIIS setupIIS = _setupIIISFactory.CreateSetupIIS();

                setupIIS.SetupSecureBinding(_serverParameters[ServerParameters.WebSiteId], _serverParameters[ServerParameters.ManagementServerUri]);

                AccountInfo ai = new AccountInfo(_serverParameters[ServerParameters.AccountName],
                    _serverParameters[ServerParameters.AccountPassword], false);

                LogComponent.LogDebug("Setting up IIS");

                // pass the registration method, so it runs as part of the IIS setup
                setupIIS.Install(_serverParameters[ServerParameters.DestinationDir],
                    _serverParameters[ServerParameters.WebSiteId],
                    _serverParameters[ServerParameters.WebSiteName], ai, registerGatewayService);
            }
            catch (Exception e)
            {
                LogComponent.LogDebug(e.Message);
                LogComponent.LogDebug(e.StackTrace);

                if (e.InnerException != null)
                {
                    LogComponent.LogDebug(e.InnerException.Message);
                    LogComponent.LogDebug(e.InnerException.StackTrace);
                }

                throw new ArgumentException(FormattableString.Invariant($"Error happened during Server Configure"), e);
            }
        }

        /// <summary>
        /// Serializes progress updates between the installer thread and the IIS timer thread.
        /// </summary>
        private readonly object _threadLock = new object();

        /// <summary>
        /// Adds increaseBy and clamps the total at MaxProgress, then raises the event on every
        /// call, even when the clamp leaves the value unchanged. For example, progress 10 plus 11
        /// with a maximum of 18 reports 18.
        /// </summary>
        private void UpdateProgress(int increaseBy = 1)
        {
            lock (_threadLock)
            {
                _progress += increaseBy;
                if (_progress > MaxProgress) _progress = MaxProgress;

                if (OnProgressChanged != null)
                    OnProgressChanged.Invoke(this, new ProgressChangedEventArgs(_progress));
            }
        }

        /// <summary>
        /// Set the management server URI, the DLL search path and the gateway service URI in the configuration file
        /// </summary>
        private void UpdateGatewayConfig()
        {
            try
            {
                LogComponent.LogDebug("Setting gateway configuration in file started");

                // Built by string concatenation with "/", so DestinationDir is used exactly as the
                // installer supplied it.
                var configFilePath = _serverParameters[ServerParameters.DestinationDir] + "/appsettings.json";

                var mgmtServerUri = new UriBuilder(_serverParameters[ServerParameters.ManagementServerUri]).Uri;

                var configFileHelper = new ConfigFileHelper(LogComponent);
                var statusLog = "with success";

                // Each of the three file updates reports failure by returning false. That only
                // changes the final log text; the method goes on and does not throw, and only
                // exceptions abort the install.
                var updateAddressStatus = configFileHelper.UpdateManagementServerUri(configFilePath, mgmtServerUri);
                if (!updateAddressStatus)
                {
                    LogComponent.LogDebug("Failed to update uri of management server");
                    statusLog = "with failure";
                }
                var destinationDir = _serverParameters[ServerParameters.DestinationDir];
                var updateSearchPathStatus = configFileHelper.UpdateDllSearchPath(configFilePath, destinationDir);
                if (!updateSearchPathStatus)
                {
                    LogComponent.LogDebug("Failed to update path of Dlls");
                    statusLog = "with failure";
                }

                // The gateway's own URI follows the management server's scheme: secure only when
                // the management URI uses https.
                var isSecure = mgmtServerUri.Scheme == Uri.UriSchemeHttps ? true : false;

                // Resolves the machine name to its DNS host name, which goes with the web site id
                // and the secure flag into the gateway service URI.
                var machineFullyQualifiedDomainName = _dnsHelper.GetDnsHostName(Environment.MachineName).ToString();
                Uri gatewayServiceUri = _uriHelper.GetGatewayServiceUri(_serverParameters[ServerParameters.WebSiteId], isSecure, machineFullyQualifiedDomainName);

                var updateServerUriStatus = configFileHelper.UpdateGatewayServiceUri(configFilePath, gatewayServiceUri);
                if (!updateServerUriStatus)
                {
                    LogComponent.LogDebug("Failed to update uri of gateway service");
                    statusLog = "with failure";
                }

                LogComponent.LogDebug($"Setting gateway configuration in file ended - {statusLog}");
            }
            catch (Exception e)
            {
                LogComponent.LogError(e, "An error has occurred while trying to update the Gateway configuration.");
                throw;
            }
        }

        /// <summary>
        /// Points the logDirectory variable in nlog.config at
        /// ProgramData\CompanyNameShort\ApiGatewayInstallDir\Logs, inside the folder that
        /// CreateSecureProgramDataFolder creates.
        /// </summary>
        private void UpdateNLogConfig()
        {
            try
            {
                string logDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                logDirectory = Path.Combine(logDirectory,
                    OemResource.CompanyNameShort,
                    OemResource.ApiGatewayInstallDir, "Logs");

                var nLogConfigFilePath = _serverParameters[ServerParameters.DestinationDir] + "/nlog.config";

                XmlDocument doc = _xmlHelper.Load(nLogConfigFilePath);

                // Takes the first variable element whose name attribute is "logDirectory".
                // Elements without a name attribute are skipped through the null-conditional.
                XmlNode logDirectoryNode = doc.GetElementsByTagName("variable").Cast<XmlNode>()
                    .Where(a => a.Attributes["name"]?.Value == "logDirectory").FirstOrDefault();
                // When no such variable exists, the document is saved back without changes.
                if (logDirectoryNode != null)
                {
                    // A variable with no value attribute raises NullReferenceException here, which
                    // the catch logs and rethrows.
                    logDirectoryNode.Attributes["value"].Value = logDirectory;
                }

                _xmlHelper.Save(doc, nLogConfigFilePath);
                LogComponent.LogDebug("NLog logging directory updated to " + logDirectory);
            }
            catch (Exception e)
            {
                LogComponent.LogError(e, "An error has occurred while trying to update the NLog configuration.");
                throw;
            }
        }

        private void CreateSecureProgramDataFolder()
        {
            const bool folderIsForBackup = false;
            const bool recreate = true; //re-creating so the RestorePermissions will get correct username

            // Uses the same ProgramData path that UpdateNLogConfig uses for the Logs directory,
            // and grants access to AccountName, which must be present.
            ISecureFolderWrapper sf = _secureFolderFactory.GetSecureFolder();

            string folder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                OemResource.CompanyNameShort,
                OemResource.ApiGatewayInstallDir);

            sf.CreateSecureFolder(folder, _serverParameters[ServerParameters.AccountName],
                folderIsForBackup, recreate);
        }

        /// <summary>
        /// Runs as the callback inside setupIIS.Install. It points both endpoint ids at the
        /// Registrars subfolder, applies certificates for the server endpoint, then configures the
        /// client endpoint. Each failure throws its own exception type, and ServerConfigure wraps
        /// it in an ArgumentException.
        /// </summary>
        private void RegisterGatewayService()
        {
            var dir = _serverParameters[ServerParameters.DestinationDir];

            _serverConfigurationDataModelProviderWrapper.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.GatewayServiceId, System.IO.Path.Combine(dir, "Registrars"));
            _serverConfigurationDataModelProviderWrapper.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.GatewayServiceClientId, System.IO.Path.Combine(dir, "Registrars"));

            // GatewayService
            var applyStatus = _serverConfigurationDataModelProviderWrapper.ApplyCertificatesForEndpointsToBeInstalled(new[] { ServerConfiguratorData.GatewayServiceId });
            if (applyStatus.ResultType() != RegistrationResultType.Success)
            {
                throw new GatewayServiceCertificateRegistrationException(FormattableString.Invariant($"Failed while applying certificates, error status code: {applyStatus}"));
            }

            // GatewayServiceClient and SetMgmtServer
            var setMgmtSvrResult = _serverConfigurationDataModelProviderWrapper.ConfigureClientEndpointsToBeInstalled(new[] { ServerConfiguratorData.GatewayServiceClientId}, false);
            if (setMgmtSvrResult.ResultType != RegistrationResultType.Success)
            {
                throw new GatewayServiceSetManagementServerException(FormattableString.Invariant($"Failed while registering GatewayServiceClientId for Set Management Server, error status code: {setMgmtSvrResult}"));
            }
        }

        private void StopTimerForIIS()
        {
            _iisUpdateTimer.Stop();

            // Tops up whatever the timer did not count. For example, after 4 ticks the timer has
            // added 4 steps and this adds 11, so IIS contributes 15.
            int remainingForIIS = _iisUpdateSteps - _iisUpdateProgress;

            if (remainingForIIS > 0)
            {
                // making sure all IIS update steps are counted
                UpdateProgress(remainingForIIS);
            }
        }

        private void InitTimerForIIS()
        {
            // The Elapsed handler is attached on each call. The 5000 ms interval gives one
            // progress step every five seconds while IIS setup runs.
            _iisUpdateTimer.Elapsed += _certInstallTimer_Elapsed;
            _iisUpdateTimer.Interval = 5000;
            _iisUpdateTimer.Start();
        }

        //NOTE: This method is executed in a different thread, while the server setup is executing
        private void _certInstallTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Every tick is counted, but only ticks 1 through 14 raise progress, which leaves at
            // least one IIS step to the top-up in StopTimerForIIS.
            _iisUpdateProgress++;

            if (_iisUpdateProgress < _iisUpdateSteps)
            {
                UpdateProgress();
            }
        }

        /// <summary>
        /// Remove certificate registration for server and client endpoints from Server configurator
        /// </summary>
        public void RemoveCertificateRegistration()
        {
            try
            {
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveServerEndpointInstalled(ServerConfiguratorData.GatewayServiceId);
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveClientEndpointInstalled(ServerConfiguratorData.GatewayServiceClientId);
            }
            catch (Exception ex)
            {
                LogComponent.LogError($"RemoveCertificateRegistration(). Error occurred. {Environment.NewLine}{ex}");
            }
        }
    }
}
