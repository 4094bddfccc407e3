/*
 * Holds a security model in memory as ten DataTable subclasses inside one DataSet. Each table has
 * a fixed schema that InitColumns builds, and each offers typed rows, column accessors, add and
 * remove helpers and a lookup by primary key. The typed Add methods all go through AddRow, which
 * fills a row by column position, so parameter order must follow column order. Each private field
 * must be the same object as the table of that name in Tables. InitTables sets both at once,
 * BindTables re-reads them after Clone, and deserialization rebuilds the typed tables and merges
 * the incoming rows into them.
 */
namespace VideoOS.Shared.Security.DataSet {
    using System;
    using System.Data;

    /// <summary>
    ///Represents a strongly typed in-memory cache of the security model: principals (users and
    ///groups), roles and their members, security attributes, the permissions of roles (in general,
    ///on devices, enterprise servers and view groups) and the Active Directory synchronization items.
    ///Every table starts with the LastModified column, then its key columns.
    ///</summary>
    [global::System.Serializable]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecurityDataset : global::System.Data.DataSet {
        /// <summary>
        /// Each field caches the typed table that InitTables or BindTables stored, so the public
        /// properties return it without a lookup by name. A field and the Tables entry of the same
        /// name must be one object. Otherwise rows added through the property would not belong to
        /// this DataSet, and Merge, Clone or serialization would not see them.
        /// </summary>
        private SecurityPrincipalsDataTable tableSecurityPrincipals;
        private SecurityUsersGroupsDataTable tableSecurityUsersGroups;
        private SecurityRolesDataTable tableSecurityRoles;
        private SecurityRolesPrincipalsDataTable tableSecurityRolesPrincipals;
        private SecurityAttributesDataTable tableSecurityAttributes;
        private SecurityPermissionsDataTable tableSecurityPermissions;
        private SecurityPermissionsDeviceDataTable tableSecurityPermissionsDevice;
        private SecurityPermissionsEnterpriseServerDataTable tableSecurityPermissionsEnterpriseServer;
        private SecurityPermissionsViewGroupDataTable tableSecurityPermissionsViewGroup;
        private SecurityActiveDirectorySyncronizationDataTable tableSecurityActiveDirectorySyncronization;

        /// <summary>
        /// Sets the DataSet name and builds all ten empty typed tables. Each table already carries
        /// its columns and primary key when it is added, so rows can be added at once.
        /// </summary>
        public SecurityDataset() {
            this.DataSetName = "SecurityDataset";
            this.InitTables();
        }

        /// <summary>
        /// The steps below must run in this order. The incoming tables are copied out before Clear
        /// drops them, and the typed tables must exist before Merge, which matches tables by name.
        /// If no table came in, the loop adds nothing and the result is an empty typed DataSet.
        /// </summary>
        protected SecurityDataset(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context, false) {
            // The base constructor reads the serialized tables untyped; they are read again into
            // the typed tables.
            DataSet serialized = new DataSet();
            // Copy takes the schema and rows of each table. A table can belong to only one
            // DataSet, so the copies, not the tables still held here, go into serialized.
            foreach (DataTable table in this.Tables) {
                serialized.Tables.Add(table.Copy());
            }
            // Clear empties the collection so that InitTables can add typed tables under the same
            // names without a duplicate-name exception.
            this.Tables.Clear();
            // InitTables also resets every field, so the typed properties point at the new typed
            // tables and not at tables that are no longer in the collection.
            this.InitTables();
            // Merge copies each incoming table's rows into the typed table of the same name,
            // keeping their row states. MissingSchemaAction.Ignore drops any incoming table or
            // column that is not in the typed schema instead of adding it. preserveChanges false
            // lets the incoming values win where a row key matches.
            this.Merge(serialized, false, MissingSchemaAction.Ignore);
        }

        /// <summary>
        /// Creates each typed table, stores it in its field and adds it to Tables in one
        /// expression, which keeps field and collection in step. The order here is the order of
        /// Tables by index. Calling this while tables of these names are present throws, which is
        /// why the deserialization constructor clears first.
        /// </summary>
        private void InitTables() {
            base.Tables.Add(this.tableSecurityPrincipals = new SecurityPrincipalsDataTable());
            base.Tables.Add(this.tableSecurityUsersGroups = new SecurityUsersGroupsDataTable());
            base.Tables.Add(this.tableSecurityRoles = new SecurityRolesDataTable());
            base.Tables.Add(this.tableSecurityRolesPrincipals = new SecurityRolesPrincipalsDataTable());
            base.Tables.Add(this.tableSecurityAttributes = new SecurityAttributesDataTable());
            base.Tables.Add(this.tableSecurityPermissions = new SecurityPermissionsDataTable());
            base.Tables.Add(this.tableSecurityPermissionsDevice = new SecurityPermissionsDeviceDataTable());
            base.Tables.Add(this.tableSecurityPermissionsEnterpriseServer = new SecurityPermissionsEnterpriseServerDataTable());
            base.Tables.Add(this.tableSecurityPermissionsViewGroup = new SecurityPermissionsViewGroupDataTable());
            base.Tables.Add(this.tableSecurityActiveDirectorySyncronization = new SecurityActiveDirectorySyncronizationDataTable());
        }

        /// <summary>
        /// Points every field at the table of its name in Tables. A missing name leaves that field
        /// null. A table under that name that is not of the typed class makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void BindTables() {
            this.tableSecurityPrincipals = (SecurityPrincipalsDataTable)base.Tables["SecurityPrincipals"];
            this.tableSecurityUsersGroups = (SecurityUsersGroupsDataTable)base.Tables["SecurityUsersGroups"];
            this.tableSecurityRoles = (SecurityRolesDataTable)base.Tables["SecurityRoles"];
            this.tableSecurityRolesPrincipals = (SecurityRolesPrincipalsDataTable)base.Tables["SecurityRolesPrincipals"];
            this.tableSecurityAttributes = (SecurityAttributesDataTable)base.Tables["SecurityAttributes"];
            this.tableSecurityPermissions = (SecurityPermissionsDataTable)base.Tables["SecurityPermissions"];
            this.tableSecurityPermissionsDevice = (SecurityPermissionsDeviceDataTable)base.Tables["SecurityPermissionsDevice"];
            this.tableSecurityPermissionsEnterpriseServer = (SecurityPermissionsEnterpriseServerDataTable)base.Tables["SecurityPermissionsEnterpriseServer"];
            this.tableSecurityPermissionsViewGroup = (SecurityPermissionsViewGroupDataTable)base.Tables["SecurityPermissionsViewGroup"];
            this.tableSecurityActiveDirectorySyncronization = (SecurityActiveDirectorySyncronizationDataTable)base.Tables["SecurityActiveDirectorySyncronization"];
        }

