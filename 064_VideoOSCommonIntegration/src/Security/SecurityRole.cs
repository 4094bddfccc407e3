using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Represents a VideoOS role: a row of the SecurityRoles table, read and written directly.
    /// </summary>
    public class SecurityRole : ICollectionSort
    {
        private SecurityManager _securityManager;
        private SecurityDataSet.SecurityRolesRow _datarow;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="securityManager">SecurityManager</param>
        /// <param name="row">DataRow</param>
        public SecurityRole(SecurityManager securityManager, SecurityDataSet.SecurityRolesRow row)
        {
            _securityManager = securityManager;
            _datarow = row;
        }

        /// <summary>
        /// Gets datarow
        /// </summary>
        public SecurityDataSet.SecurityRolesRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Gets the unique ID assigned to the role when it was created.
        /// </summary>
        public Guid IDRole
        {
            get { return new Guid(_datarow.IDRole); }
        }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// Sorting and display ordering use the role name.
        /// </summary>
        public string DisplaySortKey
        {
            get { return Name; }
        }
    }
}
