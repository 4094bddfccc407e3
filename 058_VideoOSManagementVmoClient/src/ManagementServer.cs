using System;
using System.ServiceModel;
using System.Linq;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.IdentityServer.Common;
using ServerAddress = VideoOS.Management.Common.ServerAddress;
using ServerAddresses = VideoOS.Management.Common.ServerAddresses;
using System.Globalization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Description of the management server configuration
    /// </summary>
    [EntityName("ManagementServer")]
    public sealed class ManagementServer : VmoObjectGuidBased, IUpdatable, ISite
    {
        private Version _version;
        private AddressCollection _addresses = null;

        internal ManagementServer(string internalId, VmoPropertyCollection objectProperties,
                                  VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The child collections only receive loader delegates here. Each one calls its loader
            // later with a refreshCachedObjects flag, so no server calls happen during
            // construction.
            RecordingServers = new RecordingServerCollection(LoadRecorders, this, false);
            FailoverServers = new FailoverServerCollection(LoadFailoverServers, this, false);
            _metadataCategories = new MetadataCategoryCollection(LoadMetadataCategories, this, false);
            _metadataObjectDefinitions = new MetadataObjectDefinitionCollection(LoadMetadataObjectDefinitions, this, false);
            _metadataSearchNamespaces = new MetadataSearchNamespaceCollection(LoadMetadataSearchNamespaces, this, false);
            AudioMessages = new AudioMessageCollection(LoadAudioMessages, this, false);
            DetectedDeviceInformationObjects = new DetectedDeviceInfoCollection(LoadDetectedDeviceInformationObjects, this, false);
            Rules = new RuleCollection(LoadRules, this, false);
            VideoWalls = new VideoWallCollection(LoadVideoWalls, this, false);
            UserDefinedEvents = new UserDefinedEventCollection(LoadUserDefinedEvents, this, false);
            PluginEvents = new PluginEventCollection(LoadPluginEvents, this, false);
            DRARIVELActions = new DRARIVELActionCollection(LoadDRARIVELActions, this, false);
            TimeProfiles = new TimeProfileCollection(LoadTimeProfiles, this, false);
            ChildSites = new ChildSiteCollection(LoadChildSites, this, false);
            AxisTunnelServers = new AxisTunnelServerCollection(LoadAxisTunnelServers, this, false);
            PublicViewGroups = new PublicViewGroupCollection(LoadPublicViewGroups, this, false);
            PrivateViewGroups = new PrivateViewGroupCollection(LoadPrivateViewGroups, this, false);
            ViewLayoutGroups = new ViewLayoutGroupCollection(LoadViewLayoutGroups, this, false);
            FailoverServerGroups = new FailoverServerGroupCollection(LoadFailoverServerGroups, this, false);
            DRARIVELObjectGroups = new DRARIVELObjectGroupCollection(LoadDRARIVELObjectGroups, this, false);
            DeviceGroupSection = new DeviceGroupSection(this);
            SecuritySection = new SecuritySection(this);
            ClientProfileSection = new ClientProfileSection(this);
            BasicOwnerInformation = new BasicOwnerInfoCollection(LoadBasicOwnerInformation, this, false);
            RetentionOptionRoleRelations = new RetentionOptionRoleRelationCollection(LoadRetentionOptionRoleRelation, this, false);
            PerformanceStateRuleConfigurations = new PerformanceStateRuleConfigurationCollection(LoadPerformanceStateRuleConfigurations, this, false);
            SystemDashboardConfigurations = new SystemDashboardConfigurationCollection(LoadSystemDashboardConfiguration, this, false);
        }

        /// <summary>
        /// The name of the management server. This is usually displayed instead of the name of the machine.
        /// </summary>
        public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }

        /// <summary>
        /// Management server description
        /// </summary>
        public string Description
        {
            get
            {
                return GetPropertyValue<string>("Description");
            }
            set
            {
                SetPropertyValue<string>("Description", value);
            }
        }

        /// <summary>
        /// Management server computer name
        /// </summary>
        public string ComputerName
        {
            get
            {
                return GetPropertyValue<string>("ComputerName");
            }
        }

        /// <summary>
        /// Domain name of the management server
        /// </summary>
        public string DomainName
        {
            get
            {
                return GetPropertyValue<string>("DomainName");
            }
        }

        /// <summary>
        /// Last time that the configuration data was changed
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

        /// <summary>
        /// Last time that the management server logged its status to the SQL server
        /// </summary>
        public DateTime LastStatusHandshake
        {
            get
            {
                return GetPropertyValue<DateTime>("LastStatusHandshake");
            }
        }

        /// <summary>
        /// From v7.1: IIS Application Pool Identity
        ///            In version 7.1 we have moved from using a Windows account as the service account to the new built-in Application Pool Identity.
        /// Versions 7.0 and earlier: Windows account	The name and domain name of the Windows account that runs the service. 
        /// If this is empty, "Built-in account\System" is returned.
        /// </summary>
        public string ServiceAccount
        {
            get
            {
                return GetPropertyValue<string>("ServiceAccount");
            }
        }

        /// <summary>
        /// Describes the synchronization status for that site compared to the Master Site. -1 = Uninitialized, 0 = Fully synchronized, 1=Partly synchronized
        /// </summary>
        public int SynchronizationStatus
        {
            get
            {
                return GetPropertyValue<int>("SynchronizationStatus");
            }
        }

        /// <summary>
        /// Time zone in which the management server is located.
        /// </summary>
        public string TimeZone
        {
            get
            {
                return GetPropertyValue<string>("TimeZone");
            }
        }

        /// <summary>
        /// Version of the management server and provides original string value from server instead of the enum version.
        /// </summary>
        public Version Version
        {
            get
            {
                // The parsed value is cached in _version after the first successful parse. An
                // unparseable or missing "Version" string throws on every read, because nothing is
                // cached then.
                if ((_version == null) && (!Version.TryParse(GetPropertyValue<string>("Version"), out _version)))
                {
                    throw new InvalidOperationException("Unable to convert version information");
                }
                return _version;
            }
        }


        /// <summary>
        /// Version of the management server
        /// </summary>
        public ServerVersion SiteVersion
        {
            get
            {
                return Version == null ? null : new ServerVersion(Version);
            }
        }

        #region Addresses
        private void AddressesChanged(object sender, EventArgs e)
        {
            // Every add or remove re-serializes the whole collection into the "Addresses"
            // property. Order is kept, so the priority order survives a save.
            SetPropertyValue<string>("Addresses", _addresses.ToServerAddressXml());
        }

        /// <summary>
        /// Reloaded properties can hold a different address list, so the cached collection is
        /// dropped and rebuilt on the next read. It is unsubscribed first so that later edits to
        /// the old instance no longer write into the "Addresses" property.
        /// </summary>
        protected override void PropertiesLoaded()
        {
            if (_addresses != null)
            {
                _addresses.CollectionChangedEvent -= AddressesChanged;
                _addresses = null;
            }
        }

        /// <summary>
        /// Internet addresses of the Management Server. 
        /// The list contains the addresses in prioritized order. 
        /// Clients and other tries to contact the Management Server by going through the list from first towards last until an address gets a positive response.
        /// </summary>
        public AddressCollection Addresses
        {
            get
            {
                if (_addresses != null)
                {
                    return _addresses;
                }

                // The handler is attached only after the loop fills the collection. Attaching it
                // earlier would write the XML back once for each address loaded.
                _addresses = new AddressCollection();
                if (GetPropertyValue<string>("Addresses") != null)
                {
                    foreach (ServerAddress serverAddress in ServerAddresses.GetFromXml(GetPropertyValue<string>("Addresses")))
                    {
                        // new Uri throws UriFormatException when a stored URL is not absolute and
                        // well formed. One bad entry makes the whole getter fail.
                        Address address = new Address(new Uri(serverAddress.URL), (AddressType)serverAddress.Type);
                        _addresses.Add(address);
                    }
                }
                _addresses.CollectionChangedEvent += AddressesChanged;
                return _addresses;
            }
        }

        /// <summary>
        /// Builds a new read-only snapshot on each call. Changes to the returned collection never
        /// reach the "Addresses" property.
        /// </summary>
        ReadOnlyAddressCollection ISite.Addresses
        {
            get
            {
                ReadOnlyAddressCollection addresses = new ReadOnlyAddressCollection();
                foreach (Address address in Addresses)
                {
                    addresses.Add(new ReadOnlyAddress(address.ServerUrl, address.AddressType));
                }
                return addresses;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the GUID for the master site's management server.
        /// </summary>
        /// <value>
        /// The GUID for the master site's management server, or <see cref="Guid.Empty"/> if this is a stand-alone management server.
        /// </value>
        internal string MasterSiteId
        {
            get
            {
                return GetPropertyValue<string>("MasterSiteId");
            }
            set
            {
                SetPropertyValue<string>("MasterSiteId", value);
            }
        }

        public MasterSite MasterSite
        {
            get
            {
                // Returns null when no master site id is stored, and does not ask the repository.
                return string.IsNullOrEmpty(MasterSiteId) ? null : GetObjectById<MasterSite>(MasterSiteId);
            }
        }

        public string PrivateUserGroupId
        {
            get
            {
                // If the server has no private view root yet, this asks it to create one, but only
                // once per instance. The flag is set before the call, so a call that throws is not
                // retried. Any later read while the property is still empty returns string.Empty.
                if (string.IsNullOrEmpty(GetPropertyValue<string>("PrivateUserGroupId")))
                {
                    if (triedCreatePrivateViewGroup)
                    {
                        return string.Empty;
                    }

                    triedCreatePrivateViewGroup = true;
                    string id = Repositories.ServerCommunication.GetCreatePrivateViewRoot();
                    SetPropertyValue<string>("PrivateUserGroupId", id);
                }
                return GetPropertyValue<string>("PrivateUserGroupId");
            }
        }

        private bool triedCreatePrivateViewGroup = false;

        public ChildSite AttachChildSite(Guid childSiteId, AddressCollection addresses, string childSiteVersion)
        {
            if (childSiteId == Guid.Empty)
            {
                throw new ArgumentException("The parameter 'childSiteId' cannot be an empty guid", nameof(childSiteId));
            }
            if (addresses == null)
            {
                throw new ArgumentNullException(nameof(addresses));
            }

            return GenericRepositoryFunctions.AttachChildSite(Repositories, childSiteId, addresses, childSiteVersion);
        }

        public void DetachChildSite(ChildSite childSite)
        {
            if (childSite == null)
            {
                throw new ArgumentNullException(nameof(childSite));
            }

            // The comparison ignores case because Guid.ToString() gives lowercase hex, while the
            // stored parent id may come in another case.
            if (!String.Equals(childSite.ParentSiteId, this.Id.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The childSite is not a child of this management server", nameof(childSite));
            }

            // A child site that was never created cannot be detached. This check runs after the
            // parent check, so a foreign site is reported as such first.
            if (!childSite.IsCreated)
            {
                throw new ArgumentException("The childSite is not created", nameof(childSite));
            }

            GenericRepositoryFunctions.DetachChildSite(Repositories, childSite);
        }

        /// <summary>
        /// Attach this management server to a master management server
        /// </summary>
        /// <param name="masterSiteId">The Master Site GUID of the master management server.</param>
        /// <param name="addresses">The addresses which the master management server uses for reaching this management server.</param>
        /// <param name="masterSiteVersion">This version must exactly match the version of the master management server.</param>
        /// <returns>The created master site</returns>
        /// <exception cref="ArgumentException">Thrown if the masterSiteId is Guid.Empty</exception>
        /// <exception cref="ArgumentNullException">Thrown if the addresses are null</exception>
        public MasterSite AttachMasterSite(Guid masterSiteId, AddressCollection addresses, string masterSiteVersion)
        {
            if (masterSiteId == Guid.Empty)
            {
                throw new ArgumentException("The parameter 'masterSiteId' cannot be an empty guid", nameof(masterSiteId));
            }
            if (addresses == null)
            {
                throw new ArgumentNullException(nameof(addresses));
            }

            var attachMasterSite = GenericRepositoryFunctions.AttachMasterSite(Repositories, masterSiteId, addresses, masterSiteVersion);
            // The returned site's id is stored locally so that MasterSite resolves to it. This is
            // a property change on this object.
            MasterSiteId = attachMasterSite.InternalId;

            return attachMasterSite;
        }

        /// <summary>
        /// Detach this management server from the master management server.
        /// </summary>
        public void DetachMasterSite()
        {
            // Only the server is told to detach. The local MasterSiteId is left unchanged here, so
            // MasterSite can still return the old value until properties are reloaded.
            Repositories.ServerCommunication.DetachSite(MasterSiteId);
        }

        public void FullSiteSynchronization()
        {
            Repositories.ServerCommunication.TriggerFullSiteSynchronization();
        }

        /// <summary>
        /// Retrieves a snapshot of the current service status from the management server.
        /// </summary>
        /// <returns></returns>
        public ManagementServiceStatus GetServiceStatus()
        {
            try
            {
                return (ManagementServiceStatus)Repositories.ServerCommunication.GetServerStatus();
            }
            catch (System.NotSupportedException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Retrieves the current systems monitor state from the management server for given resource guids
        /// </summary>
        /// <returns></returns>
        public SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(String[] ids)
        {
            return GenericRepositoryFunctions.QuerySystemsMonitorStateSourcesByIds(Repositories, ids);
        }

        /// <summary>
        ///  Retrieves the current systems monitor state from the management server for given resource types
        /// </summary>
        /// <returns></returns>
        public SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(String[] types)
        {
            return GenericRepositoryFunctions.QuerySystemsMonitorStateSourcesByType(Repositories, types);
        }

        /// <summary>
        /// Retrieves the current rules source from the management server for all rules.
        /// </summary>
        /// <returns></returns>
        public RuleSource[] QueryAllRuleSources()
        {
            return GenericRepositoryFunctions.QueryAllRuleSources(Repositories);
        }

        /// <summary>
        /// Search for marked data with the option to define the search mostly as you want it.
        /// Optional parameters can be left out on purpose by providing null values.
        /// The result will almost always be the same amount or lower then the
        /// specified countLimit and because of that easier to handle.
        /// To decide which marked data that belong to the results compare all times with the center time.
        /// Time examples:
        ///     Marking from 09.10-09.20 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 09.10
        ///     Marking from 10.10-10.20 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 10.20
        ///     Marking from 09.50-10.20 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 10.20
        ///     Marking from 10.10-11.00 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 11.00
        ///     Marking from 10.00-10.30 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 10.30
        ///     Marking from 09.30-10.00 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 09.30
        /// The local time of the server is used when translating all times to UTC.
        /// </summary>
        /// <param name="centerTime">The time that search result will be centered around. Both before and after the time.</param>
        /// <param name="timeLimit">The time that search will stop at.</param>
        /// <param name="countLimit">The amount of results that will be returned.</param>
        /// <param name="deviceTypes">The device types that the search should contain.</param>
        /// <param name="optionalDeviceIds">The devices that the search should contain. Can be left out with null on purpose.</param>
        /// <param name="optionalUsers">The users that the search should contain. Can be left out with null on purpose.</param>
        /// <param name="optionalSearchString">The search query that the result should contain. Can be left out with null on purpose.</param>
        /// <param name="optionalFromBookmarkId">The first result that the search should take into account. Can be left out with null on purpose.</param>
        /// <returns>Marked data directly from the database depending on which parameters are used in the search.</returns>
        /// <exception cref="ArgumentException">No results limit is specified.</exception>
        /// <exception cref="NotSupportedException">DeviceTypes including media contain only metadata or maybe incidents earlier than 7.0.</exception>
        /// <exception cref="ArgumentException">No device types are specified.</exception>
        /// <exception cref="ArgumentException">OptionalDeviceTypes is empty.</exception>
        /// <exception cref="ArgumentException">OptionalDeviceIds is invalid.</exception>
        /// <exception cref="ArgumentException">OptionalDeviceIds contains empty guid.</exception>
        /// <exception cref="ArgumentException">OptionalUsers is empty.</exception>
        /// <exception cref="ArgumentException">OptionalUsers contains empty string.</exception>
        /// <exception cref="ArgumentException">OptionalSearchString is empty.</exception>
        /// <exception cref="ArgumentException">OptionalFromBookmarkId is not a valid guid.</exception>
        /// <exception cref="ArgumentException">OptionalFromBookmarkId is a empty guid.</exception>
        public MarkedData[] BookmarkSearch(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes,
                                           string[] optionalDeviceIds, string[] optionalUsers, string optionalSearchString, string optionalFromBookmarkId)
        {
            // Validation runs before the version check and the server call. Bad arguments throw
            // ArgumentException even on servers that would reject the call for other reasons.
            ValidateSearchParameters70(countLimit, deviceTypes, optionalDeviceIds, optionalUsers, optionalSearchString, optionalFromBookmarkId);

            // Servers older than 7.0 do not support incident searches. Any Incident entry in the
            // caller's array makes the call throw NotSupportedException.
            if (!Repositories.CheckVersion(ServerVersions.v7_0))
            {
                if (deviceTypes.Any(f => f == DeviceType.Incident))
                {
                    throw new NotSupportedException();
                }
            }

            // The caller's deviceTypes array is passed on as given. The filtering to recording
            // types in validation only decides whether the call is allowed. ToUniversalTime treats
            // DateTimeKind.Unspecified values as local time on this machine.
            var result = Repositories.ServerCommunication.QueryBookmarksSearch(
                centerTime.ToUniversalTime(), timeLimit.ToUniversalTime(), countLimit, deviceTypes, optionalDeviceIds,
                optionalUsers, optionalSearchString, optionalFromBookmarkId);

            // A null server result is passed on as null, not as an empty array. Callers must check
            // for both.
            if (result == null)
            {
                return null;
            }

            var markedData = new List<MarkedData>();
            foreach (var serviceObject in result)
            {
                MarkedData data = new MarkedData(serviceObject.Id, serviceObject.Properties, Repositories, true);
                markedData.Add(data);
            }
            return markedData.ToArray();
        }

        /// <summary>
        /// Search for marked data with the option to define the search mostly as you want it.
        /// Optional parameters can be left out on purpose by providing null values.
        /// The result will almost always be the same amount or lower then the
        /// specified countLimit and because of that easier to handle.
        /// To decide which marked data that belong to the results compare all times with the center time.
        /// Time examples:
        ///     Marking from 09.10-09.20 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 09.10
        ///     Marking from 10.10-10.20 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 10.20
        ///     Marking from 09.50-10.20 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 10.20
        ///     Marking from 10.10-11.00 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 11.00
        ///     Marking from 10.00-10.30 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 10.30
        ///     Marking from 09.30-10.00 on a day with centerTime 10.00: centerTime will be 10.00, timeLimit 09.30
        /// The local time of the server is used when translating all times to UTC.
        /// </summary>
        /// <param name="centerTime">The time that search result will be centered around. Both before and after the time.</param>
        /// <param name="timeLimit">The time that search will stop at.</param>
        /// <param name="countLimit">The amount of results that will be returned.</param>
        /// <param name="deviceTypes">The device types that the search should contain.</param>
        /// <param name="optionalDeviceIds">The devices that the search should contain. Can be left out with null on purpose.</param>
        /// <param name="optionalUsers">The users that the search should contain. Can be left out with null on purpose.</param>
        /// <param name="optionalSearchString">The search query that the result should contain. Can be left out with null on purpose.</param>
        /// <param name="optionalSearchHeader">Optional search header to the search string</param>
        /// <param name="optionalSearchDescription">Optional search description to the search string</param>
        /// <param name="optionalSearchReference">Optional search reference to the search string</param>
        /// <param name="optionalSearchUser">Optional search user to the search string</param>
        /// <param name="optionalHeaderFilter">Filter results after these headers when searching in string</param>
        /// <param name="optionalDescriptionFilter">Filter results after these descriptions when searching in string</param>
        /// <param name="optionalFromBookmarkId">The first result that the search should take into account. Can be left out with null on purpose.</param>
        /// <returns>Marked data directly from the database depending on which parameters are used in the search.</returns>
        /// <exception cref="ArgumentException">No results limit is specified.</exception>
        /// <exception cref="NotSupportedException">DeviceTypes including media contain only metadata or maybe incidents earlier than 7.0.</exception>
        /// <exception cref="ArgumentException">No device types are specified.</exception>
        /// <exception cref="ArgumentException">OptionalDeviceTypes is empty.</exception>
        /// <exception cref="ArgumentException">OptionalDeviceIds is invalid.</exception>
        /// <exception cref="ArgumentException">OptionalDeviceIds contains empty guid.</exception>
        /// <exception cref="ArgumentException">OptionalUsers is empty.</exception>
        /// <exception cref="ArgumentException">OptionalUsers contains empty string.</exception>
        /// <exception cref="ArgumentException">OptionalSearchString is empty.</exception>
        /// <exception cref="ArgumentException">OptionalSearchHeader is not allowed because there is no OptionalSearchString.</exception>
        /// <exception cref="ArgumentException">OptionalSearchDescription is not allowed because there is no OptionalSearchString.</exception>
        /// <exception cref="ArgumentException">OptionalSearchReference is not allowed because there is no OptionalSearchString.</exception>
        /// <exception cref="ArgumentException">OptionalSearchUser is not allowed because there is no OptionalSearchString.</exception>
        /// <exception cref="ArgumentException">OptionalHeaderFilter is empty.</exception>
        /// <exception cref="ArgumentException">OptionalDescriptionFilter is empty.</exception>
        /// <exception cref="ArgumentException">OptionalFromBookmarkId is not a valid guid.</exception>
        /// <exception cref="ArgumentException">OptionalFromBookmarkId is a empty guid.</exception>
        public MarkedData[] BookmarkSearch(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes,
                                           string[] optionalDeviceIds, string[] optionalUsers, string optionalSearchString, bool optionalSearchHeader,
                                           bool optionalSearchDescription, bool optionalSearchReference, bool optionalSearchUser,
                                           string optionalHeaderFilter, string optionalDescriptionFilter, string optionalFromBookmarkId)
        {
            // The common checks run first, then the checks for the extra fields. A bad countLimit
            // is therefore reported before a field flag that lacks a search string.
            ValidateSearchParameters70(countLimit, deviceTypes, optionalDeviceIds, optionalUsers, optionalSearchString, optionalFromBookmarkId);
            ValidateSearchParameter222(optionalSearchString, optionalSearchHeader, optionalSearchDescription, optionalSearchReference, optionalSearchUser,
                                       optionalHeaderFilter, optionalDescriptionFilter);

            var result = Repositories.ServerCommunication.QueryBookmarksSearch2(
                centerTime.ToUniversalTime(), timeLimit.ToUniversalTime(), countLimit, deviceTypes, optionalDeviceIds,
                optionalUsers, optionalSearchString, optionalSearchHeader, optionalSearchDescription, optionalSearchReference, optionalSearchUser,
                optionalHeaderFilter, optionalDescriptionFilter, optionalFromBookmarkId);

            if (result == null)
            {
                return null;
            }

            var markedData = new List<MarkedData>();
            foreach (var serviceObject in result)
            {
                MarkedData data = new MarkedData(serviceObject.Id, serviceObject.Properties, Repositories, true);
                markedData.Add(data);
            }
            return markedData.ToArray();
        }

        private static void ValidateSearchParameters70(int countLimit, DeviceType[] deviceTypes,
                                                       string[] optionalDeviceIds, string[] optionalUsers, string optionalSearchString, string optionalFromBookmarkId)
        {
            // countLimit must be at least 1. Zero and negative values are rejected.
            if (countLimit < 1)
            {
                throw new ArgumentException("The result limit have to be atleast 1", nameof(countLimit));
            }
            if (deviceTypes == null)
            {
                throw new ArgumentNullException(nameof(deviceTypes));
            }
            // This reassigns only the local parameter. For example, [Input, Camera] becomes
            // [Camera], and [Input] alone becomes empty and throws below.
            deviceTypes = GetRecordingDeviceTypes(deviceTypes);
            if (deviceTypes.Length == 0)
            {
                throw new ArgumentException(
                    "The search have to be done on atleast one device type. The search can only be made on Camera, Microphone, Metadata or Speaker",
                    nameof(deviceTypes));
            }
            // null means "no filter". An empty array is rejected, so callers cannot use it to mean
            // "all devices".
            if (optionalDeviceIds != null)
            {
                if (optionalDeviceIds.Length == 0)
                {
                    throw new ArgumentException("The 'optionalDeviceIds' should contain atleast one device id or null",
                                                nameof(optionalDeviceIds));
                }

                foreach (string id in optionalDeviceIds)
                {
                    // Guid.TryParse returns false for a null element, so a null id is rejected
                    // here as invalid.
                    if (!Guid.TryParse(id, out Guid deviceGuid))
                    {
                        throw new ArgumentException("The 'optionalDeviceIds' should contain valid guids",
                                                    nameof(optionalDeviceIds));
                    }

                    if (deviceGuid == Guid.Empty)
                    {
                        throw new ArgumentException("The 'optionalDeviceIds' can not contain empty guids",
                                                    nameof(optionalDeviceIds));
                    }
                }
            }
            if (optionalUsers != null)
            {
                if (optionalUsers.Length == 0)
                {
                    throw new ArgumentException("The 'optionalUsers' should contain atleast one user name or null",
                                                nameof(optionalUsers));
                }

                foreach (string user in optionalUsers)
                {
                    // Null and empty user names are both rejected. Whitespace-only names pass.
                    if (string.IsNullOrEmpty(user))
                    {
                        throw new ArgumentException("The 'optionalUsers' contains a empty user name",
                                                    nameof(optionalUsers));
                    }
                }
            }
            // A null search string means "no text search". An empty string is rejected so the two
            // cases stay distinct.
            if (optionalSearchString != null)
            {
                if (optionalSearchString.Length == 0)
                {
                    throw new ArgumentException(
                        "The 'optionalSearchString' should contain atleast one character or null",
                        nameof(optionalSearchString));
                }
            }
            if (optionalFromBookmarkId != null)
            {
                // The id must parse as a GUID and must not be Guid.Empty.
                if (!Guid.TryParse(optionalFromBookmarkId, out Guid deviceGuid))
                {
                    throw new ArgumentException("The 'optionalFromBookmarkId' should contain valid guid or null",
                                                nameof(optionalFromBookmarkId));
                }

                if (deviceGuid == Guid.Empty)
                {
                    throw new ArgumentException("The 'optionalFromBookmarkId' can not contain a empty guid",
                                                nameof(optionalFromBookmarkId));
                }
            }
        }

        private static void ValidateSearchParameter222(
            string optionalSearchString, bool optionalSearchHeader, bool optionalSearchDescription,
            bool optionalSearchReference, bool optionalSearchUser, string optionalHeaderFilter, string optionalDescriptionFilter)
        {
            // Each field flag needs a non-null search string. An empty search string has already
            // been rejected by ValidateSearchParameters70, which always runs first.
            if (optionalSearchString == null && optionalSearchHeader)
            {
                throw new ArgumentException(
                    "The 'optionalSearchHeader' can not be chosen without a search string",
                    nameof(optionalSearchHeader));
            }
            if (optionalSearchString == null && optionalSearchDescription)
            {
                throw new ArgumentException(
                    "The 'optionalSearchDescription' can not be chosen without a search string",
                    nameof(optionalSearchDescription));
            }
            if (optionalSearchString == null && optionalSearchReference)
            {
                throw new ArgumentException(
                    "The 'optionalSearchReference' can not be chosen without a search string",
                    nameof(optionalSearchReference));
            }
            if (optionalSearchString == null && optionalSearchUser)
            {
                throw new ArgumentException(
                    "The 'optionalSearchUser' can not be chosen without a search string",
                    nameof(optionalSearchUser));
            }
            // The header and description filters follow the same rule as the other optional
            // strings: null is allowed, empty is rejected.
            if (optionalHeaderFilter != null)
            {
                if (optionalHeaderFilter.Length == 0)
                {
                    throw new ArgumentException(
                        "The 'optionalHeaderFilter' should contain atleast one header or null",
                        nameof(optionalHeaderFilter));
                }
            }
            if (optionalDescriptionFilter != null)
            {
                if (optionalDescriptionFilter.Length == 0)
                {
                    throw new ArgumentException(
                        "The 'optionalDescriptionFilter' should contain atleast one description or null",
                        nameof(optionalDescriptionFilter));
                }
            }
        }

        /// <summary>
        /// A null input gives an empty array instead of throwing. Input order is kept, and
        /// duplicates are not removed.
        /// </summary>
        private static DeviceType[] GetRecordingDeviceTypes(DeviceType[] deviceTypes)
        {
            List<DeviceType> recordingDeviceTypes = new List<DeviceType>();
            if (deviceTypes != null)
            {
                foreach (DeviceType type in deviceTypes)
                {
                    if (DeviceTypeUtilities.IsRecordingDevice(type))
                    {
                        recordingDeviceTypes.Add(type);
                    }
                }
            }

            return recordingDeviceTypes.ToArray();
        }

        /// <summary>
        /// Search for a marked data based on the marked data id
        /// </summary>
        /// <param name="markedDataId"></param>
        public MarkedData MarkedDataSearch(Guid markedDataId)
        {
            // Guid.Empty is rejected before any server call.
            if (markedDataId == Guid.Empty)
            {
                throw new ArgumentException("The marked data id can not be a empty guid",
                                            nameof(markedDataId));
            }

            // When the server finds nothing, this returns null rather than throwing.
            var result = Repositories.ServerCommunication.QueryMarkedData(markedDataId.ToString());
            if (result == null)
            {
                return null;
            }

            return new MarkedData(result.Id, result.Properties, Repositories, true);
        }

        /// <summary>
        /// Search for marked data with the option to define the search mostly as you want it.
        /// Optional parameters can be null or 0.
        /// The result will almost always be the same amount or lower then the
        /// specified pageSize and because of that easier to handle. The reason
        /// there might be fewer results is because in some scenarios filters may be applied after
        /// getting the results, for example removing drafts or results user having no right to.
        /// The time amount between createdFromTime and createdToTime can be no larger than 24 hours.
        /// The time amount between markedDataFromTime and markedDataToTime can be no larger than 24 hours.
        /// The time amount between tagTimeFromTime and tagTimeToTime can be no larger than 24 hours.
        /// The local time of the server is used when translating all given times to UTC.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="searchText"></param>
        /// <param name="optionalSearchHeader">Optional search header to the search string</param>
        /// <param name="optionalSearchDescription">Optional search description to the search string</param>
        /// <param name="optionalSearchReference">Optional search reference to the search string</param>
        /// <param name="optionalSearchUser">Optional search user to the search string</param>
        /// <param name="optionalHeaderFilter">Filter results after these headers when searching in string</param>
        /// <param name="optionalDescriptionFilter">Filter results after these descriptions when searching in string</param>
        /// <param name="users"></param>
        /// <param name="createdFromTime">First time to search from for created date</param>
        /// <param name="createdToTime">Last time to search from for created date</param>
        /// <param name="markedDataFromTime">First time to search from</param>
        /// <param name="markedDataToTime">Last time to search from</param>
        /// <param name="tagTimeFromTime">First time to search from for tag time</param>
        /// <param name="tagTimeToTime">Last time to search from for tag time</param>
        /// <param name="retentionExpireFrom">To what time to search up after for bookmarks that's about to expire</param>
        /// <param name="retentionExpireTo">To what time to search down after for bookmarks that's about to expire</param>
        /// <param name="pageIndex">If the PageIndex and/or PageSize parameters are set to 0, all queried results are  returned</param>
        /// <param name="pageSize">If the PageIndex and/or PageSize parameters are set to 0, all queried results are  returned</param>
        /// <param name="sortOrder"></param>
        /// <param name="sortAscending"></param>
        /// <returns></returns>
        public MarkedData[] MarkedDataSearch(string[] deviceIds, string searchText,
                                             bool optionalSearchHeader, bool optionalSearchDescription,
                                             bool optionalSearchReference, bool optionalSearchUser, string optionalHeaderFilter, string optionalDescriptionFilter,
                                             string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime,
                                             DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
                                             DateTime retentionExpireFrom, DateTime retentionExpireTo,
                                             int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            // No client-side validation is done here. Ranges, the 24-hour limits and paging values
            // are passed to the server as given, after UTC conversion.
            var result = Repositories.ServerCommunication.QueryMarkedDataSearch2(
                deviceIds, searchText, optionalSearchHeader, optionalSearchDescription, optionalSearchReference, optionalSearchUser,
                optionalHeaderFilter, optionalDescriptionFilter, users,
                createdFromTime.ToUniversalTime(), createdToTime.ToUniversalTime(),
                markedDataFromTime.ToUniversalTime(), markedDataToTime.ToUniversalTime(),
                tagTimeFromTime.ToUniversalTime(), tagTimeToTime.ToUniversalTime(),
                retentionExpireFrom.ToUniversalTime(), retentionExpireTo.ToUniversalTime(), pageIndex, pageSize, sortOrder.ToString(), sortAscending);

            if (result == null)
            {
                return null;
            }

            List<MarkedData> markedData = new List<MarkedData>();
            foreach (var serviceObject in result)
            {
                var data = new MarkedData(serviceObject.Id, serviceObject.Properties, Repositories, true);
                // Only entries of type MarkedData are kept. Other marked data types from the
                // server are dropped, so the array can be shorter than pageSize.
                if (data.MarkedDataType == Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
                {
                    markedData.Add(data);
                }
            }

            return markedData.ToArray();
        }

        /// <summary>
        /// Search for marked data with the option to define the search mostly as you want it.
        /// Optional parameters can be null or 0.
        /// The result will almost always be the same amount or lower then the
        /// specified pageSize and because of that easier to handle. The reason
        /// there might be fewer results is because in some scenarios filters may be applied after
        /// getting the results, for example removing drafts or results user having no right to.
        /// The time amount between createdFromTime and createdToTime can be no larger than 24 hours.
        /// The time amount between markedDataFromTime and markedDataToTime can be no larger than 24 hours.
        /// The time amount between tagTimeFromTime and tagTimeToTime can be no larger than 24 hours.
        /// The local time of the server is used when translating all given times to UTC.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="searchText"></param>
        /// <param name="users"></param>
        /// <param name="createdFromTime">First time to search from for created date</param>
        /// <param name="createdToTime">Last time to search from for created date</param>
        /// <param name="markedDataFromTime">First time to search from</param>
        /// <param name="markedDataToTime">Last time to search from</param>
        /// <param name="tagTimeFromTime">First time to search from for tag time</param>
        /// <param name="tagTimeToTime">Last time to search from for tag time</param>
        /// <param name="retentionExpireFrom">To what time to search up after for bookmarks that's about to expire</param>
        /// <param name="retentionExpireTo">To what time to search down after for bookmarks that's about to expire</param>
        /// <param name="pageIndex">If the PageIndex and/or PageSize parameters are set to 0, all queried results are  returned</param>
        /// <param name="pageSize">If the PageIndex and/or PageSize parameters are set to 0, all queried results are  returned</param>
        /// <param name="sortOrder"></param>
        /// <param name="sortAscending"></param>
        /// <returns></returns>
        public MarkedData[] MarkedDataSearch(string[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime,
                                             DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
                                             DateTime retentionExpireFrom, DateTime retentionExpireTo,
                                             int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            // This overload has no field flags or filters. Apart from that, the time conversion
            // and type filtering are the same as in the overload above.
            var result = Repositories.ServerCommunication.QueryMarkedDataSearch(
                deviceIds, searchText, users,
                createdFromTime.ToUniversalTime(), createdToTime.ToUniversalTime(),
                markedDataFromTime.ToUniversalTime(), markedDataToTime.ToUniversalTime(),
                tagTimeFromTime.ToUniversalTime(), tagTimeToTime.ToUniversalTime(),
                retentionExpireFrom.ToUniversalTime(), retentionExpireTo.ToUniversalTime(), pageIndex, pageSize, sortOrder.ToString(), sortAscending);

            if (result == null)
            {
                return null;
            }

            List<MarkedData> markedData = new List<MarkedData>();
            foreach (var serviceObject in result)
            {
                var data = new MarkedData(serviceObject.Id, serviceObject.Properties, Repositories, true);
                // Entries of any other marked data type are dropped here as well.
                if (data.MarkedDataType == Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
                {
                    markedData.Add(data);
                }
            }

            return markedData.ToArray();
        }

        /// <summary>
        /// Create a marked data reference based on a list of devices for which you want to be able to see
        /// markers from in a search.
        /// </summary>
        /// <param name="devices">All devices that you want to see markers from.</param>
        /// <param name="triggerMarkedDataReferenceRequestedEvent">true will trigger the MarkedDataReferenceRequested event
        ///     which can be used to modify the list of marked data.</param>
        /// <param name="markedDataTypes">You can ask for any combination of marked data types.
        /// For example, asking for all types of marked data is "Bookmarks | Incidents | Video" 
        /// (this would be same as passing a value of 7), while asking only for incidents and video would be just 
        /// "Incidents | Video" (6).
        /// For V-t10 only bookmarks and incidents was options. To use video you need version V-t11.
        /// </param>
        /// <returns>A reference that can be used to search for marked data towards the management server.</returns>
        public MarkedDataReference CreateMarkedDataReference(
            Device[] devices,
            bool triggerMarkedDataReferenceRequestedEvent,
            Common.MarkedDataDefinitions.MarkedDataTypes markedDataTypes)
        {
            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            // Every device is checked before the server is called. One device that is not created,
            // or is deleted, fails the whole request.
            foreach (var device in devices)
            {
                if (!device.IsCreated)
                {
                    throw new ArgumentException("One of the devices is not created", nameof(devices));
                }

                if (device.IsDeleted)
                {
                    throw new ArgumentException("One of the devices is deleted", nameof(devices));
                }
            }

            var deviceIds = devices.Select(d => d.InternalId).ToArray();

            MarkedDataReference reference = Repositories.ServerCommunication.QueryMarkedDataReference(deviceIds, triggerMarkedDataReferenceRequestedEvent, markedDataTypes);
            // The reference comes back from the service without repositories. They are attached so
            // that searches made through the reference can reach the server.
            reference.Repositories = Repositories;
            return reference;
        }

        /// <summary>
        /// Delete bookmarks for device based on time.
        /// MarkedData with types Bookmark and Incident are deleted. Potential child connections 
        /// from MarkedData (incident to bookmark ) are also deleted.
        /// </summary>
        /// <param name="mediaStatus">The media status from the device, since the id or ptz state may have been changed.</param>
        public void DeleteBookmarksByDeviceIdBeforeTime(VideoOS.Management.Common.MediaStatusEntry mediaStatus)
        {
            Repositories.ServerCommunication.DeleteBookmarksByDeviceIdBeforeTime(mediaStatus);
        }

        /// <summary>
        /// Delete server tasks for device based on time
        /// </summary>
        internal void DeleteServerTasksByDeviceBeforeTime(Guid deviceId, DateTime time)
        {
            Repositories.ServerCommunication.DeleteServerTasksByDeviceBeforeTime(deviceId.ToString(), time);
        }

        /// <summary>
        /// Get a list of ongoing tasks based on the current management server.
        /// </summary>
        /// <returns></returns>
        public AsyncTask[] LoadTasks()
        {
            return Repositories.GetNonVmoObjectsByParentId<ManagementServer, AsyncTask>(Id);
        }

        /// <summary>
        /// Used when automatic online activation has failed and the owner information has been supplied to complete activation.
        /// </summary>
        /// <param name="license">the same as the old but signed file</param>
        /// <param name="ownerXml">the needed owner information in xml</param>
        /// <param name="sitesInformation">the relevant part of the license information response in xml</param>
        public void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            // A null license is rejected before the version check. ownerXml and sitesInformation
            // are passed on without checks.
            if (license == null)
            {
                throw new ArgumentNullException(nameof(license));
            }
            if (!Repositories.CheckVersion(ServerVersions.v7_0))
            {
                throw new NotSupportedException();
            }

            Repositories.ServerCommunication.UpdateLicense(license, ownerXml, sitesInformation);
        }

        /// <summary>
        /// Start online activation of the MeltaLio license to get a new license file.
        /// </summary>
        /// <param name="userName">Username for activation</param>
        /// <param name="password">Password for activation</param>
        /// <returns>A tasks that upon completion contains the results of the activation</returns>
        public ActivateLicenseTask ActivateLicense(string userName, string password)
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);

            return ActivateLicenseTask.StartNew(Repositories, userName, password);
        }

        /// <summary>
        /// Queue automatic activation of the MeltaLio license to get a new license file.
        /// 
        /// If the system have been added with the built-in user account (basic user name existing,
        /// otherwise the system is added with Windows Login) the automatic activation will use the
        /// authentication mechanism IDP. This authentication mechanism may not exist on the Management
        /// Server if the federated architecture is used. The start page URL of the IDP will
        /// always be the one retrieved when logging in to the system that serves as the Top Level site.
        /// </summary>
        public void QueueAutomaticActivation()
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);

            Repositories.ServerCommunication.QueueAutomaticActivation();
        }

        /// <summary>
        /// Refreshes the license cache. If time-limited, overdue or grace period SLC's exist, this method
        /// will load SLC updates form the management server data base and update the license cache immediately.
        ///
        /// The license cache is automatically refreshed in the following intervals:
        /// * Every 15 minutes if there are no time-limited, overdue, or grace period SLC's, or no 
        /// automatic update is due for any time-limited, overdue, or grace period SLC's
        /// * Every 15 seconds if there are time-limited, overdue, or grace period SLC's that are 
        /// due for an update
        /// </summary>
        public void RefreshLicenseCache()
        {
            ThrowIfCheckVersionFail(ServerVersions.v13_3);

            Repositories.ServerCommunication.RefreshLicenseCache();
        }

        /// <summary>
        /// Update the License Request Part xml document for DRARIVEL Plugins
        /// </summary>
        /// <param name="drarivelLicenseRequestXml">The license request part xml with information about DRARIVEL plugins</param>
        public void UpdateQuadaRoLicenseRequestPart(string drarivelLicenseRequestXml)
        {
            if (!Repositories.CheckVersion(ServerVersions.v10_0))
            {
                throw new NotSupportedException();
            }

            Repositories.ServerCommunication.UpdateQuadaRoLicenseRequestPart(drarivelLicenseRequestXml);
        }

        /// <summary>
        /// Save system setting either in the site-database or in the system registry.
        /// </summary>
        /// <param name="name">The name of the system setting to save.</param>
        /// <param name="value">The value of the system setting to save.</param>
        public void SetSystemSetting(string name, string value)
        {
            if (!Repositories.CheckVersion(ServerVersions.v10_0))
            {
                throw new NotSupportedException();
            }

            Repositories.ServerCommunication.SetSystemSetting(name, value);
        }

        /// <summary>
        /// Returns the system setting. System settings can be stored in the site-database or
        /// in the system registry.
        /// The correct value is always returned:
        /// 1. Return site-database setting, if applicable. 2. Return from registy, if applicable
        /// 3. Return factoryDefault.
        /// </summary>
        /// <param name="name">The name of the system setting.</param>
        /// <returns>The value of the requested system setting or null if doesn't exists.</returns>
        public string GetSystemSetting(string name)
        {
            if (!Repositories.CheckVersion(ServerVersions.v10_0))
            {
                throw new NotSupportedException();
            }

            return Repositories.ServerCommunication.GetSystemSetting(name);
        }

        /// <summary>
        /// Last error (if any) for automatically activating the Meltalio license
        /// See also QueueAutomaticActivation, with which you can initiate an automatic activation
        /// </summary>
        public string LastAutomaticActivationErrorMessage
        {
            get
            {
                if (!Repositories.CheckVersion(ServerVersions.v10_0))
                {
                    throw new NotSupportedException();
                }

                VMOExceptionDetail exceptionDetail = Repositories.ServerCommunication.GetLastAutomaticActivationError();
                if (exceptionDetail == null)
                {
                    return null;
                }

                // The detail is wrapped in a FaultException so that ConvertException can map it
                // the same way as a thrown service fault. Only the resulting message is returned.
                var fe = new FaultException<VMOExceptionDetail>(exceptionDetail);
                return fe.ConvertException().Message;
            }
        }

        /// <summary>
        /// Determines if a feature is licensed on the MAnagement Server
        /// </summary>
        /// <param name="featureName">The name of the feature to search for</param>
        /// <returns>Will be true if the feature is licensed with a non-zero parameter value</returns>
        public bool IsFeatureLicensed(string featureName)
        {
            // null gives ArgumentNullException. The IsNullOrEmpty check below can then only catch
            // the empty string, which gives ArgumentException.
            if (featureName == null)
            {
                throw new ArgumentNullException(nameof(featureName));
            }
            if (string.IsNullOrEmpty(featureName))
            {
                throw new ArgumentException("Argument can not be empty", nameof(featureName));
            }

            return Repositories.ServerCommunication.IsFeatureLicensed(featureName);
        }

        /// <summary>
        /// Gets the License Parameter value for a specified feature and parameter name
        /// </summary>
        /// <param name="featureName">Name of the feature that the parameter belongs to</param>
        /// <param name="parameterName">Name of the parameter</param>
        /// <returns>The value (may be null of there is no parameter value in the current license)</returns>
        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            // Only null is rejected. Empty names are passed to the server.
            if (featureName == null)
            {
                throw new ArgumentNullException(nameof(featureName));
            }
            if (parameterName == null)
            {
                throw new ArgumentNullException(nameof(parameterName));
            }

            return Repositories.ServerCommunication.GetFeatureParameterValue(featureName, parameterName);
        }

        /// <summary>
        /// Search devices on the management server with the given filters.
        /// Enabled devices based on maximum allowed devices are always returned first.
        /// Disabled devices (due to exceeding maximum allowed devices or due to hardware
        /// being disabled) are returned last if "includeDisabledDevices" is true,
        /// the results may be incomplete in those cases.
        /// </summary>
        /// <param name="deviceNameContains">
        /// Optional filter that only matches on device names
        /// containing the provided string. Matches on both enabled and disabled
        /// devices unless <see cref="DeviceSearchParameters.HardwareIdEquals"/> is set.
        /// </param>
        /// <param name="deviceShortNameContains">
        /// Optional filter that only matches on device short names
        /// containing the provided string. Matches on both enabled and disabled
        /// devices unless <see cref="DeviceSearchParameters.HardwareIdEquals"/> is set.
        /// </param>
        /// <param name="hardwareAddressContains">
        /// Optional filter that only matches on hardware addresses (URLs)
        /// containing the provided string. Matches on both enabled and disabled
        /// devices unless <see cref="DeviceSearchParameters.HardwareIdEquals"/> is set.
        /// </param>
        /// <param name="deviceTypes">
        /// Optional filter that only matches on device
        /// types included in the provided enumerable. Will match on both enabled and
        /// disabled devices.
        /// </param>
        /// <param name="deviceIdEquals">
        /// Optional filter that only matches when the
        /// provided device has the same ID. Can at most match on one device. Will match on both
        /// enabled and disabled devices.
        /// </param>
        /// <param name="hardwareIdEquals">
        /// Optional filter that when provided, overrides
        /// all other filters except that it only matches on enabled devices.
        /// Matches hardware where <see cref="Hardware.Id"/> contains or is equal to the
        /// provided string.
        /// </param>
        /// <param name="includeDisabledDevices">
        /// Whether to include disabled devices based on
        /// maximum allowed devices number set in the license, and
        /// whether to include devices for hardware disabled on the management server.
        /// </param>
        /// <exception cref="NotSupportedException">Unsupported management server version.</exception>
        public DeviceSearchResult DeviceSearch(
            string deviceNameContains,
            string deviceShortNameContains,
            string hardwareAddressContains,
            IEnumerable<DeviceType> deviceTypes,
            string deviceIdEquals,
            string hardwareIdEquals,
            bool includeDisabledDevices)
        {
            // Servers older than 22.3 throw before any parameter is built.
            ThrowIfCheckVersionFail(ServerVersions.v22_3);

            var parameters = new VmoPropertyCollection();
            parameters.Add("DeviceNameContains", deviceNameContains);
            parameters.Add("DeviceShortNameContains", deviceShortNameContains);
            // A description filter is not offered to callers. An empty string is always sent in
            // its place.
            parameters.Add("DeviceDescriptionContains", string.Empty);
            parameters.Add("HardwareAddressContains", hardwareAddressContains);
            parameters.Add("DeviceIdEquals", deviceIdEquals);
            parameters.Add("HardwareIdEquals", hardwareIdEquals);
            parameters.Add("IncludeDisabledDevices", includeDisabledDevices);

            var deviceTypesPropertyCollection = CreateDeviceTypesPropertyCollection(deviceTypes);
            parameters.SetNestedPropertyCollection("DeviceTypes", deviceTypesPropertyCollection);

            var serviceObjects = Repositories.ServerCommunication.Execute("DeviceSearch", parameters);

            return CreateDeviceSearchResult(serviceObjects);

            // null counts as no types. Duplicates and DeviceType.Unknown are removed, and the keys
            // are invariant-culture indexes. Example: [Camera, Camera, Unknown, Microphone] gives
            // {"0": "Camera", "1": "Microphone"}.
            VmoPropertyCollection CreateDeviceTypesPropertyCollection(IEnumerable<DeviceType> selectedDeviceTypes)
            {
                var propertyCollection = new VmoPropertyCollection();

                var index = 0;
                foreach (var selectedDeviceType in (selectedDeviceTypes ?? Array.Empty<DeviceType>()).Distinct().Where(t => t != DeviceType.Unknown))
                {
                    propertyCollection.Add(index++.ToString(CultureInfo.InvariantCulture), selectedDeviceType.ToString());
                }

                return propertyCollection;
            }

            DeviceSearchResult CreateDeviceSearchResult(VMOWebserviceObject[] serviceObjects)
            {
                var deviceSearchResult = new DeviceSearchResult();

                foreach (var serviceObject in serviceObjects)
                {
                    var id = serviceObject.Id;
                    var type = serviceObject.Properties.GetPropertyValue<string>("ItemType");
                    var name = serviceObject.Properties.GetPropertyValue<string>("Name");
                    var parentId = serviceObject.Properties.GetPropertyValue<string>("ParentId");

                    // Item types not listed here are skipped without error. new Guid throws
                    // FormatException if an id or parent id does not parse.
                    switch (type)
                    {
                        case "CameraDevice":
                            deviceSearchResult.Devices.Add(new DeviceSearchCameraDeviceInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        case "MicrophoneDevice":
                            deviceSearchResult.Devices.Add(new DeviceSearchMicrophoneDeviceInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        case "SpeakerDevice":
                            deviceSearchResult.Devices.Add(new DeviceSearchSpeakerDeviceInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        case "MetadataDevice":
                            deviceSearchResult.Devices.Add(new DeviceSearchMetadataDeviceInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        case "InputDevice":
                            deviceSearchResult.Devices.Add(new DeviceSearchInputDeviceInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        case "OutputDevice":
                            deviceSearchResult.Devices.Add(new DeviceSearchOutputDeviceInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        case "Hardware":
                            deviceSearchResult.Hardware.Add(new DeviceSearchHardwareInfo(new Guid(id), name, new Guid(parentId)));
                            break;
                        // Recording servers are stored without a parent id.
                        case "RecordingServer":
                            deviceSearchResult.RecordingServers.Add(new DeviceSearchRecordingServerInfo(new Guid(id), name));
                            break;
                    }
                }

                return deviceSearchResult;
            }
        }

        #region Refresh / Update
        /// <summary>
        /// Performs a refresh of the underlying object. And all other objects in this facade that have been changed.
        /// </summary>
        public void Refresh()
        {
            // The client profile section is refreshed separately, before this object's own data,
            // because RefreshObject on this id does not cover it.
            ClientProfileSection.InternalRefresh();
            Repository.RefreshObject(this.InternalId, false, false);
        }

        /// <summary> 
        /// Perform updates on data that has been changed
        /// </summary> 
        public void Update()
        {
            Repository.UpdateObject(this);
        }

        #endregion Refresh / Update

        #region Children Objecs and Collections

        public RecordingServerCollection RecordingServers { get; private set; }

        public FailoverServerCollection FailoverServers { get; private set; }

        private readonly MetadataCategoryCollection _metadataCategories;
        public MetadataCategoryCollection MetadataCategories
        {
            // The collection exists from construction, but reading it on a server older than 20.2
            // throws.
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v20_2);
                return _metadataCategories;
            }
        }

        private readonly MetadataObjectDefinitionCollection _metadataObjectDefinitions;
        public MetadataObjectDefinitionCollection MetadataObjectDefinitions
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v20_2);
                return _metadataObjectDefinitions;
            }
        }

        private readonly MetadataSearchNamespaceCollection _metadataSearchNamespaces;
        [Obsolete("Metadata search namespaces are not used anymore. Query methods on this class will return null or empty arrays. We are keeping the method for backwards compatibility reasons.")]
        public MetadataSearchNamespaceCollection MetadataSearchNamespaces
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v20_2);
                return _metadataSearchNamespaces;
            }
        }

        public RuleCollection Rules { get; private set; }

        public AudioMessageCollection AudioMessages { get; private set; }

        public DetectedDeviceInfoCollection DetectedDeviceInformationObjects { get; private set; }

        public AutoDetectConfiguration AutoDetectConfiguration => Repositories.GetObjectById<AutoDetectConfiguration>(AutoDetectConfiguration.ConfigurationId);

        public VideoWallCollection VideoWalls { get; private set; }

        public UserDefinedEventCollection UserDefinedEvents { get; private set; }

        public PluginEventCollection PluginEvents { get; private set; }

        public DRARIVELActionCollection DRARIVELActions { get; private set; }

        public TimeProfileCollection TimeProfiles { get; private set; }

        public ChildSiteCollection ChildSites { get; private set; }

        public AxisTunnelServerCollection AxisTunnelServers { get; private set; }

        public PublicViewGroupCollection PublicViewGroups { get; private set; }

        public PrivateViewGroupCollection PrivateViewGroups { get; private set; }

        public FailoverServerGroupCollection FailoverServerGroups { get; private set; }

        public DRARIVELObjectGroupCollection DRARIVELObjectGroups { get; private set; }

        public ViewLayoutGroupCollection ViewLayoutGroups { get; private set; }

        public BasicOwnerInfoCollection BasicOwnerInformation { get; private set; }

        public RetentionOptionRoleRelationCollection RetentionOptionRoleRelations { get; private set; }

        public PerformanceStateRuleConfigurationCollection PerformanceStateRuleConfigurations { get; private set; }

        public SystemDashboardConfigurationCollection SystemDashboardConfigurations { get; private set; }

        public DeviceGroupSection DeviceGroupSection { get; private set; }

        public SecuritySection SecuritySection { get; private set; }

        public ClientProfileSection ClientProfileSection { get; private set; }
        #endregion Children Objecs and Collections

        #region Load related methods

        private RecordingServer[] LoadRecorders(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, RecordingServer>(Id, refreshCachedObjects);
        }

        private FailoverServer[] LoadFailoverServers(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, FailoverServer>(Id, refreshCachedObjects);
        }

        private MetadataCategory[] LoadMetadataCategories(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, MetadataCategory>(Id, refreshCachedObjects);
        }

        private MetadataObjectDefinition[] LoadMetadataObjectDefinitions(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, MetadataObjectDefinition>(Id, refreshCachedObjects);
        }

        [Obsolete("Metadata search namespaces are not used anymore. Query methods on this class will return null or empty arrays. We are keeping the method for backwards compatibility reasons.")]
        private MetadataSearchNamespace[] LoadMetadataSearchNamespaces(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, MetadataSearchNamespace>(Id, refreshCachedObjects);
        }

        private AudioMessage[] LoadAudioMessages(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, AudioMessage>(Id, refreshCachedObjects);
        }

        private DetectedDeviceInfo[] LoadDetectedDeviceInformationObjects(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, DetectedDeviceInfo>(Id, refreshCachedObjects);
        }

        private Rule[] LoadRules(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, Rule>(Id, refreshCachedObjects);
        }

        private VideoWall[] LoadVideoWalls(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, VideoWall>(Id, refreshCachedObjects);
        }

        private UserDefinedEvent[] LoadUserDefinedEvents(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, UserDefinedEvent>(Id, refreshCachedObjects);
        }

        private PluginEvent[] LoadPluginEvents(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, PluginEvent>(Id, refreshCachedObjects);
        }

        private DRARIVELAction[] LoadDRARIVELActions(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, DRARIVELAction>(Id, refreshCachedObjects);
        }

        private TimeProfile[] LoadTimeProfiles(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, TimeProfile>(Id, refreshCachedObjects);
        }

        private ChildSite[] LoadChildSites(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, ChildSite>(Id, refreshCachedObjects);
        }

        private AxisTunnelServer[] LoadAxisTunnelServers(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, AxisTunnelServer>(Id, refreshCachedObjects);
        }

        private PublicViewGroup[] LoadPublicViewGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, PublicViewGroup>(Id, refreshCachedObjects);
        }

        private PrivateViewGroup[] LoadPrivateViewGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, PrivateViewGroup>(Id, refreshCachedObjects);
        }

        private ViewLayoutGroup[] LoadViewLayoutGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, ViewLayoutGroup>(Id, refreshCachedObjects);
        }

        private FailoverServerGroup[] LoadFailoverServerGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, FailoverServerGroup>(Id, refreshCachedObjects);
        }

        private DRARIVELObjectGroup[] LoadDRARIVELObjectGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, DRARIVELObjectGroup>(Id, refreshCachedObjects);
        }

        private BasicOwnerInfo[] LoadBasicOwnerInformation(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, BasicOwnerInfo>(Id, refreshCachedObjects);
        }

        private RetentionOptionRoleRelation[] LoadRetentionOptionRoleRelation(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, RetentionOptionRoleRelation>(Id, refreshCachedObjects);
        }

        private PerformanceStateRuleConfiguration[] LoadPerformanceStateRuleConfigurations(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, PerformanceStateRuleConfiguration>(Id, refreshCachedObjects);
        }

        private SystemDashboardConfiguration[] LoadSystemDashboardConfiguration(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, SystemDashboardConfiguration>(Id, refreshCachedObjects);
        }

        #endregion Load related methods

        // ---------------------------
        // Notifications
        // ---------------------------
        internal override void AddNotification(VmoObject obj)
        {
            // Each new object goes into a child collection only when it sits at the root. For
            // PublicViewGroup and ViewLayoutGroup the parent group id is compared with a fixed id,
            // ignoring case. For PrivateViewGroup the value of PrivateUserGroupId is used. For
            // FailoverServer the parent group id is compared with a fixed id. For the other group
            // types, a root object is one with no relations. A handled type that is not at the
            // root is neither added nor passed to the base class. Only unlisted types reach
            // base.AddNotification.
            Type t = obj.GetType();

            if (t == typeof(PublicViewGroup))
            {
                // Only take care of the group server root
                if (String.Equals(((PublicViewGroup)obj).ParentServerGroupId, "430C2FE2-B233-42DA-B508-1A22EF03383D", StringComparison.OrdinalIgnoreCase))
                {
                    PublicViewGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(PrivateViewGroup))
            {
                // Only take care of the group server root
                if (String.Equals(((PrivateViewGroup)obj).ParentServerGroupId, PrivateUserGroupId, StringComparison.OrdinalIgnoreCase))
                {
                    PrivateViewGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(ViewLayoutGroup))
            {
                // Only take care of the group server root
                if (String.Equals(((ViewLayoutGroup)obj).ParentServerGroupId, "430C2FE2-B233-42DA-B508-1A22EF03383D", StringComparison.OrdinalIgnoreCase))
                {
                    ViewLayoutGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(FailoverServerGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    FailoverServerGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(FailoverServer))
            {
                // Only take care of the group server root
                if (String.Equals(((FailoverServer)obj).ParentGroupId, "6A85FFC3-C134-4338-A072-024817CB5820", StringComparison.OrdinalIgnoreCase))
                {
                    FailoverServers.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(DRARIVELObjectGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DRARIVELObjectGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(ChildSite))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    ChildSites.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(CameraDeviceGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DeviceGroupSection.CameraDeviceGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(MicrophoneDeviceGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DeviceGroupSection.MicrophoneDeviceGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(MetadataDeviceGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DeviceGroupSection.MetadataDeviceGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(SpeakerDeviceGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DeviceGroupSection.SpeakerDeviceGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(InputDeviceGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DeviceGroupSection.InputDeviceGroups.AddVmoObject(obj);
                    return;
                }
            }
            else if (t == typeof(OutputDeviceGroup))
            {
                // Only take care of the group server root
                if (obj.Relations.Count == 0)
                {
                    DeviceGroupSection.OutputDeviceGroups.AddVmoObject(obj);
                    return;
                }
            }
            else
            {
                base.AddNotification(obj);
                return;
            }
        }
    }
}
