/*
 * Builds a DataSet of eight DataTable subclasses. Each subclass declares its columns and primary
 * key in its constructor through InitColumns and adds rows through AddRow; most also find rows by
 * key with Rows.Find. Every table overrides NewRowFromBuilder and GetRowType so that NewRow hands
 * out the table's own typed row class. Those row classes read and write columns by name and cast
 * the stored object. The dataset constructor creates each table once and exposes it through a
 * read-only property.
 */
namespace VideoOS.Shared.ActiveDirectory.DataSet {
    using System;
    using System.Data;

    /// <summary>
    ///Represents a strongly typed in-memory cache of the Security Data Model: principals (users and
    ///groups), roles, the memberships between them, security attributes, the permissions of roles
    ///and the Active Directory synchronization items. Each table has the columns, the Add and Find
    ///methods and the row properties that the security classes use.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecurityDataset : global::System.Data.DataSet {
        private SecurityPrincipalsDataTable tableSecurityPrincipals;
        private SecurityUsersGroupsDataTable tableSecurityUsersGroups;
        private SecurityRolesDataTable tableSecurityRoles;
        private SecurityRolesPrincipalsDataTable tableSecurityRolesPrincipals;
        private SecurityAttributesDataTable tableSecurityAttributes;
        private SecurityPermissionsDataTable tableSecurityPermissions;
        private SecurityPermissionsDeviceDataTable tableSecurityPermissionsDevice;
        private SecurityActiveDirectorySyncronizationDataTable tableSecurityActiveDirectorySyncronization;

        /// <summary>
        /// Each table is created and added here once, and its field keeps that same instance, so
        /// the property and base.Tables refer to one object. DataSetName becomes the root element
        /// name when the DataSet writes XML.
        /// </summary>
        public SecurityDataset() {
            this.DataSetName = "SecurityDataset";
            base.Tables.Add(this.tableSecurityPrincipals = new SecurityPrincipalsDataTable());
            base.Tables.Add(this.tableSecurityUsersGroups = new SecurityUsersGroupsDataTable());
            base.Tables.Add(this.tableSecurityRoles = new SecurityRolesDataTable());
            base.Tables.Add(this.tableSecurityRolesPrincipals = new SecurityRolesPrincipalsDataTable());
            base.Tables.Add(this.tableSecurityAttributes = new SecurityAttributesDataTable());
            base.Tables.Add(this.tableSecurityPermissions = new SecurityPermissionsDataTable());
            base.Tables.Add(this.tableSecurityPermissionsDevice = new SecurityPermissionsDeviceDataTable());
            base.Tables.Add(this.tableSecurityActiveDirectorySyncronization = new SecurityActiveDirectorySyncronizationDataTable());
        }

        public SecurityPrincipalsDataTable SecurityPrincipals {
            get { return this.tableSecurityPrincipals; }
        }

        public SecurityUsersGroupsDataTable SecurityUsersGroups {
            get { return this.tableSecurityUsersGroups; }
        }

        public SecurityRolesDataTable SecurityRoles {
            get { return this.tableSecurityRoles; }
        }

        public SecurityRolesPrincipalsDataTable SecurityRolesPrincipals {
            get { return this.tableSecurityRolesPrincipals; }
        }

        public SecurityAttributesDataTable SecurityAttributes {
            get { return this.tableSecurityAttributes; }
        }

        public SecurityPermissionsDataTable SecurityPermissions {
            get { return this.tableSecurityPermissions; }
        }

        public SecurityPermissionsDeviceDataTable SecurityPermissionsDevice {
            get { return this.tableSecurityPermissionsDevice; }
        }

        public SecurityActiveDirectorySyncronizationDataTable SecurityActiveDirectorySyncronization {
            get { return this.tableSecurityActiveDirectorySyncronization; }
        }

        /// <summary>
        ///Adds the named columns to the table and makes the first keyColumns of them its primary key.
        ///</summary>
        private static void InitColumns(DataTable table, int keyColumns, params object[] namesAndTypes) {
            // namesAndTypes alternates a column name and its Type. An odd count reads past the end
            // and throws IndexOutOfRangeException, and swapped pairs throw InvalidCastException.
            for (int i = 0; i < namesAndTypes.Length; i += 2) {
                table.Columns.Add((string)namesAndTypes[i], (Type)namesAndTypes[i + 1]);
            }
            // The key columns are the first keyColumns columns added, so the argument order
            // decides the key. For example, keyColumns 2 with SIDUserPrincipal then
            // SIDGroupPrincipal makes that pair the composite key.
            DataColumn[] key = new DataColumn[keyColumns];
            for (int i = 0; i < keyColumns; i++) {
                key[i] = table.Columns[i];
            }
            // Setting PrimaryKey adds a unique constraint and disallows DBNull in the key columns.
            // Rows.Find searches this key and throws MissingPrimaryKeyException on a table that
            // has none.
            table.PrimaryKey = key;
        }

