using VideoOS.Management.Client.Proxy;
using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A report is stored on a management server
    /// </summary>
    public class Report : NamedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Gets or sets the parent for this report
        /// </summary>
        public ReportGroup Parent
        {
            get
            {
                CheckObjectState();
                // Returns null when the owning collection's parent is not a ReportGroup.
                return ParentCollection.ParentInstance as ReportGroup;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets the id of the report
        /// </summary>
        public int Id
        {
            get { return Properties.GetValue<int>("Id"); }
        }

        /// <summary>
        /// Gets or sets the description of the report
        /// </summary>
        public string Description
        {
            get { return Properties.GetValue<string>("Description"); }
            set { Properties.SetValue<string>("Description", value); }
        }

        /// <summary>
        /// Gets or sets the url of the report
        /// </summary>
        public string Url
        {
            get { return Properties.GetValue<string>("Url"); }
            set { Properties.SetValue<string>("Url", value); }
        }

        /// <summary>
        /// Gets the time when the report was created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return Properties.GetValue<DateTime>("CreatedDate"); }
        }

        /// <summary>
        /// Gets the last time when this report was modified
        /// </summary>
        public DateTime LastModified
        {
            get { return Properties.GetValue<DateTime>("LastModified"); }
        }

        /// <summary>
        /// Gets the custom property collection of the report
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();

                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);

                return _customProperties;
            }
        }

        /// <summary>
        /// Creates a new instance of Report.
        /// This constructor is required by UI tools in order to create new instance.
        /// </summary>
        public Report()
        {
        }

        /// <summary>
        /// Constructor for a new report.
        /// This method must be called before the object is added to the report collection.
        /// </summary>
        /// <param name="parent">Parent report group for this report</param>
        /// <param name="name">Name of the report</param>
        public Report(ReportGroup parent, string name)
        {
            // Unlike the other named types, this constructor neither validates the name nor sets a
            // key, so nothing is checked here.
            Parent = parent;
            Name = name;
        }

        internal Report(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Create a VMO object with the underlying content (settings)
        /// </summary>
        public void Create()
        {
            // Persistence goes through the *Internal2 path. The overrides below that throw
            // NotSupportedException are not called by it.
            CreateInternal2();
        }

        /// <summary>
        /// Update a VMO object with the underlying content (settings)
        /// </summary>
        public void Update()
        {
            UpdateInternal2();
        }

        /// <summary>
        /// Delete a VMO object from the collection
        /// </summary>
        public void Delete()
        {
            DeleteInternal2();
        }

        /// <summary>
        /// Reloads the information for this object from the Management Server. This will replace any modifications made since the last refresh.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh2();
        }

        /// <summary>
        /// Enumerate the permissions on this object. This method will enumerate both allowed and denied permissions
        /// </summary>
        /// <returns>List of permissions definitions</returns>
        public ReportPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<ReportPermissionInfo>();
        }

        /// <summary>
        /// Enumerate the permissions on this object for a specific permission type
        /// </summary>
        /// <param name="permissions">Permission type to query</param>
        /// <returns>List of permissions definitions</returns>
        public ReportPermissionInfo[] EnumPermissions(ReportPermissionSet permissions)
        {
            return EnumPermissions<ReportPermissionInfo>(permissions);
        }

        /// <summary>
        /// Enumerate the permissions on this object for a specific identity
        /// <remarks>
        /// The identity can either be a user or a role
        /// </remarks>
        /// </summary>
        /// <param name="identity">Role or user name to query</param>
        /// <returns>List of permissions definitions</returns>
        public ReportPermissionInfo[] EnumPermissions(string identity)
        {
            // An identity-only query asks for every permission type by passing
            // ReportPermissionSet.All.
            return EnumPermissions<ReportPermissionInfo>(identity, ReportPermissionSet.All);
        }

        /// <summary>
        /// Enumerate the permissions on this object for a specific permission type and identity.
        /// <remarks>
        /// The identity can either be a user or a role
        /// </remarks>
        /// </summary>
        /// <param name="identity">Role or user name to query</param>
        /// <param name="permissions">Permission type to query</param>
        /// <returns>List of permissions definitions</returns>
        public ReportPermissionInfo[] EnumPermissions(string identity, ReportPermissionSet permissions)
        {
            return EnumPermissions<ReportPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Query the effective permissions on this entity for a specific identity
        /// </summary>
        /// <param name="identity">Role or user name to query</param>
        /// <returns>Effective permissions. This will be a combined list of all
        /// effective allow and deny permissions</returns>
        public ReportPermissionSet EffectivePermissions(string identity)
        {
            // Passing All returns the full effective set. Narrow the second argument to trim the
            // result.
            return EffectivePermissions(identity, ReportPermissionSet.All);
        }

        /// <summary>
        /// Query the effective permissions on this entity for a specific identity
        /// </summary>
        /// <param name="identity">Identity to query</param>
        /// <param name="permissions">Permissions expected - this allows a trim in list of permissions</param>
        /// <returns>Effective permissions. This will be a combined list of all
        /// effective allow and deny permissions</returns>
        public ReportPermissionSet EffectivePermissions(string identity, ReportPermissionSet permissions)
        {
            return EffectivePermissions<ReportPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Allow permission to this item for a specific user or role
        /// </summary>
        /// <param name="permissions">Permissions to allow, only view permission is valid</param>
        /// <param name="identity">User or role to receive the permissions</param>
        public void Allow(ReportPermissionSet permissions, string identity)
        {
            // A single identity is wrapped in a one-element array so all grants share the array
            // overload.
            Allow(permissions, new string[] { identity });
        }

        /// <summary>
        /// Allow permission to this item for a list of users or roles
        /// </summary>
        /// <param name="permissions">Permissions to allow, only view permission is valid</param>
        /// <param name="identities">Users or roles to receive the permissions</param>
        public void Allow(ReportPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Deny permission to this item for a specific user or role
        /// </summary>
        /// <param name="permissions">Permissions to deny, only view permission is valid</param>
        /// <param name="identity">User or role to receive the permissions</param>
        public void Deny(ReportPermissionSet permissions, string identity)
        {
            // Wrapped as a one-element array, like Allow.
            Deny(permissions, new string[] { identity });
        }

        /// <summary>
        /// Deny permission to this item for a list of users or roles
        /// </summary>
        /// <param name="permissions">Permissions to deny, only view permission is valid</param>
        /// <param name="identities">Users or roles to receive the permissions</param>
        public void Deny(ReportPermissionSet permissions, string[] identities)
        {
            base.Deny(permissions, identities);
        }

        /// <summary>
        /// Revoke permission to this item for a specific user or role
        /// </summary>
        /// <param name="permissions">Permissions to revoke, only view permission is valid</param>
        /// <param name="identity">User or role to receive the permissions</param>
        public void Revoke(ReportPermissionSet permissions, string identity)
        {
            // Wrapped as a one-element array, like Allow.
            Revoke(permissions, new string[] { identity });
        }

        /// <summary>
        /// Revoke permission to this item for a list of users or roles
        /// </summary>
        /// <param name="permissions">Permissions to revoke, only view permission is valid</param>
        /// <param name="identities">Users or roles to receive the permissions</param>
        public void Revoke(ReportPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }


        #region Not used methods

        /// <summary>
        /// These overrides throw on purpose because reports persist through CreateInternal2,
        /// UpdateInternal2 and DeleteInternal2.
        /// </summary>
        protected override VideoOS.Management.Client.Proxy.INamedDataContract GetDataContractInstance() 
        {
            return null;
        }

        protected override bool LoadVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }

        #endregion

        internal static new string ElementType
        {
            get { return "Report"; }
        }

        internal override VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
        {
            return new PropertyDefinitionProvider();
        }

        /// <summary>
        /// Id and the dates are registered as read-only. Name, Description and Url are the editable
        /// fields.
        /// </summary>
        internal class PropertyDefinitionProvider : DynamicPropertyDefinitionProvider
        {
            internal PropertyDefinitionProvider()
            {
                AddDefinition("Id", true, typeof(int));
                AddDefinition("Name", false, typeof(string));
                AddDefinition("Description", false, typeof(string));
                AddDefinition("Url", false, typeof(string));
                AddDefinition("CreatedDate", true, typeof(DateTime));
                AddDefinition("LastModified", true, typeof(DateTime));
            }
        }
    }
}
