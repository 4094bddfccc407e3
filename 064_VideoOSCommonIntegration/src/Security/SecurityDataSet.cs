/*
 * Holds the security configuration as eleven typed tables inside one DataSet. The constructor
 * builds every table with its columns and primary key through InitTables, and the typed properties
 * return the fields that InitTables or BindTables set. Each table class follows one pattern: a
 * constructor that fixes the column order and key, column accessors, lookups by position and by
 * key, and Add helpers whose value arrays follow the column order. Each row class reads and writes
 * its columns by name. Clone and the deserializing constructor rebuild the tables, so the typed
 * fields must point at the tables the set actually holds before they are used.
 */
namespace VideoOS.Common.Integration.Security {
    using System;
    using System.Data;

    /// <summary>
    ///Represents a strongly typed in-memory cache of the security configuration: roles and their members
    ///(identities), security attributes, the permissions of roles on devices, enterprise servers, view groups
    ///and matrix, and group access entries. Each table has the columns, keys, relations and row properties
    ///that the security classes use.
    ///</summary>
    [global::System.Serializable]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecurityDataSet : global::System.Data.DataSet {
        /// <summary>
        /// Each field holds one table so that the properties need no lookup by name. Only
        /// InitTables and BindTables assign these fields, and each must leave them matching what
        /// base.Tables holds.
        /// </summary>
        private SecurityAttributesDataTable tableSecurityAttributes;
        private SecurityGroupAccessEntryDataTable tableSecurityGroupAccessEntry;
        private SecurityIdentityDataTable tableSecurityIdentity;
        private SecurityPermissionsDataTable tableSecurityPermissions;
        private SecurityPermissionsDeviceDataTable tableSecurityPermissionsDevice;
        private SecurityPermissionsEnterpriseServerDataTable tableSecurityPermissionsEnterpriseServer;
        private SecurityPermissionsViewGroupDataTable tableSecurityPermissionsViewGroup;
        private SecurityPermissionsMatrixDataTable tableSecurityPermissionsMatrix;
        private SecurityRolesDataTable tableSecurityRoles;
        private SecurityRolesIdentityDataTable tableSecurityRolesIdentity;
        private TimeProfileDefaultRoleRelationDataTable tableTimeProfileDefaultRoleRelation;

        public SecurityDataSet() {
            // DataSetName and Namespace become the root element name and the XML namespace when
            // the set is written to or read from XML.
            this.DataSetName = "SecurityDataSet";
            this.Namespace = "http://www.tempuri.org/SecurityDataSet.xsd";
            this.InitTables();
        }

        /// <summary>
        /// The serialization runtime calls this constructor when a SecurityDataSet is deserialized.
        /// </summary>
        protected SecurityDataSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context, false) {
            // The base constructor reads the serialized schema and rows into untyped tables;
            // they are read again into the typed tables.
            DataSet serialized = new DataSet();
            // Copy takes each table's schema and rows, row states included, because the originals
            // are removed from the set just below.
            foreach (DataTable table in this.Tables) {
                serialized.Tables.Add(table.Copy());
            }
            // The untyped tables must go first, because the collection rejects a second table with
            // the same name when InitTables adds the typed one.
            this.Tables.Clear();
            this.Relations.Clear();
            this.InitTables();
            // preserveChanges false takes the serialized values as they stand.
            // MissingSchemaAction.Ignore drops serialized tables or columns that the typed schema
            // does not have, instead of adding them.
            this.Merge(serialized, false, MissingSchemaAction.Ignore);
        }

        /// <summary>
        /// Each table is stored in its field within the same expression that adds it, so the field
        /// and the collection always hold the same instance. Tables are added in a fixed order,
        /// which sets their index in Tables.
        /// </summary>
        private void InitTables() {
            base.Tables.Add(this.tableSecurityAttributes = new SecurityAttributesDataTable());
            base.Tables.Add(this.tableSecurityGroupAccessEntry = new SecurityGroupAccessEntryDataTable());
            base.Tables.Add(this.tableSecurityIdentity = new SecurityIdentityDataTable());
            base.Tables.Add(this.tableSecurityPermissions = new SecurityPermissionsDataTable());
            base.Tables.Add(this.tableSecurityPermissionsDevice = new SecurityPermissionsDeviceDataTable());
            base.Tables.Add(this.tableSecurityPermissionsEnterpriseServer = new SecurityPermissionsEnterpriseServerDataTable());
            base.Tables.Add(this.tableSecurityPermissionsViewGroup = new SecurityPermissionsViewGroupDataTable());
            base.Tables.Add(this.tableSecurityPermissionsMatrix = new SecurityPermissionsMatrixDataTable());
            base.Tables.Add(this.tableSecurityRoles = new SecurityRolesDataTable());
            base.Tables.Add(this.tableSecurityRolesIdentity = new SecurityRolesIdentityDataTable());
            base.Tables.Add(this.tableTimeProfileDefaultRoleRelation = new TimeProfileDefaultRoleRelationDataTable());
        }

        /// <summary>
        /// Every table property just returns its field. The fields of a copy made by Clone are
        /// correct only because Clone calls BindTables.
        /// </summary>
        public SecurityAttributesDataTable SecurityAttributes {
            get { return this.tableSecurityAttributes; }
        }

        public SecurityGroupAccessEntryDataTable SecurityGroupAccessEntry {
            get { return this.tableSecurityGroupAccessEntry; }
        }