        /// <summary>
        /// NewRow goes through the table's NewRowFromBuilder override, so the returned row is the
        /// table's typed row and the callers' casts succeed.
        /// </summary>
        private static DataRow AddRow(DataTable table, params object[] values) {
            DataRow row = table.NewRow();
            // ItemArray assigns values by column position, so the values must follow the order in
            // InitColumns. Passing more values than there are columns throws ArgumentException.
            row.ItemArray = values;
            // Rows.Add enforces the primary key, so a duplicate or null key throws here and the
            // row is not added.
            table.Rows.Add(row);
            return row;
        }

        public partial class SecurityPrincipalsDataTable : DataTable {
            /// <summary>
            /// SID is the single-column key.
            /// </summary>
            internal SecurityPrincipalsDataTable() : base("SecurityPrincipals") {
                InitColumns(this, 1, "SID", typeof(string), "Name", typeof(string), "DomainUserName", typeof(string),
                    "ActiveDirectoryPath", typeof(string), "IsGroup", typeof(bool), "Enabled", typeof(bool));
            }

            public SecurityPrincipalsRow AddSecurityPrincipalsRow(string SID, string Name, string DomainUserName, string ActiveDirectoryPath, bool IsGroup, bool Enabled) {
                return (SecurityPrincipalsRow)AddRow(this, SID, Name, DomainUserName, ActiveDirectoryPath, IsGroup, Enabled);
            }

            /// <summary>
            /// Returns null when no row has that SID.
            /// </summary>
            public SecurityPrincipalsRow FindBySID(string SID) {
                return (SecurityPrincipalsRow)this.Rows.Find(SID);
            }

            /// <summary>
            /// NewRow calls this, so every row made from this table, including those AddRow
            /// creates, is a SecurityPrincipalsRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPrincipalsRow(builder);
            }

