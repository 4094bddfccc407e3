using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Recording server object.
    /// </summary>
    [EntityName("RecordingServer")]
    public class RecordingServer : VmoObjectGuidBased, ICreatable, IUpdatable
    {
        /// <summary>
        /// Create new RecordingServer object.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        /// <param name="name">The name of the recording server.</param>
        /// <param name="hostName">The hostname of the recording server.</param>
        /// <param name="webserverAddress">The uri to the recording server address.</param>
        /// <param name="createOptions">Create options.</param>
        public RecordingServer(ManagementServer managementServer, string name, string hostName, string webserverAddress, RecordingServerCreateOptions createOptions) : this(managementServer.Repositories)
        {
            SetRecorderProperties(name, hostName, webserverAddress, createOptions);
        }

        /// <summary>
        /// Create new RecordingServer object.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        /// <param name="customId">Custom id of the recording server.</param>
        /// <param name="name">The name of the recording server.</param>
        /// <param name="hostName">The hostname of the recording server.</param>
        /// <param name="webserverAddress">The uri to the recording server address.</param>
        /// <param name="createOptions">Create options.</param>
        public RecordingServer(ManagementServer managementServer, Guid customId, string name, string hostName, string webserverAddress, RecordingServerCreateOptions createOptions) : this(managementServer.Repositories)
        {
            // An empty Guid is refused because the id is meant to be caller-chosen.
            if (Guid.Empty.Equals(customId))
            {
                throw new ArgumentException("Empty id", "customId");
            }
            // The custom id is stored before the other properties and is validated on its own.
            SetPropertyValue("Id", customId.ToString());
            SetRecorderProperties(name, hostName, webserverAddress, createOptions);
        }

        private void SetRecorderProperties(string name, string hostName, string webserverAddress, RecordingServerCreateOptions createOptions)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("The parameter must not be an empty string.", "name");
            }
            if (hostName == null)
            {
                throw new ArgumentNullException("hostName");
            }
            if (string.IsNullOrWhiteSpace(hostName))
            {
                throw new ArgumentException("The parameter must not be an empty string.", "hostName");
            }
            if (webserverAddress == null)
            {
                throw new ArgumentNullException("webserverAddress");
            }
            if (string.IsNullOrWhiteSpace(webserverAddress))
            {
                throw new ArgumentException("The parameter must not be an empty string.", "webserverAddress");
            }
            if (createOptions == null)
            {
                throw new ArgumentNullException("createOptions");
            }

            SetPropertyValue("Name", name);
            SetPropertyValue("HostName", hostName);
            SetPropertyValue("WebServerUri", webserverAddress);
            // The time zone comes from the client machine's local zone, not from the recording
            // server host.
            string timeZone = TimeZoneInfo.Local.Id;
            SetPropertyValue("TimeZoneName", timeZone);
            SetPropertyValue("DefaultStorageName", createOptions.DefaultStorageName);
            SetPropertyValue("DefaultStoragePath", createOptions.DefaultStoragePath);
            // The option values have already been range-checked by RecordingServerCreateOptions'
            // setters and constructor.
            SetPropertyValue("DefaultStorageRetainMinutes", createOptions.DefaultStorageRetainMinutes);
            SetPropertyValue("DefaultStorageMaxSizeInMB", createOptions.DefaultStorageMaxSize);
            SetPropertyValue("DefaultFailoverUdpPort", createOptions.DefaultFailoverUdpPort);
        }

        /// <summary>
        /// This builds a new, unsaved object with an empty internal id, marked initialized.
        /// </summary>
        internal RecordingServer(IVmoRepositories repositories) : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
        }

        internal RecordingServer(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The child collections get the same initialized flag as the server itself.
            RecordingStorages = new RecordingStorageCollection(LoadRecordingStorage, this, isInitialized);
            Hardware = new HardwareCollection(LoadHardware, this, isInitialized);
        }

        #region Common & VMO specific

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
            set
            {
                SetPropertyValue("Name", value);
            }
        }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description
        {
            get
            {
                return GetPropertyValue<string>("Description");
            }
            set
            {
                SetPropertyValue("Description", value);
            }
        }

        /// <summary>
        /// Synchronization time interval (hours-based timeofday types). If this is not set for a recording server, it will not be synchronized.
        /// </summary>
        public TimeSpan SynchronizationTime
        {
            get
            {
                // The stored value is in whole minutes. The disabled marker -1 reads as -1 minute.
                return TimeSpan.FromMinutes(GetPropertyValue<int>("SynchronizationTime"));
            }
            set
            {
                // The value is rounded to whole minutes, so 90 seconds is stored as 2.
                SetPropertyValue("SynchronizationTime", Convert.ToInt32(Math.Round(value.TotalMinutes)));
            }
        }

        /// <summary>
        /// Gets a value indicating whether synchronization is enabled.
        /// </summary>
        public bool IsSynchronizationEnabled
        {
            get
            {
                return GetPropertyValue<int>("SynchronizationTime") != -1;
            }
            set
            {
                // Setting this to true does nothing. Synchronization is enabled only by assigning
                // SynchronizationTime.
                if (!value)
                {
                    SetPropertyValue("SynchronizationTime", -1);
                }
            }
        }

        /// <summary>
        /// The date time of last modification (set by server).
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the recording server is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return GetPropertyValue<bool>("Enabled");
            }
        }

        /// <summary>
        /// Gets hostname (the name over which database, web server [from old install], etc. is accessed).
        /// </summary>
        public string HostName
        {
            get
            {
                return GetPropertyValue<string>("HostName");
            }
        }

        /// <summary>
        /// Gets the timezone name.
        /// </summary>
        public string TimeZoneName
        {
            get
            {
                return GetPropertyValue<string>("TimeZoneName");
            }
        }

        /// <summary>
        /// Gets serialized Multicast settings (address, port, TTL, IP enabled).
        /// </summary>
        public string MulticastSettings
        {
            get
            {
                return GetPropertyValue<string>("MulticastSettings");
            }
        }

        /// <summary>
        /// Gets adapter version - used for drivers.
        /// </summary>
        public string DevicePackInfo
        {
            get
            {
                return GetPropertyValue<string>("DevicePackInfo");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the DevicePack is 64-bit.
        /// </summary>
        public bool IsX64
        {
            get
            {
                return GetPropertyValue<bool>("X64");
            }
        }

        /// <summary>
        /// Gets the primary failover group (between recording servers).
        /// </summary>
        public string PrimaryFailoverGroup
        {
            get
            {
                return GetPropertyValue<string>("PrimaryFailoverGroup");
            }
        }

        /// <summary>
        /// Gets the secondary failover group (between recording servers).
        /// </summary>
        public string SecondaryFailoverGroup
        {
            get
            {
                return GetPropertyValue<string>("SecondaryFailoverGroup");
            }
        }

        /// <summary>
        /// Gets the original name of the host (when failover is in process).
        /// </summary>
        public string OriginalHostName
        {
            get
            {
                return GetPropertyValue<string>("FailoverHostName");
            }
        }

        /// <summary>
        /// Gets the port for the original host for the TCP and likewise the UDP connections.
        /// </summary>
        public int FailoverPort
        {
            get
            {
                return GetPropertyValue<int>("FailoverPort");
            }
        }

        /// <summary>
        /// Gets the Id of the replacing recording server - it stays equal Guid.Empty until none is activated.
        /// </summary>
        public Guid FailoverId
        {
            get
            {
                // This throws if FailoverId is null or not in Guid format.
                return new Guid(GetPropertyValue<string>("FailoverId"));
            }
        }

        /// <summary>
        /// Gets a value indicating whether failover is about to be mediated by a cold or hot standby (another recording server) and the web server using the failover settings.
        /// </summary>
        public bool IsFailoverRunning
        {
            get
            {
                // This returns true when FailoverId differs from Guid.Empty.
                return !FailoverId.Equals(Guid.Empty);
            }
        }

        /// <summary>
        /// Gets the actual IP v4 ranges to scan.
        /// </summary>
        public string ScanRanges
        {
            get
            {
                return GetPropertyValue<string>("ScanRanges");
            }
        }

        /// <summary>
        /// Gets the web server address.
        /// </summary>
        public Uri WebserverUri
        {
            get
            {
                // Throws if the stored address is not a valid absolute URI.
                return new Uri(GetPropertyValue<string>("WebServerUri"));
            }
        }

        /// <summary>
        /// Gets the web server address to use when accessing MeltaLio Management Server OData endpoint.
        /// </summary>
        public Uri WebserverUriConfiguration
        {
            get
            {
                string url = GetPropertyValue<string>("WebServerUriConfiguration");
                // Null or empty means no configuration address is set, so null is returned instead
                // of throwing.
                if (string.IsNullOrEmpty(url))
                    return null;
                return new Uri(url);
            }
        }
        /// <summary>
        /// Get active hardware drivers from the recording server.
        /// Returns hardware drivers that can be added from this server. This will not necessarily
        /// return the same as GetHardwareDrivers(false) since installed hardware drivers can change at any time
        /// and active hardware drivers reads that information.
        /// </summary>
        /// <returns></returns>
        public HardwareDriver[] GetActiveHardwareDrivers()
        {
            ThrowIfDeleted();
            IServer server = Repositories.ServerCommunication;
            List<HardwareDriver> drivers;
            // Unlike GetHardwareDrivers, this makes no version check and asks the server for the
            // drivers installed now.
            var driversWo = server.QueryActiveHardwareDrivers(Id.ToString());
            drivers = new List<HardwareDriver>();
            foreach (var hd in driversWo)
            {
                var driver = new HardwareDriver(hd.Properties);
                drivers.Add(driver);
            }
            return drivers.ToArray();
        }
        #endregion

        #region IVMOCreateUpdate
        /// <summary>
        /// Create the object.
        /// </summary>
        public void Create()
        {
            // Creating a recording server needs a v10_0 server.
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.CreateObject(this);
        }


        /// <summary>
        /// Get hardware drivers from the recording server.
        /// Returns hardware drivers that can be added from this server.
        /// </summary>
        /// <returns></returns>
        public HardwareDriver[] GetHardwareDrivers(bool usedOnly)
        {
            ThrowIfDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            IServer server = Repositories.ServerCommunication;
            List<HardwareDriver> drivers;
            var driversWo = server.QueryRecordingServerHardwareDrivers(Id.ToString(), usedOnly);
            drivers = new List<HardwareDriver>();
            foreach (var hd in driversWo)
            {
                var driver = new HardwareDriver(hd.Properties);
                drivers.Add(driver);
            }
            return drivers.ToArray();
        }

        /// <summary>
        /// Gets the recording server information.
        /// </summary>
        /// <returns>The recording server information.</returns>
        public RecordingServerInformation GetRecordingServerInformation()
        {
            ThrowIfDeleted();
            VMOWebserviceObject result = Repositories.ServerCommunication.GetRecordingServerInformation(InternalId);
            // A null reply from the server gives null, not an empty information object.
            return result == null ? null : new RecordingServerInformation(result.Properties);
        }


        /// <summary>
        /// Queries all devices that has local media on the recording server.
        /// That includes devices that are move to other recorders and devices that has been deleted.
        /// </summary>
        /// <returns>List of device on the recording server.</returns>
        public Device[] QueryOtherDevicesWithMediaOnRecorder()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);

            VmoPropertyCollection props = new VmoPropertyCollection();
            props.Add("Id", InternalId);

            // Every returned item's Id must parse as a Guid, or the Guid constructor throws.
            Guid[] guids = Repositories.ServerCommunication.Execute("QueryOtherDevicesWithMediaOnRecorder", props).Select(o => new Guid(o.Id)).ToArray();
            return Repositories.GetObjectsByIds<Device>(guids, false);
        }

        /// <summary>
        /// Query marked data available on a Recording Server
        /// Only results visible to the current login are returned
        /// </summary>
        /// <returns>List of MarkedData</returns>
        public MarkedData[] QueryMarkedData()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);

            VmoPropertyCollection props = new VmoPropertyCollection();
            props.Add("Id", InternalId);

            var results = Repositories.ServerCommunication.Execute("QueryRecordingServerMarkedData", props);
            // A null server result is passed on as null, while no matches gives an empty array.
            if (results == null) return null;
            
            var markedData = new List<MarkedData>();
            foreach (var markedDataWo in results)
            {
                var markedDataObject = new MarkedData(markedDataWo.Id, markedDataWo.Properties, Repositories, true);
                // make sure this is evidencelock & don't add (BookmarkAndEvidenceLock) to results
                if (markedDataObject.MarkedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
                {
                    markedData.Add(markedDataObject);
                }
            }
            return markedData.ToArray();
        }

        /// <summary>
        /// Checks if the Recording Server has media for any device that was moved from another Recording Server and has active EvidenceLocks.
        /// This effectively allows us to check that all media that is protected by an EvidenceLock has been moved to the intended Recording Server.
        ///
        /// This sync check function should typically be used as a pre-check before performing an operation
        /// that will cause the management server to determine this information.
        /// This function can also be used to get this specific information from a Recording Server.
        /// </summary>
        /// <returns></returns>
        public bool HasMediaForMovedDevicesWithEvidenceLocks()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);

            VmoPropertyCollection props = new VmoPropertyCollection();
            props.Add("Id", InternalId);

            var results = Repositories.ServerCommunication.Execute("QueryRecorderHasMediaForMovedDevicesWithEvidenceLocks", props);

            // Any returned item means true. The content of the items is not examined.
            return results.Any();
        }

        /// <summary>
        /// Add a single hardware by driver number.
        /// To get a list of driver numbers:
        /// 1) Use GetHardwareDrivers(...) or GetActiveHardwareDrivers() to get all usable drivers
        /// 2) Use the number from the selected driver.
        /// When the returned AddHardwareTask has completed its operation you can use GetAddHardwareResult().
        /// </summary>
        /// <param name="address">Address of the hardware device to add.</param>
        /// <param name="userName">User name for the hardware device.</param>
        /// <param name="password">Password for the hardware device.</param>
        /// <param name="driverNumber">The driver number to use.</param>
        /// <returns>And AddHardwareTask. Use StartNew() and CheckState() if you need to monitor long operations.</returns>
        public AddHardwareTask AddHardware(Uri address, string userName, string password, int driverNumber)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            // The task is started at once. The caller has to poll it before reading its result.
            return AddHardwareTask.StartNew(Repositories, Id, address, userName, password, driverNumber);
        }

        /// <summary>
        /// Add a single hardware by providing an actual driver definition XML.
        /// The driver definition XML can be retrieved from Hardware Containment objects in the 
        /// Recording Server. Using a modified version of the data the caller can specify values - 
        /// as long as they are within the allowed range.
        /// When the returned AddHardwareTask has completed its operation you can use GetAddHardwareResult().
        /// </summary>
        /// <param name="address">Address of the hardware device to add.</param>
        /// <param name="userName">User name for the hardware device.</param>
        /// <param name="password">Password for the hardware device.</param>
        /// <param name="definitionXml">The driver definition XML to use.</param>
        /// <returns>And AddHardwareTask. Use StartNew() and CheckState() if you need to monitor long operations.</returns>
        public AddHardwareTask AddHardware(Uri address, string userName, string password, string definitionXml)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            return AddHardwareTask.StartNew(Repositories, Id, address, userName, password, definitionXml);
        }

        /// <summary>
        /// Perform a scan of web addresses to find supported hardware at the place indicated by the address parameter.
        /// To get the drivers numbers to use when scanning please refer to the methods GetHardwareDrivers() and GetActiveHardwareDrivers().
        /// This method calling a new hardware scan implementation that was added in 10.1 with a new WebService,
        /// which was later deemed to have an error and removed in 10.2.
        /// You should always use the Task returned from this method to monitor the progress of the operation (CheckState()).
        /// Also, when the task has completed you should call GetScanResult(), which returns a list of the hardware found.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="drivers"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="useDefaultCredentials">Whether use default user name and password to login.</param>
        /// <returns>A task containing the result of the operation or further progression.</returns>
        public HardwareScanTask HardwareScan(Uri address, int[] drivers, string userName, string password, bool useDefaultCredentials)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            return HardwareScanTask.StartNew(Repositories, Id, address, drivers, userName, password, useDefaultCredentials);
        }

        /// <summary>
        /// Performs a scan based on camera credentials assigned to the RecordingServer. These credentials is typically assigned
        /// via "prescan". If no matches (or just a few) are found then the fall back is to use the default camera credentials
        /// similar to the HardwareScan method. If useDefaultCredentials is used the userName and password must be included in
        /// the call.
        /// This method is new in 11.1.
        /// You should always use the Task returned from this method to monitor the progress of the operation (CheckState()).
        /// Also, when the task has completed you should call GetScanResult(), which returns a list of the hardware found.
        /// </summary>
        /// <param name="cameraCredentials"></param>
        /// <param name="useDefaultCredentials"></param>
        public HardwareScanExpressTask HardwareScanExpress(CameraCredentialCollection cameraCredentials, bool useDefaultCredentials)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v11_1);
            // The secure port is always off in this overload, which needs only v11_1. The overload
            // with useSecurePort needs v20_2.
            return HardwareScanExpressTask.StartNew(Repositories, Id, cameraCredentials, useDefaultCredentials, false);
        }


        /// <summary>
        /// Same as HardwareScanExpress but has extra option whether connection to capture scan response should
        /// be using secure port (called HTTPS in client)
        /// </summary>
        /// <param name="cameraCredentials"></param>
        /// <param name="useDefaultCredentials"></param>
        /// <param name="useSecurePort"></param>
        /// <returns></returns>
        public HardwareScanExpressTask HardwareScanExpress(CameraCredentialCollection cameraCredentials, bool useDefaultCredentials, bool useSecurePort)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            return HardwareScanExpressTask.StartNew(Repositories, Id, cameraCredentials, useDefaultCredentials, useSecurePort);
        }

        /// <summary>
        /// Refreshes the object. If the creation of the object is pending it will wait until it has been created. If the object has been deleted by another client it will make the object as deleted.
        /// </summary>
        public void Refresh()
        {
            // Refresh and Update here make no state or version checks, unlike the query methods.
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Updates the object. The updated object will be refreshed at the next call to Update().
        /// </summary>
        public void Update()
        {
            Repository.UpdateObject(this);
        }
        #endregion

        #region Sub-objects and Relations

        /// <summary>
        /// Recording storage objects.
        /// </summary>
        public RecordingStorageCollection RecordingStorages { get; private set; }

        /// <summary>
        /// Hardware objects.
        /// </summary>
        public HardwareCollection Hardware { get; private set; }

        private RecordingStorage[] LoadRecordingStorage(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<RecordingServer, RecordingStorage>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Nothing shown calls this loader, since no archive storage collection is built in the
        /// constructor.
        /// </summary>
        private ArchiveStorage[] LoadArchiveStorage(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<RecordingServer, ArchiveStorage>(Id, refreshCachedObjects);
        }

        private Hardware[] LoadHardware(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<RecordingServer, Hardware>(Id, refreshCachedObjects);
        }


        /// <summary>
        /// Read tasks from Management Server. For a mediated operation where the target has not been specificed
        /// the result will be from the Management Server.
        /// Calling this method does not create a dependency to RecordingServer object. I means
        /// that even if the RecordingServer object has been deleted the tasks can still be read.
        /// This is also true when the RecordingServer object sets it initialized state to false.
        /// </summary>
        /// <returns>List of tasks for this RecordingServer</returns>
        public AsyncTask[] LoadTasks()
        {
            // Tasks are read by Id alone, so no state check is made and deleted servers can still
            // be queried.
            return Repositories.GetNonVmoObjectsByParentId<RecordingServer, AsyncTask>(Id);
        }
        #endregion
        #region Inherited Common methods

        /// <summary>
        /// Is custom properties supported.
        /// </summary>
        public override bool IsCustomPropertiesSupported
        {
            get
            {
                // Custom properties depend on the connected server being v7_0 or later.
                return Repositories.CheckVersion(ServerVersions.v7_0);
            }
        }
        #endregion
    }
}