        /// <summary>
        /// The base Clone builds a new instance of this class and fills it with copies of the table
        /// schemas, without rows. BindTables then points the clone's fields at the tables its own
        /// collection holds, so its typed properties and its Tables agree.
        /// </summary>
        public override DataSet Clone() {
            SecurityDataset clone = (SecurityDataset)base.Clone();
            clone.BindTables();
            return clone;
        }

        /// <summary>
        /// Returns the cached field. It is null only when BindTables found no table of that name,
        /// and the same holds for the other table properties below.
        /// </summary>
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

        public SecurityPermissionsEnterpriseServerDataTable SecurityPermissionsEnterpriseServer {
            get { return this.tableSecurityPermissionsEnterpriseServer; }
        }

        public SecurityPermissionsViewGroupDataTable SecurityPermissionsViewGroup {
            get { return this.tableSecurityPermissionsViewGroup; }
        }

        public SecurityActiveDirectorySyncronizationDataTable SecurityActiveDirectorySyncronization {
            get { return this.tableSecurityActiveDirectorySyncronization; }
        }

        /// <summary>
        ///Adds LastModified and the named columns to the table and makes the named key columns its
        ///primary key.
        ///</summary>
        private static void InitColumns(DataTable table, string[] key, params object[] namesAndTypes) {
            // LastModified is added first in every table, so it is always column 0 and AddRow's
            // first value always lands in it.
            table.Columns.Add("LastModified", typeof(DateTime));
            // namesAndTypes alternates a column name and its Type, so the loop steps by two. For
            // example, the pair "SID", typeof(string) adds a string column named SID. A non-string
            // name or a non-Type entry throws InvalidCastException on the cast.
            for (int i = 0; i < namesAndTypes.Length; i += 2) {
                table.Columns.Add((string)namesAndTypes[i], (Type)namesAndTypes[i + 1]);
            }
            // Each key name is mapped to a column just added. Setting PrimaryKey makes the key
            // columns unique together and non-null, so an insert with a duplicate or null key
            // throws. With key { "IDRole", "SecurityAttributeID" }, each pair must be unique,
            // while either value alone may repeat.
            table.PrimaryKey = Array.ConvertAll(key, name => table.Columns[name]);
        }

        /// <summary>
        /// Builds a detached row through NewRow, so it is of the table's typed row class. It then
        /// fills the row from values by column position and adds it. Every typed Add method relies
        /// on this positional order, so its parameters must follow the order InitColumns gave the
        /// columns.
        /// </summary>
        private static DataRow AddRow(DataTable table, params object[] values) {
            DataRow row = table.NewRow();
            // ItemArray assigns values[0] to LastModified, values[1] to the first named column,
            // and so on. A value that cannot be converted to its column's type throws
            // ArgumentException, as do more values than columns.
            row.ItemArray = values;
            // Adding checks the primary key. A duplicate key throws ConstraintException here, and
            // the row is not added to the table.
            table.Rows.Add(row);
            return row;
        }

        [global::System.Serializable]
        public partial class SecurityPrincipalsDataTable : TypedTableBase<SecurityPrincipalsRow> {
            /// <summary>
            /// The columns end up as LastModified, SID, Name, DomainUserName, ActiveDirectoryPath,
            /// IsGroup and Enabled, with SID alone as the primary key. Two principals may share a
            /// Name or a DomainUserName, but not a SID.
            /// </summary>
            public SecurityPrincipalsDataTable() {
                this.TableName = "SecurityPrincipals";
                InitColumns(this, new[] { "SID" }, "SID", typeof(string), "Name", typeof(string), "DomainUserName", typeof(string), "ActiveDirectoryPath", typeof(string), "IsGroup", typeof(bool), "Enabled", typeof(bool));
            }

