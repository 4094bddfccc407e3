using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Monitor datacontract is <see cref="MonitorInfo"/> datacontract.
    /// </summary>
    public sealed class Monitor : NamedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        /// <summary>
        /// Created on first access to MonitorPresets and reused afterwards, so a Monitor never
        /// holds more than one preset collection.
        /// </summary>
        private MonitorPresetCollection _monitorPresets;
        private CustomPropertyCollection _customProperties;
        private View _view;

        /// <summary>
        /// Gets the monitor info contract.
        /// </summary>
        /// <value>The monitor info contract.</value>
        private VideoOS.Management.Client.Proxy.MonitorInfo MonitorInfoContract
        {
            // Null when DataContract holds a different contract type; every member below
            // dereferences it without a check and then throws NullReferenceException.
            get { return DataContract as VideoOS.Management.Client.Proxy.MonitorInfo; }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public VideoWall Parent
        {
            get
            {
                // The state check runs before the parent lookup, so reading Parent on an object in
                // an invalid state fails here rather than returning a stale wall.
                CheckObjectState();
                // Null when the owning collection's parent is not a VideoWall.
                return ParentCollection.ParentInstance as VideoWall;
            }
            set
            {
                SetParent(value);
            }
        }


        /// <summary>
        /// Gets the id of the monitor
        /// </summary>
        /// <value>The id of the monitor.</value>
        public Guid Id
        {
            get
            {
                // A missing or malformed server id maps to Guid.Empty instead of throwing, so
                // callers must treat Guid.Empty as "not yet created".
                if (!MonitorInfoContract.Id.IsGuid())
                    return Guid.Empty;
                else
                    return new Guid(MonitorInfoContract.Id);
            }
            internal set
            {
                // Stored upper-case, so the string sent to the server is always in upper-case
                // form, for example "1A2B...".
                MonitorInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return MonitorInfoContract.Description;
            }
            set
            {
                // The change is recorded in Properties before the contract is written; every
                // setter below keeps this same order.
                Properties.SetValue("Description", value);
                MonitorInfoContract.Description = value;
            }
        }


        public float MonitorSize
        {
            get
            {
                // MonitorSize, Location and the enum options all read MonitorOptions directly, so
                // they require that MonitorOptions is not null.
                return MonitorInfoContract.MonitorOptions.MonitorSize;
            }
            set
            {
                Properties.SetValue("MonitorSize", value);
                MonitorInfoContract.MonitorOptions.MonitorSize = value;
            }
        }

        public MonitorLocation Location
        {
            get
            {
                VideoOS.Management.Client.Proxy.MonitorLocationInfo location = MonitorInfoContract.MonitorOptions.Location;
                // A new MonitorLocation is built on each read, so changing X or Y on the returned
                // struct does not change the monitor; assign Location to change it.
                return new MonitorLocation(location.X, MonitorInfoContract.MonitorOptions.Location.Y);
            }
            set
            {
                Properties.SetValue("Location", value);
                // A fresh MonitorLocationInfo replaces the old one, so no other holder of the
                // previous location object sees the change.
                VideoOS.Management.Client.Proxy.MonitorLocationInfo location = new Proxy.MonitorLocationInfo();
                location.X = value.X;
                location.Y = value.Y;
                MonitorInfoContract.MonitorOptions.Location = location;
            }
        }


        public AspectRatio AspectRatio
        {
            get
            {
                // The cast relies on AspectRatio and AspectRatioInfo having matching underlying
                // values; the other enum properties below have the same dependency on their Info
                // counterparts.
                return (AspectRatio)MonitorInfoContract.MonitorOptions.AspectRatio;
            }
            set
            {
                Properties.SetValue("AspectRatio", value);
                MonitorInfoContract.MonitorOptions.AspectRatio = (VideoOS.Management.Client.Proxy.AspectRatioInfo)value;
            }
        }

        public ElementInsertionMethod InsertionMethod
        {
            get
            {
                return (ElementInsertionMethod)MonitorInfoContract.MonitorOptions.InsertionMethod;
            }
            set
            {
                Properties.SetValue("InsertionMethod", value);
                MonitorInfoContract.MonitorOptions.InsertionMethod = (VideoOS.Management.Client.Proxy.ElementInsertionMethodInfo)value;
            }
        }

        public PresetLayoutMethod NoLayout
        {
            get
            {
                return (PresetLayoutMethod)MonitorInfoContract.MonitorOptions.NoLayout;
            }
            set
            {
                Properties.SetValue("NoLayout", value);
                MonitorInfoContract.MonitorOptions.NoLayout = (VideoOS.Management.Client.Proxy.PresetLayoutMethodInfo)value;
            }
        }

        public PresetLayoutMethod EmptyViewItems
        {
            get
            {
                return (PresetLayoutMethod)MonitorInfoContract.MonitorOptions.EmptyViewItems;
            }
            set
            {
                Properties.SetValue("EmptyViewItems", value);
                MonitorInfoContract.MonitorOptions.EmptyViewItems = (VideoOS.Management.Client.Proxy.PresetLayoutMethodInfo)value;
            }
        }

        public DateTime CreatedDate
        {
            get { return MonitorInfoContract.CreatedDate; }
        }

        public DateTime LastModified
        {
            get { return MonitorInfoContract.LastModified; }
        }

        public View CurrentView
        {
            get
            {
                // The view is fetched lazily on first access and cached; later changes to ViewId
                // on the contract do not replace the cached view.
                if (_view == null)
                {
                    // Built as a singleton child of this monitor, keyed by ViewId, and treated as
                    // already existing on the server.
                    _view = new View(this, new SimpleObjectKey(MonitorInfoContract.ViewId), VmoObjectState.Existing);
                    // Refresh loads the view from the server here, so the first read of
                    // CurrentView makes a network call.
                    _view.Refresh();
                }
                return _view;
            }
        }
        
        public MonitorPresetCollection MonitorPresets
        {
            get
            {
                CheckObjectState();
                if (_monitorPresets == null)
                {
                    _monitorPresets = new MonitorPresetCollection(this);
                }
                return _monitorPresets;
            }
        }

        /// <summary>
        /// Custom properties
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }

        /// <summary>
        /// Create a new monitor.
        /// </summary>
        public Monitor()
        {
            // Every new monitor starts with a MonitorSize of 20 until the caller sets it.
            MonitorInfoContract.MonitorOptions.MonitorSize = 20;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Monitor"/> class.
        /// </summary>
        /// <param name="parent">the parent.</param>
        /// <param name="name">Name of monitor.</param>
        public Monitor(VideoWall parent, string name)
            : this()
        {
            // The name is validated before it becomes the key, so an invalid name throws before
            // any state is set.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;
            // Parent is assigned last, after Key and Name are in place.
            Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Monitor"/> class.
        /// </summary>
        /// <param name="parent">the parent.</param>
        /// <param name="name">Name of the monitor.</param>
        /// <param name="id">Id of monitor.</param>
        public Monitor(VideoWall parent, string name, Guid id) : this(parent, name)
        {
            // The caller's id goes into UserDefinedId, not Id; Id stays empty until the server
            // assigns one.
            MonitorInfoContract.MonitorOptions.UserDefinedId = id.ToString();
        }

        /// <summary>
        /// Create a new monitor.
        /// </summary>
        internal Monitor(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) :  base(parentCollection, key, state)
        {
        }


        /// <summary>
        /// Create monitor in MangementServer.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }


        /// <summary>
        /// Update the monitor.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete the monitor.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Despite its name, this turns Guids into strings. A null array gives an empty array, not
        /// null; for example {g1, g2} becomes {g1.ToString(), g2.ToString()}.
        /// </summary>
        private string[] StringArrayToGuidArray(Guid[] source)
        {
            string[] ids = new string[0];
            if (source != null)
            {
                ids = new string[source.Length];
                for (int cameraIndex = 0; cameraIndex < source.Length; cameraIndex++)
                {
                    ids[cameraIndex] = source[cameraIndex].ToString();
                }
            }
            return ids;
        }

        /// <summary>
        /// Activate the given monitor with the given cameras and layout.
        /// </summary>
        /// <param name="cameraIds">Array with camers ids</param>
        /// <param name="cameraGroupsIds">Array with camera group ids</param>
        /// <param name="fromPosition">From where to activate</param>
        /// <param name="layoutId">the layout id</param>
        /// <remarks>This method updates the view object associated with the monitor, to reflect the activation.</remarks>
        public void ActivateCameras(Guid[] cameraIds, Guid[] cameraGroupsIds, int fromPosition, Guid layoutId)
        {
            string[] ids = StringArrayToGuidArray(cameraIds);
            string[] groupids = StringArrayToGuidArray(cameraGroupsIds);

            // The server returns an updated contract, and SetDataContract replaces the local state
            // with it, so unsaved local edits are lost.
            SetDataContract(GetProxy<ViewerClientClient>().ApplyCamerasAndLayoutToMonitorView(MonitorInfoContract.Id, ids, groupids, fromPosition, layoutId.ToString()));
        }

        /// <summary>
        /// Activate the given monitor with the given cameras.
        /// </summary>
        /// <param name="cameraIds">Array with camers ids</param>
        /// <param name="cameraGroupsIds">Array with camera group ids</param>
        /// <param name="fromPosition">From where to activate</param>
        /// <remarks>This method updates the view object associated with the monitor, to reflect the activation.</remarks>
        public void ActivateCameras(Guid[] cameraIds, Guid[] cameraGroupsIds, int fromPosition)
        {
            string[] ids = StringArrayToGuidArray(cameraIds);
            string[] groupids = StringArrayToGuidArray(cameraGroupsIds);

            // Same as the overload above, but without a layout; the returned contract replaces the
            // local state.
            SetDataContract(GetProxy<ViewerClientClient>().ApplyCamerasToMonitorView(MonitorInfoContract.Id, ids, groupids, fromPosition));
        }

        /// <summary>
        /// Apply the given view items to the given monitor.
        /// </summary>
        /// <param name="viewItemXmls">Array of view/layout items to create</param>
        /// <param name="fromPosition">From where to activate</param>
        /// <remarks>This method updates the view object associated with the monitor, to reflect the activation.</remarks>
        public void ApplyViewItemXmls(string[] viewItemXmls, int fromPosition)
        {
            // The viewItemXmls array is passed on unchanged; null is not converted to an empty
            // array here.
            SetDataContract(GetProxy<ViewerClientClient>().ApplyViewItemXmlsToMonitorView(MonitorInfoContract.Id, viewItemXmls, fromPosition));
        }

        /// <summary>
        /// Apply the given layoute to the given monitor.
        /// </summary>
        /// <param name="layoutId">the ID of the layout</param>
        /// <remarks>This method updates the view object associated with the monitor, to reflect the activation.</remarks>
        public void ApplyLayout(Guid layoutId)
        {
            SetDataContract(GetProxy<ViewerClientClient>().ApplyLayout(MonitorInfoContract.Id, layoutId.ToString()));
        }

        /// <summary>
        /// Enumerate all permissions.
        /// </summary>
        /// <returns>MonitorPermissionInfo[]</returns>
        public MonitorPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<MonitorPermissionInfo>();
        }

        /// <summary>
        /// Enumerate specific permissions.
        /// </summary>
        /// <param name="permissions">A MonitorPermissionSet specifying which permissions</param>
        /// <returns>MonitorPermissionInfo[]</returns>
        public MonitorPermissionInfo[] EnumPermissions(MonitorPermissionSet permissions)
        {
            return EnumPermissions<MonitorPermissionInfo>(permissions);
        }


        /// <summary>
        /// Enumerate permissions based on a identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <returns>MonitorPermissionInfo</returns>
        public MonitorPermissionInfo[] EnumPermissions(string identity)
        {
            return EnumPermissions<MonitorPermissionInfo>(identity,
                                                         MonitorPermissionSet.All);
        }


        /// <summary>
        /// Enumerate permissions based on a identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <param name="permissions">A MonitorPermissionSet specifying which permissions</param>
        /// <returns>MonitorPermissionInfo</returns>
        public MonitorPermissionInfo[] EnumPermissions(string identity, MonitorPermissionSet permissions)
        {
            return EnumPermissions<MonitorPermissionInfo>(identity, permissions);
        }


        /// <summary>
        /// Get the effective permissions of the given identity.
        /// </summary>
        /// <param name="identity">An identity as retreived by the Identity Module</param>
        /// <returns>The effective MonitorPermissionSet.</returns>
        public MonitorPermissionSet EffectivePermissions(string identity)
        {
            return EffectivePermissions(identity, MonitorPermissionSet.All);
        }

        /// <summary>
        /// Get the effective permissions of the given identity within a specific permission set.
        /// </summary>
        /// <param name="identity">An identity as retreived by the Identity Module</param>
        /// <param name="permissions">A MonitorPermissionSet specifying which permissions to check for.</param>
        /// <returns>The effective MonitorPermissionSet.</returns>
        /// <remarks>It is possible to check for multiple permissions at once.</remarks>
        public MonitorPermissionSet EffectivePermissions(string identity, MonitorPermissionSet permissions)
        {
            return EffectivePermissions<MonitorPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Grant the given set of permissions.
        /// </summary>
        /// <param name="permissions">A MonitorPermissionSet specifying which permissions to grant.</param>
        /// <param name="identity">An identity as given by the Identity module</param>
        /// <remarks>It is possible to grant multiple permissions at once.</remarks>
        /// <seealso cref="MonitorPermissionSet"/>
        public void Allow(MonitorPermissionSet permissions, string identity)
        {
            base.Allow(permissions, new string[] { identity });
        }

        public void Allow(MonitorPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Revoke the given permissions
        /// </summary>
        /// <param name="permissions">A MonitorPermissionSet specifying which permissions to revoke.</param>
        /// <param name="identity">A string with the identity, Identity module can return the information as a string</param>
        /// <remarks>It is possible to revoke multiple rights at once</remarks>
        public void Revoke(MonitorPermissionSet permissions, string identity)
        {
            base.Revoke(permissions, new string[] { identity });
        }

        public void Revoke(MonitorPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Delete the timebased permission for the given identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <param name="permission">The permission</param>
        public void DeleteTimebasedSecurity(string identity, MonitorPermission permission)
        {
            // Only ApplyLayout has a time-based entry; any other permission is silently ignored.
            if (permission == MonitorPermission.ApplyLayout)
                GetProxy<VideoOS.Management.Client.Proxy.SecurityClient>().DeleteTimeBasedAccessEntry(identity,
                                                                                  MonitorPermissionSet.
                                                                                      PermissionEnumToActionId(
                                                                                      (int)
                                                                                      MonitorPermission.ApplyLayout.Value),
                                                                                      GetObjectId());
        }

        /// <summary>
        /// Create or change the timebased permission for the given identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <param name="permission">The permission</param>
        /// <param name="timeProfileId">the given timeProfileId</param>
        /// <param name="isDefaultTimeProfile">true if the timeProfileId is relevant else false</param>
        /// <returns>true if succesful created or changed</returns>
        public bool SetTimebasedSecurity(string identity, MonitorPermission permission, string timeProfileId,
                                         bool isDefaultTimeProfile)
        {
            if (permission == MonitorPermission.ApplyLayout)
            {
                AccessControlTimeProfileEntry entry = GetProxy<VideoOS.Management.Client.Proxy.SecurityClient>().CreateUpdateTimeBasedAccessEntry(
                                                                          identity,
                                                                          MonitorPermissionSet.
                                                                              PermissionEnumToActionId(
                                                                              (int)
                                                                              MonitorPermission.ApplyLayout.Value),
                                                                          GetObjectId(), timeProfileId,
                                                                          isDefaultTimeProfile);
                // The operation counts as successful only when the server returns an entry with a
                // non-empty ActionId.
                if (entry != null && !string.IsNullOrEmpty(entry.ActionId))
                    return true;
            }
            // This is also returned for any permission other than ApplyLayout, without calling the
            // server.
            return false;
        }

        /// <summary>
        /// Query the current timebased permission for the given identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <param name="permission">The permission</param>
        /// <returns>The timebased permission, or null if none is found.</returns>
        public TimeProfilePermissionInfo QueryTimebasedSecurity(string identity, MonitorPermission permission)
        {
            TimeProfilePermissionInfo entry = null;
            // Other permissions always return null.
            if (permission == MonitorPermission.ApplyLayout)
            {
                AccessControlTimeProfileEntry serverSecurityEntry = GetProxy<VideoOS.Management.Client.Proxy.SecurityClient>().QueryTimeBasedAccessEntry(identity, MonitorPermissionSet.
                                                                                      PermissionEnumToActionId(
                                                                                      (int)
                                                                                      MonitorPermission.ApplyLayout.Value),
                                                                                      GetObjectId());
                // An entry with an empty ActionId is treated the same as no entry at all.
                if (serverSecurityEntry != null)
                    if (!string.IsNullOrEmpty(serverSecurityEntry.ActionId))
                        entry = new TimeProfilePermissionInfo(serverSecurityEntry);
            }
            return entry;
        }


        /// <summary>
        /// Instantiates and returns a MonitorInfo.
        /// </summary>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new VideoOS.Management.Client.Proxy.MonitorInfo();
        }

        // For Load/create/updae/delete
        protected override bool LoadVmoObject()
        {
            try
            {
                // The server id is preferred. Without it the lookup goes by parent wall name and
                // monitor name, which needs Parent to be set.
                if (!string.IsNullOrEmpty(MonitorInfoContract.Id))
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryMonitorById(MonitorInfoContract.Id));
                else
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryMonitorByName(Parent.Name, Name));
            }
            catch (MonitorNotFoundException)
            {
                // A missing monitor is reported as false, not as an exception; other exceptions
                // still propagate.
                return false;
            }
        }

        // For IVmo/ICreatable
        protected override void CreateVmoObject()
        {
            // The parent wall's Id must already exist, so the wall has to be created on the server
            // before its monitors.
            SetDataContract(GetProxy<ViewerClientClient>().CreateMonitor(Parent.Id.ToString(),
                                                            MonitorInfoContract));
        }

        // For Update
        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ViewerClientClient>().UpdateMonitor(MonitorInfoContract));
        }

        // For DeleetVmoObject
        protected override void DeleteVmoObject()
        {
            // This uses the Guid form of Id; when Id is not a valid Guid, Guid.Empty's string is
            // sent.
            GetProxy<ViewerClientClient>().DeleteMonitor(Id.ToString());
        }


        /// <summary>
        /// Gets the permission set from action id.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <returns>Permission set. Null if not know action id.</returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return MonitorPermissionSet.CreateFromActionId(actionId);
        }
    }

    /// <summary>
    /// The location of a monitor.
    /// </summary>
    public struct MonitorLocation
    {
        public double X;
        public double Y;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorLocation"/> struct.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public MonitorLocation(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Collection of monitors.
    /// </summary>
    public sealed class MonitorCollection : NamedVmoObjectCollectionBase<Monitor>
    {
        /// <summary>
        /// Gets the parent videow wall.
        /// </summary>
        /// <value>The parent.</value>
        public VideoWall Parent
        {
            get
            {
                return this.ParentInstance as VideoWall;
            }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.Monitor"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>The monitor at the specified index.</value>
        public Monitor this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.Monitor"/> with the specified id.
        /// </summary>
        public Monitor this[Guid id]
        {
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.Monitor"/> with the specified name.
        /// </summary>
        public Monitor this[string name]
        {
            get
            {
                if (name == null)
                {
                    // The message text is passed as the parameter name.
                    throw new ArgumentNullException("name cannot be null");
                }
                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        /// <summary>
        /// MonitorCollection constructor
        /// </summary>
        internal MonitorCollection(VmoObject parentInstance)
			: base(parentInstance)
        {
        }

        /// <summary>
        /// Add monitor to collection.
        /// </summary>
        /// <param name="monitor">The monitor to add.</param>
        public void Add(Monitor monitor)
        {
            AddInternal(monitor);
        }

        /// <summary>
        /// Remove monitor from collection.
        /// </summary>
        /// <param name="monitor">The monitor to remove.</param>
        public void Remove(Monitor monitor)
        {
            if(monitor == null)
            {
                // A null monitor is wrapped in FailedVmoOperationException instead of throwing a
                // bare ArgumentNullException.
                throw new FailedVmoOperationException(Resources.RemoveCollection, this, new ArgumentNullException("monitor"));
            }
            RemoveVmoObject( monitor.Key);
        }

        /// <summary>
        /// Remove monitor from collection.
        /// </summary>
        /// <param name="name">Name of the monitor to remove</param>
        public void Remove(string name)
        {
            RemoveVmoObject(new NamedObjectKey(name));
        }

        /// <summary>
        /// Delegates to the non-generic ICollection.CopyTo implementation.
        /// </summary>
        public void CopyTo(Monitor[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        /// <summary>
        /// Creates a monitor instance for this collection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new Monitor(this, key, state);
        }

        /// <summary>
        /// Queries the monitors of the parent video wall.
        /// </summary>
        /// <returns></returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Queries through the parent wall's proxy, so Parent must be a VideoWall with a valid
            // Id.
            return Parent.GetProxy<ViewerClientClient>().QueryMonitors(Parent.Id.ToString());
        }
    }

    /// <summary>
    /// A preset of a monitor.
    /// </summary>
    /// <remarks>
    /// NamedVmoObject is inherits:
    /// <para><see cref="INameable"/></para>
    /// <para><see cref="ICreatable"/></para>
    /// <para><see cref="IUpdatable"/></para>
    /// <para><see cref="IDeletable"/></para>
    /// </remarks>
    public sealed class MonitorPreset : NamedVmoObject, ICustomProperties
    {
        private CustomPropertyCollection _customProperties;

        private VideoOS.Management.Client.Proxy.MonitorPresetInfo MonitorPresetInfoContract
        {
            get { return DataContract as VideoOS.Management.Client.Proxy.MonitorPresetInfo; }
        }


        /// <summary>
        /// Gets the id of the monitor preset
        /// </summary>
        /// <value>The id of the monitor preset.</value>
        public Guid Id
        {
            get
            {
                if (!MonitorPresetInfoContract.Id.IsGuid())
                    return Guid.Empty;
                else
                    return new Guid(MonitorPresetInfoContract.Id);
            }
            internal set
            {
                MonitorPresetInfoContract.Id = value.ToString().ToUpper();
            }
        }


        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public Monitor Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance as Monitor;
            }
            set
            {
                SetParent(value);
            }
        }


        /// <summary>
        /// Gets the name of the monitor preset. The name cannot be set.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return base.Name; }
            // Preset names are fixed; any assignment throws, including assignment by base-class
            // code.
            set { throw new PropertyReadOnlyException("Name"); }
        }

        public string DefinitionXml
        {
            get
            {
                return MonitorPresetInfoContract.DefinitionXml;
            }
            set
            {
                Properties.SetValue("DefinitionXml", value);
                MonitorPresetInfoContract.DefinitionXml = value;
            }
        }

        public DateTime LastModified
        {
            get { return MonitorPresetInfoContract.LastModified; }
        }

        /// <summary>
        /// Custom properties
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }

        /// <summary>
        /// <para>Create a object.</para>
        /// <para>This Constructor must only be called by <see cref="VmoObject"/> in this library</para>
        /// </summary>
        internal MonitorPreset(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Update the monitor preset.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }


        /// <summary>
        /// Instantiates and returns a MonitorPresetInfo.
        /// </summary>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new VideoOS.Management.Client.Proxy.MonitorPresetInfo();
        }
        
        // For Load/create/updae/delete
        protected override bool LoadVmoObject()
        {
            try
            {
                // Presets are looked up by parent monitor id and name only, never by their own id.
                return SetDataContract(GetProxy<ViewerClientClient>().QueryMonitorPresetByName(Parent.Id.ToString(), Name));
            }
            catch (VideoWallPresetNotFoundException)
            {
                return false;
            }
        }

        // For IVmoObjectCreateUpdateAndDelete/ICreateable
        protected override void CreateVmoObject()
        {
            // Presets cannot be created or deleted from the client, only updated.
            throw new NotSupportedException();
        }

        // For Update
        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ViewerClientClient>().UpdateMonitorPreset(MonitorPresetInfoContract));
        }

        // For DeleetVmoObject
        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Collection of monitor presets.
    /// </summary>
    public sealed class MonitorPresetCollection : NamedVmoObjectCollectionBase<MonitorPreset>
    {
        /// <summary>
        /// Gets the parent monitor.
        /// </summary>
        /// <value>The parent.</value>
        public Monitor Parent
        {
            get
            {
                return this.ParentInstance as Monitor;
            }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.MonitorPreset"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>The monitor preset at the specified index.</value>
        public MonitorPreset this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.MonitorPreset"/> with the specified id.
        /// </summary>
        public MonitorPreset this[Guid id]
        {
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.MonitorPreset"/> with the specified name.
        /// </summary>
        public MonitorPreset this[string videoWallPresetName]
        {
            get
            {
                if (videoWallPresetName == null)
                {
                    // The message text is passed as the parameter name.
                    throw new ArgumentNullException("videoWallPresetName cannot be null");
                }
                return GetObjectByKey(new NamedObjectKey(videoWallPresetName));
            }
        }


        /// <summary>
        /// MonitorPresetCollection constructor
        /// </summary>
        internal MonitorPresetCollection(VmoObject parentInstance)
			: base(parentInstance)
        {
        }

        /// <summary>
        /// Creates a monitor preset instance for this collection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new MonitorPreset(this, key, state);
        }

        /// <summary>
        /// Queries the presets of the parent monitor.
        /// </summary>
        /// <returns></returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Queries through the parent monitor's proxy, so Parent must be a Monitor with a valid
            // Id.
            return Parent.GetProxy<ViewerClientClient>().QueryMonitorPresets(Parent.Id.ToString());
        }
    }
}