            /// <summary>
            /// DataTable uses this type when it builds typed row arrays for the table.
            /// </summary>
            protected override Type GetRowType() {
                return typeof(SecurityPrincipalsRow);
            }
        }

        public partial class SecurityUsersGroupsDataTable : DataTable {
            internal SecurityUsersGroupsDataTable() : base("SecurityUsersGroups") {
                // Both columns form the key, so a user can belong to many groups and a group can
                // hold many users, but each pair appears only once.
                InitColumns(this, 2, "SIDUserPrincipal", typeof(string), "SIDGroupPrincipal", typeof(string));
            }

            public SecurityUsersGroupsRow AddSecurityUsersGroupsRow(string SIDUserPrincipal, string SIDGroupPrincipal) {
                return (SecurityUsersGroupsRow)AddRow(this, SIDUserPrincipal, SIDGroupPrincipal);
            }

            /// <summary>
            /// The key values must be given in column order, user then group. Returns null when the
            /// pair is absent.
            /// </summary>
            public SecurityUsersGroupsRow FindBySIDUserPrincipalSIDGroupPrincipal(string SIDUserPrincipal, string SIDGroupPrincipal) {
                return (SecurityUsersGroupsRow)this.Rows.Find(new object[] { SIDUserPrincipal, SIDGroupPrincipal });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityUsersGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityUsersGroupsRow);
            }
        }

        public partial class SecurityRolesDataTable : DataTable {
            internal SecurityRolesDataTable() : base("SecurityRoles") {
                // IDRole is the single-column key, so two roles cannot share an IDRole even if
                // their names differ.
                InitColumns(this, 1, "IDRole", typeof(string), "Name", typeof(string), "Description", typeof(string),
                    "Builtin", typeof(bool), "Enabled", typeof(bool));
            }

            public SecurityRolesRow AddSecurityRolesRow(string IDRole, string Name, string Description, bool Builtin, bool Enabled) {
                return (SecurityRolesRow)AddRow(this, IDRole, Name, Description, Builtin, Enabled);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityRolesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityRolesRow);
            }
        }

        public partial class SecurityRolesPrincipalsDataTable : DataTable {
            internal SecurityRolesPrincipalsDataTable() : base("SecurityRolesPrincipals") {
                // The composite key is SIDPrincipal then IDRole, so each principal-role pair
                // appears at most once.
                InitColumns(this, 2, "SIDPrincipal", typeof(string), "IDRole", typeof(string));
            }

            public SecurityRolesPrincipalsRow AddSecurityRolesPrincipalsRow(string SIDPrincipal, string IDRole) {
                return (SecurityRolesPrincipalsRow)AddRow(this, SIDPrincipal, IDRole);
            }

            public SecurityRolesPrincipalsRow FindBySIDPrincipalIDRole(string SIDPrincipal, string IDRole) {
                // The arguments follow the key order, principal then role. Returns null when there
                // is no match.
                return (SecurityRolesPrincipalsRow)this.Rows.Find(new object[] { SIDPrincipal, IDRole });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityRolesPrincipalsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityRolesPrincipalsRow);
            }
        }

        public partial class SecurityAttributesDataTable : DataTable {
            internal SecurityAttributesDataTable() : base("SecurityAttributes") {
                // SecurityAttributeID is the key. DisplayOrder is the only int column, and the
                // rest are strings apart from the bool HasObject.
                InitColumns(this, 1, "SecurityAttributeID", typeof(string), "Name", typeof(string), "Description", typeof(string),
                    "ParentSecurityAttributeName", typeof(string), "SecurityType", typeof(string), "HasObject", typeof(bool),
                    "DisplayOrder", typeof(int), "Definition", typeof(string));
            }

            public SecurityAttributesRow AddSecurityAttributesRow(string SecurityAttributeID, string Name, string Description, string ParentSecurityAttributeName, string SecurityType, bool HasObject, int DisplayOrder, string Definition) {
                return (SecurityAttributesRow)AddRow(this, SecurityAttributeID, Name, Description, ParentSecurityAttributeName, SecurityType, HasObject, DisplayOrder, Definition);
            }

            public void RemoveSecurityAttributesRow(SecurityAttributesRow row) {
                // Rows.Remove detaches the row at once, with the same effect as Delete followed by
                // AcceptChanges. No Deleted row state is left for a later update to act on.
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityAttributesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityAttributesRow);
            }
        }

        public partial class SecurityPermissionsDataTable : DataTable {
            internal SecurityPermissionsDataTable() : base("SecurityPermissions") {
                // The key is IDRole then SecurityAttributeID, so a role holds at most one Value
                // per attribute.
                InitColumns(this, 2, "IDRole", typeof(string), "SecurityAttributeID", typeof(string), "Value", typeof(string));
            }

            public SecurityPermissionsRow AddSecurityPermissionsRow(string IDRole, string SecurityAttributeID, string Value) {
                return (SecurityPermissionsRow)AddRow(this, IDRole, SecurityAttributeID, Value);
            }

            public SecurityPermissionsRow FindByIDRoleSecurityAttributeID(string IDRole, string SecurityAttributeID) {
                // The arguments follow the key order, role first. Returns null when the role has
                // no entry for that attribute.
                return (SecurityPermissionsRow)this.Rows.Find(new object[] { IDRole, SecurityAttributeID });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsRow);
            }
        }

        public partial class SecurityPermissionsDeviceDataTable : DataTable {
            internal SecurityPermissionsDeviceDataTable() : base("SecurityPermissionsDevice") {
                // The three-column key starts with SecurityAttributeID, unlike
                // SecurityPermissions, which starts with IDRole. Each role and device has at most
                // one Value per attribute.
                InitColumns(this, 3, "SecurityAttributeID", typeof(string), "IDRole", typeof(string), "IDDevice", typeof(string), "Value", typeof(string));
            }

            public SecurityPermissionsDeviceRow AddSecurityPermissionsDeviceRow(string SecurityAttributeID, string IDRole, string IDDevice, string Value) {
                return (SecurityPermissionsDeviceRow)AddRow(this, SecurityAttributeID, IDRole, IDDevice, Value);
            }

            public SecurityPermissionsDeviceRow FindBySecurityAttributeIDIDRoleIDDevice(string SecurityAttributeID, string IDRole, string IDDevice) {
                // The arguments must follow this table's key order, attribute then role then
                // device. Returns null when there is no match.
                return (SecurityPermissionsDeviceRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDDevice });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsDeviceRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsDeviceRow);
            }
        }

        public partial class SecurityActiveDirectorySyncronizationDataTable : DataTable {
            internal SecurityActiveDirectorySyncronizationDataTable() : base("SecurityActiveDirectorySyncronization") {
                // IDSync is the single-column key.
                InitColumns(this, 1, "IDSync", typeof(string), "ActiveDirectoryPath", typeof(string), "Name", typeof(string), "IsGroup", typeof(bool));
            }

            public SecurityActiveDirectorySyncronizationRow AddSecurityActiveDirectorySyncronizationRow(string IDSync, string ActiveDirectoryPath, string Name, bool IsGroup) {
                return (SecurityActiveDirectorySyncronizationRow)AddRow(this, IDSync, ActiveDirectoryPath, Name, IsGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityActiveDirectorySyncronizationRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityActiveDirectorySyncronizationRow);
            }
        }

        public partial class SecurityPrincipalsRow : DataRow {
            /// <summary>
            /// Rows of this type come only from the table's NewRowFromBuilder, so the properties
            /// below can index columns by the names InitColumns gave them.
            /// </summary>
            internal SecurityPrincipalsRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// SID is the key, so setting a value another row already holds throws
            /// ConstraintException.
            /// </summary>
            public string SID {
                // The getter casts the stored object, so a column holding DBNull throws
                // InvalidCastException instead of returning null.
                get { return (string)this["SID"]; }
                set { this["SID"] = value; }
            }

            public string Name {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string DomainUserName {
                get { return (string)this["DomainUserName"]; }
                set { this["DomainUserName"] = value; }
            }

            public string ActiveDirectoryPath {
                get { return (string)this["ActiveDirectoryPath"]; }
                set { this["ActiveDirectoryPath"] = value; }
            }

            /// <summary>
            /// The column is typed bool, so the unboxing cast succeeds for any non-DBNull value.
            /// </summary>
            public bool Enabled {
                get { return (bool)this["Enabled"]; }
                set { this["Enabled"] = value; }
            }
        }

        public partial class SecurityUsersGroupsRow : DataRow {
            /// <summary>
            /// Both properties are read-only. To move a user to another group, remove this row and
            /// add a new pair through AddSecurityUsersGroupsRow.
            /// </summary>
            internal SecurityUsersGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public string SIDUserPrincipal {
                get { return (string)this["SIDUserPrincipal"]; }
            }

            public string SIDGroupPrincipal {
                get { return (string)this["SIDGroupPrincipal"]; }
            }
        }

        public partial class SecurityRolesRow : DataRow {
            internal SecurityRolesRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// IDRole is the key, so changing it to an IDRole another role already holds throws
            /// ConstraintException.
            /// </summary>
            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string Name {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            /// <summary>
            /// Reading Builtin throws InvalidCastException if the column holds DBNull.
            /// </summary>
            public bool Builtin {
                get { return (bool)this["Builtin"]; }
                set { this["Builtin"] = value; }
            }
        }

        public partial class SecurityRolesPrincipalsRow : DataRow {
            /// <summary>
            /// The pair is the key and both properties are read-only, so a changed assignment is
            /// made by removing this row and adding another.
            /// </summary>
            internal SecurityRolesPrincipalsRow(DataRowBuilder rb) : base(rb) {
            }

            public string SIDPrincipal {
                get { return (string)this["SIDPrincipal"]; }
            }

            public string IDRole {
                get { return (string)this["IDRole"]; }
            }
        }

        public partial class SecurityAttributesRow : DataRow {
            internal SecurityAttributesRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// Changing SecurityAttributeID changes the key, so a value another row already holds
            /// throws ConstraintException.
            /// </summary>
            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string Name {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string ParentSecurityAttributeName {
                get { return (string)this["ParentSecurityAttributeName"]; }
                set { this["ParentSecurityAttributeName"] = value; }
            }

            public string SecurityType {
                get { return (string)this["SecurityType"]; }
                set { this["SecurityType"] = value; }
            }

            public bool HasObject {
                get { return (bool)this["HasObject"]; }
                set { this["HasObject"] = value; }
            }

            /// <summary>
            /// The column is typed int, so the unboxing cast matches and only DBNull makes it
            /// throw.
            /// </summary>
            public int DisplayOrder {
                get { return (int)this["DisplayOrder"]; }
                set { this["DisplayOrder"] = value; }
            }

            /// <summary>
            /// There is no setter here. Definition is written through AddSecurityAttributesRow or
            /// the row's indexer.
            /// </summary>
            public string Definition {
                get { return (string)this["Definition"]; }
            }
        }

        public partial class SecurityPermissionsRow : DataRow {
            internal SecurityPermissionsRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// IDRole and SecurityAttributeID together form the key, so changing either to a pair
            /// another row already holds throws ConstraintException.
            /// </summary>
            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }
        }

        public partial class SecurityPermissionsDeviceRow : DataRow {
            internal SecurityPermissionsDeviceRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// This and the next two properties are the three key columns, so a change that
            /// produces an existing combination throws ConstraintException.
            /// </summary>
            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDDevice {
                get { return (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            /// <summary>
            /// Value is the only non-key column, so it can be changed freely without touching
            /// uniqueness.
            /// </summary>
            public string Value {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }
        }

        public partial class SecurityActiveDirectorySyncronizationRow : DataRow {
            internal SecurityActiveDirectorySyncronizationRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// IDSync is the key, so setting a value already used by another row throws
            /// ConstraintException.
            /// </summary>
            public string IDSync {
                get { return (string)this["IDSync"]; }
                set { this["IDSync"] = value; }
            }

            public string ActiveDirectoryPath {
                get { return (string)this["ActiveDirectoryPath"]; }
                set { this["ActiveDirectoryPath"] = value; }
            }

            public string Name {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            /// <summary>
            /// Reading IsGroup throws InvalidCastException if the column holds DBNull.
            /// </summary>
            public bool IsGroup {
                get { return (bool)this["IsGroup"]; }
                set { this["IsGroup"] = value; }
            }
        }
    }
}