        public SecurityIdentityDataTable SecurityIdentity {
            get { return this.tableSecurityIdentity; }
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

        public SecurityPermissionsMatrixDataTable SecurityPermissionsMatrix {
            get { return this.tableSecurityPermissionsMatrix; }
        }

        public SecurityRolesDataTable SecurityRoles {
            get { return this.tableSecurityRoles; }
        }

        public SecurityRolesIdentityDataTable SecurityRolesIdentity {
            get { return this.tableSecurityRolesIdentity; }
        }

        public TimeProfileDefaultRoleRelationDataTable TimeProfileDefaultRoleRelation {
            get { return this.tableTimeProfileDefaultRoleRelation; }
        }

        /// <summary>The changed rows, as a data set of this type (null when nothing changed).</summary>
        public new SecurityDataSet GetChanges() {
            // The base builds its result by cloning this set, which goes through the overridden
            // Clone, so the result is a SecurityDataSet with bound tables and the cast holds.
            return (SecurityDataSet)base.GetChanges();
        }

        /// <summary>The rows in the given states, as a data set of this type (null when there are none).</summary>
        public new SecurityDataSet GetChanges(DataRowState rowStates) {
            // The same cast applies here; for example, DataRowState.Added | DataRowState.Modified
            // returns only new and edited rows.
            return (SecurityDataSet)base.GetChanges(rowStates);
        }

        public override DataSet Clone() {
            // The base copies the schema and no rows, and builds the copy's tables itself, so the
            // copy's typed fields must be set again from those tables.
            SecurityDataSet clone = (SecurityDataSet)base.Clone();
            clone.BindTables();
            return clone;
        }

        /// <summary>
        /// Each table is looked up by name and cast. A table missing from the collection leaves its
        /// field null, and a table of another class throws InvalidCastException.
        /// </summary>
        private void BindTables() {
            this.tableSecurityAttributes = (SecurityAttributesDataTable)base.Tables["SecurityAttributes"];
            this.tableSecurityGroupAccessEntry = (SecurityGroupAccessEntryDataTable)base.Tables["SecurityGroupAccessEntry"];
            this.tableSecurityIdentity = (SecurityIdentityDataTable)base.Tables["SecurityIdentity"];
            this.tableSecurityPermissions = (SecurityPermissionsDataTable)base.Tables["SecurityPermissions"];
            this.tableSecurityPermissionsDevice = (SecurityPermissionsDeviceDataTable)base.Tables["SecurityPermissionsDevice"];
            this.tableSecurityPermissionsEnterpriseServer = (SecurityPermissionsEnterpriseServerDataTable)base.Tables["SecurityPermissionsEnterpriseServer"];
            this.tableSecurityPermissionsViewGroup = (SecurityPermissionsViewGroupDataTable)base.Tables["SecurityPermissionsViewGroup"];
            this.tableSecurityPermissionsMatrix = (SecurityPermissionsMatrixDataTable)base.Tables["SecurityPermissionsMatrix"];
            this.tableSecurityRoles = (SecurityRolesDataTable)base.Tables["SecurityRoles"];
            this.tableSecurityRolesIdentity = (SecurityRolesIdentityDataTable)base.Tables["SecurityRolesIdentity"];
            this.tableTimeProfileDefaultRoleRelation = (TimeProfileDefaultRoleRelationDataTable)base.Tables["TimeProfileDefaultRoleRelation"];
        }

        public partial class SecurityAttributesDataTable : TypedTableBase<SecurityAttributesRow> {
            /// <summary>
            /// The column order fixed here is the order that ItemArray in AddSecurityAttributesRow
            /// follows; SecurityAttributeID is the last of the twelve columns.
            /// </summary>
            public SecurityAttributesDataTable() {
                this.TableName = "SecurityAttributes";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("DisplayName", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("ParentSecurityAttributeName", typeof(string));
                this.Columns.Add("SecurityType", typeof(string));
                this.Columns.Add("HasObject", typeof(bool));
                this.Columns.Add("DisplayOrder", typeof(int));
                this.Columns.Add("Definition", typeof(string));
                this.Columns.Add("TimeProfileBased", typeof(bool));
                this.Columns.Add("TimeBackwardBased", typeof(bool));
                this.Columns.Add("SecurityAttributeID", typeof(string));
                // Setting the key makes Name unique and non-null. Adding a row with a duplicate
                // name throws ConstraintException, and adding one with a null name throws
                // NoNullAllowedException.
                this.PrimaryKey = new DataColumn[] { this.Columns["Name"] };
            }

            /// <summary>
            /// Each column accessor looks the column up by name on every call and returns null if
            /// no column has that name.
            /// </summary>
            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DisplayNameColumn {
                get { return this.Columns["DisplayName"]; }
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

            public DataColumn TimeProfileBasedColumn {
                get { return this.Columns["TimeProfileBased"]; }
            }

            public DataColumn TimeBackwardBasedColumn {
                get { return this.Columns["TimeBackwardBased"]; }
            }

            public DataColumn SecurityAttributeIDColumn {
                get { return this.Columns["SecurityAttributeID"]; }
            }

            /// <summary>
            /// Rows.Count includes rows marked Deleted until AcceptChanges removes them, so the
            /// count can be higher than the number of live rows.
            /// </summary>
            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// The index is a position in Rows and may point at a Deleted row, whose field values
            /// can no longer be read.
            /// </summary>
            public SecurityAttributesRow this[int index] {
                get { return (SecurityAttributesRow)this.Rows[index]; }
            }

            /// <summary>
            /// The new row carries the table's columns, but it is detached and holds default values
            /// until it is added.
            /// </summary>
            public SecurityAttributesRow NewSecurityAttributesRow() {
                return (SecurityAttributesRow)this.NewRow();
            }

            /// <summary>
            /// Adding attaches the row with state Added and raises RowChanged, which DataChanged
            /// forwards when it has handlers.
            /// </summary>
            public void AddSecurityAttributesRow(SecurityAttributesRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// ItemArray fills columns by position, so Name lands in the second column. The eleven
            /// values fill LastModified through TimeBackwardBased and leave SecurityAttributeID at
            /// its default.
            /// </summary>
            public SecurityAttributesRow AddSecurityAttributesRow(DateTime LastModified, string Name, string DisplayName, string Description, string ParentSecurityAttributeName, string SecurityType, bool HasObject, int DisplayOrder, string Definition, bool TimeProfileBased, bool TimeBackwardBased) {
                SecurityAttributesRow row = this.NewSecurityAttributesRow();
                row.ItemArray = new object[] { LastModified, Name, DisplayName, Description, ParentSecurityAttributeName, SecurityType, HasObject, DisplayOrder, Definition, TimeProfileBased, TimeBackwardBased };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Rows.Remove deletes the row and accepts the deletion in one step, so no Deleted row
            /// remains for GetChanges to report.
            /// </summary>
            public void RemoveSecurityAttributesRow(SecurityAttributesRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The lookup uses the primary key, so it finds at most one row and returns null when
            /// none matches.
            /// </summary>
            public SecurityAttributesRow FindByName(string Name) {
                return (SecurityAttributesRow)this.Rows.Find(Name);
            }

            /// <summary>
            /// The base table calls this for every row it creates, whether through NewRow, a load
            /// or a merge, so every row here is a SecurityAttributesRow and the casts above hold.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityAttributesRow(builder);
            }

            /// <summary>
            /// Tells the base table which row class this table uses when it builds arrays of rows.
            /// </summary>
            protected override Type GetRowType() {
                return typeof(SecurityAttributesRow);
            }
        }

        public partial class SecurityAttributesRow : DataRow {
            /// <summary>
            /// The constructor is internal, so rows come only from the table's row creation and are
            /// always bound to its columns.
            /// </summary>
            internal SecurityAttributesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                // Field<DateTime> throws InvalidCastException when the column holds DBNull, so a
                // value must be set before LastModified is read.
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string Name {
                // The string getters turn DBNull into null, so callers test for null rather than
                // DBNull.
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string DisplayName {
                get { return this.IsNull("DisplayName") ? null : (string)this["DisplayName"]; }
                set { this["DisplayName"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string ParentSecurityAttributeName {
                get { return this.IsNull("ParentSecurityAttributeName") ? null : (string)this["ParentSecurityAttributeName"]; }
                set { this["ParentSecurityAttributeName"] = value; }
            }

            public string SecurityType {
                get { return this.IsNull("SecurityType") ? null : (string)this["SecurityType"]; }
                set { this["SecurityType"] = value; }
            }

            public bool HasObject {
                // Like every bool and int getter here, HasObject needs a stored value and throws
                // on DBNull.
                get { return this.Field<bool>("HasObject"); }
                set { this["HasObject"] = value; }
            }

            public int DisplayOrder {
                get { return this.Field<int>("DisplayOrder"); }
                set { this["DisplayOrder"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

            public bool TimeProfileBased {
                get { return this.Field<bool>("TimeProfileBased"); }
                set { this["TimeProfileBased"] = value; }
            }

            public bool TimeBackwardBased {
                get { return this.Field<bool>("TimeBackwardBased"); }
                set { this["TimeBackwardBased"] = value; }
            }

            public string SecurityAttributeID {
                // SecurityAttributeID is not part of the key, so two attributes may hold the same
                // value here.
                get { return this.IsNull("SecurityAttributeID") ? null : (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

        }

        public partial class SecurityGroupAccessEntryDataTable : TypedTableBase<SecurityGroupAccessEntryRow> {
            /// <summary>
            /// No primary key is set, so identical entries may be added and rows can only be found
            /// by scanning.
            /// </summary>
            public SecurityGroupAccessEntryDataTable() {
                this.TableName = "SecurityGroupAccessEntry";
                // access_deny is a bool column, so one entry either grants or denies the action
                // named in action_name for the SID in user_sid.
                this.Columns.Add("access_deny", typeof(bool));
                this.Columns.Add("action_name", typeof(string));
                // namespace_id is typed Guid, so the setter accepts only a Guid value or DBNull.
                this.Columns.Add("namespace_id", typeof(Guid));
                this.Columns.Add("object_id", typeof(string));
                this.Columns.Add("user_sid", typeof(string));
            }

            public DataColumn access_denyColumn {
                get { return this.Columns["access_deny"]; }
            }

            public DataColumn action_nameColumn {
                get { return this.Columns["action_name"]; }
            }

            public DataColumn namespace_idColumn {
                get { return this.Columns["namespace_id"]; }
            }

            public DataColumn object_idColumn {
                get { return this.Columns["object_id"]; }
            }

            public DataColumn user_sidColumn {
                get { return this.Columns["user_sid"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// This is a positional lookup over all rows, Deleted ones included.
            /// </summary>
            public SecurityGroupAccessEntryRow this[int index] {
                get { return (SecurityGroupAccessEntryRow)this.Rows[index]; }
            }

            public SecurityGroupAccessEntryRow NewSecurityGroupAccessEntryRow() {
                return (SecurityGroupAccessEntryRow)this.NewRow();
            }

            /// <summary>
            /// This is the only Add this table offers, so a row must be created with
            /// NewSecurityGroupAccessEntryRow, filled and then passed in.
            /// </summary>
            public void AddSecurityGroupAccessEntryRow(SecurityGroupAccessEntryRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Removal is immediate and is not kept as a pending Deleted change.
            /// </summary>
            public void RemoveSecurityGroupAccessEntryRow(SecurityGroupAccessEntryRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityGroupAccessEntryRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityGroupAccessEntryRow);
            }
        }

        public partial class SecurityGroupAccessEntryRow : DataRow {
            internal SecurityGroupAccessEntryRow(DataRowBuilder rb) : base(rb) {
            }

            public bool access_deny {
                get { return this.Field<bool>("access_deny"); }
                set { this["access_deny"] = value; }
            }

            public string action_name {
                get { return this.IsNull("action_name") ? null : (string)this["action_name"]; }
                set { this["action_name"] = value; }
            }

            public Guid namespace_id {
                // Reading namespace_id throws when it holds DBNull, as every Field call on a value
                // type does.
                get { return this.Field<Guid>("namespace_id"); }
                set { this["namespace_id"] = value; }
            }

            public string object_id {
                get { return this.IsNull("object_id") ? null : (string)this["object_id"]; }
                set { this["object_id"] = value; }
            }

            public string user_sid {
                get { return this.IsNull("user_sid") ? null : (string)this["user_sid"]; }
                set { this["user_sid"] = value; }
            }

        }

        public partial class SecurityIdentityDataTable : TypedTableBase<SecurityIdentityRow> {
            /// <summary>
            /// Type is stored as a byte, so any value passed in must fit in 0 to 255.
            /// </summary>
            public SecurityIdentityDataTable() {
                this.TableName = "SecurityIdentity";
                this.Columns.Add("SID", typeof(string));
                this.Columns.Add("Type", typeof(byte));
                this.Columns.Add("DisplayName", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Domain", typeof(string));
                this.Columns.Add("AccountName", typeof(string));
                this.Columns.Add("DistinguishedName", typeof(string));
                this.Columns.Add("Deleted", typeof(bool));
                this.Columns.Add("LastModified", typeof(DateTime));
                // SID is the key, so each identity appears once and a duplicate SID throws
                // ConstraintException on add.
                this.PrimaryKey = new DataColumn[] { this.Columns["SID"] };
            }

            public DataColumn SIDColumn {
                get { return this.Columns["SID"]; }
            }

            public DataColumn TypeColumn {
                get { return this.Columns["Type"]; }
            }

            public DataColumn DisplayNameColumn {
                get { return this.Columns["DisplayName"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn DomainColumn {
                get { return this.Columns["Domain"]; }
            }

            public DataColumn AccountNameColumn {
                get { return this.Columns["AccountName"]; }
            }

            public DataColumn DistinguishedNameColumn {
                get { return this.Columns["DistinguishedName"]; }
            }

            public DataColumn DeletedColumn {
                get { return this.Columns["Deleted"]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityIdentityRow this[int index] {
                get { return (SecurityIdentityRow)this.Rows[index]; }
            }

            public SecurityIdentityRow NewSecurityIdentityRow() {
                return (SecurityIdentityRow)this.NewRow();
            }

            public void AddSecurityIdentityRow(SecurityIdentityRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The nine values fill every column in declared order, so nothing is left at its
            /// default.
            /// </summary>
            public SecurityIdentityRow AddSecurityIdentityRow(string SID, byte Type, string DisplayName, string Description, string Domain, string AccountName, string DistinguishedName, bool Deleted, DateTime LastModified) {
                SecurityIdentityRow row = this.NewSecurityIdentityRow();
                row.ItemArray = new object[] { SID, Type, DisplayName, Description, Domain, AccountName, DistinguishedName, Deleted, LastModified };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveSecurityIdentityRow(SecurityIdentityRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The lookup by key returns null when no row has that SID.
            /// </summary>
            public SecurityIdentityRow FindBySID(string SID) {
                return (SecurityIdentityRow)this.Rows.Find(SID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityIdentityRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityIdentityRow);
            }
        }

        public partial class SecurityIdentityRow : DataRow {
            internal SecurityIdentityRow(DataRowBuilder rb) : base(rb) {
            }

            public string SID {
                get { return this.IsNull("SID") ? null : (string)this["SID"]; }
                set { this["SID"] = value; }
            }

            public byte Type {
                get { return this.Field<byte>("Type"); }
                set { this["Type"] = value; }
            }

            public string DisplayName {
                get { return this.IsNull("DisplayName") ? null : (string)this["DisplayName"]; }
                set { this["DisplayName"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Domain {
                get { return this.IsNull("Domain") ? null : (string)this["Domain"]; }
                set { this["Domain"] = value; }
            }

            public string AccountName {
                get { return this.IsNull("AccountName") ? null : (string)this["AccountName"]; }
                set { this["AccountName"] = value; }
            }

            public string DistinguishedName {
                get { return this.IsNull("DistinguishedName") ? null : (string)this["DistinguishedName"]; }
                set { this["DistinguishedName"] = value; }
            }

            /// <summary>
            /// Deleted is an ordinary bool column and is separate from DataRowState.Deleted. A row
            /// with Deleted set to true is still a live row, counted and returned by FindBySID.
            /// </summary>
            public bool Deleted {
                get { return this.Field<bool>("Deleted"); }
                set { this["Deleted"] = value; }
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

        }

        public partial class SecurityPermissionsDataTable : TypedTableBase<SecurityPermissionsRow> {
            /// <summary>
            /// The key is the pair of IDRole and SecurityAttributeID, so a role holds each
            /// attribute at most once.
            /// </summary>
            public SecurityPermissionsDataTable() {
                this.TableName = "SecurityPermissions";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("SecurityAttributeID", typeof(string));
                this.Columns.Add("IDTimeProfile", typeof(string));
                this.Columns.Add("IsDefaultTimeProfile", typeof(bool));
                // A composite key forbids null in both columns; each column alone may repeat, but
                // the pair may not.
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRole"], this.Columns["SecurityAttributeID"] };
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

            public DataColumn IDTimeProfileColumn {
                get { return this.Columns["IDTimeProfile"]; }
            }

            public DataColumn IsDefaultTimeProfileColumn {
                get { return this.Columns["IsDefaultTimeProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsRow this[int index] {
                get { return (SecurityPermissionsRow)this.Rows[index]; }
            }

            public SecurityPermissionsRow NewSecurityPermissionsRow() {
                return (SecurityPermissionsRow)this.NewRow();
            }

            public void AddSecurityPermissionsRow(SecurityPermissionsRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The four values fill LastModified through IDTimeProfile by position, leaving
            /// IsDefaultTimeProfile at its default.
            /// </summary>
            public SecurityPermissionsRow AddSecurityPermissionsRow(DateTime LastModified, string IDRole, string SecurityAttributeID, string IDTimeProfile) {
                SecurityPermissionsRow row = this.NewSecurityPermissionsRow();
                row.ItemArray = new object[] { LastModified, IDRole, SecurityAttributeID, IDTimeProfile };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveSecurityPermissionsRow(SecurityPermissionsRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The values must follow the key's column order, role first and attribute second;
            /// swapping them finds nothing.
            /// </summary>
            public SecurityPermissionsRow FindByIDRoleSecurityAttributeID(string IDRole, string SecurityAttributeID) {
                return (SecurityPermissionsRow)this.Rows.Find(new object[] { IDRole, SecurityAttributeID });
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
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string SecurityAttributeID {
                get { return this.IsNull("SecurityAttributeID") ? null : (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDTimeProfile {
                // A null time profile reads as null through this getter, the same as
                // IsIDTimeProfileNull reporting true.
                get { return this.IsNull("IDTimeProfile") ? null : (string)this["IDTimeProfile"]; }
                set { this["IDTimeProfile"] = value; }
            }

            public bool IsIDTimeProfileNull() {
                return this.IsNull("IDTimeProfile");
            }

            public void SetIDTimeProfileNull() {
                // This stores DBNull explicitly, which clears the time profile.
                this["IDTimeProfile"] = Convert.DBNull;
            }

            public bool IsDefaultTimeProfile {
                // Reading IsDefaultTimeProfile throws when the column holds DBNull.
                get { return this.Field<bool>("IsDefaultTimeProfile"); }
                set { this["IsDefaultTimeProfile"] = value; }
            }

        }

        public partial class SecurityPermissionsDeviceDataTable : TypedTableBase<SecurityPermissionsDeviceRow> {
            /// <summary>
            /// The column order, LastModified first, differs from the key order,
            /// SecurityAttributeID first, so ItemArray and Find take their values in different
            /// sequences.
            /// </summary>
            public SecurityPermissionsDeviceDataTable() {
                this.TableName = "SecurityPermissionsDevice";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("SecurityAttributeID", typeof(string));
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("Value", typeof(string));
                this.Columns.Add("IDTimeProfile", typeof(string));
                this.Columns.Add("IsDefaultTimeProfile", typeof(bool));
                this.Columns.Add("TimeBackward", typeof(int));
                // One row exists per attribute, role and device triple. A second row for the same
                // triple throws ConstraintException on add.
                this.PrimaryKey = new DataColumn[] { this.Columns["SecurityAttributeID"], this.Columns["IDRole"], this.Columns["IDDevice"] };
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

            public DataColumn IDTimeProfileColumn {
                get { return this.Columns["IDTimeProfile"]; }
            }

            public DataColumn IsDefaultTimeProfileColumn {
                get { return this.Columns["IsDefaultTimeProfile"]; }
            }

            public DataColumn TimeBackwardColumn {
                get { return this.Columns["TimeBackward"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsDeviceRow this[int index] {
                get { return (SecurityPermissionsDeviceRow)this.Rows[index]; }
            }

            public SecurityPermissionsDeviceRow NewSecurityPermissionsDeviceRow() {
                return (SecurityPermissionsDeviceRow)this.NewRow();
            }

            public void AddSecurityPermissionsDeviceRow(SecurityPermissionsDeviceRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Five values fill LastModified through Value, so IDTimeProfile, IsDefaultTimeProfile
            /// and TimeBackward stay at their defaults.
            /// </summary>
            public SecurityPermissionsDeviceRow AddSecurityPermissionsDeviceRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDDevice, string Value) {
                SecurityPermissionsDeviceRow row = this.NewSecurityPermissionsDeviceRow();
                row.ItemArray = new object[] { LastModified, SecurityAttributeID, IDRole, IDDevice, Value };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// The parameters list TimeBackward before IsDefaultTimeProfile, but the array swaps
            /// them to match the column order. IsDefaultTimeProfile goes to position 6 and
            /// TimeBackward to position 7.
            /// </summary>
            public SecurityPermissionsDeviceRow AddSecurityPermissionsDeviceRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDDevice, string Value, string IDTimeProfile, int TimeBackward, bool IsDefaultTimeProfile) {
                SecurityPermissionsDeviceRow row = this.NewSecurityPermissionsDeviceRow();
                row.ItemArray = new object[] { LastModified, SecurityAttributeID, IDRole, IDDevice, Value, IDTimeProfile, IsDefaultTimeProfile, TimeBackward };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveSecurityPermissionsDeviceRow(SecurityPermissionsDeviceRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The values go in key order, attribute, then role, then device, not the order in
            /// which the columns were added.
            /// </summary>
            public SecurityPermissionsDeviceRow FindBySecurityAttributeIDIDRoleIDDevice(string SecurityAttributeID, string IDRole, string IDDevice) {
                return (SecurityPermissionsDeviceRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDDevice });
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
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string SecurityAttributeID {
                get { return this.IsNull("SecurityAttributeID") ? null : (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string Value {
                get { return this.IsNull("Value") ? null : (string)this["Value"]; }
                set { this["Value"] = value; }
            }

            public string IDTimeProfile {
                get { return this.IsNull("IDTimeProfile") ? null : (string)this["IDTimeProfile"]; }
                set { this["IDTimeProfile"] = value; }
            }

            /// <summary>
            /// This reports true when no time profile is stored; test it before relying on a
            /// non-null IDTimeProfile.
            /// </summary>
            public bool IsIDTimeProfileNull() {
                return this.IsNull("IDTimeProfile");
            }

            public void SetIDTimeProfileNull() {
                this["IDTimeProfile"] = Convert.DBNull;
            }

            public bool IsDefaultTimeProfile {
                get { return this.Field<bool>("IsDefaultTimeProfile"); }
                set { this["IsDefaultTimeProfile"] = value; }
            }

            public int TimeBackward {
                // TimeBackward is an int that the Add overload with time profile sets. After the
                // short Add it holds DBNull, and reading it throws.
                get { return this.Field<int>("TimeBackward"); }
                set { this["TimeBackward"] = value; }
            }

        }

        public partial class SecurityPermissionsEnterpriseServerDataTable : TypedTableBase<SecurityPermissionsEnterpriseServerRow> {
            /// <summary>
            /// The table has the same shape as the device table without the time-profile columns,
            /// keyed on enterprise server instead of device.
            /// </summary>
            public SecurityPermissionsEnterpriseServerDataTable() {
                this.TableName = "SecurityPermissionsEnterpriseServer";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("SecurityAttributeID", typeof(string));
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("IDEnterpriseServer", typeof(string));
                this.Columns.Add("Value", typeof(string));
                // The key order is attribute, role, enterprise server, and
                // FindBySecurityAttributeIDIDRoleIDEnterpriseServer follows it.
                this.PrimaryKey = new DataColumn[] { this.Columns["SecurityAttributeID"], this.Columns["IDRole"], this.Columns["IDEnterpriseServer"] };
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

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsEnterpriseServerRow this[int index] {
                get { return (SecurityPermissionsEnterpriseServerRow)this.Rows[index]; }
            }

            public SecurityPermissionsEnterpriseServerRow NewSecurityPermissionsEnterpriseServerRow() {
                return (SecurityPermissionsEnterpriseServerRow)this.NewRow();
            }

            public void AddSecurityPermissionsEnterpriseServerRow(SecurityPermissionsEnterpriseServerRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The five values match the five columns one for one.
            /// </summary>
            public SecurityPermissionsEnterpriseServerRow AddSecurityPermissionsEnterpriseServerRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDEnterpriseServer, string Value) {
                SecurityPermissionsEnterpriseServerRow row = this.NewSecurityPermissionsEnterpriseServerRow();
                row.ItemArray = new object[] { LastModified, SecurityAttributeID, IDRole, IDEnterpriseServer, Value };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveSecurityPermissionsEnterpriseServerRow(SecurityPermissionsEnterpriseServerRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// This returns null when no row has that triple; the values must be given in key
            /// order.
            /// </summary>
            public SecurityPermissionsEnterpriseServerRow FindBySecurityAttributeIDIDRoleIDEnterpriseServer(string SecurityAttributeID, string IDRole, string IDEnterpriseServer) {
                return (SecurityPermissionsEnterpriseServerRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDEnterpriseServer });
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
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string SecurityAttributeID {
                get { return this.IsNull("SecurityAttributeID") ? null : (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDEnterpriseServer {
                get { return this.IsNull("IDEnterpriseServer") ? null : (string)this["IDEnterpriseServer"]; }
                set { this["IDEnterpriseServer"] = value; }
            }

            public string Value {
                get { return this.IsNull("Value") ? null : (string)this["Value"]; }
                set { this["Value"] = value; }
            }

        }

        public partial class SecurityPermissionsViewGroupDataTable : TypedTableBase<SecurityPermissionsViewGroupRow> {
            /// <summary>
            /// The table has the same layout as the enterprise server table, keyed on view group.
            /// </summary>
            public SecurityPermissionsViewGroupDataTable() {
                this.TableName = "SecurityPermissionsViewGroup";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("SecurityAttributeID", typeof(string));
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("IDViewGroup", typeof(string));
                this.Columns.Add("Value", typeof(string));
                // One row exists per attribute, role and view group, and every part of that key
                // must be non-null.
                this.PrimaryKey = new DataColumn[] { this.Columns["SecurityAttributeID"], this.Columns["IDRole"], this.Columns["IDViewGroup"] };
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

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsViewGroupRow this[int index] {
                get { return (SecurityPermissionsViewGroupRow)this.Rows[index]; }
            }

            public SecurityPermissionsViewGroupRow NewSecurityPermissionsViewGroupRow() {
                return (SecurityPermissionsViewGroupRow)this.NewRow();
            }

            public void AddSecurityPermissionsViewGroupRow(SecurityPermissionsViewGroupRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Every column is filled by position, so IDViewGroup comes fourth.
            /// </summary>
            public SecurityPermissionsViewGroupRow AddSecurityPermissionsViewGroupRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDViewGroup, string Value) {
                SecurityPermissionsViewGroupRow row = this.NewSecurityPermissionsViewGroupRow();
                row.ItemArray = new object[] { LastModified, SecurityAttributeID, IDRole, IDViewGroup, Value };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveSecurityPermissionsViewGroupRow(SecurityPermissionsViewGroupRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The lookup needs all three key values in key order, attribute first.
            /// </summary>
            public SecurityPermissionsViewGroupRow FindBySecurityAttributeIDIDRoleIDViewGroup(string SecurityAttributeID, string IDRole, string IDViewGroup) {
                return (SecurityPermissionsViewGroupRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDViewGroup });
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
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string SecurityAttributeID {
                get { return this.IsNull("SecurityAttributeID") ? null : (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDViewGroup {
                get { return this.IsNull("IDViewGroup") ? null : (string)this["IDViewGroup"]; }
                set { this["IDViewGroup"] = value; }
            }

            public string Value {
                get { return this.IsNull("Value") ? null : (string)this["Value"]; }
                set { this["Value"] = value; }
            }

        }

        public partial class SecurityPermissionsMatrixDataTable : TypedTableBase<SecurityPermissionsMatrixRow> {
            /// <summary>
            /// The table has the same layout as the view group table, keyed on matrix. Its rows are
            /// also reached through the typed row class.
            /// </summary>
            public SecurityPermissionsMatrixDataTable() {
                this.TableName = "SecurityPermissionsMatrix";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("SecurityAttributeID", typeof(string));
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("IDMatrix", typeof(string));
                this.Columns.Add("Value", typeof(string));
                // Attribute, role and matrix form the key, and duplicates of that triple are
                // rejected on add.
                this.PrimaryKey = new DataColumn[] { this.Columns["SecurityAttributeID"], this.Columns["IDRole"], this.Columns["IDMatrix"] };
            }

            /// <summary>
            /// The count includes rows marked Deleted.
            /// </summary>
            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityPermissionsMatrixRow this[int index] {
                get { return (SecurityPermissionsMatrixRow)this.Rows[index]; }
            }

            public SecurityPermissionsMatrixRow NewSecurityPermissionsMatrixRow() {
                return (SecurityPermissionsMatrixRow)this.NewRow();
            }

            public void AddSecurityPermissionsMatrixRow(SecurityPermissionsMatrixRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The values fill LastModified, SecurityAttributeID, IDRole, IDMatrix and Value in
            /// that order.
            /// </summary>
            public SecurityPermissionsMatrixRow AddSecurityPermissionsMatrixRow(DateTime LastModified, string SecurityAttributeID, string IDRole, string IDMatrix, string Value) {
                SecurityPermissionsMatrixRow row = this.NewSecurityPermissionsMatrixRow();
                row.ItemArray = new object[] { LastModified, SecurityAttributeID, IDRole, IDMatrix, Value };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// This returns null when no row has that triple.
            /// </summary>
            public SecurityPermissionsMatrixRow FindBySecurityAttributeIDIDRoleIDMatrix(string SecurityAttributeID, string IDRole, string IDMatrix) {
                return (SecurityPermissionsMatrixRow)this.Rows.Find(new object[] { SecurityAttributeID, IDRole, IDMatrix });
            }

            /// <summary>
            /// Removal deletes and accepts at once, leaving no pending change.
            /// </summary>
            public void RemoveSecurityPermissionsMatrixRow(SecurityPermissionsMatrixRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityPermissionsMatrixRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityPermissionsMatrixRow);
            }
        }

        public partial class SecurityPermissionsMatrixRow : DataRow {
            internal SecurityPermissionsMatrixRow(DataRowBuilder rb) : base(rb) {
            }

            public string SecurityAttributeID {
                // Like the other string getters, this one maps DBNull to null.
                get { return this.IsNull("SecurityAttributeID") ? null : (string)this["SecurityAttributeID"]; }
                set { this["SecurityAttributeID"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDMatrix {
                get { return this.IsNull("IDMatrix") ? null : (string)this["IDMatrix"]; }
                set { this["IDMatrix"] = value; }
            }

            public string Value {
                get { return this.IsNull("Value") ? null : (string)this["Value"]; }
                set { this["Value"] = value; }
            }

        }

        public partial class SecurityRolesDataTable : TypedTableBase<SecurityRolesRow> {
            /// <summary>
            /// IDRole is the second column but the only key column, so role ids are unique and
            /// non-null.
            /// </summary>
            public SecurityRolesDataTable() {
                this.TableName = "SecurityRoles";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("PtzReservedAsAnonymous", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRole"] };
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

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public DataColumn PtzReservedAsAnonymousColumn {
                get { return this.Columns["PtzReservedAsAnonymous"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityRolesRow this[int index] {
                get { return (SecurityRolesRow)this.Rows[index]; }
            }

            public SecurityRolesRow NewSecurityRolesRow() {
                return (SecurityRolesRow)this.NewRow();
            }

            public void AddSecurityRolesRow(SecurityRolesRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The six values fill LastModified through Enabled, leaving PtzReservedAsAnonymous at
            /// its default.
            /// </summary>
            public SecurityRolesRow AddSecurityRolesRow(DateTime LastModified, string IDRole, string Name, string Description, bool BuiltIn, bool Enabled) {
                SecurityRolesRow row = this.NewSecurityRolesRow();
                row.ItemArray = new object[] { LastModified, IDRole, Name, Description, BuiltIn, Enabled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveSecurityRolesRow(SecurityRolesRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The lookup by role id returns null when there is no such role.
            /// </summary>
            public SecurityRolesRow FindByIDRole(string IDRole) {
                return (SecurityRolesRow)this.Rows.Find(IDRole);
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
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                // BuiltIn, Enabled and PtzReservedAsAnonymous are read with Field<bool>, which
                // throws on DBNull.
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

            public bool PtzReservedAsAnonymous {
                get { return this.Field<bool>("PtzReservedAsAnonymous"); }
                set { this["PtzReservedAsAnonymous"] = value; }
            }

        }

        public partial class SecurityRolesIdentityDataTable : TypedTableBase<SecurityRolesIdentityRow> {
            /// <summary>
            /// Each row links one role to one member SID. With the pair as key, a member appears
            /// once per role but may belong to many roles.
            /// </summary>
            public SecurityRolesIdentityDataTable() {
                this.TableName = "SecurityRolesIdentity";
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("SID", typeof(string));
                this.Columns.Add("LastModified", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRole"], this.Columns["SID"] };
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn SIDColumn {
                get { return this.Columns["SID"]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityRolesIdentityRow this[int index] {
                get { return (SecurityRolesIdentityRow)this.Rows[index]; }
            }

            public SecurityRolesIdentityRow NewSecurityRolesIdentityRow() {
                return (SecurityRolesIdentityRow)this.NewRow();
            }

            public void AddSecurityRolesIdentityRow(SecurityRolesIdentityRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The three values fill every column, role first, matching the declared order.
            /// </summary>
            public SecurityRolesIdentityRow AddSecurityRolesIdentityRow(string IDRole, string SID, DateTime LastModified) {
                SecurityRolesIdentityRow row = this.NewSecurityRolesIdentityRow();
                row.ItemArray = new object[] { IDRole, SID, LastModified };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Removing a membership row leaves the role and the identity rows untouched.
            /// </summary>
            public void RemoveSecurityRolesIdentityRow(SecurityRolesIdentityRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// The role id comes first, then the SID, as in the key.
            /// </summary>
            public SecurityRolesIdentityRow FindByIDRoleSID(string IDRole, string SID) {
                return (SecurityRolesIdentityRow)this.Rows.Find(new object[] { IDRole, SID });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SecurityRolesIdentityRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SecurityRolesIdentityRow);
            }
        }

        public partial class SecurityRolesIdentityRow : DataRow {
            internal SecurityRolesIdentityRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string SID {
                get { return this.IsNull("SID") ? null : (string)this["SID"]; }
                set { this["SID"] = value; }
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

        }

        public partial class TimeProfileDefaultRoleRelationDataTable : TypedTableBase<TimeProfileDefaultRoleRelationRow> {
            /// <summary>
            /// No primary key is set, so the same role and time profile pair can be added twice and
            /// rows can only be found by scanning.
            /// </summary>
            public TimeProfileDefaultRoleRelationDataTable() {
                this.TableName = "TimeProfileDefaultRoleRelation";
                this.Columns.Add("IDRole", typeof(string));
                this.Columns.Add("IDTimeProfile", typeof(string));
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public DataColumn IDTimeProfileColumn {
                get { return this.Columns["IDTimeProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public TimeProfileDefaultRoleRelationRow this[int index] {
                get { return (TimeProfileDefaultRoleRelationRow)this.Rows[index]; }
            }

            public TimeProfileDefaultRoleRelationRow NewTimeProfileDefaultRoleRelationRow() {
                return (TimeProfileDefaultRoleRelationRow)this.NewRow();
            }

            public void AddTimeProfileDefaultRoleRelationRow(TimeProfileDefaultRoleRelationRow row) {
                this.Rows.Add(row);
            }

            /// <summary>The role's default time profile (the roles screen names the time profile first).</summary>
            public TimeProfileDefaultRoleRelationRow AddTimeProfileDefaultRoleRelationRow(string IDTimeProfile, string IDRole) {
                // Columns are set by name rather than through ItemArray, so the time profile
                // argument lands in IDTimeProfile even though IDRole is the first column. A call
                // with a time profile tp and a role r stores IDRole r and IDTimeProfile tp.
                TimeProfileDefaultRoleRelationRow row = (TimeProfileDefaultRoleRelationRow)this.NewRow();
                row["IDTimeProfile"] = IDTimeProfile;
                row["IDRole"] = IDRole;
                this.Rows.Add(row);
                return row;
            }

            public void RemoveTimeProfileDefaultRoleRelationRow(TimeProfileDefaultRoleRelationRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new TimeProfileDefaultRoleRelationRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(TimeProfileDefaultRoleRelationRow);
            }
        }

        public partial class TimeProfileDefaultRoleRelationRow : DataRow {
            internal TimeProfileDefaultRoleRelationRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDRole {
                // Both columns allow DBNull, since there is no key, and the getters map it to
                // null.
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

            public string IDTimeProfile {
                get { return this.IsNull("IDTimeProfile") ? null : (string)this["IDTimeProfile"]; }
                set { this["IDTimeProfile"] = value; }
            }

        }

    }
}
