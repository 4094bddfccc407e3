/*
 * Holds the process-wide state of the administration client and answers permission checks. This
 * state covers logging, the server manager, settings, live streaming, recorder proxies, feature
 * checks and the logged-on identity. The static constructor builds the logger factory and
 * registers the driver resource lookup before any instance exists. The instance constructor
 * publishes itself in StaticApp.App, which the static HasPermission reads back, so one App is
 * expected at a time. Permission checks go through the management server's security section with
 * the stored identity and return false when no identity is set or the server reports an error.
 * Dispose stops background parts, releases logging and clears StaticApp.App.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using System.Windows.Forms;

using System.Drawing;

using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Controls;
using Utils = VideoOS.UI.Common.Forms.Utils;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging.Abstractions;
using AssemblyProductInfo = VideoOS.Common.Integration.AssemblyProductInfo;
using Syncfusion.Licensing;
using System.ComponentModel.Design;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Contains the main Administration Client client application
    /// </summary>
    public class App
    {
        /// <summary>
        /// Created once in the static constructor from DebugLoggerFactory under the category
        /// "Application".
        /// </summary>
        public static readonly ILogger Logger;

        /// <summary>
        /// Kept in a static field so the same lookup instance stays registered with
        /// DefinitionUtility for the life of the process.
        /// </summary>
        private static AdminIDriverResourcesLookup _adminIDriverResourcesLookup;
        private static VideoOS.Common.Telemetry.DiagnosticsListener _telemetryDiagnosticsListener;
        private static ILoggerFactory _loggerFactory;

        private Guid _clientID;
        private string _logOnUserName;
        private Identity _identity;
        private WindowStateUpdateProxy _windowStateUpdateProxy;
        private ShowExceptionCheck4RethrowDel _exceptDelegate;

        /// <summary>
        /// Logger factory writing to the shared log folder, created on first use
        /// </summary>
        public static ILoggerFactory DebugLoggerFactory
        {
            get
            {
                // Built on first access, which happens in the static constructor. After that the
                // same factory is returned.
                if (_loggerFactory == null)
                {
                    // Logs go to a Logs folder under the shared application data folder, so every
                    // user of the machine writes to one place.
                    string logFolder = Path.Combine(AdminSettings.CommonApplicationDataFolder, "Logs");
                    string telemetrySettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, "TelemetrySettings", "TelemetrySettings.json");
                    _loggerFactory = VideoOS.Common.Telemetry.Telemetry.GetILoggerFactory("ManagementClient", logFolder, NullLogger.Instance, telemetrySettingsFile, "ManagementClient");
                    // Published as the process-wide factory, so other components log through this
                    // same instance.
                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance = _loggerFactory;
                    // The listener is kept in a static field so Dispose can release it.
                    _telemetryDiagnosticsListener = VideoOS.Common.Telemetry.Telemetry.GetOtelExporterDiagnosticsListener(_loggerFactory);
                }
                return _loggerFactory;
            }
        }

        /// <summary>
        /// Initializes the class before any other members are accessed
        /// </summary>
        static App()
        {
            // This is the first access to DebugLoggerFactory, so the factory and telemetry
            // listener exist before any instance member runs.
            Logger = DebugLoggerFactory.CreateLogger("Application");
            _adminIDriverResourcesLookup = new AdminIDriverResourcesLookup();

            Logger.LogInformation("Application starting");
            Logger.LogInformation(" Version              : {0}", AssemblyProductInfo.DisplayVersion);
            Logger.LogInformation(" Number of processors : {0}", Environment.ProcessorCount);
            Logger.LogInformation(" Server GC enabled    : {0}", System.Runtime.GCSettings.IsServerGC);
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, giving "64-bit" or
            // "32-bit".
            Logger.LogInformation(" Platform             : {0}-bit", IntPtr.Size * 8);
            
            // Set before any App instance is constructed, so definition lookups made during
            // construction already use this lookup.
            DefinitionUtility.DriverResourcesLookup = _adminIDriverResourcesLookup;

            // This is the key for the Admin
            // Do NOT use for any other application
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
        }


        /// <summary>
        /// Rule id that RuleVisible ties to the Bookmarking license.
        /// </summary>
        Guid _ruleIdRecordOnBookmark = new Guid("4CE46D3E-C4C7-46b2-A580-FC98CDC24611");
        /// <summary>
        /// Rule id that RuleVisible shows only when the action below can be read.
        /// </summary>
        Guid _ruleIdAccessRequestNotification = new Guid("3D60DF41-AA8C-49AF-A06D-AA30F6CE4360");
        /// <summary>
        /// Id of the DRARIVELAction that RuleVisible looks up for the access request notification
        /// rule.
        /// </summary>
        Guid _DRARIVELActionIdAccessRequestNotification = new Guid("40121049-598f-4741-8fd3-0b00a64882d2");

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public App(ShowExceptionCheck4RethrowDel del)
        {
            // Published first, so code run from the constructors below can already reach this
            // instance through StaticApp.App.
            StaticApp.App = this;
            _exceptDelegate = del;
            // A fresh id for each App, handed to the ServerManager.
            _clientID = Guid.NewGuid();
            _serverManager = new ServerManager(_clientID);

            _settings = new AdminSettings();
            // Needs _settings, so it must follow its creation. On a first start, reading
            // CurrentCultureSpecName may write the registry.
            SetCurrentUICulture();
            _windowStateUpdateProxy = new WindowStateUpdateProxy();
            _recorderAPIProxies = new RecorderApiProxies();
            _liveStream = new LiveStream();
            _failoverStatusWatcher = new FailoverStatusWatcher();
            _featureManager = new FeatureManager();
        }

        /// <summary>
        /// Connection Info about local server element in backup configuration..This property should only be used for Backup administration.
        /// </summary>
        public Uri HomeManagementServerUrl { get; set; }

        /// <summary>
        /// For Custom Logins
        /// Needed for Backup Admin also
        /// </summary>
        public IConnectionInfo HomeSiteConnectionInfo { get; set; }

        private VideoOS.Common.Integration.FeatureManager _featureManager;

        private Uri _connectedManagementServerUrl;

        /// <summary>
        /// If user login in Offline mode, the Url will be store in this property. Otherwise, null.
        /// </summary>
        public Uri ConnectedManagementServerUrl { 
            // Plain backing field access with no validation; null means no offline-mode server URL
            // was stored.
            get { return _connectedManagementServerUrl;} 
            set { _connectedManagementServerUrl = value;}
        }

        /// <summary>
        /// For Reports
        /// URL to IIS site
        /// Tries to figure it out regardless of login methods
        /// </summary>
        public int IisHttpPort
        {
            get
            {
                int port = 80;
                // Reads the registered servers of the offline configuration, not the live
                // VmoClient.
                foreach (RegisteredServer registeredServer in ServerManager.OfflineConfigurationManager.RegisteredServers.Values)
                {
                    if (registeredServer.Type == VideoOS.Common.Services.ServiceTypes.ServiceType_ReportService)
                        foreach (ServerAddress address in registeredServer.Addresses)
                        {
                            if (address.Type == ServerAddressType.Internal)
                            {
                                port = new Uri(address.URL).Port;
                            }
                        }
                }
                return port;
            }
        }

        private VmoClient _vmoClient;

        /// <summary>
        /// The VmoClient for this application.
        /// <para>Throws <see cref="InvalidOperationException"/> if <see cref="VmoClientConnected"/> is false.</para>
        /// </summary>
        public VmoClient VmoClient
        {
            get
            {
                // Reading before a client is assigned throws, so code that may run before login
                // should test VmoClientConnected first.
                if (_vmoClient == null)
                    throw new InvalidOperationException("Management Server object not initialized");
                else
                    return _vmoClient;
            }
            set
            {
                _vmoClient = value;
            }
        }

        /// <summary>
        /// Protects against nulls in the <see cref="VmoClient"/> property.
        /// </summary>
        public bool VmoClientConnected
        {
            get { return (_vmoClient != null); }
        }

        private AdminSettings _settings;

        /// <summary>
        /// Containing all application settings
        /// </summary>
        public AdminSettings Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// The NavigationUIItemCollection used for a running RemoteManager instance.
        /// </summary>
        public NavigationUIItemCollection NavigationUIItems { get; set; }

        private ServerManager _serverManager;  //Must be initialized after settings, because the constructor for ServerManager wants to spawn a thread that is using the Settings....

        /// <summary>
        /// The one ServerManager instance is returned through this and the following interface
        /// properties, each a narrower view of the same object.
        /// </summary>
        public IServerManager ServerManager // Currently: NotificationManager
        {
            get { return _serverManager; }
        }

        public IServerCommandResponse ServerCommandResponse
        {
            get { return _serverManager; }
        }

        public IServerConfigurationManager ServerConfigurationManager
        {
            get { return _serverManager; }
        }

        private VideoOS.Common.Integration.HardwareSetup.HardwareSetupInfoManager _hardwareSetupInfoManager;

        /// <summary>
        /// The hardware setup tasks that run in the background (adding detected devices); one for the
        /// client, so that a page opened again sees the tasks still running and those that failed.
        /// </summary>
        public VideoOS.Common.Integration.HardwareSetup.HardwareSetupInfoManager HardwareSetupInfoManager
        {
            get
            {
                // Created on first access and kept for the life of this App, so a page opened
                // again sees the same tasks. It is built from the server manager's command and
                // configuration views.
                if (_hardwareSetupInfoManager == null)
                    _hardwareSetupInfoManager = new VideoOS.Common.Integration.HardwareSetup.HardwareSetupInfoManager(ServerCommandResponse, ServerConfigurationManager.ConfigurationManager);
                return _hardwareSetupInfoManager;
            }
        }

        public IRawConfigurationDataLoader RawConfigurationLoader
        {
            get { return _serverManager; }
        }

        public IServerLogging ServerLogging
        {
            get { return _serverManager; }
        }

        RecorderApiProxies _recorderAPIProxies = null;
        public RecorderApiProxies RecorderApiProxies
        {
            get { return _recorderAPIProxies; }
        }

        LiveStream _liveStream = null;
        public LiveStream LiveStream
        {
            get { return _liveStream; }
        }

        FailoverStatusWatcher _failoverStatusWatcher = null;
        public FailoverStatusWatcher FailoverStatusWatcher
        {
            get { return _failoverStatusWatcher; }
        }

        public ICommandLineArgs CommandLineArgs { get; set; }

        RecorderSwitchDetector _recorderSwitchDetector;
        public RecorderSwitchDetector RecorderSwitchDetector
        {
            get { return _recorderSwitchDetector; }
        }

        public ImageList ImageList { get; set; }

        /// <summary>
        /// For feature checking (like Bookmark or new optional gui)
        /// </summary>
        public FeatureManager FeatureManager
        {
            get { return _featureManager; }
        }

        public WindowStateUpdateProxy WindowStateUpdateProxy
        {
            get { return _windowStateUpdateProxy; }
        }

        public delegate bool ShowExceptionCheck4RethrowDel(Exception exception);

        public bool ShowExceptionCheck4Rethrow(Exception exception)
        {
            // Forwards to the delegate given to the constructor. Dispose sets it to null, so this
            // must not be called afterwards.
            return _exceptDelegate(exception);
        }

        public void RefreshLiveStream()
        {
            // The old stream is disposed before the new one replaces it, so its resources are
            // released at once.
            _liveStream.Dispose();
            _liveStream = null;
            _liveStream = new LiveStream();
        }

        public void StopRecorderSwitchDetection()
        {
            // Once the detector is stopped and cleared, further calls do nothing.
            if (_recorderSwitchDetector != null)
            {
                _recorderSwitchDetector.Stop();
                _recorderSwitchDetector = null;
            }
        }

        public void InitializeRecorderSwitchDetection()
        {
           // Reads the server manager's connection info at the moment of the call.
           _recorderSwitchDetector = new RecorderSwitchDetector(_serverManager.ConnectionInfo);
        }

        public void Dispose()
        {
            // Teardown order: stop the detector, release the telemetry listener and logger
            // factory, then dispose the server manager, live stream and recorder proxies.
            if (_recorderSwitchDetector != null)
            {
                _recorderSwitchDetector.Stop();
                _recorderSwitchDetector = null;
            }

            _telemetryDiagnosticsListener?.Dispose();
            _loggerFactory?.Dispose();

            _serverManager.Dispose();
            _liveStream.Dispose();
            _recorderAPIProxies.Dispose();

            _exceptDelegate = null;
            // Clears the global so later static permission checks no longer see this instance.
            StaticApp.App = null;
        }

        private void SetCurrentUICulture()
        {
            // Reads the resolved name from settings; GetCultureInfoOrDefaultByName yields a
            // culture even for a name it does not recognize.
            var cultureInfo = CultureHelper.GetCultureInfoOrDefaultByName(_settings.CurrentCultureSpecName);
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = cultureInfo; // Works for CurrentUICulture will work after Application Restart
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;  // Works for CurrentUICulture Instantaniously
            // The same culture is also given to the VmoClient environment, so texts coming from it
            // follow the UI language.
            VmoClient.Environment.CurrentUICulture = cultureInfo;
        }

        /// <summary>
        /// Operator login name on NM
        /// </summary>
        public string LogOnUserName
        {
            get { return _logOnUserName; }
            set { _logOnUserName = value; }
        }

        public Identity LogOnUserIdentity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        public void CheckServerGenericReadPermission(System.Windows.Forms.Control owner)
        {
            // On denial the user sees an error and Application.Exit asks all message loops to
            // close. The call then returns to the caller.
            if (!HasServerGenericReadPermission())
            {
                SafeShowMessage(owner);
                System.Windows.Forms.Application.Exit();
            }
        }

        private delegate void SafeShowMessageDelegate(System.Windows.Forms.Control owner);

        /// <summary>
        /// Called from a non-UI thread, it marshals itself onto the owner's thread with Invoke and
        /// returns. The nested call then shows the message there. With a null owner the message is
        /// shown on the current thread without an owner.
        /// </summary>
        private static void SafeShowMessage(Control owner)
        {
            //Hide the main form (The Owner form) to prevent the owner from being activated and display the AlertMessageTarget.RecordingServerAccess Message
            if (owner != null)
            {
                Control ownerForMessageDisplay = owner;
                if (ownerForMessageDisplay == null)
                    throw new ArgumentException("Owner does not represent a handle for a control", "owner");
                else if (ownerForMessageDisplay.InvokeRequired)
                {                    
                    ownerForMessageDisplay.Invoke(new SafeShowMessageDelegate(SafeShowMessage), new object[] { owner });
                    return;
                }
            }
            // The denial is both shown to the user and written to the log.
            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ClientResources.MsgBoxUserNotAuthorized, (System.Windows.Forms.IWin32Window)owner);
            Logger.LogError(ClientResources.MsgBoxUserNotAuthorized);
        }

       
        public bool HasServerGenericReadPermission()
        {
            // Read permission is checked on the root object "/" of the management server
            // namespace.
            Guid namespaceId = SecurityNamespaceIdentifier.ManagementServer;
            return HasPermission(namespaceId.ToString(), _identity, "GENERIC_READ", "/");
        }

        public bool HasApplicationPermission(string securityAction)
        {
            Guid namespaceId = SecurityNamespaceIdentifier.ManagementServer;
            return HasPermission(namespaceId.ToString(), _identity, securityAction, "/");
        }

        public bool HasRecorderPermission(string securityAction, string recorderId)
        {
            Guid namespaceId = SecurityNamespaceIdentifier.RecordingServer;
            return HasPermission(namespaceId.ToString(), _identity, securityAction, recorderId);
        }

        public bool HasHardwarePermission(string securityAction, string hardwareId)
        {
            Guid namespaceId = SecurityNamespaceIdentifier.Hardware;
            return HasPermission(namespaceId.ToString(), _identity, securityAction, hardwareId);
        }

        /// <summary>
        /// Check generic permission
        /// </summary>
        /// <param name="namespaceId">Namespace ToString()</param>
        /// <param name="securityAction">Security action/permission to check for</param>
        /// <param name="objectId">Object Id to check permission for</param>
        /// <returns>True if permission is granted- false if no or unable to find permission</returns>
        public bool HasPermission(string namespaceId, string securityAction, string objectId)
        {
            return HasPermission(namespaceId, _identity, securityAction, objectId);
        }

        /// <summary>
        /// Check permissions for a specific device
        /// </summary>
        /// <param name="securityAction">Security action/permission to check for</param>
        /// <param name="device">the device to check access for</param>
        /// <returns>True if permission is granted- false if no or unable to find permission</returns>
        public bool HasDevicePermission(string securityAction, Device device)
        {
            if (securityAction == null)
                throw new ArgumentNullException("securityAction");
            if (device == null)
                throw new ArgumentNullException("device");

            return HasPermission(
                                  GetNamespaceFromType(device.DeviceType).ToString(),
                                  securityAction,
                                  device.ID.ToString());
        }

        /// <summary>
        /// Static, so it reaches the VmoClient through StaticApp.App. An App must be registered and
        /// a VmoClient assigned. The InvalidOperationException from an unset VmoClient is not among
        /// the caught exceptions.
        /// </summary>
        private static bool HasPermission(string namespaceId, Identity identity, string securityAction, string objectId)
        {
            if (identity != null)
            {
                try
                {
                    // Only one action is sent, so index 0 of the result array is its answer.
                    bool[] bRes = StaticApp.App.VmoClient.ManagementServer.SecuritySection.HasPermissionByActionList( namespaceId, identity.Sid, 
                                                                                                                        new string[] { securityAction }, objectId);
                    return bRes[0];
                            
                }
                catch (VmoUnauthorizedAccessException)
                {
                    return false;       // Any attempt to read (non-existing) instances will lead to a VmoUnauthorizedAccessException
                }
                catch (VmoException)
                {
                    // Any other server error means the permission could not be confirmed
                    return false;
                }
            }
            // Without a logged-on identity every permission check returns false.
            return false;
        }

        /// <summary>
        /// Uses the _vmoClient field directly, so without a client it throws through the final
        /// catch rather than returning false. When the user is not an administrator, or the server
        /// reports an error, it shows an error message before returning false.
        /// </summary>
        public bool IsAdministrator()
        {
            try
            {
                // check only the current user
                string userName = _vmoClient.ServerConnection.LogOnName;
                // The identity is read by account name with QueryMembership.Direct.
                Identity identity = _vmoClient.ManagementServer.SecuritySection.ReadIdentity(SearchFactor.AccountName, userName, QueryMembership.Direct);
                // True only when the role list contains the administrator role id; a null identity
                // or null role list counts as not an administrator.
                bool IsAdmin = identity?.MemberOfRoles != null && identity.MemberOfRoles.Any(f => f == SecurityManager.AdministratorRoleId);
                if (!IsAdmin)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ClientResources.AccountMissingPermissions);
                }

                return IsAdmin; 
            }
            catch (VmoUnauthorizedAccessException uae)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ClientResources.AccountMissingPermissions, uae);
                return false;
            }
            catch (VmoException re)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, re.Message);
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the device type string; for example "AudioInput" maps to
        /// the Microphone namespace. Unknown types throw ArgumentException, which
        /// HasDevicePermission passes on.
        /// </summary>
        private static Guid GetNamespaceFromType(string deviceType)
        {
            switch (deviceType)
            {
                case ("Camera"):
                    return SecurityNamespaceIdentifier.Camera;
                case ("Input"):
                    return SecurityNamespaceIdentifier.Input;
                case ("Output"):
                    return SecurityNamespaceIdentifier.Output;
                case ("AudioInput"):
                    return SecurityNamespaceIdentifier.Microphone;
                case ("AudioOutput"):
                    return SecurityNamespaceIdentifier.Speaker;
                case ("Metadata"):
                    return SecurityNamespaceIdentifier.Metadata;
                default:
                    throw new ArgumentException("Invalid device type");
            }
        }

        /// <summary>
        /// Every rule is visible except two. The record-on-bookmark rule follows the Bookmarking
        /// license. The access request rule is visible only when its DRARIVELAction can be read,
        /// and a VmoException during the lookup hides it.
        /// </summary>
        public bool RuleVisible(Guid ruleId)
        {
            // Special handling for those specific rules

            if (ruleId == _ruleIdRecordOnBookmark)
                return FeatureManager.IsFeatureLicensed("Bookmarking");

            if (ruleId == _ruleIdAccessRequestNotification)
            {
                try
                {
                    DRARIVELAction accessAction = VmoClient.Repositories.GetObjectById<DRARIVELAction>(_DRARIVELActionIdAccessRequestNotification, false);
                    return (accessAction != null); 
                }
                catch (VmoException)
                {
                   return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Main application starter
    /// </summary>
    public static class StaticApp
    {
        /// <summary>
        /// Singleton instance for the Administration Client client application
        /// </summary>
        public static App App { get; set; }
    }
}
