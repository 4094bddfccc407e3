/*
 * Represents a management server for the SDK. It holds the login settings and credentials, owns
 * one login server chosen by connection kind, and builds recorder and device collections from the
 * configuration that login reads. The expected order is Login, which logs in and fetches the
 * configuration, then Populate, which builds the collections once; RefreshRecorder and
 * RebuildDeviceCollections replace them later. Devices and recorders keep a reference to this
 * object for its Token and collections. Objects registered with AddToDisposableObjects are
 * disposed on Disconnect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Xml;
using VideoOS.Platform.SDK.Config.Shared;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A management server as the SDK sees it: its login settings, the login server it logs in through
    /// (the OAuth one for identity-server logins, else the WCF one), and the configuration it reads after
    /// login (recorders and their devices, events, matrix monitors).
    /// </summary>
    internal class SystemInfo : ISystemInfo
    {
        /// <summary>
        /// A token is renewed when this part of its time to live has passed.
        /// </summary>
        internal const double TokenPreRenewalPercentageBeforeExpiring = 0.8;

        /// <summary>
        /// Milliseconds between tries to renew a token that could not be renewed.
        /// </summary>
        internal const int TokenRetryInterval = 30000;

        /// <summary>
        /// Fixed in the constructor. Login, logout, token, server type and configuration all go
        /// through it, and ILoginServer is reached by casting it.
        /// </summary>
        private readonly LoginServerBase _loginServer;
        /// <summary>
        /// Disposed in insertion order and emptied by Disconnect.
        /// </summary>
        private readonly Collection<IDisposable> _toBeDisposed = new Collection<IDisposable>();
        private bool _populated;
        /// <summary>
        /// Set only when Populate finds configuration, so it stays false while Populate is called
        /// before login.
        /// </summary>
        private bool _populatedHasBeenTried;
        /// <summary>
        /// Defaults to true. SetConnectRetry changes it, and Login copies it to the login server on
        /// each attempt.
        /// </summary>
        private bool _autoConnect = true;

        internal SystemInfo(VideoOS.Platform.Login.LoginSettings loginSettings, UserContext userContext, bool masterOnly)
        {
            LoginSettings = loginSettings;
            UserContext = userContext;
            MasterOnly = masterOnly;
            Name = loginSettings.Name;
            Url = loginSettings.Uri.ToString();
            // Without a network credential, UserName and Password stay null.
            if (loginSettings.NetworkCredential != null)
            {
                UserName = loginSettings.NetworkCredential.UserName;
                Password = loginSettings.NetworkCredential.SecurePassword;
            }
            // A null or empty server type in the settings falls back to the corporate management
            // server type.
            ServerId = new ServerId(string.IsNullOrEmpty(loginSettings.ServerType) ? ServerId.CorporateManagementServerType : loginSettings.ServerType,
                loginSettings.Uri.Scheme, loginSettings.Uri.Host, loginSettings.Uri.Port, loginSettings.Guid);
            ServerId.UserContext = userContext;
            LastStatusCode = HttpStatusCode.OK;

            // Empty placeholders, so the collections are never null before Populate replaces them.
            Cameras = new CameraCollection();
            Microphones = new MicrophoneCollection();
            Speakers = new SpeakerCollection();
            Events = new UserDefinedEventCollection();
            Recorders = new RecorderCollection();
            MatrixMonitors = new MatrixMonitorCollection();
            OutputDevices = new OutputDeviceCollection();
            MetadataDevices = new Dictionary<Guid, IMetadataDevice>();
            SlaveIds = new InternalList<Guid>();
            MacAddress = "";

            // OAuth connections use LoginServerOauth; all others use LoginServerSvc.
            if (loginSettings.IsOAuthConnection)
                _loginServer = new LoginServerOauth(userContext, this);
            else
                _loginServer = new LoginServerSvc(userContext, this);
        }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
        public DateTime LastHardwareUpdate { get; private set; } = DateTime.MinValue;
        public string UserName { get; set; }
        public System.Security.SecureString Password { get; set; }

        public AuthenticationType AuthenticationType
        {
            // Basic users get Basic authentication; everyone else gets NT.
            get { return LoginSettings.IsBasicUser ? AuthenticationType.Basic : AuthenticationType.NT; }
        }

        public HttpStatusCode LastStatusCode { get; set; }
        public string Url { get; set; }
        public Uri Uri => LoginSettings.Uri;
        public string Hostname => LoginSettings.Uri.Host;
        public int Port => LoginSettings.Uri.Port;
        public Exception LastException { get; set; }
        /// <summary>
        /// Gives the same answer as IsLoggedIn.
        /// </summary>
        public bool IsConnected => _loginServer.IsLoggedIn();

        public void SetConnectRetry(bool autoConnect)
        {
            _autoConnect = autoConnect;
            // Also applied to the login server at once, not only at the next Login.
            _loginServer.AutoReconnect = autoConnect;
        }

        /// <summary>
        /// Every kind is reported as supported.
        /// </summary>
        public bool ProductSupportOfKind(Guid kind) => true;
        public bool Invalidated { get; private set; }
        public ServerTypes ServerType => _loginServer.ServerType;
        public string GetDRARIVELServerType() => ServerId.ServerType;

        public void UpdateServerId(Guid id)
        {
            ServerId.Id = id;
            LoginSettings.Guid = id;
        }

        public InternalList<Guid> SlaveIds { get; private set; }
        public bool SlavesPopulated { get; internal set; }
        public string MacAddress { get; set; }
        public CameraCollection Cameras { get; private set; }
        public RecorderCollection Recorders { get; private set; }
        public MicrophoneCollection Microphones { get; private set; }
        public SpeakerCollection Speakers { get; private set; }
        public UserDefinedEventCollection Events { get; private set; }
        public OutputDeviceCollection OutputDevices { get; private set; }
        public MatrixMonitorCollection MatrixMonitors { get; private set; }
        public IDictionary<Guid, IMetadataDevice> MetadataDevices { get; private set; }
        /// <summary>
        /// An empty string, never null, when the login server has no login info yet.
        /// </summary>
        public string Token => _loginServer.LoginInfo?.Token ?? "";
        public UserContext UserContext { get; private set; }
        public NetworkCredential Credentials => LoginSettings.NetworkCredential;
        public bool MasterOnly { get; set; }
        public string Name { get; set; }
        public Guid Id => ServerId.Id;
        public ServerId ServerId { get; private set; }
        public ILoginServer LoginServer => (ILoginServer)_loginServer;
        public VideoOS.Platform.Login.LoginSettings LoginSettings { get; set; }
        /// <summary>
        /// Null until the login server has read the configuration; Populate does nothing while it
        /// is null.
        /// </summary>
        public IConfigurationInfo ConfigurationInfo => LoginServer.CorporateSystemInfo;

        public void AddSingleCameraConfig(Guid recorderGuid, XmlDocument doc) { }

        public void AddSingleMicrophoneConfig(Guid recorderGuid, XmlDocument doc) { }

        /// <summary>
        /// Builds the recorders and device collections from the configuration read at login; runs once.
        /// </summary>
        public bool Populate()
        {
            // Example: called before login, ConfigurationInfo is null, so no flag is set and false
            // is returned. Called after login, the collections are built and true is returned, and
            // every later call returns true without rebuilding.
            if (!_populated && ConfigurationInfo != null)
            {
                _populatedHasBeenTried = true;
                RebuildDeviceCollections();
                _populated = true;
            }
            return _populated;
        }

        public bool Populated => _populated;
        public bool PopulatedHasBeenTried => _populatedHasBeenTried;

        /// <summary>
        /// Logs in to the server and reads its configuration. A failure is kept in LastException and
        /// gives false.
        /// </summary>
        public bool Login()
        {
            try
            {
                // Clearing the previous exception first means LastException describes only this
                // attempt.
                LastException = null;
                // The reconnect setting is pushed before each login so that an earlier
                // SetConnectRetry call takes effect.
                _loginServer.AutoReconnect = _autoConnect;
                // The base login maps connection and credential failures to the SDK's exceptions; the
                // configuration is then read with the token it got.
                return _loginServer.Login(Uri) && ((ILoginServer)_loginServer).GetSystemInfoAndLogin();
            }
            catch (Exception e)
            {
                // Any exception, whether from the login or from reading the configuration, ends
                // here.
                LastException = e;
                return false;
            }
        }

        public bool IsLoggedIn() => _loginServer.IsLoggedIn();

        public bool ServerConnectionCheck() => _loginServer.IsServerAvailable(Uri);

        public bool Logout()
        {
            // Always returns true; an exception from the login server propagates to the caller.
            _loginServer.Logout();
            return true;
        }

        public void Disconnect()
        {
            // Logs out first, then disposes the registered objects. Clearing the list keeps a
            // second Disconnect from disposing them again.
            _loginServer.Logout();
            foreach (var disposable in _toBeDisposed)
            {
                disposable.Dispose();
            }
            _toBeDisposed.Clear();
        }

        public void AddToDisposableObjects(IDisposable obj) => _toBeDisposed.Add(obj);

        /// <summary>
        /// Returns the live list, not a copy, so callers can add to it or clear it directly.
        /// </summary>
        public Collection<IDisposable> DisposableObjects() => _toBeDisposed;

        public IChange[] QueryChanges(DateTime changesFrom) => ((LoginServerSvc)_loginServer).QueryChanges(changesFrom);

        public IRecorderInfo QueryRecorderInfo(Guid recorderId) => ((LoginServerSvc)_loginServer).QueryRecorderInfo(recorderId);

        /// <summary>
        /// Builds the recorders from the configuration and gathers their devices into this system's collections.
        /// </summary>
        public void RebuildDeviceCollections()
        {
            // Each rebuild replaces the collection objects, so references taken earlier keep the
            // old contents. Recorders, matrix monitors and events are constructed with this
            // system, while cameras and the other device collections start empty and are filled
            // per recorder below.
            Recorders = new RecorderCollection(this);
            MatrixMonitors = new MatrixMonitorCollection(this);
            Cameras = new CameraCollection();
            Microphones = new MicrophoneCollection();
            Speakers = new SpeakerCollection();
            Events = new UserDefinedEventCollection(this);
            OutputDevices = new OutputDeviceCollection();
            MetadataDevices = new Dictionary<Guid, IMetadataDevice>();
            foreach (IRecorder recorder in Recorders)
            {
                AddRecorderDevices(recorder);
            }
        }

        private void AddRecorderDevices(IRecorder recorder)
        {
            Cameras.AddRange(recorder.Cameras);
            foreach (IMicrophone microphone in recorder.Microphones)
                Microphones.Add(microphone);
            Speakers.AddRange(recorder.Speakers);
            Events.AddRange(recorder.Events);
            OutputDevices.AddRange(recorder.OutputDevices);
            foreach (var metadataDevice in recorder.MetadataDevices)
                MetadataDevices[metadataDevice.Key] = metadataDevice.Value;
            // A rebuild does not reset LastHardwareUpdate, so it ends up as the newest
            // LastModified ever seen.
            UpdateLastHardwareUpdateIfNewer(recorder.LastModified);
        }

        /// <summary>
        /// Reads a recorder's configuration again and rebuilds the device collections.
        /// </summary>
        public void RefreshRecorder(FQID recorderFqid)
        {
            // The collections are rebuilt only when the recorder's information can be read again.
            // Invalidated is then set, and no code here resets it.
            if (QueryRecorderInfo(recorderFqid.ObjectId) != null)
            {
                Invalidated = true;
                RebuildDeviceCollections();
            }
        }

        public void UpdateLastHardwareUpdateIfNewer(DateTime newLastModified)
        {
            // Only a strictly newer time counts. With 10:00 stored, 09:00 or 10:00 changes
            // nothing, and 11:00 replaces it.
            if (newLastModified > LastHardwareUpdate)
                LastHardwareUpdate = newLastModified;
        }

        public void RegisterIntegration(string instanceId, Guid integrationId, string integrationName, string version, string manufacturerName)
        {
            LoginServer.RegisterIntegration(instanceId, integrationId, integrationName, version, manufacturerName);
        }
    }
}
