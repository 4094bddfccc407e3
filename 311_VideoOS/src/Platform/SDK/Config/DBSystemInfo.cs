/*
 * Presents a file-based video store as an ISystemInfo so it can be browsed like a connected
 * server. The constructor turns the login URI into a local path and decides whether it points at a
 * project file ending in SCP or at a bank folder or cache XML file. It then sets ServerId and the
 * path kept in _fileAndPath, and it throws for a path it cannot find. Populate, called later,
 * reads that path once and fills the camera, microphone, speaker and metadata collections, all
 * attached to one recorder object, while Login re-checks the bank password when the bank is
 * encrypted. Most network-oriented members return fixed values or do nothing, and IniFile wraps
 * the Win32 profile calls used to read INI keys.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.ServiceModel.Security;
using System.Web;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Resources;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// IinternalSystemInfo implementation for non-WCF connections
    /// </summary>
    internal class DBSystemInfo : ISystemInfo
    {
        /// <summary>
        /// Tracks whether Populate has finished. There is no failed state, so an exception inside
        /// Populate leaves notattempted and the next call starts again.
        /// </summary>
        enum populated
        {
            notattempted = 0,
            succeeded
        }
        private populated _populated = populated.notattempted;
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
        public DateTime LastHardwareUpdate { get; } = DateTime.MinValue;
        /// <summary>
        /// Objects registered through AddToDisposableObjects. The collection is also the lock
        /// object for adding and for Disconnect, which disposes and clears them.
        /// </summary>
        private Collection<IDisposable> _toBeDisposed = new Collection<IDisposable>();

        private const bool _invalidated = false; // no support of invalidate for databases
        /// <summary>
        /// Set by Login. After the constructor it is already true only for project files ending in
        /// SCP; the bank-folder path leaves it false until Login runs.
        /// </summary>
        private bool _isLoggedIn;
        /// <summary>
        /// Path chosen by the constructor: the project file itself for SCP logins, otherwise the
        /// cache XML file. Populate and Login read it to choose how to parse and which bank folder
        /// to check.
        /// </summary>
        private readonly string _fileAndPath;
        private DBLoginServer _dbLoginServer;
        /// <summary>
        /// Created once on the first Populate and added to Recorders, and every device found is
        /// attached to it. Keeping it across retries stops a second recorder from being added.
        /// </summary>
        private RecorderInFile _bankRecorder;
        /// <summary>
        /// Cache XML paths already parsed, so a bank listed twice in a project file, or met again,
        /// adds its devices only once.
        /// </summary>
        private readonly HashSet<string> _populatedBanks = new HashSet<string>();

        /// <summary>
        /// Resolves the login URI to an export project file (path ending in SCP) or a bank folder
        /// or cache file, sets ServerId and the login settings' Guid and ServerType to "BLK", and
        /// throws DRARIVELException when neither path exists.
        /// </summary>
        internal DBSystemInfo(VideoOS.Platform.Login.LoginSettings loginSettings, UserContext userContext)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // The collections start empty and are filled only by Populate. DeviceMappings starts
            // as an empty array, so readers see no mappings before an SCP file is parsed.
            Cameras = new CameraCollection();
            Microphones = new MicrophoneCollection();
            Speakers = new SpeakerCollection();
            Events = new UserDefinedEventCollection();
            Recorders = new RecorderCollection();
            MatrixMonitors = new MatrixMonitorCollection();
            OutputDevices = new OutputDeviceCollection();
            SlaveIds = new InternalList<Guid>();
            SlavesPopulated = false;
            MetadataDevices = new Dictionary<Guid, IMetadataDevice>();
            MacAddress = "";
            ConfigurationInfo = new ConfigurationInfo();
            ConfigurationInfo.DeviceMappings = Array.Empty<DeviceMappingInfo>();

            LoginSettings = loginSettings;

            // Name starts as the local path and can be replaced by the bank description from
            // config.xml.
            Name = LoginSettings.Uri.LocalPath;
            Url = loginSettings.Uri.ToString();
            UserName = loginSettings.NetworkCredential.UserName;
            Password = loginSettings.NetworkCredential.SecurePassword;
            UserContext = userContext;
            LastStatusCode = HttpStatusCode.OK;

            _dbLoginServer = new DBLoginServer();
            _dbLoginServer.UserContext = userContext;

            var bankPath = loginSettings.Uri.OriginalString;
            // Slashes become backslashes so the file: prefix test and the later splits on the
            // backslash character see one separator style.
            bankPath = bankPath.Replace("/", "\\");
            string directoryPath;
            if (bankPath.StartsWith("file:\\"))
            {
                directoryPath = bankPath.Substring("file:\\".Length);
                if (directoryPath.TrimStart('\\').IndexOf(':') == 1)
                    directoryPath = directoryPath.TrimStart('\\');
            }
            else
                directoryPath = bankPath;
            _dbLoginServer.RootPath = directoryPath;

            // A path ending in SCP, in any case, is a project file. It must exist, gets a fresh
            // random Guid as its id on every login, and counts as logged in at once; the banks
            // listed inside it are read only later, by Populate.
            if (directoryPath.ToUpper().EndsWith("SCP"))
            {
                if (!File.Exists(directoryPath))
                    throw new DRARIVELException("File not found:" + directoryPath);

                ServerId = new ServerId("BLK", directoryPath, 0, Guid.NewGuid());
                ServerId.UserContext = userContext;
                loginSettings.Guid = ServerId.Id;
                loginSettings.ServerType = "BLK";
                _fileAndPath = directoryPath;

                IsConnected = true;
                _isLoggedIn = true;
                return;
            }

            // Without the SCP suffix, the path may be a cache XML file itself or a bank folder.
            var cacheXmlPath = directoryPath;

            var configXmlPath = Path.Combine(directoryPath, "config.xml");
            // An optional config.xml in the folder supplies the display name from
            // bank/description.
            if (File.Exists(configXmlPath))
            {
                var doc = SafeXmlDocument.Load(configXmlPath);
                var node = doc.SelectSingleNode("bank/description");
                if (node != null)
                    Name = node.InnerText;
                node = doc.SelectSingleNode("bank/encryption");
            }
            // When the path is not a file it is taken as a folder, and cache.xml is preferred over
            // archives_cache.xml. If neither exists, the final File.Exists test fails and the
            // constructor throws.
            if (!File.Exists(directoryPath))
            {
                cacheXmlPath = Path.Combine(directoryPath, "cache.xml");
                if (!File.Exists(cacheXmlPath))
                {
                    cacheXmlPath = Path.Combine(directoryPath, "archives_cache.xml");
                }
            }
            if (File.Exists(cacheXmlPath))
            {
                // The bank id comes from the name of the folder holding the cache file. Example:
                // for C:\Banks\F\cache.xml the second-to-last part is F. If that is not a Guid, a
                // random one is used, so the id then changes on every login.
                var arr = cacheXmlPath.Split(new char[] {'\\'});
                directoryPath = Path.GetDirectoryName(cacheXmlPath);
                var guidS = arr[arr.Length - 2];
                Guid bankGuid;
                try
                {
                    bankGuid = new Guid(guidS);
                }
                catch
                {
                    bankGuid = Guid.NewGuid();
                }

                // Name is replaced by the folder name only when both the local path and any
                // description have left it empty.
                if (String.IsNullOrEmpty(Name))
                    Name = guidS;

                // Here ServerId gets the folder path, not the cache file, while _fileAndPath keeps
                // the cache file for Populate and Login.
                ServerId = new ServerId("BLK", Uri.UriSchemeFile, directoryPath, 0, bankGuid);
                ServerId.UserContext = userContext;
                loginSettings.Guid = bankGuid;
                loginSettings.ServerType = "BLK";
                _fileAndPath = cacheXmlPath;

                // Unlike the SCP case, _isLoggedIn stays false, so IsLoggedIn reports false until
                // Login has checked the password of an encrypted bank.
                IsConnected = true;
                return;
            }

            throw new DRARIVELException("File or path not found:" + directoryPath);
        }

        public string UserName { get; set; }

        public System.Security.SecureString Password { get; set; }

        public AuthenticationType AuthenticationType
        {
            get { return AuthenticationType.Basic; }
        }

        public HttpStatusCode LastStatusCode { get; set; }

        public string Url { get; set; }

        public Uri Uri
        {
            get { return LoginSettings.Uri; }
        }

        /// <summary>
        /// Returns the path part of the login URI in place of a host name; Port is always 0.
        /// </summary>
        public string Hostname
        {
            get { return LoginSettings.Uri.AbsolutePath; }

        }

        public int Port
        {
            get { return 0; }
        }

        /// <summary>
        /// Always null, and assignments are ignored, so errors reach callers only as thrown
        /// exceptions.
        /// </summary>
        public Exception LastException
        {
            get { return null; }
            set { }
        }

        public bool IsConnected { get; }

        public void SetConnectRetry(bool autoConnect) { }

        /// <summary>
        /// Reports support for every kind without checking it.
        /// </summary>
        public bool ProductSupportOfKind(Guid kind) => true;

        public bool Invalidated
        {
            get { return _invalidated; }
        }

        public ServerTypes ServerType
        {
            get { return ServerTypes.DATABASE; }
        }

        public string GetDRARIVELServerType()
        {
            return "";
        }

        /// <summary>
        /// Does nothing; ServerId has no setter and keeps the value the constructor gave it.
        /// </summary>
        public void UpdateServerId(Guid id)
        {
        }

        #region IColDeviceInfoPopulatable
        #pragma warning disable CS0618
        /// <summary>
        /// Collection of ids (Guid).
        /// </summary>
        public InternalList<Guid> SlaveIds { get; private set; }

        /// <summary>
        /// Are slave ids populated?
        /// </summary>
        public bool SlavesPopulated { get; internal set; }

        /// <summary>
        /// MAC address of the server.
        /// </summary>
        public string MacAddress { get; set; }
        #endregion

        /// <summary>
        /// Get Camera Collection from Environment
        /// </summary>
        public CameraCollection Cameras { get; }

        /// <summary>
        /// Get Recorder Collection from Environment
        /// </summary>
        public RecorderCollection Recorders { get; }

        /// <summary>
        /// Get Microphone Collection from Environment
        /// </summary>
        public MicrophoneCollection Microphones { get; }

        /// <summary>
        /// Get Speaker Collection from Environment
        /// </summary>
        public SpeakerCollection Speakers { get; }

        /// <summary>
        /// Get User Defined Event Collection from Environment
        /// </summary>
        public UserDefinedEventCollection Events { get; }

        /// <summary>
        /// Get OutputDevice Collection from Environment
        /// </summary>
        public OutputDeviceCollection OutputDevices { get; }

        /// <summary>
        /// Access to Monitors for Matrix functions.
        /// </summary>
        public MatrixMonitorCollection MatrixMonitors { get; }

        /// <summary>
        /// Keyed by device Guid and filled by PopulateFromBank for tables whose device type is
        /// Metadata.
        /// </summary>
        public IDictionary<Guid, IMetadataDevice> MetadataDevices { get; }
        #pragma warning restore CS0618

        /// <summary>
        /// The user authentication token
        /// </summary>
        public string Token
        {
            // Always empty for this file-based store.
            get { return ""; }
        }

        /// <summary>
        /// The User Context
        /// </summary>
        public UserContext UserContext { get; }

        public NetworkCredential Credentials
        {
            get { return LoginSettings.NetworkCredential; }
        }

        /// <summary>
        /// Connect to Master only, not any slaves (if any).
        /// </summary>
        public bool MasterOnly
        {
            // Always true, and the setter is ignored; nothing here adds slave ids, so SlaveIds
            // stays empty.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Provide a human readable name for the DRARIVEL object
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Identifier of this ConfigurationAccessClient instance.
        /// Connecting to Master/Slave will build the Environment hierarchy.
        /// (Otherwise id is guid.Empty)
        /// </summary>
        public Guid Id
        {
            // ServerId is always set by the time the constructor returns, so Id is either the
            // random SCP Guid or the bank Guid.
            get { return ServerId.Id; }
        }

        /// <summary>
        /// Get ServerId in general format
        /// Only available after Login
        /// </summary>
        public ServerId ServerId { get; }

        /// <summary>
        /// Login Server Information
        /// </summary>
        public ILoginServer LoginServer
        {
            get { return _dbLoginServer; }
        }

        public VideoOS.Platform.Login.LoginSettings LoginSettings { get; set; }

        public void AddSingleCameraConfig(Guid recorderGuid, XmlDocument doc) { }

        public void AddSingleMicrophoneConfig(Guid recorderGuid, XmlDocument doc) { }

        /// <summary>
        /// Builds the device lists once; later calls return true without reading anything. Failures
        /// surface as exceptions rather than a false result, for example
        /// NotAuthorizedDRARIVELException for a wrong bank password.
        /// </summary>
        public bool Populate()
        {
            if (_populated == populated.notattempted)
            {
                if (_bankRecorder == null)
                {
                    // The recorder reuses this store's id and ServerId, so all devices of the
                    // store share one recorder identity.
                    _bankRecorder = new RecorderInFile(this, "Bank", ServerId.Id, ServerId);
                    Recorders.Add(_bankRecorder);
                }
                var rec = _bankRecorder;
                if (ServerId.ServerType == "BLK")
                {
                    // _fileAndPath holds either the project file or a cache XML path, matching the
                    // two constructor cases.
                    if (_fileAndPath.ToUpper().EndsWith("SCP"))
                    {
                        PopulateFromScp(_fileAndPath, rec);
                    }
                    else
                    {
                        PopulateFromBank(_fileAndPath, rec);
                    }
                }
                else if (ServerId.ServerType == "PQZ")
                {
                    // In this branch ServerHostname is read as an INI file that lists cameras, or
                    // else as a single database path. That path becomes one camera named after its
                    // last path segment and given a random Guid.
                    if (ServerId.ServerHostname.ToUpper().EndsWith("INI"))
                    {
                        BuildCameraListFromIniFile(ServerId.ServerHostname, rec);
                    }
                    else
                    {
                        var arr10 = ServerId.ServerHostname.Split(new char[] {'\\'});
                        Cameras.Add(new CameraInFile(this, rec, Guid.NewGuid(), arr10[arr10.Length - 1], "", false)
                        {
                            ArchivePath = "",
                            DatabasePath = ServerId.ServerHostname,
                            CameraPath = ""
                        });
                    }
                }

                // Reached only when no exception escaped, so a failed attempt leaves the state at
                // notattempted and can be retried.
                _populated = populated.succeeded;
            }
            return true;
        }

        public bool Populated
        {
            get { return _populated == populated.succeeded; }
        }

        /// <summary>
        /// With only two states, this always equals Populated.
        /// </summary>
        public bool PopulatedHasBeenTried
        {
            get { return _populated != populated.notattempted; }
        }

        #region Private methods

        private void PopulateFromScp(string scpPath, IRecorder recorder)
        {
            // Bank paths in the project file are relative to a Data folder next to it. Example:
            // D:\Export\proj.scp with BankPath Bank1 resolves to D:\Export\Data\Bank1, whose
            // cache.xml or archives_cache.xml is parsed; banks with neither file are skipped
            // without error.
            var scpDataPath = Path.Combine(Path.GetDirectoryName(scpPath), "Data");
            var doc = SafeXmlDocument.Load(scpPath);

            var nodes = doc.SelectNodes("ProjectFile/SystemInformation/Recorders/OfflineRecorderInfo/OfflineSources/OfflineSourceInfo/BankPath");
            // all nodes.
            foreach (XmlNode bp in nodes)
            {
                // Set the name to the bank path
                var bankPath = Path.GetFullPath(Path.Combine(scpDataPath, bp.InnerText));
                var cacheXmlPath = Path.Combine(bankPath, "cache.xml");
                if (!File.Exists(cacheXmlPath))
                {
                    cacheXmlPath = Path.Combine(bankPath, "archives_cache.xml");
                }
                if (File.Exists(cacheXmlPath))
                {
                    PopulateFromBank(cacheXmlPath, recorder);
                }
            }

            // Each device mapping pairs two device Guids. Entries missing either node are skipped,
            // and entries with a malformed Guid are logged and skipped, so one bad entry does not
            // stop the rest.
            var deviceMappingInfos = new List<DeviceMappingInfo>();
            var infos = doc.SelectNodes("ProjectFile/SystemInformation/DeviceMappings/DeviceMappingInfo");
            foreach (XmlNode di in infos)
            {
                var nodeDeviceA = di.SelectSingleNode("DeviceA");
                var nodeDeviceB = di.SelectSingleNode("DeviceB");
                if (nodeDeviceA != null && nodeDeviceB != null)
                {
                    try
                    {
                        var deviceAGuid = new Guid(nodeDeviceA.InnerText);
                        var deviceBGuid = new Guid(nodeDeviceB.InnerText);
                        deviceMappingInfos.Add(new DeviceMappingInfo() {DeviceA = deviceAGuid, DeviceB = deviceBGuid});
                    }
                    catch (FormatException fex)
                    {
                        EnvironmentManager.Instance.Log(true, "DBSystemInfo", fex.Message);
                    }
                }
            }

            // Replaces any earlier mappings with those from this project file.
            ConfigurationInfo.DeviceMappings = deviceMappingInfos.ToArray();
        }

        private void PopulateFromBank(string cacheXmlPath, IRecorder recorder)
        {
            // Guards against parsing one cache file twice. The path is recorded only after the
            // whole bank has been read, so a bank that threw is read again on a retry.
            if (_populatedBanks.Contains(cacheXmlPath))
                return;
            var folderPath = Path.GetDirectoryName(cacheXmlPath);
            var bank = new DatabaseBank(folderPath);

            var encrypted = bank.IsEncrypted;

            // An encrypted bank needs the login password. The SecureString is turned into a plain
            // string through NetworkCredential only for this check, and a mismatch aborts
            // populating with NotAuthorizedDRARIVELException.
            if (encrypted)
            {
                // check if password is correct
                if (!bank.IsPasswordValid(new NetworkCredential(string.Empty, Password).Password))
                {
                    throw new NotAuthorizedDRARIVELException("Provided password not valid for encrypted bank");
                }
            }

            var doc = SafeXmlDocument.Load(cacheXmlPath);
            // The bank name comes from bank/configuration/name, falling back to bank/name, and is
            // empty when neither exists. It is used only to decide the edge-device label.
            var nxml = doc.SelectSingleNode("bank/configuration/name");
            if (nxml == null)
                nxml = doc.SelectSingleNode("bank/name");
            string bankname = nxml == null ? "" : nxml.InnerText;

            var nodes = doc.SelectNodes("bank/table");
            // all "table" nodes.
            foreach (XmlNode node in nodes)
            {
                // A table without meta_data counts as a camera. With meta_data, its device_type
                // entry picks exactly one kind, and a missing or unknown type leaves all four
                // flags false, so the table is ignored.
                bool isCamera = true;
                bool isMic = false;
                bool isSpeaker = false;
                bool isMetadata = false;

                if (node.SelectSingleNode("meta_data") != null)
                {
                    var deviceType = node.SelectSingleNode("meta_data/entry[@key=\"device_type\"]");
                    isCamera = deviceType != null && deviceType.InnerText == "Camera";
                    isMic = deviceType != null && deviceType.InnerText == "Microphone";
                    isSpeaker = deviceType != null && deviceType.InnerText == "Speaker";
                    isMetadata = deviceType != null && deviceType.InnerText == "Metadata";
                }

                // A group element adds its text in brackets to the description and also suppresses
                // the edge-device label.
                string cameraGroupSuffix = "";
                var cogroup = node.SelectSingleNode("group");
                var hasCoGroup = false;
                if (cogroup != null)
                {
                    cameraGroupSuffix = " (" + cogroup.InnerText + ")";
                    hasCoGroup = true;
                }

                // The bank id is the last segment of the bank folder path. Tables with short names
                // fall back to it as the device Guid.
                var arr = folderPath.Split(new char[] {'\\'});
                var id = arr[arr.Length - 1];

                // Get the "name", "buffered_millisecs_to_keep" and "description" fields (and make them into String's)
                var ndesc = node.SelectSingleNode("description");
                var nname = node.SelectSingleNode("name");
                var nburstSecs = node.SelectSingleNode("buffered_millisecs_to_keep");

                // The description is HTML-decoded and the group suffix is added. With no
                // description element, the plain table name is used without the suffix.
                var desc = ndesc == null ? "" : HttpUtility.HtmlDecode(ndesc.InnerText) + cameraGroupSuffix;
                var name = nname == null ? "" : nname.InnerText;
                var databasename = name;

                if (desc == "")
                    desc = name;
                // The description is wrapped in the EdgeDevice format only when all of these hold:
                // the table name differs from the bank name, from the literal {0} and from the
                // bank id; there is no group; and there is no buffered_millisecs_to_keep element.
                // Example: a table named cam1 in a bank named B, with no group or buffer element,
                // gets the edge-device label, while a table named after the bank does not.
                if ((name != bankname) && (name != "{0}") && (name != id) && !hasCoGroup && ((nburstSecs == null)))
                {
                    desc = string.Format(CultureInfo.InvariantCulture, Strings.EdgeDevice, desc);
                }

                // A Guid in its usual text form is 36 characters. A shorter table name means the
                // device takes the bank folder id. If that id is 36 characters it must parse as a
                // Guid, or FormatException is thrown, and the device is added only once per id;
                // otherwise a random Guid is used and a new device is added each time.
                if (isCamera)
                {
                    if (name.Length < 36)
                    {
                        name = id;
                        if (name.Length == 36)
                        {
                            var guid = new Guid(name);
                            if (!Cameras.ContainsKey(guid))
                            {
                                var cif = new CameraInFile(this, recorder, guid, desc, databasename, encrypted)
                                {
                                    DatabasePath = folderPath
                                };
                                Cameras.Add(cif);
                            }
                        }
                        else
                        {
                            var guid = Guid.NewGuid();
                            var cif = new CameraInFile(this, recorder, guid, desc, databasename, encrypted) {DatabasePath = folderPath};
                            Cameras.Add(cif);
                        }
                    }
                    else
                    {
                        // Remove any camera number from names of ids to get the root id
                        var test = name.Substring(0, 36);
                        // Example: a table named with a Guid followed by _2 yields the Guid in its
                        // first 36 characters, so numbered tables of one device collapse into one
                        // entry. This path passes an empty database name instead of the table
                        // name.
                        var guid = new Guid(test);
                        if (!Cameras.ContainsKey(guid))
                        {
                            var cif = new CameraInFile(this, recorder, guid, desc, "", encrypted)
                                {DatabasePath = folderPath};
                            Cameras.Add(cif);
                        }
                    }
                }

                // Microphones, speakers and metadata devices follow the same id rules as cameras,
                // each checked against its own collection.
                if (isMic)
                {
                    if (name.Length < 36)
                    {
                        name = id;
                        if (name.Length == 36)
                        {
                            var guid = new Guid(name);
                            if (!Microphones.ContainsKey(guid))
                            {
                                var mif = new MicrophoneInFile(this, recorder, guid, desc, databasename,
                                    encrypted) {DatabasePath = folderPath};
                                Microphones.Add(mif);
                            }
                        }
                        else
                        {
                            var guid = Guid.NewGuid();
                            var mif = new MicrophoneInFile(this, recorder, guid, desc, databasename,
                                encrypted) {DatabasePath = folderPath};
                            Microphones.Add(mif);
                        }
                    }
                    else
                    {
                        // Remove any microphone number from names of ids to get the root id
                        var test = name.Substring(0, 36);
                        var guid = new Guid(test);
                        if (!Microphones.ContainsKey(guid))
                        {
                            var mif = new MicrophoneInFile(this, recorder, guid, desc, "",
                                encrypted) {DatabasePath = folderPath};
                            Microphones.Add(mif);
                        }
                    }
                }

                if (isSpeaker)
                {
                    if (name.Length < 36)
                    {
                        name = id;
                        if (name.Length == 36)
                        {
                            var guid = new Guid(name);
                            if (!Speakers.ContainsKey(guid))
                            {
                                var mif = new SpeakerInFile(this, recorder, guid, desc, databasename,
                                    encrypted) {DatabasePath = folderPath};
                                Speakers.Add(mif);
                            }
                        }
                        else
                        {
                            var guid = Guid.NewGuid();
                            var mif = new SpeakerInFile(this, recorder, guid, desc, databasename,
                                encrypted) {DatabasePath = folderPath};
                            Speakers.Add(mif);
                        }
                    }
                    else
                    {
                        // Remove any speaker number from names of ids to get the root id
                        var test = name.Substring(0, 36);
                        var guid = new Guid(test);
                        if (!Speakers.ContainsKey(guid))
                        {
                            var mif = new SpeakerInFile(this, recorder, guid, desc, "",
                                encrypted) {DatabasePath = folderPath};
                            Speakers.Add(mif);
                        }
                    }
                }

                if (isMetadata)
                {
                    if (name.Length < 36)
                    {
                        name = id;
                        if (name.Length == 36)
                        {
                            var guid = new Guid(name);
                            if (!MetadataDevices.ContainsKey(guid))
                            {
                                // Metadata devices get the current name, which by this point has
                                // been replaced by the bank id, rather than the original table
                                // name.
                                var mdif = new MetadataDeviceInFile(this, recorder, guid, desc, name) {DatabasePath = folderPath};
                                MetadataDevices.Add(guid, mdif);
                            }
                        }
                        else
                        {
                            var guid = Guid.NewGuid();
                            var mdif = new MetadataDeviceInFile(this, recorder, guid, desc, name) {DatabasePath = folderPath};
                            MetadataDevices.Add(guid, mdif);
                        }
                    }
                    else
                    {
                        // Remove any metadatadevice number from names of ids to get the root id
                        var test = name.Substring(0, 36);
                        var guid = new Guid(test);
                        if (!MetadataDevices.ContainsKey(guid))
                        {
                            var mdif = new MetadataDeviceInFile(this, recorder, guid, desc, "") {DatabasePath = folderPath};
                            MetadataDevices.Add(guid, mdif);
                        }
                    }
                }

            }
            _populatedBanks.Add(cacheXmlPath);
        }

        /// <summary>
        /// Reads cameras from an INI file in two passes: first the Devices section, then
        /// AudioDevices for microphones linked to those cameras. Any exception, such as a malformed
        /// camera Guid, is caught and logged at the end, so devices added before the failure are
        /// kept and the rest are skipped.
        /// </summary>
        private void BuildCameraListFromIniFile(string file, IRecorder recorder)
        {
            try
            {
                var INIPath = file;
                var parent = Path.GetDirectoryName(INIPath);

                var ini = new IniFile(INIPath);

                // Device keys are numbered from 1 and read until an entry breaks the sequence.
                int count = 1;

                bool notempty = false;

                var mappings = new Dictionary<Guid, CameraInFile>();
                // mappings finds a camera by its Guid for the microphone pass; camAudio records
                // which microphone Guid each camera names.
                var camAudio = new Dictionary<CameraInFile, Guid>();

                do
                {
                    Guid id;

                    var devs = ini.IniReadValue("Devices", "Device" + count.ToString());
                    // IniReadValue returns an empty string, not null, for a missing key, so a
                    // missing DeviceN reaches the length test and ends the loop.
                    if (devs != null)
                    {
                        devs = devs.Trim(new char[] {' ', '"'});
                        // Only values of exactly 12 characters, after trimming spaces and quotes,
                        // are device section names; any other value stops the loop. A 12-character
                        // entry whose NumberCams is not a number, or is 0, leaves notempty
                        // unchanged, so it ends the loop only when no earlier device added a
                        // camera.
                        if (devs.Length == 12)
                        {
                            var numDBstr = ini.IniReadValue(devs, "NumberCams").Trim(new char[] {' '});
                            int count2 = 0;
                            if (Int32.TryParse(numDBstr, out count2))
                            {
                                // from 1 to count2
                                for (int dbindex = 1; dbindex <= count2; dbindex++)
                                {
                                    var guidStr = ini.IniReadValue(devs, "Guid" + dbindex.ToString()).Trim(new char[] {' '});
                                    var nameStr =
                                        ini.IniReadValue(devs, "Label" + dbindex.ToString()).Trim(new char[] {' ', '"'});
                                    // Relative database and archive paths are resolved against the
                                    // INI file's folder, and the archive path first gets an
                                    // Archives subfolder appended. Example: ArchivePath1=Store in
                                    // C:\Cfg\x.ini becomes C:\Cfg\Store\Archives.
                                    var db = ini.IniReadValue(devs, "DatabasePath" + dbindex.ToString());
                                    if ((db != null) && (parent != null))
                                    {
                                        if (Path.GetPathRoot(db) == "")
                                        {
                                            db = Path.Combine(parent, db);
                                        }
                                    }

                                    var archive = ini.IniReadValue(devs, "ArchivePath" + dbindex.ToString());
                                    if (!String.IsNullOrEmpty(archive))
                                    {
                                        archive = Path.Combine(archive, "Archives");
                                        if ((Path.GetPathRoot(archive) == "") && (parent != null))
                                        {
                                            archive = Path.Combine(parent, archive);
                                        }
                                    }

                                    // CameraPath joins the section name and the camera index, so
                                    // the second camera of a section ends in _2. A missing or
                                    // malformed GuidN throws and ends the whole INI read through
                                    // the outer catch.
                                    var cif = new CameraInFile(this, recorder, new Guid(guidStr), nameStr, "", false)
                                    {
                                        DatabasePath = db,
                                        ArchivePath = archive,
                                        CameraPath = devs + "_" + dbindex.ToString()
                                    };

                                    Cameras.Add(cif);

                                    id = new Guid(guidStr);
                                    // mappings keeps the first camera for each Guid; a repeated
                                    // Guid is only logged.
                                    if (mappings.ContainsKey(id))
                                    {
                                        EnvironmentManager.Instance.Log(true, "DBSystemInfo", "Duplicate DB id ??");
                                    }
                                    else
                                    {
                                        mappings.Add(id, cif);
                                    }

                                    var audioGuidStr = ini.IniReadValue(devs, "AudioGuid" + dbindex.ToString()).Trim(new char[] {' '});
                                    Guid camAudioGuid;
                                    // An optional AudioGuidN that parses as a Guid records which
                                    // microphone belongs to this camera.
                                    if (!String.IsNullOrEmpty(audioGuidStr) && Guid.TryParse(audioGuidStr, out camAudioGuid))
                                    {
                                        camAudio.Add(cif, camAudioGuid);
                                    }
                                    notempty = true;
                                }
                            }
                        }
                        else
                        {
                            notempty = false;
                        }
                    }
                    count++;

                } while (notempty);

                // Look for microphones
                notempty = true;
                // Audio entries are read from Audio1 upward and stop at the first empty value. An
                // entry that is not a Guid is skipped without stopping the loop.
                count = 1;
                do
                {
                    var devs = ini.IniReadValue("AudioDevices", "Audio" + count.ToString());
                    if (!String.IsNullOrEmpty(devs))
                    {
                        if (Guid.TryParse(devs, out var micGuid))
                        {
                            var nameStr = ini.IniReadValue("Audio." + devs, "DisplayName");
                            // A microphone is created only if its Audio.<guid> section names the
                            // Guid of a camera read above. It then copies that camera's database,
                            // archive and camera paths.
                            if (Guid.TryParse(ini.IniReadValue("Audio." + devs, "DatabaseGuid"), out var micDbGuid))
                            {
                                if (mappings.TryGetValue(micDbGuid, out var cif))
                                {
                                    var mif = new MicrophoneInFile(this, recorder, micGuid, nameStr, "", false)
                                    {
                                        DatabasePath = cif.DatabasePath,
                                        ArchivePath = cif.ArchivePath,
                                        CameraPath = cif.CameraPath
                                    };
                                    Microphones.Add(mif);

                                    // Each camera whose AudioGuid equals this microphone's Guid
                                    // gets it as its Microphone. That may be a different camera
                                    // from the one whose paths were copied.
                                    foreach (var cam in camAudio.Keys)
                                    {
                                        if (camAudio[cam] == micGuid)
                                        {
                                            cam.Microphone = mif;
                                        }
                                    }
                                }
                            }
                        }
                        count++;
                    }
                    else notempty = false;
                } while (notempty);

            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Unpacking Surpro2.ini", ex.Message);
            }
        }

        #endregion

        #region IInternalConfigurationAccessClient, etc

        /// <summary>
        /// A function that either login while connected or enable the object to login when connecting 
        /// </summary>
        /// <returns>True if login succeeded</returns>
        public bool Login()
        {
            // For banks, the password is checked again against the folder holding _fileAndPath,
            // and a mismatch throws rather than returning false. Other server types are logged in
            // without a check.
            if (ServerId.ServerType == "BLK")
            {
                var bank = new DatabaseBank(Path.GetDirectoryName(_fileAndPath));
                var encrypted = bank.IsEncrypted;
                if (encrypted)
                {
                    if (!bank.IsPasswordValid(new NetworkCredential(string.Empty, Password).Password))
                    {
                        throw new NotAuthorizedDRARIVELException("Provided password not valid for encrypted bank");
                    }
                }
            }

            // Login therefore returns true whenever it does not throw.
            _isLoggedIn = true;
            return _isLoggedIn;
        }

        /// <summary>
        /// Check if logged in 
        /// </summary>
        public bool IsLoggedIn()
        {
            return _isLoggedIn;
        }

        /// <summary>
        /// Call server in order to check it it is still reachable
        /// </summary>
        /// <returns>True if connection is good</returns>
        public bool ServerConnectionCheck()
        {
            // Always true for this store.
            return true;
        }

        /// <summary>
        /// Logout
        /// </summary>
        public bool Logout()
        {
            // Only disposes the registered objects; _isLoggedIn stays true.
            Disconnect();
            return true;
        }

        public void Disconnect()
        {
            // Locks the collection so an object added concurrently through AddToDisposableObjects
            // is either disposed now or kept for later. If a Dispose call throws, the loop stops
            // and the collection is not cleared.
            lock (_toBeDisposed)
            {
                foreach (var i in _toBeDisposed)
                {
                    i.Dispose();
                }
                _toBeDisposed.Clear();
            }
        }

        public void AddToDisposableObjects(IDisposable obj)
        {
            lock (_toBeDisposed)
            {
                _toBeDisposed.Add(obj);
            }
        }

        /// <summary>
        /// Returns the same collection that Disconnect clears, not a copy.
        /// </summary>
        public Collection<IDisposable> DisposableObjects()
        {
            return _toBeDisposed;
        }

        public IConfigurationInfo ConfigurationInfo { get; }
        /// <summary>
        /// QueryChanges and QueryRecorderInfo always return null, and the remaining members of this
        /// group do nothing.
        /// </summary>
        public IChange[] QueryChanges(DateTime changesFrom) => null;

        public IRecorderInfo QueryRecorderInfo(Guid recorderId) => null;

        public void RebuildDeviceCollections() { }

        public void RefreshRecorder(FQID recorderFqid) { }

        /// <summary>
        /// Does nothing, so LastHardwareUpdate stays DateTime.MinValue.
        /// </summary>
        public void UpdateLastHardwareUpdateIfNewer(DateTime newLastModified) { }
        public void RegisterIntegration(string instanceId, Guid integrationId, string integrationName, string version, string manufacturerName)
        {
        }
        #endregion
    }

    /// <summary>
    /// Thin wrapper over the Win32 GetPrivateProfileString and WritePrivateProfileString calls for
    /// one INI file path.
    /// </summary>
    internal class IniFile
    {
        public string path;
        
        // For DBSystemInfo
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        /// <PARAM name="INIPath"></PARAM>
        public IniFile(string INIPath)
        {
            path = INIPath;
        }
        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// Section name
        /// <PARAM name="Key"></PARAM>
        /// Key Name
        /// <PARAM name="Value"></PARAM>
        /// Value Name
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // Writes Value under Section and Key; the result of the call is ignored.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// <PARAM name="Key"></PARAM>
        public string IniReadValue(string Section, string Key)
        {
            System.Text.StringBuilder temp = new System.Text.StringBuilder(255);
            // A missing section or key yields an empty string through the default argument. Values
            // are read into a 255-character buffer, so longer values come back cut short.
            GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }
    }
}
