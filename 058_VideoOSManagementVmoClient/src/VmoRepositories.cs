using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Principal;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class contains all Vmo repositories. The IVmoClient will create this class when successfully connected to the Management Server.<br />
    /// The repositories are used like this:<br />
    /// IVmoClient vmoClient = ..; <br />
    /// MasterSite[] masterSites = vmoClient.Repositories.MasterSiteRepository.GetMasterSites();
    /// </summary>
    public class VmoRepositories : IVmoRepositories
    {
        private IVmoClient _vmoClient;
        private readonly Dictionary<Type, GenericRepositoryBase> _repositories;
        private INotificationEngine _notification;
        private readonly object _repositoryLocker = new object();
        private IServer _serverCommuncation;

        /// <summary>
        /// One lock object shared by all repositories; callers that lock on it serialise their
        /// cache changes against each other.
        /// </summary>
        object IVmoRepositories.RepositoryLocker { get { return _repositoryLocker; } }
        INotificationEngine IVmoRepositories.Notification { get { return _notification; } }
        /// <summary>
        /// Read on every call; when the client is not connecting as a named user, this returns the
        /// Windows identity of the current thread, which can differ from call to call.
        /// </summary>
        string IVmoRepositories.ConnectedUser
        {
            get
            {
                string connectedUserName = null;
                if (_vmoClient.ServerConnection.ConnectAsUser)
                {
                    connectedUserName = _vmoClient.ServerConnection.ConnectAsUserName;
                }
                else
                {
                    // GetCurrent returns a new handle each call, so it is disposed here once the
                    // name has been read.
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                        connectedUserName = identity.Name;
                }
                return connectedUserName;
            }
        }

        internal VmoRepositories(IVmoClient vmoClient)
        {
            // The engine is created before the repositories, so repositories built below can
            // already reach it through the owner.
            _notification = new NotificationEngine(this);
            _vmoClient = vmoClient;
            // Passes itself while still in construction; the repositories must not use the server
            // connection in their constructors.
            _repositories = CreateRepositories(this);
        }

        internal static Dictionary<Type, GenericRepositoryBase> CreateRepositories(IVmoRepositories owner)
        {
            // Types that map one to one to their own repository. Adding a key that already exists
            // throws, so each type may appear only once in the whole method.
            Dictionary<Type, GenericRepositoryBase> repositories = new Dictionary<Type, GenericRepositoryBase>
            {
                { typeof(ArchiveStorage), new GenericRepository<ArchiveStorage>(owner) },
                { typeof(AudioMessage), new GenericRepository<AudioMessage>(owner) },
                { typeof(BasicOwnerInfo), new GenericRepository<BasicOwnerInfo>(owner) },
                { typeof(BasicUser), new GenericRepository<BasicUser>(owner) },
                { typeof(RegisteredClaim), new GenericRepository<RegisteredClaim>(owner) },
                { typeof(FailoverServer), new GenericRepository<FailoverServer>(owner) },
                { typeof(Hardware), new GenericRepository<Hardware>(owner) },
                { typeof(LoginProvider), new GenericRepository<LoginProvider>(owner) },
                { typeof(TrustedIssuer), new GenericRepository<TrustedIssuer>(owner) },
                { typeof(ManagementServer), new GenericRepository<ManagementServer>(owner) },
                { typeof(DRARIVELAction), new GenericRepository<DRARIVELAction>(owner) },
                { typeof(DRARIVELObject), new GenericRepository<DRARIVELObject>(owner) },
                { typeof(MotionDetection), new GenericRepository<MotionDetection>(owner) },
                { typeof(MonitorPreset), new GenericRepository<MonitorPreset>(owner) },
                { typeof(Monitor), new GenericRepository<Monitor>(owner) },
                { typeof(PatrollingProfile), new GenericRepository<PatrollingProfile>(owner) },
                { typeof(PerformanceStateRuleConfiguration), new GenericRepository<PerformanceStateRuleConfiguration>(owner) },
                { typeof(PrivacyProtection), new GenericRepository<PrivacyProtection>(owner) },
                { typeof(RecordingServer), new GenericRepository<RecordingServer>(owner) },
                { typeof(RecordingStorage), new GenericRepository<RecordingStorage>(owner) },
                { typeof(RetentionOptionRoleRelation), new GenericRepository<RetentionOptionRoleRelation>(owner) },
                { typeof(Role), new GenericRepository<Role>(owner) },
                { typeof(Rule), new GenericRepository<Rule>(owner) },
                { typeof(RuleSource), new GenericRepository<RuleSource>(owner) },
                { typeof(SystemDashboardConfiguration), new GenericRepository<SystemDashboardConfiguration>(owner) },
                { typeof(UserDefinedEvent), new GenericRepository<UserDefinedEvent>(owner) },
                { typeof(VideoWallPreset), new GenericRepository<VideoWallPreset>(owner) },
                { typeof(VideoWall), new GenericRepository<VideoWall>(owner) },
                { typeof(View), new GenericRepository<View>(owner) },
                { typeof(ViewItem), new GenericRepository<ViewItem>(owner) },
                { typeof(ViewLayout), new GenericRepository<ViewLayout>(owner) }
            };

            // Subtypes share one repository instance, so objects of every subtype sit in one
            // cache. A lookup by any of these types returns the same repository.
            GenericRepository<PluginEvent> pluginEvent = new GenericRepository<PluginEvent>(owner);

            repositories.Add(typeof(PluginEvent), pluginEvent);
            repositories.Add(typeof(DRARIVELEvent), pluginEvent);
            repositories.Add(typeof(DRARIVELDeviceEvent), pluginEvent);

            // All device kinds share the Device cache, which is why the generic getter for a
            // subtype returns null: the shared instance is GenericRepository<Device>, and the cast
            // fails.
            GenericRepository<Device> device = new GenericRepository<Device>(owner);
            repositories.Add(typeof(Device), device);
            repositories.Add(typeof(InputDevice), device);
            repositories.Add(typeof(OutputDevice), device);
            repositories.Add(typeof(RecordingDevice), device);
            repositories.Add(typeof(CameraDevice), device);
            repositories.Add(typeof(SpeakerDevice), device);
            repositories.Add(typeof(MicrophoneDevice), device);
            repositories.Add(typeof(MetadataDevice), device);

            GenericRepository<DeviceGroup> deviceGroup = new GenericRepository<DeviceGroup>(owner);
            repositories.Add(typeof(DeviceGroup), deviceGroup);
            repositories.Add(typeof(InputDeviceGroup), deviceGroup);
            repositories.Add(typeof(OutputDeviceGroup), deviceGroup);
            repositories.Add(typeof(CameraDeviceGroup), deviceGroup);
            repositories.Add(typeof(SpeakerDeviceGroup), deviceGroup);
            repositories.Add(typeof(MicrophoneDeviceGroup), deviceGroup);
            repositories.Add(typeof(MetadataDeviceGroup), deviceGroup);

            // The site variants share one repository, so a child site and a master site with the
            // same id cannot both be cached.
            GenericRepository<Site> site = new GenericRepository<Site>(owner);
            repositories.Add(typeof(Site), site);
            repositories.Add(typeof(ChildSite), site);
            repositories.Add(typeof(MasterSite), site);

            GenericRepository<TimeProfile> timeProfile = new GenericRepository<TimeProfile>(owner);
            repositories.Add(typeof(TimeProfile), timeProfile);
            repositories.Add(typeof(SunClockTimeProfile), timeProfile);
            repositories.Add(typeof(CalendarTimeProfile), timeProfile);

            GenericRepository<HostedHardware> hostedHardware = new GenericRepository<HostedHardware>(owner);
            repositories.Add(typeof(HostedHardware), hostedHardware);
            repositories.Add(typeof(AxisOneClickCamera), hostedHardware);

            GenericRepository<HostingServer> hostingServer = new GenericRepository<HostingServer>(owner);
            repositories.Add(typeof(HostingServer), hostingServer);
            repositories.Add(typeof(AxisTunnelServer), hostingServer);

            // Group types of different families share one repository under ServerGroup; failover
            // and view groups therefore share one id space in the cache.
            GenericRepository<ServerGroup> serverGroup = new GenericRepository<ServerGroup>(owner);
            repositories.Add(typeof(ServerGroup), serverGroup);
            repositories.Add(typeof(ViewGroup), serverGroup);
            repositories.Add(typeof(PublicViewGroup), serverGroup);
            repositories.Add(typeof(PrivateViewGroup), serverGroup);
            repositories.Add(typeof(ViewLayoutGroup), serverGroup);
            repositories.Add(typeof(FailoverServerGroup), serverGroup);

            GenericRepository<DRARIVELObjectGroup> drarivelObjectGroup = new GenericRepository<DRARIVELObjectGroup>(owner);
            repositories.Add(typeof(DRARIVELObjectGroup), drarivelObjectGroup);

            GenericRepository<ClientProfile> clientProfile = new GenericRepository<ClientProfile>(owner);
            repositories.Add(typeof(ClientProfile), clientProfile);
            repositories.Add(typeof(ManagementClientProfile), clientProfile);
            repositories.Add(typeof(SmartClientProfile), clientProfile);

            repositories.Add(typeof(MetadataCategory), new GenericRepository<MetadataCategory>(owner));
            repositories.Add(typeof(MetadataClassCandidate), new GenericRepository<MetadataClassCandidate>(owner));
            repositories.Add(typeof(MetadataFilter), new GenericRepository<MetadataFilter>(owner));
            repositories.Add(typeof(MetadataObjectDefinition), new GenericRepository<MetadataObjectDefinition>(owner));
            repositories.Add(typeof(MetadataSearchPath), new GenericRepository<MetadataSearchPath>(owner));
            repositories.Add(typeof(MetadataSearchNamespace), new GenericRepository<MetadataSearchNamespace>(owner));
            repositories.Add(typeof(MetadataProperty), new GenericRepository<MetadataProperty>(owner));
            repositories.Add(typeof(DetectedDeviceInfo), new GenericRepository<DetectedDeviceInfo>(owner));
            repositories.Add(typeof(AutoDetectConfiguration), new GenericRepository<AutoDetectConfiguration>(owner));
            repositories.Add(typeof(DetectedDeviceCredentials), new GenericRepository<DetectedDeviceCredentials>(owner));

            return repositories;
        }

        /// <summary>
        /// Get the generic repository for the type.<br />
        /// Use this to iterate over all repositories.
        /// </summary>
        /// <typeparam name="V">The type of VmoObject to return the repository for.</typeparam>
        GenericRepository<V> IVmoRepositories.GetGenericRepository<V>()
        {
            GenericRepositoryBase repo = null;
            // Returns null for an unknown type, and also when V is a subtype whose entry is the
            // shared base repository, because the cast below fails.
            _repositories.TryGetValue(typeof(V), out repo);
            return repo as GenericRepository<V>;
        }

        /// <summary>
        /// The repository and the notification engine as the server communicators reach them.
        /// </summary>
        internal GenericRepository<V> GetGenericRepository<V>() where V : VmoObject
        {
            return ((IVmoRepositories)this).GetGenericRepository<V>();
        }

        internal INotificationEngine Notification
        {
            get { return _notification; }
        }

        GenericRepositoryBase IVmoRepositories.GetGenericRepositoryBase(Type type)
        {
            GenericRepositoryBase repo = null;
            // Returns null for an unmapped type; callers in the engine check for null, but the
            // public getters below do not.
            _repositories.TryGetValue(type, out repo);
            return repo;
        }

        IServer IVmoRepositories.ServerCommunication
        {
            [DebuggerStepThrough]
            get
            {
                // Chosen once, on first use, and cached for the life of this object. A later
                // change of server version is not seen.
                if (_serverCommuncation == null)
                {
                    // The ranges are half-open: each class covers from its lower bound up to, but
                    // not including, the next one. Example: version 10.2 gets Generic102, not
                    // Generic100. Anything from 22.2 up falls to the last branch.
                    if (_vmoClient.ServerConnection.ServerVersion < ServerVersions.v6_0)
                        _serverCommuncation = new ServerCommunicationOldBase(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v6_0 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v6_1)
                        _serverCommuncation = new ServerCommunication60(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v6_1 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v7_0)
                        _serverCommuncation = new ServerCommunication61(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v7_0 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v10_0)
                        _serverCommuncation = new ServerCommunicationGenericBase(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v10_0 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v10_2)
                        _serverCommuncation = new ServerCommunicationGeneric100(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v10_2 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v13_3)
                        _serverCommuncation = new ServerCommunicationGeneric102(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v13_3 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v20_2)
                        _serverCommuncation = new ServerCommunicationGeneric133(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v20_2 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v22_1)
                        _serverCommuncation = new ServerCommunicationGeneric202(_vmoClient);
                    else if (_vmoClient.ServerConnection.ServerVersion >= ServerVersions.v22_1 && _vmoClient.ServerConnection.ServerVersion < ServerVersions.v22_2)
                        _serverCommuncation = new ServerCommunicationGeneric221(_vmoClient);
                    else
                        _serverCommuncation = new ServerCommunicationGeneric222(_vmoClient);
                }
                return _serverCommuncation;
            }
        }

        bool IVmoRepositories.CheckVersion(ServerVersion requiredVersion)
        {
            // Delegates straight to the connection, so the answer follows the live connection and
            // not the protocol object chosen above.
            return _vmoClient.ServerConnection.CheckVersion(requiredVersion);
        }

        /// <summary>
        /// The Server version of the Management Server.
        /// </summary>
        public ServerVersion ServerVersion { get { return (ServerVersion)_vmoClient.ServerConnection.ServerVersion.Clone(); } }

        /// <summary>
        /// Get the Vmo object with the specified object id. The object is only brought into the Vmo database if <b>refreshCachedObjects</b> is set to true, 
        /// if refreshCachedObjects is true and the optained object is already in the Vmo database then all its properties are updated with the latest 
        /// information from the management server.<br />
        /// Getting an object by this function is the same as retrieving the object through its repository.
        ///<br />
        ///         <code language="CS">
        /// Uri managementServerUri = new Uri( "http://myserver/" );
        /// int objectid = 1005;
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get the object by using the generic method defined in the interface...
        /// Camera myCamera = vmoClient.Repositories.GetObjectById( objectid, true)
        ///
        /// // The following is equal to loading the object from its repository.
        /// Camera myCamera2 = vmoClient.Repositories.CameraRepository.GetCamera(objectid);
        ///</code>
        /// </summary>
        /// <param name="id">The id of the object to retrieve.</param>
        /// <param name="refreshCachedObjects">
        /// false = Return a cached version of the object if it has been cached before, 
        /// true = Return a cached version of the object if it has been cached before, but all the properties will be refreshed.</param>
        public TObject GetObjectById<TObject>(int id, bool refreshCachedObjects) where TObject : VmoObjectIntBased
        {
            // An unmapped TObject makes the repository lookup return null, and this call then
            // throws NullReferenceException. Int ids use the invariant culture, so the key text
            // does not depend on the current culture.
            return (this as IVmoRepositories).GetGenericRepositoryBase(typeof(TObject)).GetObjectById<TObject>(id.ToString(CultureInfo.InvariantCulture), refreshCachedObjects);
        }

        /// <summary>
        /// Get the Vmo object with the specified object id. The object is only brought into the Vmo database if <b>refreshCachedObjects</b> is set to true, 
        /// if refreshCachedObjects is true and the optained object is already in the Vmo database then all its properties are updated with the latest 
        /// information from the management server.<br />
        /// Getting an object by this function is the same as retrieving the object through its repository.
        ///<br />
        ///         <code language="CS">
        /// Uri managementServerUri = new Uri( "http://myserver/" );
        /// Guid objectid = new Guid("12345678-1234-5678-1234-567890123456");
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get the object by using the generic method defined in the interface...
        /// ViewLayout myLayout = vmoClient.Repositories.GetObjectById( objectid, true)
        ///
        /// // The following is equal to loading the object from its repository.
        /// ViewLayout myLayout2 = vmoClient.Repositories.ViewLayoutRepository.GetViewLayout(objectid);
        ///</code>
        /// </summary>
        /// <param name="id">The id of the object to retrieve.</param>
        /// <param name="refreshCachedObjects">
        /// false = Return a cached version of the object if it has been cached before, 
        /// true = Return a cached version of the object if it has been cached before, but all the properties will be refreshed.</param>
        public TObject GetObjectById<TObject>(Guid id, bool refreshCachedObjects = false) where TObject : VmoObjectGuidBased
        {
            // Guids are keyed by their default "D" form, lower case with hyphens; caches that
            // compare ids ignoring case accept either case.
            return (this as IVmoRepositories).GetGenericRepositoryBase(typeof(TObject)).GetObjectById<TObject>(id.ToString(), refreshCachedObjects);
        }

        /// <summary>
        /// Get the Vmo objects with th specified object ids. The objects are only brought into the Vmo database if <b>refreshCachedObjects</b> is set to true, 
        /// if refreshCachedObjects is true and the optained objects are already in the Vmo database then all their properties are updated with the latest 
        /// information from the management server.<br />
        /// The parameter id can be one id, i.e. an array of one object only or be an array of any number of ids.
        /// Getting objects by this function is the same as retrieving the objects through their repository.
        ///<br />
        ///         <code language="CS">
        /// Uri managementServerUri = new Uri( "http://myserver/" );
        /// int[] objectids = new int[] {1005, 987, 654, 321, 0};
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get the objects by using the generic method defined in the interface...
        /// Camera[] myCameras = vmoClient.Repositories.GetObjectsById( objectids, true)
        ///
        /// // The following is equal to loading the object from the corresponding repositories.
        /// Camera CameraObject1 = vmoClient.Repositories.CameraRepository.GetCamera(objectids[0]),
        ///       CameraObject2 = vmoClient.Repositories.CameraRepository.GetCamera(objectids[1]),
        ///       CameraObject3 = vmoClient.Repositories.CameraRepository.GetCamera(objectids[2]),
        ///       CameraObject4 = vmoClient.Repositories.CameraRepository.GetCamera(objectids[3]),
        ///       CameraObject5 = vmoClient.Repositories.CameraRepository.GetCamera(objectids[4]);
        ///</code>
        /// </summary>
        /// <param name="id">The id of the objects to retrieve.</param>
        /// <param name="refreshCachedObjects">
        /// false = Return cached versions of the objects that has been cached before, 
        /// true = Return cached versions of the objects that has been cached before, but all the properties will be refreshed. In this case all
        /// the objects are refreshed in the <paramref name="id"/> array if one or more of the objects in the array is obtained from the server.</param>
        public TObject[] GetObjectsByIds<TObject>(int[] id, bool refreshCachedObjects) where TObject : VmoObjectIntBased
        {
            // An empty id array gives an empty string array to the repository; a null array throws
            // here in Select.
            return (this as IVmoRepositories).GetGenericRepositoryBase(typeof(TObject)).GetObjectsByIds<TObject>(id.Select(f => f.ToString(CultureInfo.InvariantCulture)).ToArray(), refreshCachedObjects);
        }

        /// <summary>
        /// Get the Vmo objects with th specified object ids. The objects are only brought into the Vmo database if <b>refreshCachedObjects</b> is set to true, 
        /// if refreshCachedObjects is true and the optained objects are already in the Vmo database then all their properties are updated with the latest 
        /// information from the management server.<br />
        /// The parameter id can be one id, i.e. an array of one object only or be an array of any number of ids.
        /// Getting objects by this function is the same as retrieving the objects through their repository.
        ///<br />
        ///         <code language="CS">
        /// Uri managementServerUri = new Uri( "http://myserver/" );
        /// Guid[] objectids = new Guid[] {"12345678-1234-5678-1234-567890123456", "11345678-1234-5678-1234-567890123456", "22345678-1234-5678-1234-567890123456", "33345678-1234-5678-1234-567890123456", "44345678-1234-5678-1234-567890123456" };
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get the objects by using the generic method defined in the interface...
        /// ViewLayout[] myViews = vmoClient.Repositories.GetObjectsById( objectids, true)
        ///
        /// // The following is equal to loading the object from the corresponding repositories.
        /// ViewLayout viewObject1 = vmoClient.Repositories.ViewLayoutRepository.GetViewLayout(objectids[0]),
        ///       viewObject2 = vmoClient.Repositories.ViewLayoutRepository.GetViewLayout(objectids[1]),
        ///       viewObject3 = vmoClient.Repositories.ViewLayoutRepository.GetViewLayout(objectids[2]),
        ///       viewObject4 = vmoClient.Repositories.ViewLayoutRepository.GetViewLayout(objectids[3]),
        ///       viewObject5 = vmoClient.Repositories.ViewLayoutRepository.GetViewLayout(objectids[4]);
        ///</code>
        /// </summary>
        /// <param name="id">The id of the objects to retrieve.</param>
        /// <param name="refreshCachedObjects">
        /// false = Return cached versions of the objects that has been cached before, 
        /// true = Return cached versions of the objects that has been cached before, but all the properties will be refreshed. In this case all
        /// the objects are refreshed in the <paramref name="id"/> array if one or more of the objects in the array is obtained from the server.</param>
        public TObject[] GetObjectsByIds<TObject>(Guid[] id, bool refreshCachedObjects) where TObject : VmoObjectGuidBased
        {
            return (this as IVmoRepositories).GetGenericRepositoryBase(typeof(TObject)).GetObjectsByIds<TObject>(id.Select(f => f.ToString()).ToArray(), refreshCachedObjects);
        }

        /// <summary>
        /// Get one or more Vmo defined Child objects that are related to the Parent object. This function can only return objects of type <b>ChildObject</b>,
        /// where <b>ChildObject</b> has a direct relation to the Parent object through the Vmo reference.
        /// This function is most commonly used to get the child object instances of a parent object instance in a much faster and easier way than using the corresponding repositories.<br />
        /// If you want to find Vmo objects which have the parent as an indirect parent you have to use the generic <i>one-downwards</i> method like this:<br />
        ///<code language="CS">
        /// Uri managementServerUri = new Uri( "http://myserver/" );
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get all cameradevices on servers being children to the management server
        /// Hardware[] managementServers = vmoClient.Repositories.GetObjectsByParentId( managementServer, true );
        ///
        ///         //
        ///         // or with the shorter default version:
        ///         //
        ///         CameraDevice[] cameras = vmoClient.Repositories.GetObjectsByParentId();
        ///</code>
        /// In the <b>first version</b>, because Hardware has a direct reference to Server but Cameradevices have not, the function 
        /// will return an empty array.<br />
        /// <br />
        /// In the <b>second version</b> all cameradevices are returned because the function will call the more elaborate function:<br />
        /// vmoClient.Repositories.GetObjectsByParentId(managementServer, typeof(Server), typeof(Hardwarte), typeof(CameraDevice), refreshCachedObjects);<br />
        /// <br />
        /// Multiple downwards and inwards children types...<br />
        ///         <code language="CS">
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get all cameradevices on servers being children to the management server
        ///         CameraDevice[] cameras = vmoClient.Repositories.GetObjectsByParentId(managementServer, typeof(Server), typeof(Hardwarte), typeof(CameraDevice), refreshCachedObjects);
        ///</code>
        /// In this function all downward children types will be walked by calling the <c>GetObjectsByParentId(Guid/int)</c> above for all intermediate types: Server and Hardware. The API caches all
        /// intermediate results so no repeated retrievals from the metadata database will occur.<br />
        /// <br />
        /// Vmo has a number of <i>default parents</i> to objects which can be seen using the OOMan visualization tool in the Management Client or in the VmoClient Console.<br />
        /// Most, but not all, Vmo objects have a default parent which you can see in the OOMan tool as Vmo objects is displayed as a tree. (DRARIVEL Actions has 
        /// no defined parents e.g.). The Vmo defined <i>default parent object</i> is the one which references the most number of other Vmo objects and can be found 
        /// by checking the <c>Count</c> property of the <b>Relations</b> property of a Vmo object. This property states the number of upwards references, i.e how 
        /// many objects are referring to the object.<br />
        /// In most cases the relations are well defined and there is no ambiguety between <i>default parent object</i> from Vmo's point of view and your point of 
        /// view, but making a definition of parents that introduce ambiguety may allow perfectly legal constructs as the following:<br />
        /// 
        /// Assume this Vmo structure:<br />
        /// A->B->C->D, A->C<br />
        /// A is the <b>grand parent</b> and the external parent of the others.<br />
        /// B-><b>parent</b> of C, <b>child</b> of A<br />
        /// C-><b>parent</b> of D, <b>child</b> of A, B<br />
        /// D-><b>parent</b> of - , <b>child</b> of A, B, C<br />
        /// For C, Vmo defines B to be the default (and only) parent, even if there is a reference from A.
        /// In most cases this constructs will make trouble so please make clear definitions when designing Vmo objects.
        /// </summary>
        /// <param name="parentId">The id of the parent object to look for relations to.</param>
        /// <param name="refreshCachedObjects">
        /// false = Return cached versions of the objects that has been cached before, 
        /// true = Return cached versions of the objects that has been cached before, but all the properties will be refreshed.</param>
        public TObject[] GetObjectsByParentId<TParent, TObject>(int parentId, bool refreshCachedObjects) where TParent : VmoObjectIntBased
                                                                                                         where TObject : VmoObject
        {
            // The repository is the child type's, and the relation lookup runs from the parent
            // type and id to child ids of TObject.
            GenericRepositoryBase repo = (this as IVmoRepositories).GetGenericRepositoryBase(typeof(TObject));
            string[] ids = repo.GetObjectRelations(typeof(TParent), parentId.ToString(CultureInfo.InvariantCulture), typeof(TObject));
            return repo.GetObjectsByIds<TObject>(ids, refreshCachedObjects);
        }

        /// <summary>
        /// Get one or more Vmo defined Child objects that are related to the Parent object. This function can only return objects of type <b>ChildObject</b>,
        /// where <b>ChildObject</b> has a direct relation to the Parent object through the Vmo reference.
        /// This function is most commonly used to get the child object instances of a parent object instance in a much faster and easier way than using the corresponding repositories.<br />
        /// If you want to find Vmo objects which have the parent as an indirect parent you have to use the generic <i>one-downwards</i> method like this:<br />
        ///<code language="CS">
        /// Uri managementServerUri = new Uri( "http://myserver/" );
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get all cameradevices on servers being children to the management server
        /// Hardware[] managementServers = vmoClient.Repositories.GetObjectsByParentId( managementServer, true );
        ///
        ///         //
        ///         // or with the shorter default version:
        ///         //
        ///         CameraDevice[] cameras = vmoClient.Repositories.GetObjectsByParentId();
        ///</code>
        /// In the <b>first version</b>, because Hardware has a direct reference to Server but Cameradevices have not, the function 
        /// will return an empty array.<br />
        /// <br />
        /// In the <b>second version</b> all cameradevices are returned because the function will call the more elaborate function:<br />
        /// vmoClient.Repositories.GetObjectsByParentId(managementServer, typeof(Server), typeof(Hardwarte), typeof(CameraDevice), refreshCachedObjects);<br />
        /// <br />
        /// Multiple downwards and inwards children types...<br />
        ///         <code language="CS">
        /// IVmoClient vmoClient = VmoClientFactory.BuildVmoClient( managementServerUri, new NetworkCredential("MyUserName", "MyPassword") , AuthenticationType.Basic );
        /// // Get all cameradevices on servers being children to the management server
        ///         CameraDevice[] cameras = vmoClient.Repositories.GetObjectsByParentId(managementServer, typeof(Server), typeof(Hardwarte), typeof(CameraDevice), refreshCachedObjects);
        ///</code>
        /// In this function all downward children types will be walked by calling the <c>GetObjectsByParentId(Guid/int)</c> above for all intermediate types: Server and Hardware. The API caches all
        /// intermediate results so no repeated retrievals from the metadata database will occur.<br />
        /// <br />
        /// Vmo has a number of <i>default parents</i> to objects which can be seen using the OOMan visualization tool in the Management Client or in the VmoClient Console.<br />
        /// Most, but not all, Vmo objects have a default parent which you can see in the OOMan tool as Vmo objects is displayed as a tree. (DRARIVEL Actions has 
        /// no defined parents e.g.). The Vmo defined <i>default parent object</i> is the one which references the most number of other Vmo objects and can be found 
        /// by checking the <c>Count</c> property of the <b>Relations</b> property of a Vmo object. This property states the number of upwards references, i.e how 
        /// many objects are referring to the object.<br />
        /// In most cases the relations are well defined and there is no ambiguety between <i>default parent object</i> from Vmo's point of view and your point of 
        /// view, but making a definition of parents that introduce ambiguety may allow perfectly legal constructs as the following:<br />
        /// 
        /// Assume this Vmo structure:<br />
        /// A->B->C->D, A->C<br />
        /// A is the <b>grand parent</b> and the external parent of the others.<br />
        /// B-><b>parent</b> of C, <b>child</b> of A<br />
        /// C-><b>parent</b> of D, <b>child</b> of A, B<br />
        /// D-><b>parent</b> of - , <b>child</b> of A, B, C<br />
        /// For C, Vmo defines B to be the default (and only) parent, even if there is a reference from A.
        /// In most cases this constructs will make trouble so please make clear definitions when designing Vmo objects.
        /// </summary>
        /// <param name="parentId">The id of the parent object to look for relations to.</param>
        /// <param name="refreshCachedObjects">
        /// false = Return cached versions of the objects that has been cached before, 
        /// true = Return cached versions of the objects that has been cached before, but all the properties will be refreshed.</param>
        public TObject[] GetObjectsByParentId<TParent, TObject>(Guid parentId, bool refreshCachedObjects) where TParent : VmoObjectGuidBased
                                                                                                           where TObject : VmoObject
        {
            // Same as the int overload; only the id format differs, as the default Guid string
            // form.
            GenericRepositoryBase repo = (this as IVmoRepositories).GetGenericRepositoryBase(typeof(TObject));
            string[] ids = repo.GetObjectRelations(typeof(TParent), parentId.ToString(), typeof(TObject));
            return repo.GetObjectsByIds<TObject>(ids, refreshCachedObjects);
        }

        /// <summary>
        /// Get the NonVmoObject defined by the type T and the id Id. Please se help on NonVmoObject for more information.
        /// </summary>
        /// <typeparam name="TObject"></typeparam>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TObject GetNonVmoObjectById<TObject>(Guid Id) where TObject : NonCachedVmoObject
        {
            return GetNonVmoObjectObjectById<TObject>(Id.ToString());
        }

        /// <summary>
        /// Get the NonVmoObject defined by the type T and the id Id. Please se help on NonVmoObject for more information.
        /// </summary>
        /// <typeparam name="TObject"></typeparam>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TObject GetNonVmoObjectById<TObject>(int Id) where TObject : NonCachedVmoObject
        {
            return GetNonVmoObjectObjectById<TObject>(Id.ToString(CultureInfo.InvariantCulture));
        }

        private TObject GetNonVmoObjectObjectById<TObject>(string Id) where TObject : NonCachedVmoObject
        {
            TObject m = null;
            // Not cached: every call goes to the server. When the server returns nothing, null is
            // returned rather than an exception thrown.
            VMOWebserviceObject webobject = (this as IVmoRepositories).ServerCommunication.GetObjectById(typeof(TObject), Id);
            if (webobject != null)
            {
                m = NonCachedVmoObject.MapObject<TObject>(webobject, this);
            }
            return m;
        }

        /// <summary>
        /// Get the NonCachedVmoObject objects of type TObject that has a relation to the parent object of type TParent and id parentId.
        /// </summary>
        /// <typeparam name="TParent"></typeparam>
        /// <typeparam name="TObject"></typeparam>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public TObject[] GetNonVmoObjectsByParentId<TParent, TObject>(Guid parentId) where TParent : VmoObject
                                                                                    where TObject : NonCachedVmoObject
        {
            return GetNonVmoObjectObjectByParentId<TParent, TObject>(parentId.ToString());
        }


        /// <summary>
        /// Get the NonCachedVmoObject objects of type TObject that has a relation to the parent object of type TParent and id parentId.//the vmo id of the parent object. <b>NOTE:</b> if the parent object is of TypeAttributes, use the vmoarrayid instead of vmoid.
        /// </summary>
        /// <typeparam name="TParent"></typeparam>
        /// <typeparam name="TObject"></typeparam>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public TObject[] GetNonVmoObjectsByParentId<TParent, TObject>(int parentId) where TParent : VmoObject
                                                                                    where TObject : NonCachedVmoObject
        {
            return GetNonVmoObjectObjectByParentId<TParent, TObject>(parentId.ToString(CultureInfo.InvariantCulture));
        }

        private TObject[] GetNonVmoObjectObjectByParentId<TParent, TObject>(string parentId)  where TParent : VmoObject
                                                                                                where TObject : NonCachedVmoObject
        {
            IServer serverCommunication = (this as IVmoRepositories).ServerCommunication;
            // The relation ids come from the server, not from the local notification cache, so
            // uncached relations are found as well.
            string[] ids = serverCommunication.GetObjectRelations(typeof(TParent), parentId.ToString(), typeof(TObject));
            VMOWebserviceObject[] webobjects = serverCommunication.GetObjectsByIds(typeof(TObject), ids);
            TObject[] retVal = null;
            // Returns null, not an empty array, when the server returns no objects; callers must
            // check for null.
            if (webobjects != null)
            {
                retVal = webobjects.Select(w => NonCachedVmoObject.MapObject<TObject>(w, this)).ToArray();
            }
            return retVal;
        }
    }
}