            /// <summary>
            /// Only the base DataTable deserialization runs here. The column-building constructor
            /// is not called, so the table holds whatever schema the serialized data restores.
            /// </summary>
            protected SecurityPrincipalsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            /// <summary>
            /// Counts every entry in Rows, including rows marked Deleted that have not yet been
            /// accepted.
            /// </summary>
            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Rows[index] throws IndexOutOfRangeException outside 0 to Count - 1. The cast
            /// succeeds because NewRowFromBuilder makes every row of this table a
            /// SecurityPrincipalsRow.
            /// </summary>
            public SecurityPrincipalsRow this[int index] {
                get { return (SecurityPrincipalsRow)this.Rows[index]; }
            }

            /// <summary>
            /// Each column accessor looks its column up by name on every call and returns null if
            /// the table has no such column.
            /// </summary>
            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SIDColumn {
                get { return this.Columns["SID"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DomainUserNameColumn {
                get { return this.Columns["DomainUserName"]; }
            }

            public DataColumn ActiveDirectoryPathColumn {
                get { return this.Columns["ActiveDirectoryPath"]; }
            }

            public DataColumn IsGroupColumn {
                get { return this.Columns["IsGroup"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            /// <summary>
            /// The arguments are passed to AddRow in column order: LastModified, SID, Name,
            /// DomainUserName, ActiveDirectoryPath, IsGroup, Enabled. A SID already in the table
            /// throws ConstraintException, and nothing is added.
            /// </summary>
            public SecurityPrincipalsRow AddSecurityPrincipalsRow(DateTime LastModified, string SID, string Name, string DomainUserName, string ActiveDirectoryPath, bool IsGroup, bool Enabled) {
                return (SecurityPrincipalsRow)AddRow(this, LastModified, SID, Name, DomainUserName, ActiveDirectoryPath, IsGroup, Enabled);
            }

            /// <summary>
            /// The row must be detached and made by this table, as NewSecurityPrincipalsRow does. A
            /// row already in a table, or made by another table, makes Rows.Add throw
            /// ArgumentException.
            /// </summary>
            public void AddSecurityPrincipalsRow(SecurityPrincipalsRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The new row is detached, and every column holds DBNull until assigned. Reading a
            /// typed property before setting it throws InvalidCastException, and adding it with SID
            /// unset breaks the non-null key.
            /// </summary>
            public SecurityPrincipalsRow NewSecurityPrincipalsRow() {
                return (SecurityPrincipalsRow)this.NewRow();
            }

            /// <summary>
            /// Rows.Remove detaches the row at once instead of marking it Deleted. GetChanges and
            /// anything that processes deletions will therefore not see it, unlike row.Delete(),
            /// which keeps it as Deleted until AcceptChanges.
            /// </summary>
            public void RemoveSecurityPrincipalsRow(SecurityPrincipalsRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Find uses the primary-key index and returns null when no row matches. The string
            /// match follows the table's CaseSensitive setting, which is false by default, so SIDs
            /// that differ only in letter case find the same row.
            /// </summary>
            public SecurityPrincipalsRow FindBySID(string SID) {
                return (SecurityPrincipalsRow)this.Rows.Find(SID);
            }

            /// <summary>
            /// DataTable.Clone creates its copy through CreateInstance, so the result is a
            /// SecurityPrincipalsDataTable with the schema and no rows.
            /// </summary>
            public override DataTable Clone() {
                return base.Clone();
            }

            /// <summary>
            /// DataTable calls this whenever it needs a new table of the same kind, as Clone and
            /// Copy do, so those copies keep this class.
            /// </summary>
            protected override DataTable CreateInstance() {
                return new SecurityPrincipalsDataTable();
            }

            /// <summary>
            /// Every row this table creates, through NewRow or while loading or merging, comes from
            /// here. That is what lets the typed casts in the indexer, Find and Add methods
            /// succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPrincipalsRow(builder);
            }

            /// <summary>
            /// Tells DataTable which row class to use when it builds arrays of rows for this table.
            /// </summary>
            protected override Type GetRowType() {
                return typeof(SecurityPrincipalsRow);
            }
        }

        public partial class SecurityPrincipalsRow : DataRow {
            /// <summary>
            /// The constructor is internal, so outside this assembly rows are made only by the
            /// table through NewRowFromBuilder.
            /// </summary>
            internal SecurityPrincipalsRow(DataRowBuilder rb) : base(rb) {
            }

            /// <summary>
            /// Each row property reads and writes the column of the same name. The getter casts the
            /// stored object, so a DBNull in that column makes it throw InvalidCastException.
            /// </summary>
            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            public string SID {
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
            /// The getter unboxes a bool. A row added through AddSecurityPrincipalsRow always has
            /// it set, but a row from NewSecurityPrincipalsRow holds DBNull until IsGroup is
            /// assigned.
            /// </summary>
            public bool IsGroup {
                get { return (bool)this["IsGroup"]; }
                set { this["IsGroup"] = value; }
            }

            public bool Enabled {
                get { return (bool)this["Enabled"]; }
                set { this["Enabled"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityUsersGroupsDataTable : TypedTableBase<SecurityUsersGroupsRow> {
            public SecurityUsersGroupsDataTable() {
                this.TableName = "SecurityUsersGroups";
                // The key is the pair of user SID and group SID. One user can be in many groups
                // and one group can hold many users, but each membership is stored only once.
                // LastModified is the only other column.
                InitColumns(this, new[] { "SIDUserPrincipal", "SIDGroupPrincipal" }, "SIDUserPrincipal", typeof(string), "SIDGroupPrincipal", typeof(string));
            }

            /// <summary>
            /// As with every table here, this runs only the base deserialization, and the schema
            /// comes from the serialized data.
            /// </summary>
            protected SecurityUsersGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Index access follows Rows, so a row removed earlier shifts the positions of every
            /// row after it down by one.
            /// </summary>
            public SecurityUsersGroupsRow this[int index] {
                get { return (SecurityUsersGroupsRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SIDUserPrincipalColumn {
                get { return this.Columns["SIDUserPrincipal"]; }
            }

            public DataColumn SIDGroupPrincipalColumn {
                get { return this.Columns["SIDGroupPrincipal"]; }
            }

            /// <summary>
            /// For example, adding ("u1", "g1") twice throws ConstraintException on the second
            /// call, while ("u1", "g2") is accepted as a second membership of the same user.
            /// </summary>
            public SecurityUsersGroupsRow AddSecurityUsersGroupsRow(DateTime LastModified, string SIDUserPrincipal, string SIDGroupPrincipal) {
                return (SecurityUsersGroupsRow)AddRow(this, LastModified, SIDUserPrincipal, SIDGroupPrincipal);
            }

            /// <summary>
            /// Accepts only a detached row made by this table, with both SID columns set before the
            /// call.
            /// </summary>
            public void AddSecurityUsersGroupsRow(SecurityUsersGroupsRow row) {
                this.Rows.Add(row);
            }

            public SecurityUsersGroupsRow NewSecurityUsersGroupsRow() {
                return (SecurityUsersGroupsRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the membership row at once. Nothing marks it Deleted, so change tracking
            /// does not record the removal.
            /// </summary>
            public void RemoveSecurityUsersGroupsRow(SecurityUsersGroupsRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The arguments go to Find in key order, user first. Swapping them looks for the group
            /// as a member of the user and normally returns null.
            /// </summary>
            public SecurityUsersGroupsRow FindBySIDUserPrincipalSIDGroupPrincipal(string SIDUserPrincipal, string SIDGroupPrincipal) {
                return (SecurityUsersGroupsRow)this.Rows.Find(new object[] { SIDUserPrincipal, SIDGroupPrincipal });
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityUsersGroupsDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityUsersGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityUsersGroupsRow);
            }
        }

        public partial class SecurityUsersGroupsRow : DataRow {
            internal SecurityUsersGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            /// <summary>
            /// Both SID getters cast to string and throw InvalidCastException while the column
            /// still holds DBNull.
            /// </summary>
            public string SIDUserPrincipal {
                get { return (string)this["SIDUserPrincipal"]; }
                set { this["SIDUserPrincipal"] = value; }
            }

            public string SIDGroupPrincipal {
                get { return (string)this["SIDGroupPrincipal"]; }
                set { this["SIDGroupPrincipal"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityRolesDataTable : TypedTableBase<SecurityRolesRow> {
            public SecurityRolesDataTable() {
                this.TableName = "SecurityRoles";
                // IDRole alone is the key. Name has no unique constraint, so two roles may share a
                // name but never an IDRole.
                InitColumns(this, new[] { "IDRole" }, "IDRole", typeof(string), "Name", typeof(string), "Description", typeof(string), "Builtin", typeof(bool), "Enabled", typeof(bool));
            }

            protected SecurityRolesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// The cast is safe for every stored row because the table creates only
            /// SecurityRolesRow instances.
            /// </summary>
            public SecurityRolesRow this[int index] {
                get { return (SecurityRolesRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltinColumn {
                get { return this.Columns["Builtin"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            /// <summary>
            /// The arguments map to LastModified, IDRole, Name, Description, Builtin, Enabled in
            /// that order. An IDRole already present throws ConstraintException.
            /// </summary>
            public SecurityRolesRow AddSecurityRolesRow(DateTime LastModified, string IDRole, string Name, string Description, bool Builtin, bool Enabled) {
                return (SecurityRolesRow)AddRow(this, LastModified, IDRole, Name, Description, Builtin, Enabled);
            }

            public void AddSecurityRolesRow(SecurityRolesRow row) {
                this.Rows.Add(row);
            }

            public SecurityRolesRow NewSecurityRolesRow() {
                return (SecurityRolesRow)this.NewRow();
            }

            /// <summary>
            /// Removing a role does not touch SecurityRolesPrincipals or the permission tables. The
            /// DataSet defines no relations, so rows there that name this IDRole stay where they
            /// are.
            /// </summary>
            public void RemoveSecurityRolesRow(SecurityRolesRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Returns null when no role has this IDRole. As with every string key here, the match
            /// ignores letter case while CaseSensitive is false.
            /// </summary>
            public SecurityRolesRow FindByIDRole(string IDRole) {
                return (SecurityRolesRow)this.Rows.Find(IDRole);
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityRolesDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityRolesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityRolesRow);
            }
        }

        public partial class SecurityRolesRow : DataRow {
            internal SecurityRolesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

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
            /// Builtin and Enabled unbox bools, so they throw InvalidCastException on a row whose
            /// flag was never set.
            /// </summary>
            public bool Builtin {
                get { return (bool)this["Builtin"]; }
                set { this["Builtin"] = value; }
            }

            public bool Enabled {
                get { return (bool)this["Enabled"]; }
                set { this["Enabled"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityRolesPrincipalsDataTable : TypedTableBase<SecurityRolesPrincipalsRow> {
            public SecurityRolesPrincipalsDataTable() {
                this.TableName = "SecurityRolesPrincipals";
                // The key is (SIDPrincipal, IDRole), principal first. A principal therefore holds
                // each role at most once, and a role may have any number of principals.
                InitColumns(this, new[] { "SIDPrincipal", "IDRole" }, "SIDPrincipal", typeof(string), "IDRole", typeof(string));
            }

            protected SecurityRolesPrincipalsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityRolesPrincipalsRow this[int index] {
                get { return (SecurityRolesPrincipalsRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SIDPrincipalColumn {
                get { return this.Columns["SIDPrincipal"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            /// <summary>
            /// Adding the same principal and role twice throws ConstraintException. Neither value
            /// is checked against SecurityPrincipals or SecurityRoles, since no relation links the
            /// tables.
            /// </summary>
            public SecurityRolesPrincipalsRow AddSecurityRolesPrincipalsRow(DateTime LastModified, string SIDPrincipal, string IDRole) {
                return (SecurityRolesPrincipalsRow)AddRow(this, LastModified, SIDPrincipal, IDRole);
            }

            public void AddSecurityRolesPrincipalsRow(SecurityRolesPrincipalsRow row) {
                this.Rows.Add(row);
            }

            public SecurityRolesPrincipalsRow NewSecurityRolesPrincipalsRow() {
                return (SecurityRolesPrincipalsRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the assignment at once, without leaving a Deleted row behind.
            /// </summary>
            public void RemoveSecurityRolesPrincipalsRow(SecurityRolesPrincipalsRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The argument order is principal then role, which is the reverse of
            /// SecurityPermissions, where the role comes first.
            /// </summary>
            public SecurityRolesPrincipalsRow FindBySIDPrincipalIDRole(string SIDPrincipal, string IDRole) {
                return (SecurityRolesPrincipalsRow)this.Rows.Find(new object[] { SIDPrincipal, IDRole });
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityRolesPrincipalsDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityRolesPrincipalsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityRolesPrincipalsRow);
            }
        }

        public partial class SecurityRolesPrincipalsRow : DataRow {
            internal SecurityRolesPrincipalsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            public string SIDPrincipal {
                get { return (string)this["SIDPrincipal"]; }
                set { this["SIDPrincipal"] = value; }
            }

            /// <summary>
            /// The IDRole here is a plain string. Finding the role itself needs
            /// SecurityRoles.FindByIDRole with this value.
            /// </summary>
            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityAttributesDataTable : TypedTableBase<SecurityAttributesRow> {
            public SecurityAttributesDataTable() {
                this.TableName = "SecurityAttributes";
                // SecurityAttributeID is the key. HasObject is a bool and DisplayOrder is the only
                // int column in the DataSet, while Definition and SecurityType are plain strings.
                InitColumns(this, new[] { "SecurityAttributeID" }, "SecurityAttributeID", typeof(string), "Name", typeof(string), "Description", typeof(string), "ParentSecurityAttributeName", typeof(string), "SecurityType", typeof(string), "HasObject", typeof(bool), "DisplayOrder", typeof(int), "Definition", typeof(string));
            }

            protected SecurityAttributesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Follows Rows order, which is insertion order and not DisplayOrder. Callers that want
            /// the display order must sort by it themselves.
            /// </summary>
            public SecurityAttributesRow this[int index] {
                get { return (SecurityAttributesRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SecurityAttributeIDColumn {
                get { return this.Columns["SecurityAttributeID"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn ParentSecurityAttributeNameColumn {
                get { return this.Columns["ParentSecurityAttributeName"]; }
            }

            public DataColumn SecurityTypeColumn {
                get { return this.Columns["SecurityType"]; }
            }

            public DataColumn HasObjectColumn {
                get { return this.Columns["HasObject"]; }
            }

            public DataColumn DisplayOrderColumn {
                get { return this.Columns["DisplayOrder"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            /// <summary>
            /// The nine arguments map to the nine columns in order. DisplayOrder arrives as an int,
            /// matching its column type, so ItemArray stores it without conversion.
            /// </summary>
            public SecurityAttributesRow AddSecurityAttributesRow(DateTime LastModified, string SecurityAttributeID, string Name, string Description, string ParentSecurityAttributeName, string SecurityType, bool HasObject, int DisplayOrder, string Definition) {
                return (SecurityAttributesRow)AddRow(this, LastModified, SecurityAttributeID, Name, Description, ParentSecurityAttributeName, SecurityType, HasObject, DisplayOrder, Definition);
            }

            public void AddSecurityAttributesRow(SecurityAttributesRow row) {
                this.Rows.Add(row);
            }

            public SecurityAttributesRow NewSecurityAttributesRow() {
                return (SecurityAttributesRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the attribute row at once. Permission rows that name the same
            /// SecurityAttributeID are left unchanged.
            /// </summary>
            public void RemoveSecurityAttributesRow(SecurityAttributesRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Returns null when no attribute has this ID.
            /// </summary>
            public SecurityAttributesRow FindBySecurityAttributeID(string SecurityAttributeID) {
                return (SecurityAttributesRow)this.Rows.Find(SecurityAttributeID);
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityAttributesDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityAttributesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityAttributesRow);
            }
        }

        public partial class SecurityAttributesRow : DataRow {
            internal SecurityAttributesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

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

            /// <summary>
            /// ParentSecurityAttributeName is stored as a plain string with no constraint tying it
            /// to another row's Name.
            /// </summary>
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
            /// Unboxes an int. Like every other typed getter, it throws InvalidCastException while
            /// the column holds DBNull.
            /// </summary>
            public int DisplayOrder {
                get { return (int)this["DisplayOrder"]; }
                set { this["DisplayOrder"] = value; }
            }

            public string Definition {
                get { return (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityPermissionsDataTable : TypedTableBase<SecurityPermissionsRow> {
            public SecurityPermissionsDataTable() {
                this.TableName = "SecurityPermissions";
                // The key is (IDRole, SecurityAttributeID), with one string Value per pair. A role
                // therefore has at most one general value per attribute. For example, ("r1", "a1")
                // may exist once, and ("r1", "a2") is a separate row.
                InitColumns(this, new[] { "IDRole", "SecurityAttributeID" }, "IDRole", typeof(string), "SecurityAttributeID", typeof(string), "Value", typeof(string));
            }

            protected SecurityPermissionsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsRow this[int index] {
                get { return (SecurityPermissionsRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn SecurityAttributeIDColumn {
                get { return this.Columns["SecurityAttributeID"]; }
            }

            public DataColumn ValueColumn {
                get { return this.Columns["Value"]; }
            }

            /// <summary>
            /// The arguments map to LastModified, IDRole, SecurityAttributeID, Value. A second row
            /// for the same role and attribute throws ConstraintException; to change an existing
            /// value, find the row and set Value.
            /// </summary>
            public SecurityPermissionsRow AddSecurityPermissionsRow(DateTime LastModified, string IDRole, string SecurityAttributeID, string Value) {
                return (SecurityPermissionsRow)AddRow(this, LastModified, IDRole, SecurityAttributeID, Value);
            }

            public void AddSecurityPermissionsRow(SecurityPermissionsRow row) {
                this.Rows.Add(row);
            }

            public SecurityPermissionsRow NewSecurityPermissionsRow() {
                return (SecurityPermissionsRow)this.NewRow();
            }

            public void RemoveSecurityPermissionsRow(SecurityPermissionsRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The arguments go to Find in key order, role first, and it returns null when that
            /// role has no row for the attribute.
            /// </summary>
            public SecurityPermissionsRow FindByIDRoleSecurityAttributeID(string IDRole, string SecurityAttributeID) {
                return (SecurityPermissionsRow)this.Rows.Find(new object[] { IDRole, SecurityAttributeID });
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityPermissionsDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsRow);
            }
        }

        public partial class SecurityPermissionsRow : DataRow {
            internal SecurityPermissionsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            /// <summary>
            /// Value is an unconstrained string.
            /// </summary>
            public string Value {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityPermissionsDeviceDataTable : TypedTableBase<SecurityPermissionsDeviceRow> {
            public SecurityPermissionsDeviceDataTable() {
                this.TableName = "SecurityPermissionsDevice";
                // The key order is SecurityAttributeID, IDRole, IDDevice, attribute first, unlike
                // SecurityPermissions. The same attribute and role may hold a different Value for
                // every device.
                InitColumns(this, new[] { "SecurityAttributeID", "IDRole", "IDDevice" }, "SecurityAttributeID", typeof(string), "IDRole", typeof(string), "IDDevice", typeof(string), "Value", typeof(string));
            }

            protected SecurityPermissionsDeviceDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsDeviceRow this[int index] {
                get { return (SecurityPermissionsDeviceRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SecurityAttributeIDColumn {
                get { return this.Columns["SecurityAttributeID"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn ValueColumn {
                get { return this.Columns["Value"]; }
            }

            /// <summary>
            /// The arguments map to LastModified, SecurityAttributeID, IDRole, IDDevice, Value in
            /// that order. A repeated triple throws ConstraintException.
            /// </summary>
            public SecurityPermissionsDeviceRow AddSecurityPermissionsDeviceRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDDevice, string Value) {
                return (SecurityPermissionsDeviceRow)AddRow(this, LastModified, SecurityAttributeID, IDRole, IDDevice, Value);
            }

            public void AddSecurityPermissionsDeviceRow(SecurityPermissionsDeviceRow row) {
                this.Rows.Add(row);
            }

            public SecurityPermissionsDeviceRow NewSecurityPermissionsDeviceRow() {
                return (SecurityPermissionsDeviceRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the device permission at once, leaving no Deleted row for change tracking.
            /// </summary>
            public void RemoveSecurityPermissionsDeviceRow(SecurityPermissionsDeviceRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The arguments must follow the key order, attribute, then role, then device. Passing
            /// the role first finds nothing unless the strings happen to coincide.
            /// </summary>
            public SecurityPermissionsDeviceRow FindBySecurityAttributeIDIDRoleIDDevice(string SecurityAttributeID, string IDRole, string IDDevice) {
                return (SecurityPermissionsDeviceRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDDevice });
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityPermissionsDeviceDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsDeviceRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsDeviceRow);
            }
        }

        public partial class SecurityPermissionsDeviceRow : DataRow {
            internal SecurityPermissionsDeviceRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            /// <summary>
            /// IDDevice is a plain string.
            /// </summary>
            public string IDDevice {
                get { return (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string Value {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityPermissionsEnterpriseServerDataTable : TypedTableBase<SecurityPermissionsEnterpriseServerRow> {
            public SecurityPermissionsEnterpriseServerDataTable() {
                this.TableName = "SecurityPermissionsEnterpriseServer";
                // The key order is SecurityAttributeID, IDRole, IDEnterpriseServer, following the
                // same pattern as the device table, with one Value for each attribute, role and
                // server.
                InitColumns(this, new[] { "SecurityAttributeID", "IDRole", "IDEnterpriseServer" }, "SecurityAttributeID", typeof(string), "IDRole", typeof(string), "IDEnterpriseServer", typeof(string), "Value", typeof(string));
            }

            protected SecurityPermissionsEnterpriseServerDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsEnterpriseServerRow this[int index] {
                get { return (SecurityPermissionsEnterpriseServerRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SecurityAttributeIDColumn {
                get { return this.Columns["SecurityAttributeID"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn IDEnterpriseServerColumn {
                get { return this.Columns["IDEnterpriseServer"]; }
            }

            public DataColumn ValueColumn {
                get { return this.Columns["Value"]; }
            }

            /// <summary>
            /// The arguments map to the columns in order after LastModified, attribute first.
            /// Reusing an attribute, role and server triple throws ConstraintException.
            /// </summary>
            public SecurityPermissionsEnterpriseServerRow AddSecurityPermissionsEnterpriseServerRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDEnterpriseServer, string Value) {
                return (SecurityPermissionsEnterpriseServerRow)AddRow(this, LastModified, SecurityAttributeID, IDRole, IDEnterpriseServer, Value);
            }

            public void AddSecurityPermissionsEnterpriseServerRow(SecurityPermissionsEnterpriseServerRow row) {
                this.Rows.Add(row);
            }

            public SecurityPermissionsEnterpriseServerRow NewSecurityPermissionsEnterpriseServerRow() {
                return (SecurityPermissionsEnterpriseServerRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the row at once. Rows in the other permission tables are unaffected.
            /// </summary>
            public void RemoveSecurityPermissionsEnterpriseServerRow(SecurityPermissionsEnterpriseServerRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Returns null when no row has exactly this attribute, role and server. Letter case in
            /// the strings is ignored while CaseSensitive is false.
            /// </summary>
            public SecurityPermissionsEnterpriseServerRow FindBySecurityAttributeIDIDRoleIDEnterpriseServer(string SecurityAttributeID, string IDRole, string IDEnterpriseServer) {
                return (SecurityPermissionsEnterpriseServerRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDEnterpriseServer });
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityPermissionsEnterpriseServerDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsEnterpriseServerRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsEnterpriseServerRow);
            }
        }

        public partial class SecurityPermissionsEnterpriseServerRow : DataRow {
            internal SecurityPermissionsEnterpriseServerRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDEnterpriseServer {
                get { return (string)this["IDEnterpriseServer"]; }
                set { this["IDEnterpriseServer"] = value; }
            }

            /// <summary>
            /// Reading Value on a row created by NewSecurityPermissionsEnterpriseServerRow before
            /// it is set throws InvalidCastException.
            /// </summary>
            public string Value {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityPermissionsViewGroupDataTable : TypedTableBase<SecurityPermissionsViewGroupRow> {
            public SecurityPermissionsViewGroupDataTable() {
                this.TableName = "SecurityPermissionsViewGroup";
                // The key order is SecurityAttributeID, IDRole, IDViewGroup, so each attribute and
                // role may hold one Value per view group.
                InitColumns(this, new[] { "SecurityAttributeID", "IDRole", "IDViewGroup" }, "SecurityAttributeID", typeof(string), "IDRole", typeof(string), "IDViewGroup", typeof(string), "Value", typeof(string));
            }

            protected SecurityPermissionsViewGroupDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsViewGroupRow this[int index] {
                get { return (SecurityPermissionsViewGroupRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn SecurityAttributeIDColumn {
                get { return this.Columns["SecurityAttributeID"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn IDViewGroupColumn {
                get { return this.Columns["IDViewGroup"]; }
            }

            public DataColumn ValueColumn {
                get { return this.Columns["Value"]; }
            }

            /// <summary>
            /// The arguments map to LastModified, SecurityAttributeID, IDRole, IDViewGroup, Value.
            /// A repeated attribute, role and view group triple throws ConstraintException, and the
            /// table is left unchanged.
            /// </summary>
            public SecurityPermissionsViewGroupRow AddSecurityPermissionsViewGroupRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDViewGroup, string Value) {
                return (SecurityPermissionsViewGroupRow)AddRow(this, LastModified, SecurityAttributeID, IDRole, IDViewGroup, Value);
            }

            public void AddSecurityPermissionsViewGroupRow(SecurityPermissionsViewGroupRow row) {
                this.Rows.Add(row);
            }

            public SecurityPermissionsViewGroupRow NewSecurityPermissionsViewGroupRow() {
                return (SecurityPermissionsViewGroupRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the row at once, with no Deleted state left behind.
            /// </summary>
            public void RemoveSecurityPermissionsViewGroupRow(SecurityPermissionsViewGroupRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The arguments follow the key order, attribute first, and the method returns null
            /// when there is no match.
            /// </summary>
            public SecurityPermissionsViewGroupRow FindBySecurityAttributeIDIDRoleIDViewGroup(string SecurityAttributeID, string IDRole, string IDViewGroup) {
                return (SecurityPermissionsViewGroupRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDViewGroup });
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityPermissionsViewGroupDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsViewGroupRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsViewGroupRow);
            }
        }

        public partial class SecurityPermissionsViewGroupRow : DataRow {
            internal SecurityPermissionsViewGroupRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

            public string SecurityAttributeID {
                get { return (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            /// <summary>
            /// IDViewGroup is a plain string.
            /// </summary>
            public string IDViewGroup {
                get { return (string)this["IDViewGroup"]; }
                set { this["IDViewGroup"] = value; }
            }

            public string Value {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }
        }

        [global::System.Serializable]
        public partial class SecurityActiveDirectorySyncronizationDataTable : TypedTableBase<SecurityActiveDirectorySyncronizationRow> {
            public SecurityActiveDirectorySyncronizationDataTable() {
                this.TableName = "SecurityActiveDirectorySyncronization";
                // IDSync alone is the key. ActiveDirectoryPath, Name and IsGroup carry no
                // constraint, so two sync rows may share a path as long as their IDSync values
                // differ.
                InitColumns(this, new[] { "IDSync" }, "IDSync", typeof(string), "ActiveDirectoryPath", typeof(string), "Name", typeof(string), "IsGroup", typeof(bool));
            }

            protected SecurityActiveDirectorySyncronizationDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// The index follows Rows order, which is insertion order for rows added here.
            /// </summary>
            public SecurityActiveDirectorySyncronizationRow this[int index] {
                get { return (SecurityActiveDirectorySyncronizationRow)this.Rows[index]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDSyncColumn {
                get { return this.Columns["IDSync"]; }
            }

            public DataColumn ActiveDirectoryPathColumn {
                get { return this.Columns["ActiveDirectoryPath"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn IsGroupColumn {
                get { return this.Columns["IsGroup"]; }
            }

            /// <summary>
            /// The arguments map to LastModified, IDSync, ActiveDirectoryPath, Name, IsGroup.
            /// Unlike SecurityPrincipals, where IsGroup comes after the path columns, the Name
            /// column here follows ActiveDirectoryPath.
            /// </summary>
            public SecurityActiveDirectorySyncronizationRow AddSecurityActiveDirectorySyncronizationRow(DateTime LastModified, string IDSync, string ActiveDirectoryPath, string Name, bool IsGroup) {
                return (SecurityActiveDirectorySyncronizationRow)AddRow(this, LastModified, IDSync, ActiveDirectoryPath, Name, IsGroup);
            }

            public void AddSecurityActiveDirectorySyncronizationRow(SecurityActiveDirectorySyncronizationRow row) {
                this.Rows.Add(row);
            }

            public SecurityActiveDirectorySyncronizationRow NewSecurityActiveDirectorySyncronizationRow() {
                return (SecurityActiveDirectorySyncronizationRow)this.NewRow();
            }

            /// <summary>
            /// Detaches the sync row at once. A principal in SecurityPrincipals with the same
            /// ActiveDirectoryPath is left unchanged.
            /// </summary>
            public void RemoveSecurityActiveDirectorySyncronizationRow(SecurityActiveDirectorySyncronizationRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Returns null when no row has this IDSync.
            /// </summary>
            public SecurityActiveDirectorySyncronizationRow FindByIDSync(string IDSync) {
                return (SecurityActiveDirectorySyncronizationRow)this.Rows.Find(IDSync);
            }

            public override DataTable Clone() {
                return base.Clone();
            }

            protected override DataTable CreateInstance() {
                return new SecurityActiveDirectorySyncronizationDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityActiveDirectorySyncronizationRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityActiveDirectorySyncronizationRow);
            }
        }

        public partial class SecurityActiveDirectorySyncronizationRow : DataRow {
            internal SecurityActiveDirectorySyncronizationRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return (DateTime)this["LastModified"]; }
                set { this["LastModified"] = value; }
            }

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
            /// The getter unboxes a bool and throws InvalidCastException on a row whose IsGroup was
            /// never assigned.
            /// </summary>
            public bool IsGroup {
                get { return (bool)this["IsGroup"]; }
                set { this["IsGroup"] = value; }
            }
        }
    }
}
