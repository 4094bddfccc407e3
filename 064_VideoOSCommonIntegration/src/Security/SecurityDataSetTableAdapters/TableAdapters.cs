/*
 * Adapters for the security tables of a SecurityDataSet. Each class passes a table name to the
 * shared TableAdapterBase constructor and overrides GetTable to return the typed table of the same
 * name from the data set it is given. The adapters keep no state of their own, so any loading or
 * saving built on that name and table is done by the base class. All of them also implement
 * ITableAdapterSecurity, so callers can hold any of the nine through that one type.
 */
namespace VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters {
    using System;
    using System.Data;
    using VideoOS.Common.Integration.Database;

    public partial class SecurityAttributesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// The name given to the base is spelt the same as the SecurityAttributes member that
        /// GetTable returns.
        /// </summary>
        public SecurityAttributesTableAdapter() : base("SecurityAttributes") {
        }

        /// <summary>
        /// Returns the table that already sits inside the passed data set; a null data set throws
        /// NullReferenceException on the member access.
        /// </summary>
        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityAttributes;
        }
    }

    public partial class SecurityPermissionsDeviceTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Same pattern for device permissions: the base name and the GetTable member are spelt
        /// alike.
        /// </summary>
        public SecurityPermissionsDeviceTableAdapter() : base("SecurityPermissionsDevice") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityPermissionsDevice;
        }
    }

    public partial class SecurityPermissionsEnterpriseServerTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityPermissionsEnterpriseServer member returned below.
        /// </summary>
        public SecurityPermissionsEnterpriseServerTableAdapter() : base("SecurityPermissionsEnterpriseServer") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityPermissionsEnterpriseServer;
        }
    }

    public partial class SecurityPermissionsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityPermissions member returned below.
        /// </summary>
        public SecurityPermissionsTableAdapter() : base("SecurityPermissions") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityPermissions;
        }
    }

    public partial class SecurityPermissionsViewGroupTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityPermissionsViewGroup member returned below.
        /// </summary>
        public SecurityPermissionsViewGroupTableAdapter() : base("SecurityPermissionsViewGroup") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityPermissionsViewGroup;
        }
    }

    public partial class SecurityPermissionsMatrixTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityPermissionsMatrix member returned below.
        /// </summary>
        public SecurityPermissionsMatrixTableAdapter() : base("SecurityPermissionsMatrix") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityPermissionsMatrix;
        }
    }

    public partial class SecurityRolesIdentityTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityRolesIdentity member returned below.
        /// </summary>
        public SecurityRolesIdentityTableAdapter() : base("SecurityRolesIdentity") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityRolesIdentity;
        }
    }

    public partial class SecurityRolesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityRoles member returned below.
        /// </summary>
        public SecurityRolesTableAdapter() : base("SecurityRoles") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityRoles;
        }
    }

    public partial class SecurityIdentityTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Security.SecurityDataSet>, ITableAdapterSecurity {
        /// <summary>
        /// Base name matches the SecurityIdentity member returned below.
        /// </summary>
        public SecurityIdentityTableAdapter() : base("SecurityIdentity") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Security.SecurityDataSet dataSet) {
            return dataSet.SecurityIdentity;
        }
    }

}
