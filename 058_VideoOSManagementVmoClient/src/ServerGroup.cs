using System;
using VideoOS.Management.Common;


namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class representing a ServerGroup group in the management server.
    /// </summary>
    [EntityName("ServerGroup")]
    public abstract class ServerGroup : VmoObjectGuidBased
    {
        /// <summary>
        /// GUID for SmartClientGroup, place for smart client profiles
        /// </summary>
        public const string SmartClientGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
        /// <summary>
        /// GUID for ServerGroup RecordingServer
        /// </summary>
        public const string RecordingServerGroupId = "E0BE6096-A1D6-464e-B028-B45FF2BA28AF";
        /// <summary>
        /// GUID for ServerGroup Failover
        /// </summary>
        public const string FailoverGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
        /// <summary>
        /// GUID for Generic ServerGroup (DRARIVELObjectGroup). Root for DRARIVEL sub trees.
        /// </summary>
        public const string DRARIVELObjectGroupId = "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683";
        /// <summary>
        /// GUID for ServerGroup Devices.
        /// </summary>
        public const string DevicesGroupId = "9178D2CE-888E-4058-9992-C99D506BE63A";
        /// <summary>
        /// GUID for ServerGroup ManagementServer
        /// </summary>
        public const string ManagementServerId = "909749AE-88C4-4780-A381-383D691E98FA";
        /// <summary>
        /// GUID for ServerGroup PrivateViewGroup
        /// </summary>
        public const string PrivateViewGroupId = "4BF8A8B0-54AB-4E82-994F-98D8E9584176";

        /// <summary>
        /// GUID for ServerGroup ViewLayoutGroup_4_3
        /// </summary>
        public const string ViewLayoutGroup4_3Id = "7EB5B9CC-D56F-4785-BA72-4E71FADA8C6B";
        /// <summary>
        /// GUID for ServerGroup ViewLayoutGroup_16_9
        /// </summary>
        public const string ViewLayoutGroup16_9Id = "14C3A703-6835-4843-B18C-8DB95436A80C";
        /// <summary>
        /// GUID for ServerGroup ViewLayoutGroup_4_3_Portrait
        /// </summary>
        public const string ViewLayoutGroup4_3PortraitId = "E0199F86-4A16-4A1F-B655-8BE7B9DCA3E1";
        /// <summary>
        /// GUID for ServerGroup ViewLayoutGroup_16_9_Portrait
        /// </summary>
        public const string ViewLayoutGroup16_9PortraitId = "9F4A3B56-9A30-44B5-9C19-5E7421164F96";

        internal ServerGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        /// <summary>
        /// The group name
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// A description of the group
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>("Description"); }
            set { SetPropertyValue("Description", value); }
        }

        /// <summary>
        /// The Date and time the group were created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return GetPropertyValue<DateTime>("CreatedDate"); }
        }

        /// <summary>
        /// The Date and time the group were last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>("LastModified"); }
        }

        /// <summary>
        /// Internal, so callers set the parent only through subclass constructors.
        /// </summary>
        internal string ParentServerGroupId
        {
            get { return GetPropertyValue<string>("ParentServerGroupId"); }
            set { SetPropertyValue("ParentServerGroupId", value); }
        }

        #region ICreatable, IDeletable, IUpdatable Members

        /// <summary>
        /// Reload the object from the server
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Create this group in the server
        /// </summary>
        public void Create()
        {
            // No created-state guard here, because the group has no server id before it is
            // created.
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the group in the server with properties set in this instance.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete this group from the server
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        #endregion

        /// <summary>
        /// A newly added object is forwarded to the base only if its parent id matches this group.
        /// Other groups of the same type therefore do not list it as a child.
        /// </summary>
        internal override void AddNotification(VmoObject obj)
        {
            // The comparison ignores case because ids may be stored with different casing;
            // DRARIVELObjectGroup stores its ids in upper case.
            if (string.Equals(obj.ObjectProperties.GetPropertyValue<string>("ParentServerGroupId"), InternalId, StringComparison.OrdinalIgnoreCase))
            {
                base.AddNotification(obj);
            }
        }
    }
}
