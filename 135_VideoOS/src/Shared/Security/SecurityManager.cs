using System;
using VideoOS.Shared.Configuration;
using System.Data;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// This class encapsulates handling of internal security configuration.
    /// This class is not normally used directly by user interfaces or font-end clients, since 
    /// this class must be located on the servers - especially for XpServer.
    /// As a client for the configuration server, one will use <see cref="FQID.SecurityFQID"/> to
    /// address an object on the configuration server.
    /// </summary>
    public class SecurityManager
    {
        /// <summary>
        /// Fixed ID of the built-in administrator role; membership in it grants every check below.
        /// </summary>
        private static readonly Guid AdministratorRoleID = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        protected VideoOS.Shared.Security.DataSet.SecurityDataset _securitydataset;
        private Users _users;
        private Groups _groups;
        private Roles _roles;
        private SecurityAttributes _securityAttributes;
        private ActiveDirectorySyncronizationItems _ADSyncItems;

        /// <summary>
        /// Get the role representing the built in administrator role.
        /// This role can be used to add users or groups representing the administrators.
        /// </summary>
        public Role AdministratorRole
        {
            get
            {
                return Roles[AdministratorRoleID];
            }
        }
        public SecurityManager(VideoOS.Shared.Security.DataSet.SecurityDataset securityDataset)
        {
            _securitydataset = securityDataset;
            SecurityManager_Init();
        }
        /// <summary>
        /// This presents access to the underlying data for this configuration.
        /// Be very careful when accessing properties and using methods in the security dataset.
        /// The data structure in the dataset is often inconvenient and it will be easy to make mistakes.
        /// Consider when possible to use the corresponding <see cref="SecurityManager"/> properties and methods
        /// for a more simplified session with the underlying configuration.
        /// </summary>
        public VideoOS.Shared.Security.DataSet.SecurityDataset Dataset
        {
            get
            {
                return _securitydataset;
            }
            set
            {
                lock (_dataChangedEventLock)
                {
                    if (_dataChangedEvent != null && _securitydataset != null)
                    {
                        foreach (System.Data.DataTable t in _securitydataset.Tables)
                        {
                            t.RowChanged -= new System.Data.DataRowChangeEventHandler(this.DataChanged);
                            t.RowDeleted -= new System.Data.DataRowChangeEventHandler(this.DataChanged);
                        }
                    }
                    _securitydataset = value;
                    if (_dataChangedEvent != null && _securitydataset != null)
                    {
                        foreach (System.Data.DataTable t in _securitydataset.Tables)
                        {
                            t.RowChanged += new System.Data.DataRowChangeEventHandler(this.DataChanged);
                            t.RowDeleted += new System.Data.DataRowChangeEventHandler(this.DataChanged);
                        }
                    }
                }
                // Replacing the dataset rebuilds all collection wrappers so none keep pointing at
                // the old tables. Row-change handlers attached to the old tables are moved to
                // the new ones.
                SecurityManager_Init();
            }
        }
        protected void SecurityManager_Init()
        {
            _users = new Users(this);
            _groups = new Groups(this);
            _roles = new Roles(this);
            _securityAttributes = new SecurityAttributes(this);
            _ADSyncItems = new ActiveDirectorySyncronizationItems(this);
        }
        public bool HasChanges
        {
            get
            {
                return _securitydataset.HasChanges();
            }
        }

        private object _dataChangedEventLock = new object();
        public event System.EventHandler<System.Data.DataRowChangeEventArgs> DataChangedEvent
        {
            add
            {
                lock (_dataChangedEventLock)
                {
                    // Table handlers are attached only for the first subscriber and detached when
                    // the last leaves, so each table carries at most one DataChanged handler.
                    if (_dataChangedEvent == null)
                    {
                        foreach (System.Data.DataTable t in _securitydataset.Tables)
                        {
                            t.RowChanged += new System.Data.DataRowChangeEventHandler(this.DataChanged);
                            t.RowDeleted += new System.Data.DataRowChangeEventHandler(this.DataChanged);
                        }
                    }
                    _dataChangedEvent += value;
                }
            }
            remove
            {
                lock (_dataChangedEventLock)
                {
                    if (_dataChangedEvent == null)
                        return;
                    _dataChangedEvent -= value;
                    if (_dataChangedEvent == null) // If we got empty multicast, remove handlers
                    {
                        foreach (System.Data.DataTable t in _securitydataset.Tables)
                        {
                            t.RowChanged -= new System.Data.DataRowChangeEventHandler(this.DataChanged);
                            t.RowDeleted -= new System.Data.DataRowChangeEventHandler(this.DataChanged);
                        }
                    }
                }
            }
        }
        private event System.EventHandler<System.Data.DataRowChangeEventArgs> _dataChangedEvent;
        
        bool isDirty = false;
        public void DataChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
            // Any row change other than a rollback marks the data dirty; a rollback clears the
            // flag even if other changes remain.
            isDirty = !(e.Action == System.Data.DataRowAction.Rollback);
            System.EventHandler<System.Data.DataRowChangeEventArgs> del;
            lock (_dataChangedEventLock)
            {
                // Copies the delegate under the lock and invokes it outside, so subscribers can
                // unsubscribe from within the callback without deadlock.
                del = _dataChangedEvent;
            }
            if (del != null)
            {
                del(sender, e);
            }
        }
        /// <summary>
		/// Event raised each time the data are saved.
		/// </summary>
		public event EventHandler<EventArgs> DataSavedEvent;

        public void DataSaved(object sender, System.EventArgs e)
        {
            isDirty = false;
            if (DataSavedEvent != null)
            {
                DataSavedEvent(sender, e);
            }
        }
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
        }
        /// <summary>
        /// Indicate if the user passed is administrator.
        /// </summary>
        /// <param name="user"></param>
        public bool IsAdministrator(User user)
        {
            if (user == null)
                return false;
            else
                return user.RoleMemberships.Contains(AdministratorRole);
        }
        public bool IsAllowed(User user, string securityAttributeName)
        {
            // An unknown attribute name gives null, which the overload treats as denied.
            SecurityAttribute attribute = SecurityAttributes[securityAttributeName];
            return IsAllowed(user, attribute);
        }
        public bool IsAllowed(User user, SecurityAttribute attribute)
        {
            if (attribute == null || user == null)
                return false;
            if (IsAdministrator(user))
                return true;
            // Permissions are a union over roles: one role holding the attribute is enough.
            foreach (Role role in user.RoleMemberships.Values)
            {
                if (role.ApplicationSecurity.Contains(attribute))
                    return true;
            }
            return false;
        }
        public bool IsAllowedOnViewGroup(User user, SecurityAttribute securityAttribute, ViewGroup viewGroup)
        {
            return IsAllowedOnViewGroup(user, securityAttribute, viewGroup.IDViewGroup);
        }
        public bool IsAllowedOnViewGroup(User user, string securityAttributeName, ViewGroup viewGroup)
        {
            return IsAllowedOnViewGroup(user, securityAttributeName, viewGroup.IDViewGroup);
        }
        public bool IsAllowedOnViewGroup(User user, SecurityAttribute securityAttribute, Guid viewGroupId)
        {
            if (securityAttribute == null || user == null)
                return false;
            // Attributes tied to an object are rejected here; only object-free attributes are
            // checked per view group.
            if (securityAttribute.HasObject) // This is not a ViewGroup security attribute!
                return false;
            if (IsAdministrator(user))
                return true;
            foreach (Role role in user.RoleMemberships.Values)
            {
                // SPECIAL CODE FOR READ ONLY
                if (securityAttribute.ID == "VIEWGROUPREADONLY")
                {
                    if (!role.ViewGroupSecurity.Contains(securityAttribute, viewGroupId))
                        return false;
                }
                else
                {
                    if (role.ViewGroupSecurity.Contains(securityAttribute, viewGroupId))
                        return true;
                }
            }
            // SPECIAL CODE FOR READ ONLY
            if (securityAttribute.ID == "VIEWGROUPREADONLY")
            {
                return true; // if we end here, no roles had access to viewGroupId!
            }
            else
            {
                return false;
            }
        }
        public bool IsAllowedOnViewGroup(User user, string securityAttributeName, Guid viewGroupId)
        {
            SecurityAttribute attribute = SecurityAttributes[securityAttributeName];
            return IsAllowedOnViewGroup(user, attribute, viewGroupId);
        }


        public bool IsAllowedOnDevice(User user, SecurityAttribute attribute, Device device)
        {
            return IsAllowedOnDevice(user, attribute, device.ID);
        }
        public bool IsAllowedOnDevice(User user, string securityAttributeName, Device device)
        {
            return IsAllowedOnDevice(user, securityAttributeName, device.ID);
        }
        public bool IsAllowedOnDevice(User user, SecurityAttribute attribute, Guid deviceId)
        {
            if (attribute == null || user == null)
                return false;
            // Same object-free rule as for view groups; device checks are a union over roles.
            if (attribute.HasObject) // This is not a Device security attribute!
                return false;
            if (IsAdministrator(user))
                return true;
            foreach (Role role in user.RoleMemberships.Values)
            {
                if (role.DeviceSecurity.Contains(attribute, deviceId))
                    return true;
            }
            return false;
        }
        public bool IsAllowedOnDevice(User user, string securityAttributeName, Guid deviceId)
        {
            SecurityAttribute attribute = SecurityAttributes[securityAttributeName];
            return IsAllowedOnDevice(user, attribute, deviceId);
        }

        public object GetDeviceAttributeValue(User user, string attributeName, Guid deviceId)
        {
            SecurityAttribute attribute = SecurityAttributes[attributeName];
            if (attribute == null)
                return null;

            return GetDeviceAttributeValue(user, attribute, deviceId);
        }
        public object GetDeviceAttributeValue(User user, SecurityAttribute attribute, Guid deviceId)
        {
            if (attribute == null || user == null)
                return null;
            // An administrator gets the definition's administrator value when one exists,
            // otherwise falls through to normal role lookup.
            if (IsAdministrator(user))
            {
                object s = attribute.Definition.GetAdministratorAttributeValue();
                if (s != null)
                    return s;
            }
            object ret = null;
            foreach (Role role in user.RoleMemberships.Values)
            {
                object o = role.DeviceSecurity.GetDeviceAttributeValue(attribute, deviceId);
                if (o != null)
                {
                    if (ret == null)
                        ret = o;
                    else
                        ret = Math.Max((int)ret, (int)o);
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks if a user has EnterpriseServer:Enabled permission, and therefore is allowed to use enterprise features
        /// </summary>
        /// <param name="user">The user to check</param>
        /// <param name="enterpriseServerId">The enterprise server ID</param>
        public bool IsEnterpriseServerEnabled(User user, Guid enterpriseServerId)
        {
            // if a user has EnterpriseServer:Enable permission it can use enterprise feature.
            if (IsAdministrator(user))
                return true;

            object attrValue = GetEnterpriseServerAttributeValue(user, BuiltInPermissions.EnterpriseServer.Enabled, enterpriseServerId);
            bool isEnabled;

            if (attrValue != null)
            {
                try
                {
                    // The value is converted with invariant culture; one that cannot be converted
                    // counts as disabled rather than throwing.
                    isEnabled = Convert.ToBoolean(attrValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    isEnabled = false;
                }
            }
            else
            {
                return false;
            }

            return isEnabled;
        }

        public object GetEnterpriseServerAttributeValue(User user, string attributeName, Guid enterpriseServerId)
        {
            SecurityAttribute attribute = SecurityAttributes[attributeName];
            if (attribute == null)
                return null;

            return GetEnterpriseServerAttributeValue(user, attribute, enterpriseServerId);
        }
        public object GetEnterpriseServerAttributeValue(User user, SecurityAttribute attribute, Guid enterpriseServerId)
        {
            if (attribute == null || user == null)
                return null;
            if (IsAdministrator(user))
            {
                object s = attribute.Definition.GetAdministratorAttributeValue();
                if (s != null)
                    return s;
            }

            // Unlike devices, the first role with a value wins, so role order decides the result.
            foreach (Role role in user.RoleMemberships.Values)
            {
                object obj = role.EnterpriseServerSecurity.GetEnterpriseServerAttributeValue(attribute, enterpriseServerId);

                if (obj != null)
                {
                    return obj;
                }
            }

            // Returns an empty string, not null, when no role sets a value;
            // IsEnterpriseServerEnabled then reads it as disabled.
            return string.Empty;
        }
       
        /// <summary>
        /// Get <see cref="SecurityAttributes"/> defined in the configuration.
        /// </summary>
        public SecurityAttributes SecurityAttributes
        {
            get
            {
                return _securityAttributes;
            }
        }

        /// <summary>
        /// Get <see cref="Users"/> defined in the configuration.
        /// </summary>
        public Users Users
        {
            get
            {
                return _users;
            }
        }
        /// <summary>
        /// Get <see cref="Groups"/> defined in the configuration.
        /// </summary>
        public Groups Groups
        {
            get
            {
                return _groups;
            }
        }
        /// <summary>
        /// Get <see cref="Roles"/> defined in the configuration.
        /// </summary>
        public Roles Roles
        {
            get
            {
                return _roles;
            }
        }

        /// <summary>
        /// Get ActiveDirectory synchronization items defined in the configuration.
        /// </summary>
        public ActiveDirectorySyncronizationItems ActiveDirectorySyncronizationItems
        {
            get
            {
                return _ADSyncItems;
            }
        }

        public static readonly Type SecurityAttributesDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityAttributesDataTable);
		public static readonly Type SecurityPrincipalsDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPrincipalsDataTable);
		public static readonly Type SecurityUsersGroupsDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityUsersGroupsDataTable);
		public static readonly Type SecurityRolesDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityRolesDataTable);
		public static readonly Type SecurityRolesPrincipalsDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityRolesPrincipalsDataTable);
		public static readonly Type SecurityActiveDirectorySyncronizationDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityActiveDirectorySyncronizationDataTable);
		public static readonly Type SecurityPermissionsDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDataTable);
		public static readonly Type SecurityPermissionsDeviceDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceDataTable);
        public static readonly Type SecurityPermissionsEnterpriseServersDataTable = typeof(VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceDataTable);
    }
}
