using System;
using VideoOS.Shared.Configuration;
using static VideoOS.Shared.Security.DataSet.SecurityDataset;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// A collection of SecurityAttributes.
    /// </summary>
    public class Role : VideoOS.Shared.Configuration.ICollectionSort
    {
        private SecurityRolesRow _datarow;
        private SecurityManager _manager;

        /// <summary>
        /// These four permission objects are built on first access and then reused for the life of
        /// this Role instance.
        /// </summary>
        private SecurityPermissions _applicationSecurity;               // Lazy instantiation: get_
        private SecurityPermissionsDevice _deviceSecurity;              // Lazy instantiation: get_
        private SecurityPermissionsViewGroup _viewGroupSecurity;        // Lazy instantiation: get_
        private SecurityPermissionsEnterpriseServer _enterpriseServerSecurity; // Lazy instantiation: get_

        private UserMembers _userMembership;
        private GroupMembers _groupMembership;

        /// <summary>
        /// Used internally by library.
        /// Gets reference to data set behind object.
        /// </summary>
        public SecurityRolesRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Gets or sets the GUID is the primary key and unique identifier in the database.
        /// This unique identifier is not the same as the security List SID field.
        /// </summary>
        public Guid IDRole
        {
            // IDRole is kept as a string in the row; each read parses it into a new Guid, and each
            // write stores the Guid's default string form.
            get { return new Guid(_datarow.IDRole); }
            set { _datarow.IDRole = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the name of the role.
        /// This name is a property of the database, and any version of a Role object will update the object in the database with its current value of Name.
        /// </summary>
        public String Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// Gets or sets the (optional) description of the role.
        /// This name is a property of the database, and any version of a Role object will update the object in the database with its current value of Description.
        /// </summary>
        public String Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

        /// <summary>
        /// Gets or sets whether the role was created by a user or was included in the database the application shipped with.
        /// </summary>
        public bool BuiltIn
        {
            get { return _datarow.Builtin; }
            set { _datarow.Builtin = value; }
        }


        /// <summary>
        /// Creates an instance of the class that represents a database row.
        /// This constructor is public in order to simplify GUI code, however all access to these classes should go through SecurityManager.
        /// </summary>
        /// <param name="manager">Contains the actual data implementation.</param>
        /// <param name="row">Represents a row in the database</param>
        public Role(SecurityManager manager, SecurityRolesRow row)
        {
            _datarow = row;
            _manager = manager;
        }

        //
        // Membership Management
        //
        /// <summary>
        /// Used internally by library.
        /// Checks whether the user is not a direct member of the role, i.e. a member only through group membership.
        /// </summary>
        /// <param name="user">The user to check membership for</param>
        /// <returns>true if the user is not a direct member</returns>
        public bool IsUserInheritedMember(User user)
        {
            // A null result means there is no direct principal row for this user and role; the
            // caller is expected to know the user is a member at all, since a non-member also
            // returns true.
            return _manager.Dataset.SecurityRolesPrincipals.FindBySIDPrincipalIDRole(user.SID,this.IDRole.ToString()) == null;
        }

        /// <summary>
        /// Used internally by library.
        /// Gets middleware for user/role membership relationship.
        /// </summary>
        /// <value>The user membership middleware.</value>
        public UserMembers UserMemberships
        {
            get 
            {
                if (_userMembership == null)
                {
                    // Created once and cached, so every caller of this role shares the same
                    // membership object.
                    _userMembership = new UserMembers(_manager, this);
                }
                return _userMembership;
            }
        }

        /// <summary>
        /// Used internally by library.
        /// Gets middleware for group/role membership relationship.
        /// </summary>
        /// <value>The group membership middleware.</value>
        public GroupMembers GroupMemberships 
        {
            get
            {
                if (_groupMembership == null)
                {
                    _groupMembership = new GroupMembers(_manager, this);
                }
                return _groupMembership;
            }
        }
        //
        // End of Membership Management
        //

        /// <summary>
        /// Gets a middleware object used to set application-wide access permissions for the current role.
        /// These are lazy instantiated the first time they are requested.
        /// </summary>
        /// <returns>An object used to set application permissions.</returns>
        public SecurityPermissions ApplicationSecurity
        {
            get
            {
                if (_applicationSecurity == null)
                {
                    // Built once on first request; later calls return the same instance bound to
                    // this role.
                    _applicationSecurity = new  SecurityPermissions(_manager, this);
                }
                return _applicationSecurity;
            }
        }
        /// <summary>
        /// Gets a middleware object used to set device-level access permissions for the current role.
        /// These are lazy instantiated the first time they are requested.
        /// </summary>
        /// <returns>An object used to set device permissions.</returns>
        public SecurityPermissionsDevice DeviceSecurity
        {
            get
            {
                if (_deviceSecurity == null)
                {
                    _deviceSecurity = new SecurityPermissionsDevice(_manager, this);
                }
                return _deviceSecurity;
            }
        }
        /// <summary>
        /// Gets a middleware object used to set viewgroup-level access permissions for the current role.
        /// These are lazy instantiated the first time they are requested.
        /// </summary>
        /// <returns>An object used to set viewgroup permissions.</returns>
        public SecurityPermissionsViewGroup ViewGroupSecurity
        {
            get
            {
                if (_viewGroupSecurity == null)
                {
                    _viewGroupSecurity = new SecurityPermissionsViewGroup(_manager, this);
                }
                return _viewGroupSecurity;
            }
        }
        /// <summary>
        /// Gets a middleware object used to set EnterpriseServer-level access permissions for the current role.
        /// These are lazy instantiated the first time they are requested.
        /// </summary>
        /// <returns>An object used to set EnterpriseServer permissions.</returns>
        public SecurityPermissionsEnterpriseServer EnterpriseServerSecurity
        {
            get
            {
                if (_enterpriseServerSecurity == null)
                {
                    _enterpriseServerSecurity = new SecurityPermissionsEnterpriseServer(_manager, this);
                }
                return _enterpriseServerSecurity;
            }
        }

        #region ICollectionSort Members

		    /// <summary>
		    /// Alphabetical sorting key for arrays
		    /// </summary>
		    public string DisplaySortKey
        {
            // Sorting uses Name directly, so roles whose names differ only by case or spacing sort
            // by the comparer's own rules.
            get { return Name; }
        }

        #endregion
    }
}
