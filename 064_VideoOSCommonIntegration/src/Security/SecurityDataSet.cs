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
            this.DataSetName = "SecurityDataSet";
            this.Namespace = "http://www.tempuri.org/SecurityDataSet.xsd";
            this.InitTables();
        }

        protected SecurityDataSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context, false) {
            // The base constructor reads the serialized schema and rows into untyped tables;
            // they are read again into the typed tables.
            DataSet serialized = new DataSet();
            foreach (DataTable table in this.Tables) {
                serialized.Tables.Add(table.Copy());
            }
            this.Tables.Clear();
            this.Relations.Clear();
            this.InitTables();
            this.Merge(serialized, false, MissingSchemaAction.Ignore);
        }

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

        public override DataSet Clone() {
            SecurityDataSet clone = (SecurityDataSet)base.Clone();
            clone.BindTables();
            return clone;
        }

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
            public SecurityAttributesDataTable() : base("SecurityAttributes") {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityAttributesRow this[int index] {
                get { return (SecurityAttributesRow)this.Rows[index]; }
            }

            public SecurityAttributesRow NewSecurityAttributesRow() {
                return (SecurityAttributesRow)this.NewRow();
            }

            public void AddSecurityAttributesRow(SecurityAttributesRow row) {
                this.Rows.Add(row);
            }

            public void RemoveSecurityAttributesRow(SecurityAttributesRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityGroupAccessEntryDataTable : TypedTableBase<SecurityGroupAccessEntryRow> {
            public SecurityGroupAccessEntryDataTable() : base("SecurityGroupAccessEntry") {
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SecurityGroupAccessEntryRow this[int index] {
                get { return (SecurityGroupAccessEntryRow)this.Rows[index]; }
            }

            public SecurityGroupAccessEntryRow NewSecurityGroupAccessEntryRow() {
                return (SecurityGroupAccessEntryRow)this.NewRow();
            }

            public void AddSecurityGroupAccessEntryRow(SecurityGroupAccessEntryRow row) {
                this.Rows.Add(row);
            }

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

        }

        public partial class SecurityIdentityDataTable : TypedTableBase<SecurityIdentityRow> {
            public SecurityIdentityDataTable() : base("SecurityIdentity") {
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

            public void RemoveSecurityIdentityRow(SecurityIdentityRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityPermissionsDataTable : TypedTableBase<SecurityPermissionsRow> {
            public SecurityPermissionsDataTable() : base("SecurityPermissions") {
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

            public void RemoveSecurityPermissionsRow(SecurityPermissionsRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityPermissionsDeviceDataTable : TypedTableBase<SecurityPermissionsDeviceRow> {
            public SecurityPermissionsDeviceDataTable() : base("SecurityPermissionsDevice") {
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

            public void RemoveSecurityPermissionsDeviceRow(SecurityPermissionsDeviceRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityPermissionsEnterpriseServerDataTable : TypedTableBase<SecurityPermissionsEnterpriseServerRow> {
            public SecurityPermissionsEnterpriseServerDataTable() : base("SecurityPermissionsEnterpriseServer") {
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

            public void RemoveSecurityPermissionsEnterpriseServerRow(SecurityPermissionsEnterpriseServerRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityPermissionsViewGroupDataTable : TypedTableBase<SecurityPermissionsViewGroupRow> {
            public SecurityPermissionsViewGroupDataTable() : base("SecurityPermissionsViewGroup") {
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

            public void RemoveSecurityPermissionsViewGroupRow(SecurityPermissionsViewGroupRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityPermissionsMatrixDataTable : TypedTableBase<SecurityPermissionsMatrixRow> {
            public SecurityPermissionsMatrixDataTable() : base("SecurityPermissionsMatrix") {
            }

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

        }

        public partial class SecurityRolesDataTable : TypedTableBase<SecurityRolesRow> {
            public SecurityRolesDataTable() : base("SecurityRoles") {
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

            public void RemoveSecurityRolesRow(SecurityRolesRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class SecurityRolesIdentityDataTable : TypedTableBase<SecurityRolesIdentityRow> {
            public SecurityRolesIdentityDataTable() : base("SecurityRolesIdentity") {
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

            public void RemoveSecurityRolesIdentityRow(SecurityRolesIdentityRow row) {
                this.Rows.Remove(row);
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

        }

        public partial class TimeProfileDefaultRoleRelationDataTable : TypedTableBase<TimeProfileDefaultRoleRelationRow> {
            public TimeProfileDefaultRoleRelationDataTable() : base("TimeProfileDefaultRoleRelation") {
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

        }

    }
}
