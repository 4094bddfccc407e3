using System;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class representing a DRARIVELObject group in the management server
    /// </summary>
    [EntityName("DRARIVELObjectGroup")]
    public class DRARIVELObjectGroup : ServerGroup, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new DRARIVELObjectGroup under an existing DRARIVELObjectGroup, gives it a name and a kind
        /// Id of parent group will be set on the new
        /// </summary>
        /// <param name="id">The id of the new group</param>
        /// <param name="parentGroup">The parent group</param>
        /// <param name="name">The name of the new group</param>
        /// <param name="kind">the kind of the new group</param>
        /// <param name="pluginId">The id of the plugin identifying the integration plugin that instantiate this object</param>
        public DRARIVELObjectGroup(Guid id, DRARIVELObjectGroup parentGroup, string name, Guid kind, Guid pluginId)
            :this(parentGroup.Repositories)
        {
            // The checks below run after the chained constructor has already dereferenced
            // parentGroup, so a null parent throws NullReferenceException.
            if(id == Guid.Empty)
                throw new ArgumentException("ID may not be guid empty", "id");
            if (parentGroup == null)
                throw new ArgumentNullException("parentGroup", "cannot be null");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("cannot be null or empty", "name");
            if (Equals(Guid.Empty, kind))
                throw new ArgumentException("kind cannot be empty", "kind");
            if (Equals(Guid.Empty, pluginId))
                throw new ArgumentException("pluginId cannot be empty", "pluginId");
            // A parent with an empty Kind accepts children of any kind; otherwise the child must
            // have the same kind as its parent.
            if (!Equals(parentGroup.Kind, Guid.Empty) && !Equals(parentGroup.Kind, kind))
                throw new ArgumentException("The kind is not valid for the group", "kind");

            // The id is stored in upper case, using the invariant culture so the result does not
            // depend on the current locale.
            SetPropertyValue("Id", id.ToString().ToUpper(CultureInfo.InvariantCulture));
            SetPropertyValue("ParentServerGroupId", parentGroup.InternalId);
            SetPropertyValue("Name", name);
            SetPropertyValue("Kind", kind.ToString());
            SetPropertyValue("PluginId", pluginId.ToString());
        }

        /// <summary>
        /// Initializes a new DRARIVELObjectGroup with gives it a name by a kind
        /// </summary>
        /// <param name="id">The id of the new group</param>
        /// <param name="managementServer">The management server the group will belong to</param>
        /// <param name="name">The name of the new group</param>
        /// <param name="kind">the kind of the new group</param>
        /// <param name="pluginId">The id of the plugin identifying the integration plugin that instantiate this object</param>
        public DRARIVELObjectGroup(Guid id, ManagementServer managementServer, string name, Guid kind, Guid pluginId)
            :this(managementServer.Repositories)
        {
            // This check also comes after the chained constructor has read
            // managementServer.Repositories.
            if (managementServer == null)
                throw new ArgumentNullException("managementServer", "cannot be null");
            if (id == Guid.Empty)
                throw new ArgumentException("ID may not be guid empty", "id");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("cannot be null or empty", "name");
            if (Equals(Guid.Empty, kind))
                throw new ArgumentException("kind cannot be empty", "kind");
            if (Equals(Guid.Empty, pluginId))
                throw new ArgumentException("pluginId cannot be empty", "pluginId");

            // The id is upper-cased the same way as in the other constructor.
            SetPropertyValue("Id", id.ToString().ToUpper(CultureInfo.InvariantCulture));
            SetPropertyValue("ParentServerGroupId", managementServer.InternalId);  // Top group for each Devices
            SetPropertyValue("Name", name);
            SetPropertyValue("Kind", kind.ToString());
            SetPropertyValue("PluginId", pluginId.ToString());
        }

        internal DRARIVELObjectGroup(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        { }

        internal DRARIVELObjectGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The DRARIVEL objects and sub-groups load lazily, through this group's Id.
            DRARIVELObjects = new DRARIVELObjectCollection(LoadDRARIVELObjects, this, isInitialized);
            DRARIVELObjectGroups = new DRARIVELObjectGroupCollection(LoadDRARIVELObjectGroups, this, isInitialized);
        }

        /// <summary>
        /// The Kind of devices to define a kind of icon in HS UI
        /// </summary>
        public Guid Kind => new Guid(GetPropertyValue<string>("Kind"));

        /// <summary>
        /// The Plugin Id of devices to
        /// </summary>
        public Guid PluginId => new Guid(GetPropertyValue<string>("PluginId"));

        /// <summary>
        /// Large storage of data used by the integration
        /// </summary>
        // PluginDevices CustomData, Binary Large Object of data that the Integration Plugin is free to add as it sees fit.
        public string CustomData
        {
            get { return GetPropertyValue<string>("CustomData"); }
            set { SetPropertyValue("CustomData", value); }
        }

        /// <summary>
        /// Get this parent group if any
        /// </summary>
        public DRARIVELObjectGroup ParentDRARIVELObjectGroup
        {
            get
            {
                // There is no top-group check here, unlike FailoverServerGroup; at the root level
                // the id lookup goes to the management server's id.
                return GetObjectById<DRARIVELObjectGroup>(ParentServerGroupId);
            }
        }

        /// <summary>
        /// Get the Management Server to which this group belongs
        /// </summary>
        public ManagementServer ManagementServer
        {
            get
            {
                return GetObjectById<ManagementServer>(ManagementServerId);
            }
        }

        #region DRARIVELObjectCollection DRARIVELObjects
        /// <summary>
        /// Get the children: DRARIVELObjects
        /// </summary>
        public DRARIVELObjectCollection DRARIVELObjects { get; private set; }

        private DRARIVELObject[] LoadDRARIVELObjects(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<DRARIVELObjectGroup, DRARIVELObject>(Id, refreshCachedObjects);
        }
        #endregion

        #region DRARIVELObjectGroupCollection DRARIVELObjectGroups
        /// <summary>
        /// Get this children: sub DRARIVELObjectGroups
        /// </summary>
        public DRARIVELObjectGroupCollection DRARIVELObjectGroups { get; private set; }

        private DRARIVELObjectGroup[] LoadDRARIVELObjectGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<DRARIVELObjectGroup, DRARIVELObjectGroup>(Id, refreshCachedObjects);
        }
        #endregion
    }
    /// <summary>
    /// A strongly typed collection for DRARIVELObjectGroup instances
    /// </summary>
    public class DRARIVELObjectGroupCollection : VmoObjectGuidBasedCollection<DRARIVELObjectGroup>
    {
        internal DRARIVELObjectGroupCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base((refreshCachedObjects) => (DRARIVELObjectGroup[])loadMethod(refreshCachedObjects), parent, isInitialized)
        { }
    }
}
