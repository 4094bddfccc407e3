#pragma warning disable 1591
namespace VideoOS.Shared.Configuration.DataSet {

    // The typed tables, rows, row change events and their handlers of ConfigurationDataSet that the
    // other ConfigurationDataSet files name, in the form of RecordersDataTable
    // (ConfigurationDataSet.Schema.cs): the columns are those that the rows, ConfigurationDataSetNames
    // and the configuration code read.
    public partial class ConfigurationDataSet {

        public delegate void RecordersRowChangeEventHandler(object sender, RecordersRowChangeEvent e);

        public delegate void HardwareRowChangeEventHandler(object sender, HardwareRowChangeEvent e);

        public delegate void MediaDatabasesRowChangeEventHandler(object sender, MediaDatabasesRowChangeEvent e);

        public delegate void HardwareDriverRecorderRowChangeEventHandler(object sender, HardwareDriverRecorderRowChangeEvent e);

        public delegate void RuleActionLocationRowChangeEventHandler(object sender, RuleActionLocationRowChangeEvent e);

        public delegate void RecorderPluginRecorderRowChangeEventHandler(object sender, RecorderPluginRecorderRowChangeEvent e);

        public delegate void ViewGroupDataRowChangeEventHandler(object sender, ViewGroupDataRowChangeEvent e);

        public delegate void ViewGroupsRowChangeEventHandler(object sender, ViewGroupsRowChangeEvent e);

        public delegate void RegisteredDeviceTypesRowChangeEventHandler(object sender, RegisteredDeviceTypesRowChangeEvent e);

        public delegate void RecorderPluginsRowChangeEventHandler(object sender, RecorderPluginsRowChangeEvent e);

        public delegate void DeviceGroupsRowChangeEventHandler(object sender, DeviceGroupsRowChangeEvent e);

        public delegate void DeviceGroupMembersRowChangeEventHandler(object sender, DeviceGroupMembersRowChangeEvent e);

        public delegate void EnterpriseServersRowChangeEventHandler(object sender, EnterpriseServersRowChangeEvent e);

        public delegate void ExternalPluginsRowChangeEventHandler(object sender, ExternalPluginsRowChangeEvent e);

        public delegate void EventTypeGroupMembersRowChangeEventHandler(object sender, EventTypeGroupMembersRowChangeEvent e);

        public delegate void EventTypesRowChangeEventHandler(object sender, EventTypesRowChangeEvent e);

        public delegate void EventTypeGroupsRowChangeEventHandler(object sender, EventTypeGroupsRowChangeEvent e);

        public delegate void AlertTypeGroupMembersRowChangeEventHandler(object sender, AlertTypeGroupMembersRowChangeEvent e);

        public delegate void AlertTypesRowChangeEventHandler(object sender, AlertTypesRowChangeEvent e);

        public delegate void AlertTypeGroupsRowChangeEventHandler(object sender, AlertTypeGroupsRowChangeEvent e);

        public delegate void CompressorsRowChangeEventHandler(object sender, CompressorsRowChangeEvent e);

        public delegate void LicenseRowChangeEventHandler(object sender, LicenseRowChangeEvent e);

        public delegate void HardwareGroupMembersRowChangeEventHandler(object sender, HardwareGroupMembersRowChangeEvent e);

        public delegate void HardwareGroupsRowChangeEventHandler(object sender, HardwareGroupsRowChangeEvent e);

        public delegate void RuleActionsRowChangeEventHandler(object sender, RuleActionsRowChangeEvent e);

        public delegate void SystemSettingsRowChangeEventHandler(object sender, SystemSettingsRowChangeEvent e);

        public delegate void TimeProfileGroupMembersRowChangeEventHandler(object sender, TimeProfileGroupMembersRowChangeEvent e);

        public delegate void TimeProfilesRowChangeEventHandler(object sender, TimeProfilesRowChangeEvent e);

        public delegate void TimeProfileGroupsRowChangeEventHandler(object sender, TimeProfileGroupsRowChangeEvent e);

        public delegate void RuleGroupMembersRowChangeEventHandler(object sender, RuleGroupMembersRowChangeEvent e);

        public delegate void RulesRowChangeEventHandler(object sender, RulesRowChangeEvent e);

        public delegate void RuleGroupsRowChangeEventHandler(object sender, RuleGroupsRowChangeEvent e);

        public delegate void RecorderGroupMembersRowChangeEventHandler(object sender, RecorderGroupMembersRowChangeEvent e);

        public delegate void RecorderGroupsRowChangeEventHandler(object sender, RecorderGroupsRowChangeEvent e);

        public delegate void PatrollingProfileGroupMembersRowChangeEventHandler(object sender, PatrollingProfileGroupMembersRowChangeEvent e);

        public delegate void PatrollingProfilesRowChangeEventHandler(object sender, PatrollingProfilesRowChangeEvent e);

        public delegate void PatrollingProfileGroupsRowChangeEventHandler(object sender, PatrollingProfileGroupsRowChangeEvent e);

        public delegate void NotificationProfileGroupMembersRowChangeEventHandler(object sender, NotificationProfileGroupMembersRowChangeEvent e);

        public delegate void NotificationTypesRowChangeEventHandler(object sender, NotificationTypesRowChangeEvent e);

        public delegate void NotificationProfileGroupsRowChangeEventHandler(object sender, NotificationProfileGroupsRowChangeEvent e);

        public delegate void NotificationProfilesRowChangeEventHandler(object sender, NotificationProfilesRowChangeEvent e);

        public delegate void NotificationSettingsRowChangeEventHandler(object sender, NotificationSettingsRowChangeEvent e);

        public delegate void ArchiveDatabasesRowChangeEventHandler(object sender, ArchiveDatabasesRowChangeEvent e);

        public delegate void RecorderPluginDeviceRowChangeEventHandler(object sender, RecorderPluginDeviceRowChangeEvent e);

        public delegate void DevicesRowChangeEventHandler(object sender, DevicesRowChangeEvent e);

        public delegate void CustomSettingsRowChangeEventHandler(object sender, CustomSettingsRowChangeEvent e);

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class HardwareDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDHardware;
            private global::System.Data.DataColumn columnIDHardwareDriver;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnURI;
            private global::System.Data.DataColumn columnType;
            private global::System.Data.DataColumn columnLoginID;
            private global::System.Data.DataColumn columnEncryptedPassword;
            private global::System.Data.DataColumn columnIDRecorder;
            private global::System.Data.DataColumn columnLocked;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnDefinition;
            private global::System.Data.DataColumn columnSettings;
            private global::System.Data.DataColumn columnVendorProductID;

            public HardwareDataTable() {
                this.TableName = "Hardware";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal HardwareDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected HardwareDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDHardwareColumn {
                get {
                    return this.columnIDHardware;
                }
            }

            public global::System.Data.DataColumn IDHardwareDriverColumn {
                get {
                    return this.columnIDHardwareDriver;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn URIColumn {
                get {
                    return this.columnURI;
                }
            }

            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            public global::System.Data.DataColumn LoginIDColumn {
                get {
                    return this.columnLoginID;
                }
            }

            public global::System.Data.DataColumn EncryptedPasswordColumn {
                get {
                    return this.columnEncryptedPassword;
                }
            }

            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }

            public global::System.Data.DataColumn LockedColumn {
                get {
                    return this.columnLocked;
                }
            }

            public global::System.Data.DataColumn EnabledColumn {
                get {
                    return this.columnEnabled;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            public global::System.Data.DataColumn SettingsColumn {
                get {
                    return this.columnSettings;
                }
            }

            public global::System.Data.DataColumn VendorProductIDColumn {
                get {
                    return this.columnVendorProductID;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public HardwareRow this[int index] {
                get {
                    return ((HardwareRow)(this.Rows[index]));
                }
            }

            public event HardwareRowChangeEventHandler HardwareRowChanging;

            public event HardwareRowChangeEventHandler HardwareRowChanged;

            public event HardwareRowChangeEventHandler HardwareRowDeleting;

            public event HardwareRowChangeEventHandler HardwareRowDeleted;

            public void AddHardwareRow(HardwareRow row) {
                this.Rows.Add(row);
            }

            public HardwareRow AddHardwareRow(System.DateTime LastModified, string IDHardware, string IDHardwareDriver, string Name, string Description, string URI, string Type, string LoginID, string EncryptedPassword, string IDRecorder, bool Locked, bool Enabled, string Definition, string Settings, string VendorProductID) {
                HardwareRow rowHardwareRow = ((HardwareRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDHardware,
                        IDHardwareDriver,
                        Name,
                        Description,
                        URI,
                        Type,
                        LoginID,
                        EncryptedPassword,
                        IDRecorder,
                        Locked,
                        Enabled,
                        Definition,
                        Settings,
                        VendorProductID};
                rowHardwareRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowHardwareRow);
                return rowHardwareRow;
            }

            public HardwareRow FindByIDHardware(string IDHardware) {
                return ((HardwareRow)(this.Rows.Find(new object[] {
                            IDHardware})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                HardwareDataTable cln = ((HardwareDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new HardwareDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDHardware = base.Columns["IDHardware"];
                this.columnIDHardwareDriver = base.Columns["IDHardwareDriver"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnURI = base.Columns["URI"];
                this.columnType = base.Columns["Type"];
                this.columnLoginID = base.Columns["LoginID"];
                this.columnEncryptedPassword = base.Columns["EncryptedPassword"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
                this.columnLocked = base.Columns["Locked"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnDefinition = base.Columns["Definition"];
                this.columnSettings = base.Columns["Settings"];
                this.columnVendorProductID = base.Columns["VendorProductID"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDHardware = new global::System.Data.DataColumn("IDHardware", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardware);
                this.columnIDHardwareDriver = new global::System.Data.DataColumn("IDHardwareDriver", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardwareDriver);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnURI = new global::System.Data.DataColumn("URI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnURI);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnLoginID = new global::System.Data.DataColumn("LoginID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLoginID);
                this.columnEncryptedPassword = new global::System.Data.DataColumn("EncryptedPassword", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncryptedPassword);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.columnLocked = new global::System.Data.DataColumn("Locked", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocked);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.columnSettings = new global::System.Data.DataColumn("Settings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSettings);
                this.columnVendorProductID = new global::System.Data.DataColumn("VendorProductID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVendorProductID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDHardware}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDHardware.AllowDBNull = false;
                this.columnIDHardwareDriver.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnURI.AllowDBNull = false;
                this.columnType.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
                this.columnLocked.AllowDBNull = false;
                this.columnEnabled.AllowDBNull = false;
                this.columnIDHardware.Unique = true;
            }

            public HardwareRow NewHardwareRow() {
                return ((HardwareRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HardwareRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(HardwareRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.HardwareRowChanged != null)) {
                    this.HardwareRowChanged(this, new HardwareRowChangeEvent(((HardwareRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.HardwareRowChanging != null)) {
                    this.HardwareRowChanging(this, new HardwareRowChangeEvent(((HardwareRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.HardwareRowDeleted != null)) {
                    this.HardwareRowDeleted(this, new HardwareRowChangeEvent(((HardwareRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.HardwareRowDeleting != null)) {
                    this.HardwareRowDeleting(this, new HardwareRowChangeEvent(((HardwareRow)(e.Row)), e.Action));
                }
            }

            public void RemoveHardwareRow(HardwareRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class MediaDatabasesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDMediaDatabase;
            private global::System.Data.DataColumn columnIDRecorder;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnPath;
            private global::System.Data.DataColumn columnIsDefault;

            public MediaDatabasesDataTable() {
                this.TableName = "MediaDatabases";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal MediaDatabasesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected MediaDatabasesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDMediaDatabaseColumn {
                get {
                    return this.columnIDMediaDatabase;
                }
            }

            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn PathColumn {
                get {
                    return this.columnPath;
                }
            }

            public global::System.Data.DataColumn IsDefaultColumn {
                get {
                    return this.columnIsDefault;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public MediaDatabasesRow this[int index] {
                get {
                    return ((MediaDatabasesRow)(this.Rows[index]));
                }
            }

            public event MediaDatabasesRowChangeEventHandler MediaDatabasesRowChanging;

            public event MediaDatabasesRowChangeEventHandler MediaDatabasesRowChanged;

            public event MediaDatabasesRowChangeEventHandler MediaDatabasesRowDeleting;

            public event MediaDatabasesRowChangeEventHandler MediaDatabasesRowDeleted;

            public void AddMediaDatabasesRow(MediaDatabasesRow row) {
                this.Rows.Add(row);
            }

            public MediaDatabasesRow AddMediaDatabasesRow(System.DateTime LastModified, string IDMediaDatabase, string IDRecorder, string Name, string Description, string Path, bool IsDefault) {
                MediaDatabasesRow rowMediaDatabasesRow = ((MediaDatabasesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDMediaDatabase,
                        IDRecorder,
                        Name,
                        Description,
                        Path,
                        IsDefault};
                rowMediaDatabasesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowMediaDatabasesRow);
                return rowMediaDatabasesRow;
            }

            public MediaDatabasesRow FindByIDMediaDatabase(string IDMediaDatabase) {
                return ((MediaDatabasesRow)(this.Rows.Find(new object[] {
                            IDMediaDatabase})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                MediaDatabasesDataTable cln = ((MediaDatabasesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new MediaDatabasesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDMediaDatabase = base.Columns["IDMediaDatabase"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnPath = base.Columns["Path"];
                this.columnIsDefault = base.Columns["IsDefault"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDMediaDatabase = new global::System.Data.DataColumn("IDMediaDatabase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDMediaDatabase);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnPath = new global::System.Data.DataColumn("Path", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPath);
                this.columnIsDefault = new global::System.Data.DataColumn("IsDefault", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDefault);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDMediaDatabase}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDMediaDatabase.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnPath.AllowDBNull = false;
                this.columnIsDefault.AllowDBNull = false;
                this.columnIDMediaDatabase.Unique = true;
            }

            public MediaDatabasesRow NewMediaDatabasesRow() {
                return ((MediaDatabasesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MediaDatabasesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(MediaDatabasesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.MediaDatabasesRowChanged != null)) {
                    this.MediaDatabasesRowChanged(this, new MediaDatabasesRowChangeEvent(((MediaDatabasesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.MediaDatabasesRowChanging != null)) {
                    this.MediaDatabasesRowChanging(this, new MediaDatabasesRowChangeEvent(((MediaDatabasesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.MediaDatabasesRowDeleted != null)) {
                    this.MediaDatabasesRowDeleted(this, new MediaDatabasesRowChangeEvent(((MediaDatabasesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.MediaDatabasesRowDeleting != null)) {
                    this.MediaDatabasesRowDeleting(this, new MediaDatabasesRowChangeEvent(((MediaDatabasesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveMediaDatabasesRow(MediaDatabasesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class HardwareDriverRecorderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDHardwareDriver;
            private global::System.Data.DataColumn columnIDRecorder;
            private global::System.Data.DataColumn columnClassName;
            private global::System.Data.DataColumn columnAssemblyFile;
            private global::System.Data.DataColumn columnDefinition;

            public HardwareDriverRecorderDataTable() {
                this.TableName = "HardwareDriverRecorder";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal HardwareDriverRecorderDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected HardwareDriverRecorderDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDHardwareDriverColumn {
                get {
                    return this.columnIDHardwareDriver;
                }
            }

            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }

            public global::System.Data.DataColumn ClassNameColumn {
                get {
                    return this.columnClassName;
                }
            }

            public global::System.Data.DataColumn AssemblyFileColumn {
                get {
                    return this.columnAssemblyFile;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public HardwareDriverRecorderRow this[int index] {
                get {
                    return ((HardwareDriverRecorderRow)(this.Rows[index]));
                }
            }

            public event HardwareDriverRecorderRowChangeEventHandler HardwareDriverRecorderRowChanging;

            public event HardwareDriverRecorderRowChangeEventHandler HardwareDriverRecorderRowChanged;

            public event HardwareDriverRecorderRowChangeEventHandler HardwareDriverRecorderRowDeleting;

            public event HardwareDriverRecorderRowChangeEventHandler HardwareDriverRecorderRowDeleted;

            public void AddHardwareDriverRecorderRow(HardwareDriverRecorderRow row) {
                this.Rows.Add(row);
            }

            public HardwareDriverRecorderRow AddHardwareDriverRecorderRow(System.DateTime LastModified, string IDHardwareDriver, string IDRecorder, string ClassName, string AssemblyFile, string Definition) {
                HardwareDriverRecorderRow rowHardwareDriverRecorderRow = ((HardwareDriverRecorderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDHardwareDriver,
                        IDRecorder,
                        ClassName,
                        AssemblyFile,
                        Definition};
                rowHardwareDriverRecorderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowHardwareDriverRecorderRow);
                return rowHardwareDriverRecorderRow;
            }

            public HardwareDriverRecorderRow FindByIDHardwareDriverIDRecorder(string IDHardwareDriver, string IDRecorder) {
                return ((HardwareDriverRecorderRow)(this.Rows.Find(new object[] {
                            IDHardwareDriver,
                            IDRecorder})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                HardwareDriverRecorderDataTable cln = ((HardwareDriverRecorderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new HardwareDriverRecorderDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDHardwareDriver = base.Columns["IDHardwareDriver"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
                this.columnClassName = base.Columns["ClassName"];
                this.columnAssemblyFile = base.Columns["AssemblyFile"];
                this.columnDefinition = base.Columns["Definition"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDHardwareDriver = new global::System.Data.DataColumn("IDHardwareDriver", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardwareDriver);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.columnClassName = new global::System.Data.DataColumn("ClassName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClassName);
                this.columnAssemblyFile = new global::System.Data.DataColumn("AssemblyFile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssemblyFile);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDHardwareDriver,
                                this.columnIDRecorder}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDHardwareDriver.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
                this.columnClassName.AllowDBNull = false;
                this.columnAssemblyFile.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
            }

            public HardwareDriverRecorderRow NewHardwareDriverRecorderRow() {
                return ((HardwareDriverRecorderRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HardwareDriverRecorderRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(HardwareDriverRecorderRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.HardwareDriverRecorderRowChanged != null)) {
                    this.HardwareDriverRecorderRowChanged(this, new HardwareDriverRecorderRowChangeEvent(((HardwareDriverRecorderRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.HardwareDriverRecorderRowChanging != null)) {
                    this.HardwareDriverRecorderRowChanging(this, new HardwareDriverRecorderRowChangeEvent(((HardwareDriverRecorderRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.HardwareDriverRecorderRowDeleted != null)) {
                    this.HardwareDriverRecorderRowDeleted(this, new HardwareDriverRecorderRowChangeEvent(((HardwareDriverRecorderRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.HardwareDriverRecorderRowDeleting != null)) {
                    this.HardwareDriverRecorderRowDeleting(this, new HardwareDriverRecorderRowChangeEvent(((HardwareDriverRecorderRow)(e.Row)), e.Action));
                }
            }

            public void RemoveHardwareDriverRecorderRow(HardwareDriverRecorderRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RuleActionLocationDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRuleAction;
            private global::System.Data.DataColumn columnIDLocation;

            public RuleActionLocationDataTable() {
                this.TableName = "RuleActionLocation";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RuleActionLocationDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RuleActionLocationDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRuleActionColumn {
                get {
                    return this.columnIDRuleAction;
                }
            }

            public global::System.Data.DataColumn IDLocationColumn {
                get {
                    return this.columnIDLocation;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RuleActionLocationRow this[int index] {
                get {
                    return ((RuleActionLocationRow)(this.Rows[index]));
                }
            }

            public event RuleActionLocationRowChangeEventHandler RuleActionLocationRowChanging;

            public event RuleActionLocationRowChangeEventHandler RuleActionLocationRowChanged;

            public event RuleActionLocationRowChangeEventHandler RuleActionLocationRowDeleting;

            public event RuleActionLocationRowChangeEventHandler RuleActionLocationRowDeleted;

            public void AddRuleActionLocationRow(RuleActionLocationRow row) {
                this.Rows.Add(row);
            }

            public RuleActionLocationRow AddRuleActionLocationRow(System.DateTime LastModified, string IDRuleAction, string IDLocation) {
                RuleActionLocationRow rowRuleActionLocationRow = ((RuleActionLocationRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRuleAction,
                        IDLocation};
                rowRuleActionLocationRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRuleActionLocationRow);
                return rowRuleActionLocationRow;
            }

            public RuleActionLocationRow FindByIDRuleActionIDLocation(string IDRuleAction, string IDLocation) {
                return ((RuleActionLocationRow)(this.Rows.Find(new object[] {
                            IDRuleAction,
                            IDLocation})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RuleActionLocationDataTable cln = ((RuleActionLocationDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RuleActionLocationDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRuleAction = base.Columns["IDRuleAction"];
                this.columnIDLocation = base.Columns["IDLocation"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRuleAction = new global::System.Data.DataColumn("IDRuleAction", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRuleAction);
                this.columnIDLocation = new global::System.Data.DataColumn("IDLocation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDLocation);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRuleAction,
                                this.columnIDLocation}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRuleAction.AllowDBNull = false;
                this.columnIDLocation.AllowDBNull = false;
            }

            public RuleActionLocationRow NewRuleActionLocationRow() {
                return ((RuleActionLocationRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RuleActionLocationRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RuleActionLocationRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RuleActionLocationRowChanged != null)) {
                    this.RuleActionLocationRowChanged(this, new RuleActionLocationRowChangeEvent(((RuleActionLocationRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RuleActionLocationRowChanging != null)) {
                    this.RuleActionLocationRowChanging(this, new RuleActionLocationRowChangeEvent(((RuleActionLocationRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RuleActionLocationRowDeleted != null)) {
                    this.RuleActionLocationRowDeleted(this, new RuleActionLocationRowChangeEvent(((RuleActionLocationRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RuleActionLocationRowDeleting != null)) {
                    this.RuleActionLocationRowDeleting(this, new RuleActionLocationRowChangeEvent(((RuleActionLocationRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRuleActionLocationRow(RuleActionLocationRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RecorderPluginRecorderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRecorderPlugin;
            private global::System.Data.DataColumn columnIDRecorder;

            public RecorderPluginRecorderDataTable() {
                this.TableName = "RecorderPluginRecorder";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RecorderPluginRecorderDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RecorderPluginRecorderDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRecorderPluginColumn {
                get {
                    return this.columnIDRecorderPlugin;
                }
            }

            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RecorderPluginRecorderRow this[int index] {
                get {
                    return ((RecorderPluginRecorderRow)(this.Rows[index]));
                }
            }

            public event RecorderPluginRecorderRowChangeEventHandler RecorderPluginRecorderRowChanging;

            public event RecorderPluginRecorderRowChangeEventHandler RecorderPluginRecorderRowChanged;

            public event RecorderPluginRecorderRowChangeEventHandler RecorderPluginRecorderRowDeleting;

            public event RecorderPluginRecorderRowChangeEventHandler RecorderPluginRecorderRowDeleted;

            public void AddRecorderPluginRecorderRow(RecorderPluginRecorderRow row) {
                this.Rows.Add(row);
            }

            public RecorderPluginRecorderRow AddRecorderPluginRecorderRow(System.DateTime LastModified, string IDRecorderPlugin, string IDRecorder) {
                RecorderPluginRecorderRow rowRecorderPluginRecorderRow = ((RecorderPluginRecorderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRecorderPlugin,
                        IDRecorder};
                rowRecorderPluginRecorderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRecorderPluginRecorderRow);
                return rowRecorderPluginRecorderRow;
            }

            public RecorderPluginRecorderRow FindByIDRecorderPluginIDRecorder(string IDRecorderPlugin, string IDRecorder) {
                return ((RecorderPluginRecorderRow)(this.Rows.Find(new object[] {
                            IDRecorderPlugin,
                            IDRecorder})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RecorderPluginRecorderDataTable cln = ((RecorderPluginRecorderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RecorderPluginRecorderDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRecorderPlugin = base.Columns["IDRecorderPlugin"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRecorderPlugin = new global::System.Data.DataColumn("IDRecorderPlugin", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorderPlugin);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRecorderPlugin,
                                this.columnIDRecorder}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRecorderPlugin.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
            }

            public RecorderPluginRecorderRow NewRecorderPluginRecorderRow() {
                return ((RecorderPluginRecorderRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecorderPluginRecorderRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RecorderPluginRecorderRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RecorderPluginRecorderRowChanged != null)) {
                    this.RecorderPluginRecorderRowChanged(this, new RecorderPluginRecorderRowChangeEvent(((RecorderPluginRecorderRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RecorderPluginRecorderRowChanging != null)) {
                    this.RecorderPluginRecorderRowChanging(this, new RecorderPluginRecorderRowChangeEvent(((RecorderPluginRecorderRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RecorderPluginRecorderRowDeleted != null)) {
                    this.RecorderPluginRecorderRowDeleted(this, new RecorderPluginRecorderRowChangeEvent(((RecorderPluginRecorderRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RecorderPluginRecorderRowDeleting != null)) {
                    this.RecorderPluginRecorderRowDeleting(this, new RecorderPluginRecorderRowChangeEvent(((RecorderPluginRecorderRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRecorderPluginRecorderRow(RecorderPluginRecorderRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class ViewGroupDataDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnDataVersion;
            private global::System.Data.DataColumn columnGroupDataXml;
            private global::System.Data.DataColumn columnIDViewGroup;
            private global::System.Data.DataColumn columnIDViewGroupType;
            private global::System.Data.DataColumn columnModifiedDate;
            private global::System.Data.DataColumn columnModifiedUser;
            private global::System.Data.DataColumn columnXmlVersion;

            public ViewGroupDataDataTable() {
                this.TableName = "ViewGroupData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal ViewGroupDataDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected ViewGroupDataDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn DataVersionColumn {
                get {
                    return this.columnDataVersion;
                }
            }

            public global::System.Data.DataColumn GroupDataXmlColumn {
                get {
                    return this.columnGroupDataXml;
                }
            }

            public global::System.Data.DataColumn IDViewGroupColumn {
                get {
                    return this.columnIDViewGroup;
                }
            }

            public global::System.Data.DataColumn IDViewGroupTypeColumn {
                get {
                    return this.columnIDViewGroupType;
                }
            }

            public global::System.Data.DataColumn ModifiedDateColumn {
                get {
                    return this.columnModifiedDate;
                }
            }

            public global::System.Data.DataColumn ModifiedUserColumn {
                get {
                    return this.columnModifiedUser;
                }
            }

            public global::System.Data.DataColumn XmlVersionColumn {
                get {
                    return this.columnXmlVersion;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public ViewGroupDataRow this[int index] {
                get {
                    return ((ViewGroupDataRow)(this.Rows[index]));
                }
            }

            public event ViewGroupDataRowChangeEventHandler ViewGroupDataRowChanging;

            public event ViewGroupDataRowChangeEventHandler ViewGroupDataRowChanged;

            public event ViewGroupDataRowChangeEventHandler ViewGroupDataRowDeleting;

            public event ViewGroupDataRowChangeEventHandler ViewGroupDataRowDeleted;

            public void AddViewGroupDataRow(ViewGroupDataRow row) {
                this.Rows.Add(row);
            }

            public ViewGroupDataRow AddViewGroupDataRow(int DataVersion, string GroupDataXml, string IDViewGroup, string IDViewGroupType, System.DateTime ModifiedDate, string ModifiedUser, int XmlVersion) {
                ViewGroupDataRow rowViewGroupDataRow = ((ViewGroupDataRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        DataVersion,
                        GroupDataXml,
                        IDViewGroup,
                        IDViewGroupType,
                        ModifiedDate,
                        ModifiedUser,
                        XmlVersion};
                rowViewGroupDataRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowViewGroupDataRow);
                return rowViewGroupDataRow;
            }

            public ViewGroupDataRow FindByIDViewGroup(string IDViewGroup) {
                return ((ViewGroupDataRow)(this.Rows.Find(new object[] {
                            IDViewGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                ViewGroupDataDataTable cln = ((ViewGroupDataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ViewGroupDataDataTable();
            }

            internal void InitVars() {
                this.columnDataVersion = base.Columns["DataVersion"];
                this.columnGroupDataXml = base.Columns["GroupDataXml"];
                this.columnIDViewGroup = base.Columns["IDViewGroup"];
                this.columnIDViewGroupType = base.Columns["IDViewGroupType"];
                this.columnModifiedDate = base.Columns["ModifiedDate"];
                this.columnModifiedUser = base.Columns["ModifiedUser"];
                this.columnXmlVersion = base.Columns["XmlVersion"];
            }

            private void InitClass() {
                this.columnDataVersion = new global::System.Data.DataColumn("DataVersion", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataVersion);
                this.columnGroupDataXml = new global::System.Data.DataColumn("GroupDataXml", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupDataXml);
                this.columnIDViewGroup = new global::System.Data.DataColumn("IDViewGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDViewGroup);
                this.columnIDViewGroupType = new global::System.Data.DataColumn("IDViewGroupType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDViewGroupType);
                this.columnModifiedDate = new global::System.Data.DataColumn("ModifiedDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedDate);
                this.columnModifiedUser = new global::System.Data.DataColumn("ModifiedUser", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedUser);
                this.columnXmlVersion = new global::System.Data.DataColumn("XmlVersion", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnXmlVersion);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDViewGroup}, true));
                this.columnDataVersion.AllowDBNull = false;
                this.columnGroupDataXml.AllowDBNull = false;
                this.columnIDViewGroup.AllowDBNull = false;
                this.columnIDViewGroupType.AllowDBNull = false;
                this.columnModifiedDate.AllowDBNull = false;
                this.columnModifiedUser.AllowDBNull = false;
                this.columnXmlVersion.AllowDBNull = false;
                this.columnIDViewGroup.Unique = true;
            }

            public ViewGroupDataRow NewViewGroupDataRow() {
                return ((ViewGroupDataRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ViewGroupDataRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ViewGroupDataRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ViewGroupDataRowChanged != null)) {
                    this.ViewGroupDataRowChanged(this, new ViewGroupDataRowChangeEvent(((ViewGroupDataRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ViewGroupDataRowChanging != null)) {
                    this.ViewGroupDataRowChanging(this, new ViewGroupDataRowChangeEvent(((ViewGroupDataRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ViewGroupDataRowDeleted != null)) {
                    this.ViewGroupDataRowDeleted(this, new ViewGroupDataRowChangeEvent(((ViewGroupDataRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ViewGroupDataRowDeleting != null)) {
                    this.ViewGroupDataRowDeleting(this, new ViewGroupDataRowChangeEvent(((ViewGroupDataRow)(e.Row)), e.Action));
                }
            }

            public void RemoveViewGroupDataRow(ViewGroupDataRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class ViewGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDViewGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnType;
            private global::System.Data.DataColumn columnOwnerSID;

            public ViewGroupsDataTable() {
                this.TableName = "ViewGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal ViewGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected ViewGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDViewGroupColumn {
                get {
                    return this.columnIDViewGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            public global::System.Data.DataColumn OwnerSIDColumn {
                get {
                    return this.columnOwnerSID;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public ViewGroupsRow this[int index] {
                get {
                    return ((ViewGroupsRow)(this.Rows[index]));
                }
            }

            public event ViewGroupsRowChangeEventHandler ViewGroupsRowChanging;

            public event ViewGroupsRowChangeEventHandler ViewGroupsRowChanged;

            public event ViewGroupsRowChangeEventHandler ViewGroupsRowDeleting;

            public event ViewGroupsRowChangeEventHandler ViewGroupsRowDeleted;

            public void AddViewGroupsRow(ViewGroupsRow row) {
                this.Rows.Add(row);
            }

            public ViewGroupsRow AddViewGroupsRow(System.DateTime LastModified, string IDViewGroup, string Name, int Type, string OwnerSID) {
                ViewGroupsRow rowViewGroupsRow = ((ViewGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDViewGroup,
                        Name,
                        Type,
                        OwnerSID};
                rowViewGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowViewGroupsRow);
                return rowViewGroupsRow;
            }

            public ViewGroupsRow FindByIDViewGroup(string IDViewGroup) {
                return ((ViewGroupsRow)(this.Rows.Find(new object[] {
                            IDViewGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                ViewGroupsDataTable cln = ((ViewGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ViewGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDViewGroup = base.Columns["IDViewGroup"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnOwnerSID = base.Columns["OwnerSID"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDViewGroup = new global::System.Data.DataColumn("IDViewGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDViewGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnOwnerSID = new global::System.Data.DataColumn("OwnerSID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerSID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDViewGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDViewGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnType.AllowDBNull = false;
                this.columnIDViewGroup.Unique = true;
            }

            public ViewGroupsRow NewViewGroupsRow() {
                return ((ViewGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ViewGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ViewGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ViewGroupsRowChanged != null)) {
                    this.ViewGroupsRowChanged(this, new ViewGroupsRowChangeEvent(((ViewGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ViewGroupsRowChanging != null)) {
                    this.ViewGroupsRowChanging(this, new ViewGroupsRowChangeEvent(((ViewGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ViewGroupsRowDeleted != null)) {
                    this.ViewGroupsRowDeleted(this, new ViewGroupsRowChangeEvent(((ViewGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ViewGroupsRowDeleting != null)) {
                    this.ViewGroupsRowDeleting(this, new ViewGroupsRowChangeEvent(((ViewGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveViewGroupsRow(ViewGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RegisteredDeviceTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnDeviceType;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnSortOrder;
            private global::System.Data.DataColumn columnPrimaryIconNumber;
            private global::System.Data.DataColumn columnIsRecordingDevice;

            public RegisteredDeviceTypesDataTable() {
                this.TableName = "RegisteredDeviceTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RegisteredDeviceTypesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RegisteredDeviceTypesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn DeviceTypeColumn {
                get {
                    return this.columnDeviceType;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn SortOrderColumn {
                get {
                    return this.columnSortOrder;
                }
            }

            public global::System.Data.DataColumn PrimaryIconNumberColumn {
                get {
                    return this.columnPrimaryIconNumber;
                }
            }

            public global::System.Data.DataColumn IsRecordingDeviceColumn {
                get {
                    return this.columnIsRecordingDevice;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RegisteredDeviceTypesRow this[int index] {
                get {
                    return ((RegisteredDeviceTypesRow)(this.Rows[index]));
                }
            }

            public event RegisteredDeviceTypesRowChangeEventHandler RegisteredDeviceTypesRowChanging;

            public event RegisteredDeviceTypesRowChangeEventHandler RegisteredDeviceTypesRowChanged;

            public event RegisteredDeviceTypesRowChangeEventHandler RegisteredDeviceTypesRowDeleting;

            public event RegisteredDeviceTypesRowChangeEventHandler RegisteredDeviceTypesRowDeleted;

            public void AddRegisteredDeviceTypesRow(RegisteredDeviceTypesRow row) {
                this.Rows.Add(row);
            }

            public RegisteredDeviceTypesRow AddRegisteredDeviceTypesRow(System.DateTime LastModified, string DeviceType, string Description, int SortOrder, int PrimaryIconNumber, bool IsRecordingDevice) {
                RegisteredDeviceTypesRow rowRegisteredDeviceTypesRow = ((RegisteredDeviceTypesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        DeviceType,
                        Description,
                        SortOrder,
                        PrimaryIconNumber,
                        IsRecordingDevice};
                rowRegisteredDeviceTypesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRegisteredDeviceTypesRow);
                return rowRegisteredDeviceTypesRow;
            }

            public RegisteredDeviceTypesRow FindByDeviceType(string DeviceType) {
                return ((RegisteredDeviceTypesRow)(this.Rows.Find(new object[] {
                            DeviceType})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RegisteredDeviceTypesDataTable cln = ((RegisteredDeviceTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RegisteredDeviceTypesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnDeviceType = base.Columns["DeviceType"];
                this.columnDescription = base.Columns["Description"];
                this.columnSortOrder = base.Columns["SortOrder"];
                this.columnPrimaryIconNumber = base.Columns["PrimaryIconNumber"];
                this.columnIsRecordingDevice = base.Columns["IsRecordingDevice"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnDeviceType = new global::System.Data.DataColumn("DeviceType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceType);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnSortOrder = new global::System.Data.DataColumn("SortOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSortOrder);
                this.columnPrimaryIconNumber = new global::System.Data.DataColumn("PrimaryIconNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrimaryIconNumber);
                this.columnIsRecordingDevice = new global::System.Data.DataColumn("IsRecordingDevice", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRecordingDevice);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnDeviceType}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnDeviceType.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnSortOrder.AllowDBNull = false;
                this.columnPrimaryIconNumber.AllowDBNull = false;
                this.columnIsRecordingDevice.AllowDBNull = false;
                this.columnDeviceType.Unique = true;
            }

            public RegisteredDeviceTypesRow NewRegisteredDeviceTypesRow() {
                return ((RegisteredDeviceTypesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RegisteredDeviceTypesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RegisteredDeviceTypesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RegisteredDeviceTypesRowChanged != null)) {
                    this.RegisteredDeviceTypesRowChanged(this, new RegisteredDeviceTypesRowChangeEvent(((RegisteredDeviceTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RegisteredDeviceTypesRowChanging != null)) {
                    this.RegisteredDeviceTypesRowChanging(this, new RegisteredDeviceTypesRowChangeEvent(((RegisteredDeviceTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RegisteredDeviceTypesRowDeleted != null)) {
                    this.RegisteredDeviceTypesRowDeleted(this, new RegisteredDeviceTypesRowChangeEvent(((RegisteredDeviceTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RegisteredDeviceTypesRowDeleting != null)) {
                    this.RegisteredDeviceTypesRowDeleting(this, new RegisteredDeviceTypesRowChangeEvent(((RegisteredDeviceTypesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRegisteredDeviceTypesRow(RegisteredDeviceTypesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RecorderPluginsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRecorderPlugin;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;

            public RecorderPluginsDataTable() {
                this.TableName = "RecorderPlugins";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RecorderPluginsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RecorderPluginsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRecorderPluginColumn {
                get {
                    return this.columnIDRecorderPlugin;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RecorderPluginsRow this[int index] {
                get {
                    return ((RecorderPluginsRow)(this.Rows[index]));
                }
            }

            public event RecorderPluginsRowChangeEventHandler RecorderPluginsRowChanging;

            public event RecorderPluginsRowChangeEventHandler RecorderPluginsRowChanged;

            public event RecorderPluginsRowChangeEventHandler RecorderPluginsRowDeleting;

            public event RecorderPluginsRowChangeEventHandler RecorderPluginsRowDeleted;

            public void AddRecorderPluginsRow(RecorderPluginsRow row) {
                this.Rows.Add(row);
            }

            public RecorderPluginsRow AddRecorderPluginsRow(System.DateTime LastModified, string IDRecorderPlugin, string Name, string Description) {
                RecorderPluginsRow rowRecorderPluginsRow = ((RecorderPluginsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRecorderPlugin,
                        Name,
                        Description};
                rowRecorderPluginsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRecorderPluginsRow);
                return rowRecorderPluginsRow;
            }

            public RecorderPluginsRow FindByIDRecorderPlugin(string IDRecorderPlugin) {
                return ((RecorderPluginsRow)(this.Rows.Find(new object[] {
                            IDRecorderPlugin})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RecorderPluginsDataTable cln = ((RecorderPluginsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RecorderPluginsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRecorderPlugin = base.Columns["IDRecorderPlugin"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRecorderPlugin = new global::System.Data.DataColumn("IDRecorderPlugin", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorderPlugin);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRecorderPlugin}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRecorderPlugin.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnIDRecorderPlugin.Unique = true;
            }

            public RecorderPluginsRow NewRecorderPluginsRow() {
                return ((RecorderPluginsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecorderPluginsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RecorderPluginsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RecorderPluginsRowChanged != null)) {
                    this.RecorderPluginsRowChanged(this, new RecorderPluginsRowChangeEvent(((RecorderPluginsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RecorderPluginsRowChanging != null)) {
                    this.RecorderPluginsRowChanging(this, new RecorderPluginsRowChangeEvent(((RecorderPluginsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RecorderPluginsRowDeleted != null)) {
                    this.RecorderPluginsRowDeleted(this, new RecorderPluginsRowChangeEvent(((RecorderPluginsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RecorderPluginsRowDeleting != null)) {
                    this.RecorderPluginsRowDeleting(this, new RecorderPluginsRowChangeEvent(((RecorderPluginsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRecorderPluginsRow(RecorderPluginsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class DeviceGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDDeviceGroup;
            private global::System.Data.DataColumn columnIDParentDeviceGroup;
            private global::System.Data.DataColumn columnDeviceType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public DeviceGroupsDataTable() {
                this.TableName = "DeviceGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal DeviceGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected DeviceGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDDeviceGroupColumn {
                get {
                    return this.columnIDDeviceGroup;
                }
            }

            public global::System.Data.DataColumn IDParentDeviceGroupColumn {
                get {
                    return this.columnIDParentDeviceGroup;
                }
            }

            public global::System.Data.DataColumn DeviceTypeColumn {
                get {
                    return this.columnDeviceType;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public DeviceGroupsRow this[int index] {
                get {
                    return ((DeviceGroupsRow)(this.Rows[index]));
                }
            }

            public event DeviceGroupsRowChangeEventHandler DeviceGroupsRowChanging;

            public event DeviceGroupsRowChangeEventHandler DeviceGroupsRowChanged;

            public event DeviceGroupsRowChangeEventHandler DeviceGroupsRowDeleting;

            public event DeviceGroupsRowChangeEventHandler DeviceGroupsRowDeleted;

            public void AddDeviceGroupsRow(DeviceGroupsRow row) {
                this.Rows.Add(row);
            }

            public DeviceGroupsRow AddDeviceGroupsRow(System.DateTime LastModified, string IDDeviceGroup, string IDParentDeviceGroup, string DeviceType, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                DeviceGroupsRow rowDeviceGroupsRow = ((DeviceGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDDeviceGroup,
                        IDParentDeviceGroup,
                        DeviceType,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowDeviceGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDeviceGroupsRow);
                return rowDeviceGroupsRow;
            }

            public DeviceGroupsRow FindByIDDeviceGroup(string IDDeviceGroup) {
                return ((DeviceGroupsRow)(this.Rows.Find(new object[] {
                            IDDeviceGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                DeviceGroupsDataTable cln = ((DeviceGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new DeviceGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDDeviceGroup = base.Columns["IDDeviceGroup"];
                this.columnIDParentDeviceGroup = base.Columns["IDParentDeviceGroup"];
                this.columnDeviceType = base.Columns["DeviceType"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDDeviceGroup = new global::System.Data.DataColumn("IDDeviceGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDDeviceGroup);
                this.columnIDParentDeviceGroup = new global::System.Data.DataColumn("IDParentDeviceGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentDeviceGroup);
                this.columnDeviceType = new global::System.Data.DataColumn("DeviceType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDDeviceGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDDeviceGroup.AllowDBNull = false;
                this.columnDeviceType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDDeviceGroup.Unique = true;
            }

            public DeviceGroupsRow NewDeviceGroupsRow() {
                return ((DeviceGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DeviceGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(DeviceGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DeviceGroupsRowChanged != null)) {
                    this.DeviceGroupsRowChanged(this, new DeviceGroupsRowChangeEvent(((DeviceGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DeviceGroupsRowChanging != null)) {
                    this.DeviceGroupsRowChanging(this, new DeviceGroupsRowChangeEvent(((DeviceGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DeviceGroupsRowDeleted != null)) {
                    this.DeviceGroupsRowDeleted(this, new DeviceGroupsRowChangeEvent(((DeviceGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DeviceGroupsRowDeleting != null)) {
                    this.DeviceGroupsRowDeleting(this, new DeviceGroupsRowChangeEvent(((DeviceGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveDeviceGroupsRow(DeviceGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class DeviceGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnIDDevice;
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDDeviceGroup;

            public DeviceGroupMembersDataTable() {
                this.TableName = "DeviceGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal DeviceGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected DeviceGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn IDDeviceColumn {
                get {
                    return this.columnIDDevice;
                }
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDDeviceGroupColumn {
                get {
                    return this.columnIDDeviceGroup;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public DeviceGroupMembersRow this[int index] {
                get {
                    return ((DeviceGroupMembersRow)(this.Rows[index]));
                }
            }

            public event DeviceGroupMembersRowChangeEventHandler DeviceGroupMembersRowChanging;

            public event DeviceGroupMembersRowChangeEventHandler DeviceGroupMembersRowChanged;

            public event DeviceGroupMembersRowChangeEventHandler DeviceGroupMembersRowDeleting;

            public event DeviceGroupMembersRowChangeEventHandler DeviceGroupMembersRowDeleted;

            public void AddDeviceGroupMembersRow(DeviceGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public DeviceGroupMembersRow AddDeviceGroupMembersRow(string IDDevice, System.DateTime LastModified, string IDDeviceGroup) {
                DeviceGroupMembersRow rowDeviceGroupMembersRow = ((DeviceGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        IDDevice,
                        LastModified,
                        IDDeviceGroup};
                rowDeviceGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDeviceGroupMembersRow);
                return rowDeviceGroupMembersRow;
            }

            public DeviceGroupMembersRow FindByIDDeviceGroupIDDevice(string IDDeviceGroup, string IDDevice) {
                return ((DeviceGroupMembersRow)(this.Rows.Find(new object[] {
                            IDDeviceGroup,
                            IDDevice})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                DeviceGroupMembersDataTable cln = ((DeviceGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new DeviceGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnIDDevice = base.Columns["IDDevice"];
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDDeviceGroup = base.Columns["IDDeviceGroup"];
            }

            private void InitClass() {
                this.columnIDDevice = new global::System.Data.DataColumn("IDDevice", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDDevice);
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDDeviceGroup = new global::System.Data.DataColumn("IDDeviceGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDDeviceGroup);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDDeviceGroup,
                                this.columnIDDevice}, true));
                this.columnIDDevice.AllowDBNull = false;
                this.columnLastModified.AllowDBNull = false;
                this.columnIDDeviceGroup.AllowDBNull = false;
            }

            public DeviceGroupMembersRow NewDeviceGroupMembersRow() {
                return ((DeviceGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DeviceGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(DeviceGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DeviceGroupMembersRowChanged != null)) {
                    this.DeviceGroupMembersRowChanged(this, new DeviceGroupMembersRowChangeEvent(((DeviceGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DeviceGroupMembersRowChanging != null)) {
                    this.DeviceGroupMembersRowChanging(this, new DeviceGroupMembersRowChangeEvent(((DeviceGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DeviceGroupMembersRowDeleted != null)) {
                    this.DeviceGroupMembersRowDeleted(this, new DeviceGroupMembersRowChangeEvent(((DeviceGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DeviceGroupMembersRowDeleting != null)) {
                    this.DeviceGroupMembersRowDeleting(this, new DeviceGroupMembersRowChangeEvent(((DeviceGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveDeviceGroupMembersRow(DeviceGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class EnterpriseServersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDEnterpriseServer;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnAddress;
            private global::System.Data.DataColumn columnUserName;
            private global::System.Data.DataColumn columnPassword;

            public EnterpriseServersDataTable() {
                this.TableName = "EnterpriseServers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal EnterpriseServersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected EnterpriseServersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDEnterpriseServerColumn {
                get {
                    return this.columnIDEnterpriseServer;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }

            public global::System.Data.DataColumn UserNameColumn {
                get {
                    return this.columnUserName;
                }
            }

            public global::System.Data.DataColumn PasswordColumn {
                get {
                    return this.columnPassword;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public EnterpriseServersRow this[int index] {
                get {
                    return ((EnterpriseServersRow)(this.Rows[index]));
                }
            }

            public event EnterpriseServersRowChangeEventHandler EnterpriseServersRowChanging;

            public event EnterpriseServersRowChangeEventHandler EnterpriseServersRowChanged;

            public event EnterpriseServersRowChangeEventHandler EnterpriseServersRowDeleting;

            public event EnterpriseServersRowChangeEventHandler EnterpriseServersRowDeleted;

            public void AddEnterpriseServersRow(EnterpriseServersRow row) {
                this.Rows.Add(row);
            }

            public EnterpriseServersRow AddEnterpriseServersRow(System.DateTime LastModified, string IDEnterpriseServer, string Name, string Address, string UserName, string Password) {
                EnterpriseServersRow rowEnterpriseServersRow = ((EnterpriseServersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDEnterpriseServer,
                        Name,
                        Address,
                        UserName,
                        Password};
                rowEnterpriseServersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEnterpriseServersRow);
                return rowEnterpriseServersRow;
            }

            public EnterpriseServersRow FindByIDEnterpriseServer(string IDEnterpriseServer) {
                return ((EnterpriseServersRow)(this.Rows.Find(new object[] {
                            IDEnterpriseServer})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                EnterpriseServersDataTable cln = ((EnterpriseServersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EnterpriseServersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDEnterpriseServer = base.Columns["IDEnterpriseServer"];
                this.columnName = base.Columns["Name"];
                this.columnAddress = base.Columns["Address"];
                this.columnUserName = base.Columns["UserName"];
                this.columnPassword = base.Columns["Password"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDEnterpriseServer = new global::System.Data.DataColumn("IDEnterpriseServer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDEnterpriseServer);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnUserName = new global::System.Data.DataColumn("UserName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserName);
                this.columnPassword = new global::System.Data.DataColumn("Password", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPassword);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDEnterpriseServer}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDEnterpriseServer.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnAddress.AllowDBNull = false;
                this.columnUserName.AllowDBNull = false;
                this.columnPassword.AllowDBNull = false;
                this.columnIDEnterpriseServer.Unique = true;
            }

            public EnterpriseServersRow NewEnterpriseServersRow() {
                return ((EnterpriseServersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EnterpriseServersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EnterpriseServersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EnterpriseServersRowChanged != null)) {
                    this.EnterpriseServersRowChanged(this, new EnterpriseServersRowChangeEvent(((EnterpriseServersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EnterpriseServersRowChanging != null)) {
                    this.EnterpriseServersRowChanging(this, new EnterpriseServersRowChangeEvent(((EnterpriseServersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EnterpriseServersRowDeleted != null)) {
                    this.EnterpriseServersRowDeleted(this, new EnterpriseServersRowChangeEvent(((EnterpriseServersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EnterpriseServersRowDeleting != null)) {
                    this.EnterpriseServersRowDeleting(this, new EnterpriseServersRowChangeEvent(((EnterpriseServersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveEnterpriseServersRow(EnterpriseServersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class ExternalPluginsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnPluginID;
            private global::System.Data.DataColumn columnPluginType;
            private global::System.Data.DataColumn columnData;

            public ExternalPluginsDataTable() {
                this.TableName = "ExternalPlugins";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal ExternalPluginsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected ExternalPluginsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn PluginIDColumn {
                get {
                    return this.columnPluginID;
                }
            }

            public global::System.Data.DataColumn PluginTypeColumn {
                get {
                    return this.columnPluginType;
                }
            }

            public global::System.Data.DataColumn DataColumn {
                get {
                    return this.columnData;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public ExternalPluginsRow this[int index] {
                get {
                    return ((ExternalPluginsRow)(this.Rows[index]));
                }
            }

            public event ExternalPluginsRowChangeEventHandler ExternalPluginsRowChanging;

            public event ExternalPluginsRowChangeEventHandler ExternalPluginsRowChanged;

            public event ExternalPluginsRowChangeEventHandler ExternalPluginsRowDeleting;

            public event ExternalPluginsRowChangeEventHandler ExternalPluginsRowDeleted;

            public void AddExternalPluginsRow(ExternalPluginsRow row) {
                this.Rows.Add(row);
            }

            public ExternalPluginsRow AddExternalPluginsRow(System.DateTime LastModified, string PluginID, string PluginType, string Data) {
                ExternalPluginsRow rowExternalPluginsRow = ((ExternalPluginsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        PluginID,
                        PluginType,
                        Data};
                rowExternalPluginsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowExternalPluginsRow);
                return rowExternalPluginsRow;
            }

            public ExternalPluginsRow FindByPluginID(string PluginID) {
                return ((ExternalPluginsRow)(this.Rows.Find(new object[] {
                            PluginID})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                ExternalPluginsDataTable cln = ((ExternalPluginsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ExternalPluginsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnPluginID = base.Columns["PluginID"];
                this.columnPluginType = base.Columns["PluginType"];
                this.columnData = base.Columns["Data"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnPluginID = new global::System.Data.DataColumn("PluginID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPluginID);
                this.columnPluginType = new global::System.Data.DataColumn("PluginType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPluginType);
                this.columnData = new global::System.Data.DataColumn("Data", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnData);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPluginID}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnPluginID.AllowDBNull = false;
                this.columnPluginType.AllowDBNull = false;
                this.columnData.AllowDBNull = false;
                this.columnPluginID.Unique = true;
            }

            public ExternalPluginsRow NewExternalPluginsRow() {
                return ((ExternalPluginsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ExternalPluginsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ExternalPluginsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ExternalPluginsRowChanged != null)) {
                    this.ExternalPluginsRowChanged(this, new ExternalPluginsRowChangeEvent(((ExternalPluginsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ExternalPluginsRowChanging != null)) {
                    this.ExternalPluginsRowChanging(this, new ExternalPluginsRowChangeEvent(((ExternalPluginsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ExternalPluginsRowDeleted != null)) {
                    this.ExternalPluginsRowDeleted(this, new ExternalPluginsRowChangeEvent(((ExternalPluginsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ExternalPluginsRowDeleting != null)) {
                    this.ExternalPluginsRowDeleting(this, new ExternalPluginsRowChangeEvent(((ExternalPluginsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveExternalPluginsRow(ExternalPluginsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class EventTypeGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDEventTypeGroup;
            private global::System.Data.DataColumn columnIDEventType;

            public EventTypeGroupMembersDataTable() {
                this.TableName = "EventTypeGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal EventTypeGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected EventTypeGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDEventTypeGroupColumn {
                get {
                    return this.columnIDEventTypeGroup;
                }
            }

            public global::System.Data.DataColumn IDEventTypeColumn {
                get {
                    return this.columnIDEventType;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public EventTypeGroupMembersRow this[int index] {
                get {
                    return ((EventTypeGroupMembersRow)(this.Rows[index]));
                }
            }

            public event EventTypeGroupMembersRowChangeEventHandler EventTypeGroupMembersRowChanging;

            public event EventTypeGroupMembersRowChangeEventHandler EventTypeGroupMembersRowChanged;

            public event EventTypeGroupMembersRowChangeEventHandler EventTypeGroupMembersRowDeleting;

            public event EventTypeGroupMembersRowChangeEventHandler EventTypeGroupMembersRowDeleted;

            public void AddEventTypeGroupMembersRow(EventTypeGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public EventTypeGroupMembersRow AddEventTypeGroupMembersRow(System.DateTime LastModified, string IDEventTypeGroup, string IDEventType) {
                EventTypeGroupMembersRow rowEventTypeGroupMembersRow = ((EventTypeGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDEventTypeGroup,
                        IDEventType};
                rowEventTypeGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEventTypeGroupMembersRow);
                return rowEventTypeGroupMembersRow;
            }

            public EventTypeGroupMembersRow FindByIDEventTypeGroupIDEventType(string IDEventTypeGroup, string IDEventType) {
                return ((EventTypeGroupMembersRow)(this.Rows.Find(new object[] {
                            IDEventTypeGroup,
                            IDEventType})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                EventTypeGroupMembersDataTable cln = ((EventTypeGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EventTypeGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDEventTypeGroup = base.Columns["IDEventTypeGroup"];
                this.columnIDEventType = base.Columns["IDEventType"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDEventTypeGroup = new global::System.Data.DataColumn("IDEventTypeGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDEventTypeGroup);
                this.columnIDEventType = new global::System.Data.DataColumn("IDEventType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDEventType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDEventTypeGroup,
                                this.columnIDEventType}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDEventTypeGroup.AllowDBNull = false;
                this.columnIDEventType.AllowDBNull = false;
            }

            public EventTypeGroupMembersRow NewEventTypeGroupMembersRow() {
                return ((EventTypeGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EventTypeGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EventTypeGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EventTypeGroupMembersRowChanged != null)) {
                    this.EventTypeGroupMembersRowChanged(this, new EventTypeGroupMembersRowChangeEvent(((EventTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EventTypeGroupMembersRowChanging != null)) {
                    this.EventTypeGroupMembersRowChanging(this, new EventTypeGroupMembersRowChangeEvent(((EventTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EventTypeGroupMembersRowDeleted != null)) {
                    this.EventTypeGroupMembersRowDeleted(this, new EventTypeGroupMembersRowChangeEvent(((EventTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EventTypeGroupMembersRowDeleting != null)) {
                    this.EventTypeGroupMembersRowDeleting(this, new EventTypeGroupMembersRowChangeEvent(((EventTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveEventTypeGroupMembersRow(EventTypeGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class EventTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDEventType;
            private global::System.Data.DataColumn columnDefinition;
            private global::System.Data.DataColumn columnGeneratorType;
            private global::System.Data.DataColumn columnIDGenerator;
            private global::System.Data.DataColumn columnBuiltin;
            private global::System.Data.DataColumn columnName;

            public EventTypesDataTable() {
                this.TableName = "EventTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal EventTypesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected EventTypesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDEventTypeColumn {
                get {
                    return this.columnIDEventType;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            public global::System.Data.DataColumn GeneratorTypeColumn {
                get {
                    return this.columnGeneratorType;
                }
            }

            public global::System.Data.DataColumn IDGeneratorColumn {
                get {
                    return this.columnIDGenerator;
                }
            }

            public global::System.Data.DataColumn BuiltinColumn {
                get {
                    return this.columnBuiltin;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public EventTypesRow this[int index] {
                get {
                    return ((EventTypesRow)(this.Rows[index]));
                }
            }

            public event EventTypesRowChangeEventHandler EventTypesRowChanging;

            public event EventTypesRowChangeEventHandler EventTypesRowChanged;

            public event EventTypesRowChangeEventHandler EventTypesRowDeleting;

            public event EventTypesRowChangeEventHandler EventTypesRowDeleted;

            public void AddEventTypesRow(EventTypesRow row) {
                this.Rows.Add(row);
            }

            public EventTypesRow AddEventTypesRow(System.DateTime LastModified, string IDEventType, string Definition, string GeneratorType, string IDGenerator, bool Builtin, string Name) {
                EventTypesRow rowEventTypesRow = ((EventTypesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDEventType,
                        Definition,
                        GeneratorType,
                        IDGenerator,
                        Builtin,
                        Name};
                rowEventTypesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEventTypesRow);
                return rowEventTypesRow;
            }

            public EventTypesRow FindByIDEventType(string IDEventType) {
                return ((EventTypesRow)(this.Rows.Find(new object[] {
                            IDEventType})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                EventTypesDataTable cln = ((EventTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EventTypesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDEventType = base.Columns["IDEventType"];
                this.columnDefinition = base.Columns["Definition"];
                this.columnGeneratorType = base.Columns["GeneratorType"];
                this.columnIDGenerator = base.Columns["IDGenerator"];
                this.columnBuiltin = base.Columns["Builtin"];
                this.columnName = base.Columns["Name"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDEventType = new global::System.Data.DataColumn("IDEventType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDEventType);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.columnGeneratorType = new global::System.Data.DataColumn("GeneratorType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGeneratorType);
                this.columnIDGenerator = new global::System.Data.DataColumn("IDGenerator", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDGenerator);
                this.columnBuiltin = new global::System.Data.DataColumn("Builtin", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltin);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDEventType}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDEventType.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
                this.columnGeneratorType.AllowDBNull = false;
                this.columnBuiltin.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIDEventType.Unique = true;
            }

            public EventTypesRow NewEventTypesRow() {
                return ((EventTypesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EventTypesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EventTypesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EventTypesRowChanged != null)) {
                    this.EventTypesRowChanged(this, new EventTypesRowChangeEvent(((EventTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EventTypesRowChanging != null)) {
                    this.EventTypesRowChanging(this, new EventTypesRowChangeEvent(((EventTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EventTypesRowDeleted != null)) {
                    this.EventTypesRowDeleted(this, new EventTypesRowChangeEvent(((EventTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EventTypesRowDeleting != null)) {
                    this.EventTypesRowDeleting(this, new EventTypesRowChangeEvent(((EventTypesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveEventTypesRow(EventTypesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class EventTypeGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDEventTypeGroup;
            private global::System.Data.DataColumn columnIDParentEventTypeGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public EventTypeGroupsDataTable() {
                this.TableName = "EventTypeGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal EventTypeGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected EventTypeGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDEventTypeGroupColumn {
                get {
                    return this.columnIDEventTypeGroup;
                }
            }

            public global::System.Data.DataColumn IDParentEventTypeGroupColumn {
                get {
                    return this.columnIDParentEventTypeGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public EventTypeGroupsRow this[int index] {
                get {
                    return ((EventTypeGroupsRow)(this.Rows[index]));
                }
            }

            public event EventTypeGroupsRowChangeEventHandler EventTypeGroupsRowChanging;

            public event EventTypeGroupsRowChangeEventHandler EventTypeGroupsRowChanged;

            public event EventTypeGroupsRowChangeEventHandler EventTypeGroupsRowDeleting;

            public event EventTypeGroupsRowChangeEventHandler EventTypeGroupsRowDeleted;

            public void AddEventTypeGroupsRow(EventTypeGroupsRow row) {
                this.Rows.Add(row);
            }

            public EventTypeGroupsRow AddEventTypeGroupsRow(System.DateTime LastModified, string IDEventTypeGroup, string IDParentEventTypeGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                EventTypeGroupsRow rowEventTypeGroupsRow = ((EventTypeGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDEventTypeGroup,
                        IDParentEventTypeGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowEventTypeGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEventTypeGroupsRow);
                return rowEventTypeGroupsRow;
            }

            public EventTypeGroupsRow FindByIDEventTypeGroup(string IDEventTypeGroup) {
                return ((EventTypeGroupsRow)(this.Rows.Find(new object[] {
                            IDEventTypeGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                EventTypeGroupsDataTable cln = ((EventTypeGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EventTypeGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDEventTypeGroup = base.Columns["IDEventTypeGroup"];
                this.columnIDParentEventTypeGroup = base.Columns["IDParentEventTypeGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDEventTypeGroup = new global::System.Data.DataColumn("IDEventTypeGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDEventTypeGroup);
                this.columnIDParentEventTypeGroup = new global::System.Data.DataColumn("IDParentEventTypeGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentEventTypeGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDEventTypeGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDEventTypeGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDEventTypeGroup.Unique = true;
            }

            public EventTypeGroupsRow NewEventTypeGroupsRow() {
                return ((EventTypeGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EventTypeGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EventTypeGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EventTypeGroupsRowChanged != null)) {
                    this.EventTypeGroupsRowChanged(this, new EventTypeGroupsRowChangeEvent(((EventTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EventTypeGroupsRowChanging != null)) {
                    this.EventTypeGroupsRowChanging(this, new EventTypeGroupsRowChangeEvent(((EventTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EventTypeGroupsRowDeleted != null)) {
                    this.EventTypeGroupsRowDeleted(this, new EventTypeGroupsRowChangeEvent(((EventTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EventTypeGroupsRowDeleting != null)) {
                    this.EventTypeGroupsRowDeleting(this, new EventTypeGroupsRowChangeEvent(((EventTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveEventTypeGroupsRow(EventTypeGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class AlertTypeGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDAlertTypeGroup;
            private global::System.Data.DataColumn columnIDAlertType;

            public AlertTypeGroupMembersDataTable() {
                this.TableName = "AlertTypeGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal AlertTypeGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected AlertTypeGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDAlertTypeGroupColumn {
                get {
                    return this.columnIDAlertTypeGroup;
                }
            }

            public global::System.Data.DataColumn IDAlertTypeColumn {
                get {
                    return this.columnIDAlertType;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public AlertTypeGroupMembersRow this[int index] {
                get {
                    return ((AlertTypeGroupMembersRow)(this.Rows[index]));
                }
            }

            public event AlertTypeGroupMembersRowChangeEventHandler AlertTypeGroupMembersRowChanging;

            public event AlertTypeGroupMembersRowChangeEventHandler AlertTypeGroupMembersRowChanged;

            public event AlertTypeGroupMembersRowChangeEventHandler AlertTypeGroupMembersRowDeleting;

            public event AlertTypeGroupMembersRowChangeEventHandler AlertTypeGroupMembersRowDeleted;

            public void AddAlertTypeGroupMembersRow(AlertTypeGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public AlertTypeGroupMembersRow AddAlertTypeGroupMembersRow(System.DateTime LastModified, string IDAlertTypeGroup, string IDAlertType) {
                AlertTypeGroupMembersRow rowAlertTypeGroupMembersRow = ((AlertTypeGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDAlertTypeGroup,
                        IDAlertType};
                rowAlertTypeGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAlertTypeGroupMembersRow);
                return rowAlertTypeGroupMembersRow;
            }

            public AlertTypeGroupMembersRow FindByIDAlertTypeGroupIDAlertType(string IDAlertTypeGroup, string IDAlertType) {
                return ((AlertTypeGroupMembersRow)(this.Rows.Find(new object[] {
                            IDAlertTypeGroup,
                            IDAlertType})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                AlertTypeGroupMembersDataTable cln = ((AlertTypeGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new AlertTypeGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDAlertTypeGroup = base.Columns["IDAlertTypeGroup"];
                this.columnIDAlertType = base.Columns["IDAlertType"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDAlertTypeGroup = new global::System.Data.DataColumn("IDAlertTypeGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDAlertTypeGroup);
                this.columnIDAlertType = new global::System.Data.DataColumn("IDAlertType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDAlertType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDAlertTypeGroup,
                                this.columnIDAlertType}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDAlertTypeGroup.AllowDBNull = false;
                this.columnIDAlertType.AllowDBNull = false;
            }

            public AlertTypeGroupMembersRow NewAlertTypeGroupMembersRow() {
                return ((AlertTypeGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AlertTypeGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AlertTypeGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AlertTypeGroupMembersRowChanged != null)) {
                    this.AlertTypeGroupMembersRowChanged(this, new AlertTypeGroupMembersRowChangeEvent(((AlertTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AlertTypeGroupMembersRowChanging != null)) {
                    this.AlertTypeGroupMembersRowChanging(this, new AlertTypeGroupMembersRowChangeEvent(((AlertTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AlertTypeGroupMembersRowDeleted != null)) {
                    this.AlertTypeGroupMembersRowDeleted(this, new AlertTypeGroupMembersRowChangeEvent(((AlertTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AlertTypeGroupMembersRowDeleting != null)) {
                    this.AlertTypeGroupMembersRowDeleting(this, new AlertTypeGroupMembersRowChangeEvent(((AlertTypeGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveAlertTypeGroupMembersRow(AlertTypeGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class AlertTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDAlertType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;

            public AlertTypesDataTable() {
                this.TableName = "AlertTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal AlertTypesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected AlertTypesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDAlertTypeColumn {
                get {
                    return this.columnIDAlertType;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public AlertTypesRow this[int index] {
                get {
                    return ((AlertTypesRow)(this.Rows[index]));
                }
            }

            public event AlertTypesRowChangeEventHandler AlertTypesRowChanging;

            public event AlertTypesRowChangeEventHandler AlertTypesRowChanged;

            public event AlertTypesRowChangeEventHandler AlertTypesRowDeleting;

            public event AlertTypesRowChangeEventHandler AlertTypesRowDeleted;

            public void AddAlertTypesRow(AlertTypesRow row) {
                this.Rows.Add(row);
            }

            public AlertTypesRow AddAlertTypesRow(System.DateTime LastModified, string IDAlertType, string Name, string Description) {
                AlertTypesRow rowAlertTypesRow = ((AlertTypesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDAlertType,
                        Name,
                        Description};
                rowAlertTypesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAlertTypesRow);
                return rowAlertTypesRow;
            }

            public AlertTypesRow FindByIDAlertType(string IDAlertType) {
                return ((AlertTypesRow)(this.Rows.Find(new object[] {
                            IDAlertType})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                AlertTypesDataTable cln = ((AlertTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new AlertTypesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDAlertType = base.Columns["IDAlertType"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDAlertType = new global::System.Data.DataColumn("IDAlertType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDAlertType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDAlertType}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDAlertType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIDAlertType.Unique = true;
            }

            public AlertTypesRow NewAlertTypesRow() {
                return ((AlertTypesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AlertTypesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AlertTypesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AlertTypesRowChanged != null)) {
                    this.AlertTypesRowChanged(this, new AlertTypesRowChangeEvent(((AlertTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AlertTypesRowChanging != null)) {
                    this.AlertTypesRowChanging(this, new AlertTypesRowChangeEvent(((AlertTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AlertTypesRowDeleted != null)) {
                    this.AlertTypesRowDeleted(this, new AlertTypesRowChangeEvent(((AlertTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AlertTypesRowDeleting != null)) {
                    this.AlertTypesRowDeleting(this, new AlertTypesRowChangeEvent(((AlertTypesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveAlertTypesRow(AlertTypesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class AlertTypeGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDAlertTypeGroup;
            private global::System.Data.DataColumn columnIDParentAlertTypeGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public AlertTypeGroupsDataTable() {
                this.TableName = "AlertTypeGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal AlertTypeGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected AlertTypeGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDAlertTypeGroupColumn {
                get {
                    return this.columnIDAlertTypeGroup;
                }
            }

            public global::System.Data.DataColumn IDParentAlertTypeGroupColumn {
                get {
                    return this.columnIDParentAlertTypeGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public AlertTypeGroupsRow this[int index] {
                get {
                    return ((AlertTypeGroupsRow)(this.Rows[index]));
                }
            }

            public event AlertTypeGroupsRowChangeEventHandler AlertTypeGroupsRowChanging;

            public event AlertTypeGroupsRowChangeEventHandler AlertTypeGroupsRowChanged;

            public event AlertTypeGroupsRowChangeEventHandler AlertTypeGroupsRowDeleting;

            public event AlertTypeGroupsRowChangeEventHandler AlertTypeGroupsRowDeleted;

            public void AddAlertTypeGroupsRow(AlertTypeGroupsRow row) {
                this.Rows.Add(row);
            }

            public AlertTypeGroupsRow AddAlertTypeGroupsRow(System.DateTime LastModified, string IDAlertTypeGroup, string IDParentAlertTypeGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                AlertTypeGroupsRow rowAlertTypeGroupsRow = ((AlertTypeGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDAlertTypeGroup,
                        IDParentAlertTypeGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowAlertTypeGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAlertTypeGroupsRow);
                return rowAlertTypeGroupsRow;
            }

            public AlertTypeGroupsRow FindByIDAlertTypeGroup(string IDAlertTypeGroup) {
                return ((AlertTypeGroupsRow)(this.Rows.Find(new object[] {
                            IDAlertTypeGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                AlertTypeGroupsDataTable cln = ((AlertTypeGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new AlertTypeGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDAlertTypeGroup = base.Columns["IDAlertTypeGroup"];
                this.columnIDParentAlertTypeGroup = base.Columns["IDParentAlertTypeGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDAlertTypeGroup = new global::System.Data.DataColumn("IDAlertTypeGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDAlertTypeGroup);
                this.columnIDParentAlertTypeGroup = new global::System.Data.DataColumn("IDParentAlertTypeGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentAlertTypeGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDAlertTypeGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDAlertTypeGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDAlertTypeGroup.Unique = true;
            }

            public AlertTypeGroupsRow NewAlertTypeGroupsRow() {
                return ((AlertTypeGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AlertTypeGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AlertTypeGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AlertTypeGroupsRowChanged != null)) {
                    this.AlertTypeGroupsRowChanged(this, new AlertTypeGroupsRowChangeEvent(((AlertTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AlertTypeGroupsRowChanging != null)) {
                    this.AlertTypeGroupsRowChanging(this, new AlertTypeGroupsRowChangeEvent(((AlertTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AlertTypeGroupsRowDeleted != null)) {
                    this.AlertTypeGroupsRowDeleted(this, new AlertTypeGroupsRowChangeEvent(((AlertTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AlertTypeGroupsRowDeleting != null)) {
                    this.AlertTypeGroupsRowDeleting(this, new AlertTypeGroupsRowChangeEvent(((AlertTypeGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveAlertTypeGroupsRow(AlertTypeGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class CompressorsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDCodec;
            private global::System.Data.DataColumn columnHandler;
            private global::System.Data.DataColumn columnFlags;
            private global::System.Data.DataColumn columnQuality;
            private global::System.Data.DataColumn columnKeyFrames;
            private global::System.Data.DataColumn columnDataRate;
            private global::System.Data.DataColumn columnConfigData;

            public CompressorsDataTable() {
                this.TableName = "Compressors";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CompressorsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected CompressorsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDCodecColumn {
                get {
                    return this.columnIDCodec;
                }
            }

            public global::System.Data.DataColumn HandlerColumn {
                get {
                    return this.columnHandler;
                }
            }

            public global::System.Data.DataColumn FlagsColumn {
                get {
                    return this.columnFlags;
                }
            }

            public global::System.Data.DataColumn QualityColumn {
                get {
                    return this.columnQuality;
                }
            }

            public global::System.Data.DataColumn KeyFramesColumn {
                get {
                    return this.columnKeyFrames;
                }
            }

            public global::System.Data.DataColumn DataRateColumn {
                get {
                    return this.columnDataRate;
                }
            }

            public global::System.Data.DataColumn ConfigDataColumn {
                get {
                    return this.columnConfigData;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public CompressorsRow this[int index] {
                get {
                    return ((CompressorsRow)(this.Rows[index]));
                }
            }

            public event CompressorsRowChangeEventHandler CompressorsRowChanging;

            public event CompressorsRowChangeEventHandler CompressorsRowChanged;

            public event CompressorsRowChangeEventHandler CompressorsRowDeleting;

            public event CompressorsRowChangeEventHandler CompressorsRowDeleted;

            public void AddCompressorsRow(CompressorsRow row) {
                this.Rows.Add(row);
            }

            public CompressorsRow AddCompressorsRow(System.DateTime LastModified, string IDCodec, int Handler, int Flags, int Quality, int KeyFrames, int DataRate, byte[] ConfigData) {
                CompressorsRow rowCompressorsRow = ((CompressorsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDCodec,
                        Handler,
                        Flags,
                        Quality,
                        KeyFrames,
                        DataRate,
                        ConfigData};
                rowCompressorsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCompressorsRow);
                return rowCompressorsRow;
            }

            public CompressorsRow FindByIDCodec(string IDCodec) {
                return ((CompressorsRow)(this.Rows.Find(new object[] {
                            IDCodec})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CompressorsDataTable cln = ((CompressorsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CompressorsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDCodec = base.Columns["IDCodec"];
                this.columnHandler = base.Columns["Handler"];
                this.columnFlags = base.Columns["Flags"];
                this.columnQuality = base.Columns["Quality"];
                this.columnKeyFrames = base.Columns["KeyFrames"];
                this.columnDataRate = base.Columns["DataRate"];
                this.columnConfigData = base.Columns["ConfigData"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDCodec = new global::System.Data.DataColumn("IDCodec", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDCodec);
                this.columnHandler = new global::System.Data.DataColumn("Handler", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHandler);
                this.columnFlags = new global::System.Data.DataColumn("Flags", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlags);
                this.columnQuality = new global::System.Data.DataColumn("Quality", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuality);
                this.columnKeyFrames = new global::System.Data.DataColumn("KeyFrames", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKeyFrames);
                this.columnDataRate = new global::System.Data.DataColumn("DataRate", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataRate);
                this.columnConfigData = new global::System.Data.DataColumn("ConfigData", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfigData);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDCodec}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDCodec.AllowDBNull = false;
                this.columnHandler.AllowDBNull = false;
                this.columnIDCodec.Unique = true;
            }

            public CompressorsRow NewCompressorsRow() {
                return ((CompressorsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CompressorsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CompressorsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CompressorsRowChanged != null)) {
                    this.CompressorsRowChanged(this, new CompressorsRowChangeEvent(((CompressorsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CompressorsRowChanging != null)) {
                    this.CompressorsRowChanging(this, new CompressorsRowChangeEvent(((CompressorsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CompressorsRowDeleted != null)) {
                    this.CompressorsRowDeleted(this, new CompressorsRowChangeEvent(((CompressorsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CompressorsRowDeleting != null)) {
                    this.CompressorsRowDeleting(this, new CompressorsRowChangeEvent(((CompressorsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCompressorsRow(CompressorsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class LicenseDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDLicense;
            private global::System.Data.DataColumn columnData;

            public LicenseDataTable() {
                this.TableName = "License";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal LicenseDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected LicenseDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDLicenseColumn {
                get {
                    return this.columnIDLicense;
                }
            }

            public global::System.Data.DataColumn DataColumn {
                get {
                    return this.columnData;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public LicenseRow this[int index] {
                get {
                    return ((LicenseRow)(this.Rows[index]));
                }
            }

            public event LicenseRowChangeEventHandler LicenseRowChanging;

            public event LicenseRowChangeEventHandler LicenseRowChanged;

            public event LicenseRowChangeEventHandler LicenseRowDeleting;

            public event LicenseRowChangeEventHandler LicenseRowDeleted;

            public void AddLicenseRow(LicenseRow row) {
                this.Rows.Add(row);
            }

            public LicenseRow AddLicenseRow(System.DateTime LastModified, string IDLicense, string Data) {
                LicenseRow rowLicenseRow = ((LicenseRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDLicense,
                        Data};
                rowLicenseRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowLicenseRow);
                return rowLicenseRow;
            }

            public LicenseRow FindByIDLicense(string IDLicense) {
                return ((LicenseRow)(this.Rows.Find(new object[] {
                            IDLicense})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                LicenseDataTable cln = ((LicenseDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new LicenseDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDLicense = base.Columns["IDLicense"];
                this.columnData = base.Columns["Data"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDLicense = new global::System.Data.DataColumn("IDLicense", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDLicense);
                this.columnData = new global::System.Data.DataColumn("Data", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnData);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDLicense}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDLicense.AllowDBNull = false;
                this.columnData.AllowDBNull = false;
                this.columnIDLicense.Unique = true;
            }

            public LicenseRow NewLicenseRow() {
                return ((LicenseRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LicenseRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(LicenseRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.LicenseRowChanged != null)) {
                    this.LicenseRowChanged(this, new LicenseRowChangeEvent(((LicenseRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.LicenseRowChanging != null)) {
                    this.LicenseRowChanging(this, new LicenseRowChangeEvent(((LicenseRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.LicenseRowDeleted != null)) {
                    this.LicenseRowDeleted(this, new LicenseRowChangeEvent(((LicenseRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.LicenseRowDeleting != null)) {
                    this.LicenseRowDeleting(this, new LicenseRowChangeEvent(((LicenseRow)(e.Row)), e.Action));
                }
            }

            public void RemoveLicenseRow(LicenseRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class HardwareGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDHardwareGroup;
            private global::System.Data.DataColumn columnIDHardware;

            public HardwareGroupMembersDataTable() {
                this.TableName = "HardwareGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal HardwareGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected HardwareGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDHardwareGroupColumn {
                get {
                    return this.columnIDHardwareGroup;
                }
            }

            public global::System.Data.DataColumn IDHardwareColumn {
                get {
                    return this.columnIDHardware;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public HardwareGroupMembersRow this[int index] {
                get {
                    return ((HardwareGroupMembersRow)(this.Rows[index]));
                }
            }

            public event HardwareGroupMembersRowChangeEventHandler HardwareGroupMembersRowChanging;

            public event HardwareGroupMembersRowChangeEventHandler HardwareGroupMembersRowChanged;

            public event HardwareGroupMembersRowChangeEventHandler HardwareGroupMembersRowDeleting;

            public event HardwareGroupMembersRowChangeEventHandler HardwareGroupMembersRowDeleted;

            public void AddHardwareGroupMembersRow(HardwareGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public HardwareGroupMembersRow AddHardwareGroupMembersRow(System.DateTime LastModified, string IDHardwareGroup, string IDHardware) {
                HardwareGroupMembersRow rowHardwareGroupMembersRow = ((HardwareGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDHardwareGroup,
                        IDHardware};
                rowHardwareGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowHardwareGroupMembersRow);
                return rowHardwareGroupMembersRow;
            }

            public HardwareGroupMembersRow FindByIDHardwareGroupIDHardware(string IDHardwareGroup, string IDHardware) {
                return ((HardwareGroupMembersRow)(this.Rows.Find(new object[] {
                            IDHardwareGroup,
                            IDHardware})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                HardwareGroupMembersDataTable cln = ((HardwareGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new HardwareGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDHardwareGroup = base.Columns["IDHardwareGroup"];
                this.columnIDHardware = base.Columns["IDHardware"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDHardwareGroup = new global::System.Data.DataColumn("IDHardwareGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardwareGroup);
                this.columnIDHardware = new global::System.Data.DataColumn("IDHardware", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardware);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDHardwareGroup,
                                this.columnIDHardware}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDHardwareGroup.AllowDBNull = false;
                this.columnIDHardware.AllowDBNull = false;
            }

            public HardwareGroupMembersRow NewHardwareGroupMembersRow() {
                return ((HardwareGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HardwareGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(HardwareGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.HardwareGroupMembersRowChanged != null)) {
                    this.HardwareGroupMembersRowChanged(this, new HardwareGroupMembersRowChangeEvent(((HardwareGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.HardwareGroupMembersRowChanging != null)) {
                    this.HardwareGroupMembersRowChanging(this, new HardwareGroupMembersRowChangeEvent(((HardwareGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.HardwareGroupMembersRowDeleted != null)) {
                    this.HardwareGroupMembersRowDeleted(this, new HardwareGroupMembersRowChangeEvent(((HardwareGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.HardwareGroupMembersRowDeleting != null)) {
                    this.HardwareGroupMembersRowDeleting(this, new HardwareGroupMembersRowChangeEvent(((HardwareGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveHardwareGroupMembersRow(HardwareGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class HardwareGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDHardwareGroup;
            private global::System.Data.DataColumn columnIDParentHardwareGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public HardwareGroupsDataTable() {
                this.TableName = "HardwareGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal HardwareGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected HardwareGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDHardwareGroupColumn {
                get {
                    return this.columnIDHardwareGroup;
                }
            }

            public global::System.Data.DataColumn IDParentHardwareGroupColumn {
                get {
                    return this.columnIDParentHardwareGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public HardwareGroupsRow this[int index] {
                get {
                    return ((HardwareGroupsRow)(this.Rows[index]));
                }
            }

            public event HardwareGroupsRowChangeEventHandler HardwareGroupsRowChanging;

            public event HardwareGroupsRowChangeEventHandler HardwareGroupsRowChanged;

            public event HardwareGroupsRowChangeEventHandler HardwareGroupsRowDeleting;

            public event HardwareGroupsRowChangeEventHandler HardwareGroupsRowDeleted;

            public void AddHardwareGroupsRow(HardwareGroupsRow row) {
                this.Rows.Add(row);
            }

            public HardwareGroupsRow AddHardwareGroupsRow(System.DateTime LastModified, string IDHardwareGroup, string IDParentHardwareGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                HardwareGroupsRow rowHardwareGroupsRow = ((HardwareGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDHardwareGroup,
                        IDParentHardwareGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowHardwareGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowHardwareGroupsRow);
                return rowHardwareGroupsRow;
            }

            public HardwareGroupsRow FindByIDHardwareGroup(string IDHardwareGroup) {
                return ((HardwareGroupsRow)(this.Rows.Find(new object[] {
                            IDHardwareGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                HardwareGroupsDataTable cln = ((HardwareGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new HardwareGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDHardwareGroup = base.Columns["IDHardwareGroup"];
                this.columnIDParentHardwareGroup = base.Columns["IDParentHardwareGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDHardwareGroup = new global::System.Data.DataColumn("IDHardwareGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardwareGroup);
                this.columnIDParentHardwareGroup = new global::System.Data.DataColumn("IDParentHardwareGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentHardwareGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDHardwareGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDHardwareGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDHardwareGroup.Unique = true;
            }

            public HardwareGroupsRow NewHardwareGroupsRow() {
                return ((HardwareGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HardwareGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(HardwareGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.HardwareGroupsRowChanged != null)) {
                    this.HardwareGroupsRowChanged(this, new HardwareGroupsRowChangeEvent(((HardwareGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.HardwareGroupsRowChanging != null)) {
                    this.HardwareGroupsRowChanging(this, new HardwareGroupsRowChangeEvent(((HardwareGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.HardwareGroupsRowDeleted != null)) {
                    this.HardwareGroupsRowDeleted(this, new HardwareGroupsRowChangeEvent(((HardwareGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.HardwareGroupsRowDeleting != null)) {
                    this.HardwareGroupsRowDeleting(this, new HardwareGroupsRowChangeEvent(((HardwareGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveHardwareGroupsRow(HardwareGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RuleActionsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRuleAction;
            private global::System.Data.DataColumn columnClassName;
            private global::System.Data.DataColumn columnAssemblyFile;

            public RuleActionsDataTable() {
                this.TableName = "RuleActions";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RuleActionsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RuleActionsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRuleActionColumn {
                get {
                    return this.columnIDRuleAction;
                }
            }

            public global::System.Data.DataColumn ClassNameColumn {
                get {
                    return this.columnClassName;
                }
            }

            public global::System.Data.DataColumn AssemblyFileColumn {
                get {
                    return this.columnAssemblyFile;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RuleActionsRow this[int index] {
                get {
                    return ((RuleActionsRow)(this.Rows[index]));
                }
            }

            public event RuleActionsRowChangeEventHandler RuleActionsRowChanging;

            public event RuleActionsRowChangeEventHandler RuleActionsRowChanged;

            public event RuleActionsRowChangeEventHandler RuleActionsRowDeleting;

            public event RuleActionsRowChangeEventHandler RuleActionsRowDeleted;

            public void AddRuleActionsRow(RuleActionsRow row) {
                this.Rows.Add(row);
            }

            public RuleActionsRow AddRuleActionsRow(System.DateTime LastModified, string IDRuleAction, string ClassName, string AssemblyFile) {
                RuleActionsRow rowRuleActionsRow = ((RuleActionsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRuleAction,
                        ClassName,
                        AssemblyFile};
                rowRuleActionsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRuleActionsRow);
                return rowRuleActionsRow;
            }

            public RuleActionsRow FindByIDRuleAction(string IDRuleAction) {
                return ((RuleActionsRow)(this.Rows.Find(new object[] {
                            IDRuleAction})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RuleActionsDataTable cln = ((RuleActionsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RuleActionsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRuleAction = base.Columns["IDRuleAction"];
                this.columnClassName = base.Columns["ClassName"];
                this.columnAssemblyFile = base.Columns["AssemblyFile"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRuleAction = new global::System.Data.DataColumn("IDRuleAction", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRuleAction);
                this.columnClassName = new global::System.Data.DataColumn("ClassName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClassName);
                this.columnAssemblyFile = new global::System.Data.DataColumn("AssemblyFile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssemblyFile);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRuleAction}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRuleAction.AllowDBNull = false;
                this.columnClassName.AllowDBNull = false;
                this.columnIDRuleAction.Unique = true;
            }

            public RuleActionsRow NewRuleActionsRow() {
                return ((RuleActionsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RuleActionsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RuleActionsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RuleActionsRowChanged != null)) {
                    this.RuleActionsRowChanged(this, new RuleActionsRowChangeEvent(((RuleActionsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RuleActionsRowChanging != null)) {
                    this.RuleActionsRowChanging(this, new RuleActionsRowChangeEvent(((RuleActionsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RuleActionsRowDeleted != null)) {
                    this.RuleActionsRowDeleted(this, new RuleActionsRowChangeEvent(((RuleActionsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RuleActionsRowDeleting != null)) {
                    this.RuleActionsRowDeleting(this, new RuleActionsRowChangeEvent(((RuleActionsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRuleActionsRow(RuleActionsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class SystemSettingsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDSystemSetting;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnSetting;

            public SystemSettingsDataTable() {
                this.TableName = "SystemSettings";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal SystemSettingsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected SystemSettingsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDSystemSettingColumn {
                get {
                    return this.columnIDSystemSetting;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn SettingColumn {
                get {
                    return this.columnSetting;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public SystemSettingsRow this[int index] {
                get {
                    return ((SystemSettingsRow)(this.Rows[index]));
                }
            }

            public event SystemSettingsRowChangeEventHandler SystemSettingsRowChanging;

            public event SystemSettingsRowChangeEventHandler SystemSettingsRowChanged;

            public event SystemSettingsRowChangeEventHandler SystemSettingsRowDeleting;

            public event SystemSettingsRowChangeEventHandler SystemSettingsRowDeleted;

            public void AddSystemSettingsRow(SystemSettingsRow row) {
                this.Rows.Add(row);
            }

            public SystemSettingsRow AddSystemSettingsRow(System.DateTime LastModified, string IDSystemSetting, string Name, string Setting) {
                SystemSettingsRow rowSystemSettingsRow = ((SystemSettingsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDSystemSetting,
                        Name,
                        Setting};
                rowSystemSettingsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSystemSettingsRow);
                return rowSystemSettingsRow;
            }

            public SystemSettingsRow FindByIDSystemSetting(string IDSystemSetting) {
                return ((SystemSettingsRow)(this.Rows.Find(new object[] {
                            IDSystemSetting})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                SystemSettingsDataTable cln = ((SystemSettingsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new SystemSettingsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDSystemSetting = base.Columns["IDSystemSetting"];
                this.columnName = base.Columns["Name"];
                this.columnSetting = base.Columns["Setting"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDSystemSetting = new global::System.Data.DataColumn("IDSystemSetting", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDSystemSetting);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnSetting = new global::System.Data.DataColumn("Setting", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSetting);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDSystemSetting}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDSystemSetting.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnSetting.AllowDBNull = false;
                this.columnIDSystemSetting.Unique = true;
            }

            public SystemSettingsRow NewSystemSettingsRow() {
                return ((SystemSettingsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SystemSettingsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(SystemSettingsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SystemSettingsRowChanged != null)) {
                    this.SystemSettingsRowChanged(this, new SystemSettingsRowChangeEvent(((SystemSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SystemSettingsRowChanging != null)) {
                    this.SystemSettingsRowChanging(this, new SystemSettingsRowChangeEvent(((SystemSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SystemSettingsRowDeleted != null)) {
                    this.SystemSettingsRowDeleted(this, new SystemSettingsRowChangeEvent(((SystemSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SystemSettingsRowDeleting != null)) {
                    this.SystemSettingsRowDeleting(this, new SystemSettingsRowChangeEvent(((SystemSettingsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveSystemSettingsRow(SystemSettingsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class TimeProfileGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDTimeProfileGroup;
            private global::System.Data.DataColumn columnIDTimeProfile;

            public TimeProfileGroupMembersDataTable() {
                this.TableName = "TimeProfileGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal TimeProfileGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected TimeProfileGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDTimeProfileGroupColumn {
                get {
                    return this.columnIDTimeProfileGroup;
                }
            }

            public global::System.Data.DataColumn IDTimeProfileColumn {
                get {
                    return this.columnIDTimeProfile;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public TimeProfileGroupMembersRow this[int index] {
                get {
                    return ((TimeProfileGroupMembersRow)(this.Rows[index]));
                }
            }

            public event TimeProfileGroupMembersRowChangeEventHandler TimeProfileGroupMembersRowChanging;

            public event TimeProfileGroupMembersRowChangeEventHandler TimeProfileGroupMembersRowChanged;

            public event TimeProfileGroupMembersRowChangeEventHandler TimeProfileGroupMembersRowDeleting;

            public event TimeProfileGroupMembersRowChangeEventHandler TimeProfileGroupMembersRowDeleted;

            public void AddTimeProfileGroupMembersRow(TimeProfileGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public TimeProfileGroupMembersRow AddTimeProfileGroupMembersRow(System.DateTime LastModified, string IDTimeProfileGroup, string IDTimeProfile) {
                TimeProfileGroupMembersRow rowTimeProfileGroupMembersRow = ((TimeProfileGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDTimeProfileGroup,
                        IDTimeProfile};
                rowTimeProfileGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTimeProfileGroupMembersRow);
                return rowTimeProfileGroupMembersRow;
            }

            public TimeProfileGroupMembersRow FindByIDTimeProfileGroupIDTimeProfile(string IDTimeProfileGroup, string IDTimeProfile) {
                return ((TimeProfileGroupMembersRow)(this.Rows.Find(new object[] {
                            IDTimeProfileGroup,
                            IDTimeProfile})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                TimeProfileGroupMembersDataTable cln = ((TimeProfileGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new TimeProfileGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDTimeProfileGroup = base.Columns["IDTimeProfileGroup"];
                this.columnIDTimeProfile = base.Columns["IDTimeProfile"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDTimeProfileGroup = new global::System.Data.DataColumn("IDTimeProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDTimeProfileGroup);
                this.columnIDTimeProfile = new global::System.Data.DataColumn("IDTimeProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDTimeProfile);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDTimeProfileGroup,
                                this.columnIDTimeProfile}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDTimeProfileGroup.AllowDBNull = false;
                this.columnIDTimeProfile.AllowDBNull = false;
            }

            public TimeProfileGroupMembersRow NewTimeProfileGroupMembersRow() {
                return ((TimeProfileGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TimeProfileGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TimeProfileGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TimeProfileGroupMembersRowChanged != null)) {
                    this.TimeProfileGroupMembersRowChanged(this, new TimeProfileGroupMembersRowChangeEvent(((TimeProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TimeProfileGroupMembersRowChanging != null)) {
                    this.TimeProfileGroupMembersRowChanging(this, new TimeProfileGroupMembersRowChangeEvent(((TimeProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TimeProfileGroupMembersRowDeleted != null)) {
                    this.TimeProfileGroupMembersRowDeleted(this, new TimeProfileGroupMembersRowChangeEvent(((TimeProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TimeProfileGroupMembersRowDeleting != null)) {
                    this.TimeProfileGroupMembersRowDeleting(this, new TimeProfileGroupMembersRowChangeEvent(((TimeProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveTimeProfileGroupMembersRow(TimeProfileGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class TimeProfilesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDTimeProfile;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnDefinition;

            public TimeProfilesDataTable() {
                this.TableName = "TimeProfiles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal TimeProfilesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected TimeProfilesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDTimeProfileColumn {
                get {
                    return this.columnIDTimeProfile;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public TimeProfilesRow this[int index] {
                get {
                    return ((TimeProfilesRow)(this.Rows[index]));
                }
            }

            public event TimeProfilesRowChangeEventHandler TimeProfilesRowChanging;

            public event TimeProfilesRowChangeEventHandler TimeProfilesRowChanged;

            public event TimeProfilesRowChangeEventHandler TimeProfilesRowDeleting;

            public event TimeProfilesRowChangeEventHandler TimeProfilesRowDeleted;

            public void AddTimeProfilesRow(TimeProfilesRow row) {
                this.Rows.Add(row);
            }

            public TimeProfilesRow AddTimeProfilesRow(System.DateTime LastModified, string IDTimeProfile, string Name, string Description, string Definition) {
                TimeProfilesRow rowTimeProfilesRow = ((TimeProfilesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDTimeProfile,
                        Name,
                        Description,
                        Definition};
                rowTimeProfilesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTimeProfilesRow);
                return rowTimeProfilesRow;
            }

            public TimeProfilesRow FindByIDTimeProfile(string IDTimeProfile) {
                return ((TimeProfilesRow)(this.Rows.Find(new object[] {
                            IDTimeProfile})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                TimeProfilesDataTable cln = ((TimeProfilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new TimeProfilesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDTimeProfile = base.Columns["IDTimeProfile"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnDefinition = base.Columns["Definition"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDTimeProfile = new global::System.Data.DataColumn("IDTimeProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDTimeProfile);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDTimeProfile}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDTimeProfile.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
                this.columnIDTimeProfile.Unique = true;
            }

            public TimeProfilesRow NewTimeProfilesRow() {
                return ((TimeProfilesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TimeProfilesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TimeProfilesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TimeProfilesRowChanged != null)) {
                    this.TimeProfilesRowChanged(this, new TimeProfilesRowChangeEvent(((TimeProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TimeProfilesRowChanging != null)) {
                    this.TimeProfilesRowChanging(this, new TimeProfilesRowChangeEvent(((TimeProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TimeProfilesRowDeleted != null)) {
                    this.TimeProfilesRowDeleted(this, new TimeProfilesRowChangeEvent(((TimeProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TimeProfilesRowDeleting != null)) {
                    this.TimeProfilesRowDeleting(this, new TimeProfilesRowChangeEvent(((TimeProfilesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveTimeProfilesRow(TimeProfilesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class TimeProfileGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDTimeProfileGroup;
            private global::System.Data.DataColumn columnIDParentTimeProfileGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public TimeProfileGroupsDataTable() {
                this.TableName = "TimeProfileGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal TimeProfileGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected TimeProfileGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDTimeProfileGroupColumn {
                get {
                    return this.columnIDTimeProfileGroup;
                }
            }

            public global::System.Data.DataColumn IDParentTimeProfileGroupColumn {
                get {
                    return this.columnIDParentTimeProfileGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public TimeProfileGroupsRow this[int index] {
                get {
                    return ((TimeProfileGroupsRow)(this.Rows[index]));
                }
            }

            public event TimeProfileGroupsRowChangeEventHandler TimeProfileGroupsRowChanging;

            public event TimeProfileGroupsRowChangeEventHandler TimeProfileGroupsRowChanged;

            public event TimeProfileGroupsRowChangeEventHandler TimeProfileGroupsRowDeleting;

            public event TimeProfileGroupsRowChangeEventHandler TimeProfileGroupsRowDeleted;

            public void AddTimeProfileGroupsRow(TimeProfileGroupsRow row) {
                this.Rows.Add(row);
            }

            public TimeProfileGroupsRow AddTimeProfileGroupsRow(System.DateTime LastModified, string IDTimeProfileGroup, string IDParentTimeProfileGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                TimeProfileGroupsRow rowTimeProfileGroupsRow = ((TimeProfileGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDTimeProfileGroup,
                        IDParentTimeProfileGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowTimeProfileGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTimeProfileGroupsRow);
                return rowTimeProfileGroupsRow;
            }

            public TimeProfileGroupsRow FindByIDTimeProfileGroup(string IDTimeProfileGroup) {
                return ((TimeProfileGroupsRow)(this.Rows.Find(new object[] {
                            IDTimeProfileGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                TimeProfileGroupsDataTable cln = ((TimeProfileGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new TimeProfileGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDTimeProfileGroup = base.Columns["IDTimeProfileGroup"];
                this.columnIDParentTimeProfileGroup = base.Columns["IDParentTimeProfileGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDTimeProfileGroup = new global::System.Data.DataColumn("IDTimeProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDTimeProfileGroup);
                this.columnIDParentTimeProfileGroup = new global::System.Data.DataColumn("IDParentTimeProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentTimeProfileGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDTimeProfileGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDTimeProfileGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDTimeProfileGroup.Unique = true;
            }

            public TimeProfileGroupsRow NewTimeProfileGroupsRow() {
                return ((TimeProfileGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TimeProfileGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TimeProfileGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TimeProfileGroupsRowChanged != null)) {
                    this.TimeProfileGroupsRowChanged(this, new TimeProfileGroupsRowChangeEvent(((TimeProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TimeProfileGroupsRowChanging != null)) {
                    this.TimeProfileGroupsRowChanging(this, new TimeProfileGroupsRowChangeEvent(((TimeProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TimeProfileGroupsRowDeleted != null)) {
                    this.TimeProfileGroupsRowDeleted(this, new TimeProfileGroupsRowChangeEvent(((TimeProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TimeProfileGroupsRowDeleting != null)) {
                    this.TimeProfileGroupsRowDeleting(this, new TimeProfileGroupsRowChangeEvent(((TimeProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveTimeProfileGroupsRow(TimeProfileGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RuleGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRuleGroup;
            private global::System.Data.DataColumn columnIDRule;

            public RuleGroupMembersDataTable() {
                this.TableName = "RuleGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RuleGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RuleGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRuleGroupColumn {
                get {
                    return this.columnIDRuleGroup;
                }
            }

            public global::System.Data.DataColumn IDRuleColumn {
                get {
                    return this.columnIDRule;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RuleGroupMembersRow this[int index] {
                get {
                    return ((RuleGroupMembersRow)(this.Rows[index]));
                }
            }

            public event RuleGroupMembersRowChangeEventHandler RuleGroupMembersRowChanging;

            public event RuleGroupMembersRowChangeEventHandler RuleGroupMembersRowChanged;

            public event RuleGroupMembersRowChangeEventHandler RuleGroupMembersRowDeleting;

            public event RuleGroupMembersRowChangeEventHandler RuleGroupMembersRowDeleted;

            public void AddRuleGroupMembersRow(RuleGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public RuleGroupMembersRow AddRuleGroupMembersRow(System.DateTime LastModified, string IDRuleGroup, string IDRule) {
                RuleGroupMembersRow rowRuleGroupMembersRow = ((RuleGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRuleGroup,
                        IDRule};
                rowRuleGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRuleGroupMembersRow);
                return rowRuleGroupMembersRow;
            }

            public RuleGroupMembersRow FindByIDRuleGroupIDRule(string IDRuleGroup, string IDRule) {
                return ((RuleGroupMembersRow)(this.Rows.Find(new object[] {
                            IDRuleGroup,
                            IDRule})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RuleGroupMembersDataTable cln = ((RuleGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RuleGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRuleGroup = base.Columns["IDRuleGroup"];
                this.columnIDRule = base.Columns["IDRule"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRuleGroup = new global::System.Data.DataColumn("IDRuleGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRuleGroup);
                this.columnIDRule = new global::System.Data.DataColumn("IDRule", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRule);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRuleGroup,
                                this.columnIDRule}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRuleGroup.AllowDBNull = false;
                this.columnIDRule.AllowDBNull = false;
            }

            public RuleGroupMembersRow NewRuleGroupMembersRow() {
                return ((RuleGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RuleGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RuleGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RuleGroupMembersRowChanged != null)) {
                    this.RuleGroupMembersRowChanged(this, new RuleGroupMembersRowChangeEvent(((RuleGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RuleGroupMembersRowChanging != null)) {
                    this.RuleGroupMembersRowChanging(this, new RuleGroupMembersRowChangeEvent(((RuleGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RuleGroupMembersRowDeleted != null)) {
                    this.RuleGroupMembersRowDeleted(this, new RuleGroupMembersRowChangeEvent(((RuleGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RuleGroupMembersRowDeleting != null)) {
                    this.RuleGroupMembersRowDeleting(this, new RuleGroupMembersRowChangeEvent(((RuleGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRuleGroupMembersRow(RuleGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RulesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRule;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnDefinition;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnPriority;

            public RulesDataTable() {
                this.TableName = "Rules";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RulesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RulesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRuleColumn {
                get {
                    return this.columnIDRule;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            public global::System.Data.DataColumn EnabledColumn {
                get {
                    return this.columnEnabled;
                }
            }

            public global::System.Data.DataColumn PriorityColumn {
                get {
                    return this.columnPriority;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RulesRow this[int index] {
                get {
                    return ((RulesRow)(this.Rows[index]));
                }
            }

            public event RulesRowChangeEventHandler RulesRowChanging;

            public event RulesRowChangeEventHandler RulesRowChanged;

            public event RulesRowChangeEventHandler RulesRowDeleting;

            public event RulesRowChangeEventHandler RulesRowDeleted;

            public void AddRulesRow(RulesRow row) {
                this.Rows.Add(row);
            }

            public RulesRow AddRulesRow(System.DateTime LastModified, string IDRule, string Name, string Description, string Definition, bool Enabled, int Priority) {
                RulesRow rowRulesRow = ((RulesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRule,
                        Name,
                        Description,
                        Definition,
                        Enabled,
                        Priority};
                rowRulesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRulesRow);
                return rowRulesRow;
            }

            public RulesRow FindByIDRule(string IDRule) {
                return ((RulesRow)(this.Rows.Find(new object[] {
                            IDRule})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RulesDataTable cln = ((RulesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RulesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRule = base.Columns["IDRule"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnDefinition = base.Columns["Definition"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnPriority = base.Columns["Priority"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRule = new global::System.Data.DataColumn("IDRule", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRule);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnPriority = new global::System.Data.DataColumn("Priority", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriority);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRule}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRule.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
                this.columnEnabled.AllowDBNull = false;
                this.columnPriority.AllowDBNull = false;
                this.columnIDRule.Unique = true;
            }

            public RulesRow NewRulesRow() {
                return ((RulesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RulesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RulesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RulesRowChanged != null)) {
                    this.RulesRowChanged(this, new RulesRowChangeEvent(((RulesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RulesRowChanging != null)) {
                    this.RulesRowChanging(this, new RulesRowChangeEvent(((RulesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RulesRowDeleted != null)) {
                    this.RulesRowDeleted(this, new RulesRowChangeEvent(((RulesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RulesRowDeleting != null)) {
                    this.RulesRowDeleting(this, new RulesRowChangeEvent(((RulesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRulesRow(RulesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RuleGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRuleGroup;
            private global::System.Data.DataColumn columnIDParentRuleGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public RuleGroupsDataTable() {
                this.TableName = "RuleGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RuleGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RuleGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRuleGroupColumn {
                get {
                    return this.columnIDRuleGroup;
                }
            }

            public global::System.Data.DataColumn IDParentRuleGroupColumn {
                get {
                    return this.columnIDParentRuleGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RuleGroupsRow this[int index] {
                get {
                    return ((RuleGroupsRow)(this.Rows[index]));
                }
            }

            public event RuleGroupsRowChangeEventHandler RuleGroupsRowChanging;

            public event RuleGroupsRowChangeEventHandler RuleGroupsRowChanged;

            public event RuleGroupsRowChangeEventHandler RuleGroupsRowDeleting;

            public event RuleGroupsRowChangeEventHandler RuleGroupsRowDeleted;

            public void AddRuleGroupsRow(RuleGroupsRow row) {
                this.Rows.Add(row);
            }

            public RuleGroupsRow AddRuleGroupsRow(System.DateTime LastModified, string IDRuleGroup, string IDParentRuleGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                RuleGroupsRow rowRuleGroupsRow = ((RuleGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRuleGroup,
                        IDParentRuleGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowRuleGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRuleGroupsRow);
                return rowRuleGroupsRow;
            }

            public RuleGroupsRow FindByIDRuleGroup(string IDRuleGroup) {
                return ((RuleGroupsRow)(this.Rows.Find(new object[] {
                            IDRuleGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RuleGroupsDataTable cln = ((RuleGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RuleGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRuleGroup = base.Columns["IDRuleGroup"];
                this.columnIDParentRuleGroup = base.Columns["IDParentRuleGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRuleGroup = new global::System.Data.DataColumn("IDRuleGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRuleGroup);
                this.columnIDParentRuleGroup = new global::System.Data.DataColumn("IDParentRuleGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentRuleGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRuleGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRuleGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDRuleGroup.Unique = true;
            }

            public RuleGroupsRow NewRuleGroupsRow() {
                return ((RuleGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RuleGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RuleGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RuleGroupsRowChanged != null)) {
                    this.RuleGroupsRowChanged(this, new RuleGroupsRowChangeEvent(((RuleGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RuleGroupsRowChanging != null)) {
                    this.RuleGroupsRowChanging(this, new RuleGroupsRowChangeEvent(((RuleGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RuleGroupsRowDeleted != null)) {
                    this.RuleGroupsRowDeleted(this, new RuleGroupsRowChangeEvent(((RuleGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RuleGroupsRowDeleting != null)) {
                    this.RuleGroupsRowDeleting(this, new RuleGroupsRowChangeEvent(((RuleGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRuleGroupsRow(RuleGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RecorderGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRecorderGroup;
            private global::System.Data.DataColumn columnIDRecorder;

            public RecorderGroupMembersDataTable() {
                this.TableName = "RecorderGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RecorderGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RecorderGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRecorderGroupColumn {
                get {
                    return this.columnIDRecorderGroup;
                }
            }

            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RecorderGroupMembersRow this[int index] {
                get {
                    return ((RecorderGroupMembersRow)(this.Rows[index]));
                }
            }

            public event RecorderGroupMembersRowChangeEventHandler RecorderGroupMembersRowChanging;

            public event RecorderGroupMembersRowChangeEventHandler RecorderGroupMembersRowChanged;

            public event RecorderGroupMembersRowChangeEventHandler RecorderGroupMembersRowDeleting;

            public event RecorderGroupMembersRowChangeEventHandler RecorderGroupMembersRowDeleted;

            public void AddRecorderGroupMembersRow(RecorderGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public RecorderGroupMembersRow AddRecorderGroupMembersRow(System.DateTime LastModified, string IDRecorderGroup, string IDRecorder) {
                RecorderGroupMembersRow rowRecorderGroupMembersRow = ((RecorderGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRecorderGroup,
                        IDRecorder};
                rowRecorderGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRecorderGroupMembersRow);
                return rowRecorderGroupMembersRow;
            }

            public RecorderGroupMembersRow FindByIDRecorderGroupIDRecorder(string IDRecorderGroup, string IDRecorder) {
                return ((RecorderGroupMembersRow)(this.Rows.Find(new object[] {
                            IDRecorderGroup,
                            IDRecorder})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RecorderGroupMembersDataTable cln = ((RecorderGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RecorderGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRecorderGroup = base.Columns["IDRecorderGroup"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRecorderGroup = new global::System.Data.DataColumn("IDRecorderGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorderGroup);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRecorderGroup,
                                this.columnIDRecorder}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRecorderGroup.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
            }

            public RecorderGroupMembersRow NewRecorderGroupMembersRow() {
                return ((RecorderGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecorderGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RecorderGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RecorderGroupMembersRowChanged != null)) {
                    this.RecorderGroupMembersRowChanged(this, new RecorderGroupMembersRowChangeEvent(((RecorderGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RecorderGroupMembersRowChanging != null)) {
                    this.RecorderGroupMembersRowChanging(this, new RecorderGroupMembersRowChangeEvent(((RecorderGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RecorderGroupMembersRowDeleted != null)) {
                    this.RecorderGroupMembersRowDeleted(this, new RecorderGroupMembersRowChangeEvent(((RecorderGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RecorderGroupMembersRowDeleting != null)) {
                    this.RecorderGroupMembersRowDeleting(this, new RecorderGroupMembersRowChangeEvent(((RecorderGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRecorderGroupMembersRow(RecorderGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RecorderGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDRecorderGroup;
            private global::System.Data.DataColumn columnIDParentRecorderGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public RecorderGroupsDataTable() {
                this.TableName = "RecorderGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RecorderGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RecorderGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDRecorderGroupColumn {
                get {
                    return this.columnIDRecorderGroup;
                }
            }

            public global::System.Data.DataColumn IDParentRecorderGroupColumn {
                get {
                    return this.columnIDParentRecorderGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RecorderGroupsRow this[int index] {
                get {
                    return ((RecorderGroupsRow)(this.Rows[index]));
                }
            }

            public event RecorderGroupsRowChangeEventHandler RecorderGroupsRowChanging;

            public event RecorderGroupsRowChangeEventHandler RecorderGroupsRowChanged;

            public event RecorderGroupsRowChangeEventHandler RecorderGroupsRowDeleting;

            public event RecorderGroupsRowChangeEventHandler RecorderGroupsRowDeleted;

            public void AddRecorderGroupsRow(RecorderGroupsRow row) {
                this.Rows.Add(row);
            }

            public RecorderGroupsRow AddRecorderGroupsRow(System.DateTime LastModified, string IDRecorderGroup, string IDParentRecorderGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                RecorderGroupsRow rowRecorderGroupsRow = ((RecorderGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRecorderGroup,
                        IDParentRecorderGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowRecorderGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRecorderGroupsRow);
                return rowRecorderGroupsRow;
            }

            public RecorderGroupsRow FindByIDRecorderGroup(string IDRecorderGroup) {
                return ((RecorderGroupsRow)(this.Rows.Find(new object[] {
                            IDRecorderGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RecorderGroupsDataTable cln = ((RecorderGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RecorderGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRecorderGroup = base.Columns["IDRecorderGroup"];
                this.columnIDParentRecorderGroup = base.Columns["IDParentRecorderGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRecorderGroup = new global::System.Data.DataColumn("IDRecorderGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorderGroup);
                this.columnIDParentRecorderGroup = new global::System.Data.DataColumn("IDParentRecorderGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentRecorderGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRecorderGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRecorderGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDRecorderGroup.Unique = true;
            }

            public RecorderGroupsRow NewRecorderGroupsRow() {
                return ((RecorderGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecorderGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RecorderGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RecorderGroupsRowChanged != null)) {
                    this.RecorderGroupsRowChanged(this, new RecorderGroupsRowChangeEvent(((RecorderGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RecorderGroupsRowChanging != null)) {
                    this.RecorderGroupsRowChanging(this, new RecorderGroupsRowChangeEvent(((RecorderGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RecorderGroupsRowDeleted != null)) {
                    this.RecorderGroupsRowDeleted(this, new RecorderGroupsRowChangeEvent(((RecorderGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RecorderGroupsRowDeleting != null)) {
                    this.RecorderGroupsRowDeleting(this, new RecorderGroupsRowChangeEvent(((RecorderGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRecorderGroupsRow(RecorderGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class PatrollingProfileGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDPatrollingProfileGroup;
            private global::System.Data.DataColumn columnIDPatrollingProfile;

            public PatrollingProfileGroupMembersDataTable() {
                this.TableName = "PatrollingProfileGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal PatrollingProfileGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected PatrollingProfileGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDPatrollingProfileGroupColumn {
                get {
                    return this.columnIDPatrollingProfileGroup;
                }
            }

            public global::System.Data.DataColumn IDPatrollingProfileColumn {
                get {
                    return this.columnIDPatrollingProfile;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public PatrollingProfileGroupMembersRow this[int index] {
                get {
                    return ((PatrollingProfileGroupMembersRow)(this.Rows[index]));
                }
            }

            public event PatrollingProfileGroupMembersRowChangeEventHandler PatrollingProfileGroupMembersRowChanging;

            public event PatrollingProfileGroupMembersRowChangeEventHandler PatrollingProfileGroupMembersRowChanged;

            public event PatrollingProfileGroupMembersRowChangeEventHandler PatrollingProfileGroupMembersRowDeleting;

            public event PatrollingProfileGroupMembersRowChangeEventHandler PatrollingProfileGroupMembersRowDeleted;

            public void AddPatrollingProfileGroupMembersRow(PatrollingProfileGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public PatrollingProfileGroupMembersRow AddPatrollingProfileGroupMembersRow(System.DateTime LastModified, string IDPatrollingProfileGroup, string IDPatrollingProfile) {
                PatrollingProfileGroupMembersRow rowPatrollingProfileGroupMembersRow = ((PatrollingProfileGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDPatrollingProfileGroup,
                        IDPatrollingProfile};
                rowPatrollingProfileGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPatrollingProfileGroupMembersRow);
                return rowPatrollingProfileGroupMembersRow;
            }

            public PatrollingProfileGroupMembersRow FindByIDPatrollingProfileGroupIDPatrollingProfile(string IDPatrollingProfileGroup, string IDPatrollingProfile) {
                return ((PatrollingProfileGroupMembersRow)(this.Rows.Find(new object[] {
                            IDPatrollingProfileGroup,
                            IDPatrollingProfile})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                PatrollingProfileGroupMembersDataTable cln = ((PatrollingProfileGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PatrollingProfileGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDPatrollingProfileGroup = base.Columns["IDPatrollingProfileGroup"];
                this.columnIDPatrollingProfile = base.Columns["IDPatrollingProfile"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDPatrollingProfileGroup = new global::System.Data.DataColumn("IDPatrollingProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDPatrollingProfileGroup);
                this.columnIDPatrollingProfile = new global::System.Data.DataColumn("IDPatrollingProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDPatrollingProfile);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDPatrollingProfileGroup,
                                this.columnIDPatrollingProfile}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDPatrollingProfileGroup.AllowDBNull = false;
                this.columnIDPatrollingProfile.AllowDBNull = false;
            }

            public PatrollingProfileGroupMembersRow NewPatrollingProfileGroupMembersRow() {
                return ((PatrollingProfileGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PatrollingProfileGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PatrollingProfileGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PatrollingProfileGroupMembersRowChanged != null)) {
                    this.PatrollingProfileGroupMembersRowChanged(this, new PatrollingProfileGroupMembersRowChangeEvent(((PatrollingProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PatrollingProfileGroupMembersRowChanging != null)) {
                    this.PatrollingProfileGroupMembersRowChanging(this, new PatrollingProfileGroupMembersRowChangeEvent(((PatrollingProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PatrollingProfileGroupMembersRowDeleted != null)) {
                    this.PatrollingProfileGroupMembersRowDeleted(this, new PatrollingProfileGroupMembersRowChangeEvent(((PatrollingProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PatrollingProfileGroupMembersRowDeleting != null)) {
                    this.PatrollingProfileGroupMembersRowDeleting(this, new PatrollingProfileGroupMembersRowChangeEvent(((PatrollingProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemovePatrollingProfileGroupMembersRow(PatrollingProfileGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class PatrollingProfilesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDPatrollingProfile;
            private global::System.Data.DataColumn columnIDDevice;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnDefinition;

            public PatrollingProfilesDataTable() {
                this.TableName = "PatrollingProfiles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal PatrollingProfilesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected PatrollingProfilesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDPatrollingProfileColumn {
                get {
                    return this.columnIDPatrollingProfile;
                }
            }

            public global::System.Data.DataColumn IDDeviceColumn {
                get {
                    return this.columnIDDevice;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public PatrollingProfilesRow this[int index] {
                get {
                    return ((PatrollingProfilesRow)(this.Rows[index]));
                }
            }

            public event PatrollingProfilesRowChangeEventHandler PatrollingProfilesRowChanging;

            public event PatrollingProfilesRowChangeEventHandler PatrollingProfilesRowChanged;

            public event PatrollingProfilesRowChangeEventHandler PatrollingProfilesRowDeleting;

            public event PatrollingProfilesRowChangeEventHandler PatrollingProfilesRowDeleted;

            public void AddPatrollingProfilesRow(PatrollingProfilesRow row) {
                this.Rows.Add(row);
            }

            public PatrollingProfilesRow AddPatrollingProfilesRow(System.DateTime LastModified, string IDPatrollingProfile, string IDDevice, string Name, string Description, string Definition) {
                PatrollingProfilesRow rowPatrollingProfilesRow = ((PatrollingProfilesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDPatrollingProfile,
                        IDDevice,
                        Name,
                        Description,
                        Definition};
                rowPatrollingProfilesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPatrollingProfilesRow);
                return rowPatrollingProfilesRow;
            }

            public PatrollingProfilesRow FindByIDPatrollingProfile(string IDPatrollingProfile) {
                return ((PatrollingProfilesRow)(this.Rows.Find(new object[] {
                            IDPatrollingProfile})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                PatrollingProfilesDataTable cln = ((PatrollingProfilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PatrollingProfilesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDPatrollingProfile = base.Columns["IDPatrollingProfile"];
                this.columnIDDevice = base.Columns["IDDevice"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnDefinition = base.Columns["Definition"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDPatrollingProfile = new global::System.Data.DataColumn("IDPatrollingProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDPatrollingProfile);
                this.columnIDDevice = new global::System.Data.DataColumn("IDDevice", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDDevice);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDPatrollingProfile}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDPatrollingProfile.AllowDBNull = false;
                this.columnIDDevice.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
                this.columnIDPatrollingProfile.Unique = true;
            }

            public PatrollingProfilesRow NewPatrollingProfilesRow() {
                return ((PatrollingProfilesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PatrollingProfilesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PatrollingProfilesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PatrollingProfilesRowChanged != null)) {
                    this.PatrollingProfilesRowChanged(this, new PatrollingProfilesRowChangeEvent(((PatrollingProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PatrollingProfilesRowChanging != null)) {
                    this.PatrollingProfilesRowChanging(this, new PatrollingProfilesRowChangeEvent(((PatrollingProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PatrollingProfilesRowDeleted != null)) {
                    this.PatrollingProfilesRowDeleted(this, new PatrollingProfilesRowChangeEvent(((PatrollingProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PatrollingProfilesRowDeleting != null)) {
                    this.PatrollingProfilesRowDeleting(this, new PatrollingProfilesRowChangeEvent(((PatrollingProfilesRow)(e.Row)), e.Action));
                }
            }

            public void RemovePatrollingProfilesRow(PatrollingProfilesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class PatrollingProfileGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDPatrollingProfileGroup;
            private global::System.Data.DataColumn columnIDParentPatrollingProfileGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public PatrollingProfileGroupsDataTable() {
                this.TableName = "PatrollingProfileGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal PatrollingProfileGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected PatrollingProfileGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDPatrollingProfileGroupColumn {
                get {
                    return this.columnIDPatrollingProfileGroup;
                }
            }

            public global::System.Data.DataColumn IDParentPatrollingProfileGroupColumn {
                get {
                    return this.columnIDParentPatrollingProfileGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public PatrollingProfileGroupsRow this[int index] {
                get {
                    return ((PatrollingProfileGroupsRow)(this.Rows[index]));
                }
            }

            public event PatrollingProfileGroupsRowChangeEventHandler PatrollingProfileGroupsRowChanging;

            public event PatrollingProfileGroupsRowChangeEventHandler PatrollingProfileGroupsRowChanged;

            public event PatrollingProfileGroupsRowChangeEventHandler PatrollingProfileGroupsRowDeleting;

            public event PatrollingProfileGroupsRowChangeEventHandler PatrollingProfileGroupsRowDeleted;

            public void AddPatrollingProfileGroupsRow(PatrollingProfileGroupsRow row) {
                this.Rows.Add(row);
            }

            public PatrollingProfileGroupsRow AddPatrollingProfileGroupsRow(System.DateTime LastModified, string IDPatrollingProfileGroup, string IDParentPatrollingProfileGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                PatrollingProfileGroupsRow rowPatrollingProfileGroupsRow = ((PatrollingProfileGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDPatrollingProfileGroup,
                        IDParentPatrollingProfileGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowPatrollingProfileGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPatrollingProfileGroupsRow);
                return rowPatrollingProfileGroupsRow;
            }

            public PatrollingProfileGroupsRow FindByIDPatrollingProfileGroup(string IDPatrollingProfileGroup) {
                return ((PatrollingProfileGroupsRow)(this.Rows.Find(new object[] {
                            IDPatrollingProfileGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                PatrollingProfileGroupsDataTable cln = ((PatrollingProfileGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PatrollingProfileGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDPatrollingProfileGroup = base.Columns["IDPatrollingProfileGroup"];
                this.columnIDParentPatrollingProfileGroup = base.Columns["IDParentPatrollingProfileGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDPatrollingProfileGroup = new global::System.Data.DataColumn("IDPatrollingProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDPatrollingProfileGroup);
                this.columnIDParentPatrollingProfileGroup = new global::System.Data.DataColumn("IDParentPatrollingProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentPatrollingProfileGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDPatrollingProfileGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDPatrollingProfileGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDPatrollingProfileGroup.Unique = true;
            }

            public PatrollingProfileGroupsRow NewPatrollingProfileGroupsRow() {
                return ((PatrollingProfileGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PatrollingProfileGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PatrollingProfileGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PatrollingProfileGroupsRowChanged != null)) {
                    this.PatrollingProfileGroupsRowChanged(this, new PatrollingProfileGroupsRowChangeEvent(((PatrollingProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PatrollingProfileGroupsRowChanging != null)) {
                    this.PatrollingProfileGroupsRowChanging(this, new PatrollingProfileGroupsRowChangeEvent(((PatrollingProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PatrollingProfileGroupsRowDeleted != null)) {
                    this.PatrollingProfileGroupsRowDeleted(this, new PatrollingProfileGroupsRowChangeEvent(((PatrollingProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PatrollingProfileGroupsRowDeleting != null)) {
                    this.PatrollingProfileGroupsRowDeleting(this, new PatrollingProfileGroupsRowChangeEvent(((PatrollingProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemovePatrollingProfileGroupsRow(PatrollingProfileGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class NotificationProfileGroupMembersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDNotificationProfileGroup;
            private global::System.Data.DataColumn columnIDNotificationProfile;

            public NotificationProfileGroupMembersDataTable() {
                this.TableName = "NotificationProfileGroupMembers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal NotificationProfileGroupMembersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected NotificationProfileGroupMembersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDNotificationProfileGroupColumn {
                get {
                    return this.columnIDNotificationProfileGroup;
                }
            }

            public global::System.Data.DataColumn IDNotificationProfileColumn {
                get {
                    return this.columnIDNotificationProfile;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public NotificationProfileGroupMembersRow this[int index] {
                get {
                    return ((NotificationProfileGroupMembersRow)(this.Rows[index]));
                }
            }

            public event NotificationProfileGroupMembersRowChangeEventHandler NotificationProfileGroupMembersRowChanging;

            public event NotificationProfileGroupMembersRowChangeEventHandler NotificationProfileGroupMembersRowChanged;

            public event NotificationProfileGroupMembersRowChangeEventHandler NotificationProfileGroupMembersRowDeleting;

            public event NotificationProfileGroupMembersRowChangeEventHandler NotificationProfileGroupMembersRowDeleted;

            public void AddNotificationProfileGroupMembersRow(NotificationProfileGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public NotificationProfileGroupMembersRow AddNotificationProfileGroupMembersRow(System.DateTime LastModified, string IDNotificationProfileGroup, string IDNotificationProfile) {
                NotificationProfileGroupMembersRow rowNotificationProfileGroupMembersRow = ((NotificationProfileGroupMembersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDNotificationProfileGroup,
                        IDNotificationProfile};
                rowNotificationProfileGroupMembersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowNotificationProfileGroupMembersRow);
                return rowNotificationProfileGroupMembersRow;
            }

            public NotificationProfileGroupMembersRow FindByIDNotificationProfileGroupIDNotificationProfile(string IDNotificationProfileGroup, string IDNotificationProfile) {
                return ((NotificationProfileGroupMembersRow)(this.Rows.Find(new object[] {
                            IDNotificationProfileGroup,
                            IDNotificationProfile})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                NotificationProfileGroupMembersDataTable cln = ((NotificationProfileGroupMembersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NotificationProfileGroupMembersDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDNotificationProfileGroup = base.Columns["IDNotificationProfileGroup"];
                this.columnIDNotificationProfile = base.Columns["IDNotificationProfile"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDNotificationProfileGroup = new global::System.Data.DataColumn("IDNotificationProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationProfileGroup);
                this.columnIDNotificationProfile = new global::System.Data.DataColumn("IDNotificationProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationProfile);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDNotificationProfileGroup,
                                this.columnIDNotificationProfile}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDNotificationProfileGroup.AllowDBNull = false;
                this.columnIDNotificationProfile.AllowDBNull = false;
            }

            public NotificationProfileGroupMembersRow NewNotificationProfileGroupMembersRow() {
                return ((NotificationProfileGroupMembersRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NotificationProfileGroupMembersRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NotificationProfileGroupMembersRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.NotificationProfileGroupMembersRowChanged != null)) {
                    this.NotificationProfileGroupMembersRowChanged(this, new NotificationProfileGroupMembersRowChangeEvent(((NotificationProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.NotificationProfileGroupMembersRowChanging != null)) {
                    this.NotificationProfileGroupMembersRowChanging(this, new NotificationProfileGroupMembersRowChangeEvent(((NotificationProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.NotificationProfileGroupMembersRowDeleted != null)) {
                    this.NotificationProfileGroupMembersRowDeleted(this, new NotificationProfileGroupMembersRowChangeEvent(((NotificationProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.NotificationProfileGroupMembersRowDeleting != null)) {
                    this.NotificationProfileGroupMembersRowDeleting(this, new NotificationProfileGroupMembersRowChangeEvent(((NotificationProfileGroupMembersRow)(e.Row)), e.Action));
                }
            }

            public void RemoveNotificationProfileGroupMembersRow(NotificationProfileGroupMembersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class NotificationTypesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDNotificationType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnPageName;

            public NotificationTypesDataTable() {
                this.TableName = "NotificationTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal NotificationTypesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected NotificationTypesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDNotificationTypeColumn {
                get {
                    return this.columnIDNotificationType;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn PageNameColumn {
                get {
                    return this.columnPageName;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public NotificationTypesRow this[int index] {
                get {
                    return ((NotificationTypesRow)(this.Rows[index]));
                }
            }

            public event NotificationTypesRowChangeEventHandler NotificationTypesRowChanging;

            public event NotificationTypesRowChangeEventHandler NotificationTypesRowChanged;

            public event NotificationTypesRowChangeEventHandler NotificationTypesRowDeleting;

            public event NotificationTypesRowChangeEventHandler NotificationTypesRowDeleted;

            public void AddNotificationTypesRow(NotificationTypesRow row) {
                this.Rows.Add(row);
            }

            public NotificationTypesRow AddNotificationTypesRow(System.DateTime LastModified, string IDNotificationType, string Name, string PageName) {
                NotificationTypesRow rowNotificationTypesRow = ((NotificationTypesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDNotificationType,
                        Name,
                        PageName};
                rowNotificationTypesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowNotificationTypesRow);
                return rowNotificationTypesRow;
            }

            public NotificationTypesRow FindByIDNotificationType(string IDNotificationType) {
                return ((NotificationTypesRow)(this.Rows.Find(new object[] {
                            IDNotificationType})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                NotificationTypesDataTable cln = ((NotificationTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NotificationTypesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDNotificationType = base.Columns["IDNotificationType"];
                this.columnName = base.Columns["Name"];
                this.columnPageName = base.Columns["PageName"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDNotificationType = new global::System.Data.DataColumn("IDNotificationType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnPageName = new global::System.Data.DataColumn("PageName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDNotificationType}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDNotificationType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIDNotificationType.Unique = true;
            }

            public NotificationTypesRow NewNotificationTypesRow() {
                return ((NotificationTypesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NotificationTypesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NotificationTypesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.NotificationTypesRowChanged != null)) {
                    this.NotificationTypesRowChanged(this, new NotificationTypesRowChangeEvent(((NotificationTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.NotificationTypesRowChanging != null)) {
                    this.NotificationTypesRowChanging(this, new NotificationTypesRowChangeEvent(((NotificationTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.NotificationTypesRowDeleted != null)) {
                    this.NotificationTypesRowDeleted(this, new NotificationTypesRowChangeEvent(((NotificationTypesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.NotificationTypesRowDeleting != null)) {
                    this.NotificationTypesRowDeleting(this, new NotificationTypesRowChangeEvent(((NotificationTypesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveNotificationTypesRow(NotificationTypesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class NotificationProfileGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDNotificationProfileGroup;
            private global::System.Data.DataColumn columnIDParentNotificationProfileGroup;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnBuiltIn;
            private global::System.Data.DataColumn columnAutoInsertNew;
            private global::System.Data.DataColumn columnIsUserControlled;

            public NotificationProfileGroupsDataTable() {
                this.TableName = "NotificationProfileGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal NotificationProfileGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected NotificationProfileGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDNotificationProfileGroupColumn {
                get {
                    return this.columnIDNotificationProfileGroup;
                }
            }

            public global::System.Data.DataColumn IDParentNotificationProfileGroupColumn {
                get {
                    return this.columnIDParentNotificationProfileGroup;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn BuiltInColumn {
                get {
                    return this.columnBuiltIn;
                }
            }

            public global::System.Data.DataColumn AutoInsertNewColumn {
                get {
                    return this.columnAutoInsertNew;
                }
            }

            public global::System.Data.DataColumn IsUserControlledColumn {
                get {
                    return this.columnIsUserControlled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public NotificationProfileGroupsRow this[int index] {
                get {
                    return ((NotificationProfileGroupsRow)(this.Rows[index]));
                }
            }

            public event NotificationProfileGroupsRowChangeEventHandler NotificationProfileGroupsRowChanging;

            public event NotificationProfileGroupsRowChangeEventHandler NotificationProfileGroupsRowChanged;

            public event NotificationProfileGroupsRowChangeEventHandler NotificationProfileGroupsRowDeleting;

            public event NotificationProfileGroupsRowChangeEventHandler NotificationProfileGroupsRowDeleted;

            public void AddNotificationProfileGroupsRow(NotificationProfileGroupsRow row) {
                this.Rows.Add(row);
            }

            public NotificationProfileGroupsRow AddNotificationProfileGroupsRow(System.DateTime LastModified, string IDNotificationProfileGroup, string IDParentNotificationProfileGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                NotificationProfileGroupsRow rowNotificationProfileGroupsRow = ((NotificationProfileGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDNotificationProfileGroup,
                        IDParentNotificationProfileGroup,
                        Name,
                        Description,
                        BuiltIn,
                        AutoInsertNew,
                        IsUserControlled};
                rowNotificationProfileGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowNotificationProfileGroupsRow);
                return rowNotificationProfileGroupsRow;
            }

            public NotificationProfileGroupsRow FindByIDNotificationProfileGroup(string IDNotificationProfileGroup) {
                return ((NotificationProfileGroupsRow)(this.Rows.Find(new object[] {
                            IDNotificationProfileGroup})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                NotificationProfileGroupsDataTable cln = ((NotificationProfileGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NotificationProfileGroupsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDNotificationProfileGroup = base.Columns["IDNotificationProfileGroup"];
                this.columnIDParentNotificationProfileGroup = base.Columns["IDParentNotificationProfileGroup"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnBuiltIn = base.Columns["BuiltIn"];
                this.columnAutoInsertNew = base.Columns["AutoInsertNew"];
                this.columnIsUserControlled = base.Columns["IsUserControlled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDNotificationProfileGroup = new global::System.Data.DataColumn("IDNotificationProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationProfileGroup);
                this.columnIDParentNotificationProfileGroup = new global::System.Data.DataColumn("IDParentNotificationProfileGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDParentNotificationProfileGroup);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnBuiltIn = new global::System.Data.DataColumn("BuiltIn", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuiltIn);
                this.columnAutoInsertNew = new global::System.Data.DataColumn("AutoInsertNew", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoInsertNew);
                this.columnIsUserControlled = new global::System.Data.DataColumn("IsUserControlled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUserControlled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDNotificationProfileGroup}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDNotificationProfileGroup.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnBuiltIn.AllowDBNull = false;
                this.columnAutoInsertNew.AllowDBNull = false;
                this.columnIsUserControlled.AllowDBNull = false;
                this.columnIDNotificationProfileGroup.Unique = true;
            }

            public NotificationProfileGroupsRow NewNotificationProfileGroupsRow() {
                return ((NotificationProfileGroupsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NotificationProfileGroupsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NotificationProfileGroupsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.NotificationProfileGroupsRowChanged != null)) {
                    this.NotificationProfileGroupsRowChanged(this, new NotificationProfileGroupsRowChangeEvent(((NotificationProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.NotificationProfileGroupsRowChanging != null)) {
                    this.NotificationProfileGroupsRowChanging(this, new NotificationProfileGroupsRowChangeEvent(((NotificationProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.NotificationProfileGroupsRowDeleted != null)) {
                    this.NotificationProfileGroupsRowDeleted(this, new NotificationProfileGroupsRowChangeEvent(((NotificationProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.NotificationProfileGroupsRowDeleting != null)) {
                    this.NotificationProfileGroupsRowDeleting(this, new NotificationProfileGroupsRowChangeEvent(((NotificationProfileGroupsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveNotificationProfileGroupsRow(NotificationProfileGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class NotificationProfilesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDNotificationProfile;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;

            public NotificationProfilesDataTable() {
                this.TableName = "NotificationProfiles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal NotificationProfilesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected NotificationProfilesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDNotificationProfileColumn {
                get {
                    return this.columnIDNotificationProfile;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public NotificationProfilesRow this[int index] {
                get {
                    return ((NotificationProfilesRow)(this.Rows[index]));
                }
            }

            public event NotificationProfilesRowChangeEventHandler NotificationProfilesRowChanging;

            public event NotificationProfilesRowChangeEventHandler NotificationProfilesRowChanged;

            public event NotificationProfilesRowChangeEventHandler NotificationProfilesRowDeleting;

            public event NotificationProfilesRowChangeEventHandler NotificationProfilesRowDeleted;

            public void AddNotificationProfilesRow(NotificationProfilesRow row) {
                this.Rows.Add(row);
            }

            public NotificationProfilesRow AddNotificationProfilesRow(System.DateTime LastModified, string IDNotificationProfile, string Name, string Description) {
                NotificationProfilesRow rowNotificationProfilesRow = ((NotificationProfilesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDNotificationProfile,
                        Name,
                        Description};
                rowNotificationProfilesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowNotificationProfilesRow);
                return rowNotificationProfilesRow;
            }

            public NotificationProfilesRow FindByIDNotificationProfile(string IDNotificationProfile) {
                return ((NotificationProfilesRow)(this.Rows.Find(new object[] {
                            IDNotificationProfile})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                NotificationProfilesDataTable cln = ((NotificationProfilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NotificationProfilesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDNotificationProfile = base.Columns["IDNotificationProfile"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDNotificationProfile = new global::System.Data.DataColumn("IDNotificationProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationProfile);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDNotificationProfile}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDNotificationProfile.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIDNotificationProfile.Unique = true;
            }

            public NotificationProfilesRow NewNotificationProfilesRow() {
                return ((NotificationProfilesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NotificationProfilesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NotificationProfilesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.NotificationProfilesRowChanged != null)) {
                    this.NotificationProfilesRowChanged(this, new NotificationProfilesRowChangeEvent(((NotificationProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.NotificationProfilesRowChanging != null)) {
                    this.NotificationProfilesRowChanging(this, new NotificationProfilesRowChangeEvent(((NotificationProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.NotificationProfilesRowDeleted != null)) {
                    this.NotificationProfilesRowDeleted(this, new NotificationProfilesRowChangeEvent(((NotificationProfilesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.NotificationProfilesRowDeleting != null)) {
                    this.NotificationProfilesRowDeleting(this, new NotificationProfilesRowChangeEvent(((NotificationProfilesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveNotificationProfilesRow(NotificationProfilesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class NotificationSettingsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDNotificationSetting;
            private global::System.Data.DataColumn columnSettings;
            private global::System.Data.DataColumn columnIDNotificationType;
            private global::System.Data.DataColumn columnIDNotificationProfile;

            public NotificationSettingsDataTable() {
                this.TableName = "NotificationSettings";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal NotificationSettingsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected NotificationSettingsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDNotificationSettingColumn {
                get {
                    return this.columnIDNotificationSetting;
                }
            }

            public global::System.Data.DataColumn SettingsColumn {
                get {
                    return this.columnSettings;
                }
            }

            public global::System.Data.DataColumn IDNotificationTypeColumn {
                get {
                    return this.columnIDNotificationType;
                }
            }

            public global::System.Data.DataColumn IDNotificationProfileColumn {
                get {
                    return this.columnIDNotificationProfile;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public NotificationSettingsRow this[int index] {
                get {
                    return ((NotificationSettingsRow)(this.Rows[index]));
                }
            }

            public event NotificationSettingsRowChangeEventHandler NotificationSettingsRowChanging;

            public event NotificationSettingsRowChangeEventHandler NotificationSettingsRowChanged;

            public event NotificationSettingsRowChangeEventHandler NotificationSettingsRowDeleting;

            public event NotificationSettingsRowChangeEventHandler NotificationSettingsRowDeleted;

            public void AddNotificationSettingsRow(NotificationSettingsRow row) {
                this.Rows.Add(row);
            }

            public NotificationSettingsRow AddNotificationSettingsRow(System.DateTime LastModified, string IDNotificationSetting, string Settings, string IDNotificationType, string IDNotificationProfile) {
                NotificationSettingsRow rowNotificationSettingsRow = ((NotificationSettingsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDNotificationSetting,
                        Settings,
                        IDNotificationType,
                        IDNotificationProfile};
                rowNotificationSettingsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowNotificationSettingsRow);
                return rowNotificationSettingsRow;
            }

            public NotificationSettingsRow FindByIDNotificationSetting(string IDNotificationSetting) {
                return ((NotificationSettingsRow)(this.Rows.Find(new object[] {
                            IDNotificationSetting})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                NotificationSettingsDataTable cln = ((NotificationSettingsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NotificationSettingsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDNotificationSetting = base.Columns["IDNotificationSetting"];
                this.columnSettings = base.Columns["Settings"];
                this.columnIDNotificationType = base.Columns["IDNotificationType"];
                this.columnIDNotificationProfile = base.Columns["IDNotificationProfile"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDNotificationSetting = new global::System.Data.DataColumn("IDNotificationSetting", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationSetting);
                this.columnSettings = new global::System.Data.DataColumn("Settings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSettings);
                this.columnIDNotificationType = new global::System.Data.DataColumn("IDNotificationType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationType);
                this.columnIDNotificationProfile = new global::System.Data.DataColumn("IDNotificationProfile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDNotificationProfile);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDNotificationSetting}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDNotificationSetting.AllowDBNull = false;
                this.columnIDNotificationType.AllowDBNull = false;
                this.columnIDNotificationProfile.AllowDBNull = false;
                this.columnIDNotificationSetting.Unique = true;
            }

            public NotificationSettingsRow NewNotificationSettingsRow() {
                return ((NotificationSettingsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NotificationSettingsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NotificationSettingsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.NotificationSettingsRowChanged != null)) {
                    this.NotificationSettingsRowChanged(this, new NotificationSettingsRowChangeEvent(((NotificationSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.NotificationSettingsRowChanging != null)) {
                    this.NotificationSettingsRowChanging(this, new NotificationSettingsRowChangeEvent(((NotificationSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.NotificationSettingsRowDeleted != null)) {
                    this.NotificationSettingsRowDeleted(this, new NotificationSettingsRowChangeEvent(((NotificationSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.NotificationSettingsRowDeleting != null)) {
                    this.NotificationSettingsRowDeleting(this, new NotificationSettingsRowChangeEvent(((NotificationSettingsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveNotificationSettingsRow(NotificationSettingsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class ArchiveDatabasesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDArchiveDatabase;
            private global::System.Data.DataColumn columnIDRecorder;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnDefinition;
            private global::System.Data.DataColumn columnIsDefault;

            public ArchiveDatabasesDataTable() {
                this.TableName = "ArchiveDatabases";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal ArchiveDatabasesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected ArchiveDatabasesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDArchiveDatabaseColumn {
                get {
                    return this.columnIDArchiveDatabase;
                }
            }

            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            public global::System.Data.DataColumn IsDefaultColumn {
                get {
                    return this.columnIsDefault;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public ArchiveDatabasesRow this[int index] {
                get {
                    return ((ArchiveDatabasesRow)(this.Rows[index]));
                }
            }

            public event ArchiveDatabasesRowChangeEventHandler ArchiveDatabasesRowChanging;

            public event ArchiveDatabasesRowChangeEventHandler ArchiveDatabasesRowChanged;

            public event ArchiveDatabasesRowChangeEventHandler ArchiveDatabasesRowDeleting;

            public event ArchiveDatabasesRowChangeEventHandler ArchiveDatabasesRowDeleted;

            public void AddArchiveDatabasesRow(ArchiveDatabasesRow row) {
                this.Rows.Add(row);
            }

            public ArchiveDatabasesRow AddArchiveDatabasesRow(System.DateTime LastModified, string IDArchiveDatabase, string IDRecorder, string Name, string Description, string Definition, bool IsDefault) {
                ArchiveDatabasesRow rowArchiveDatabasesRow = ((ArchiveDatabasesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDArchiveDatabase,
                        IDRecorder,
                        Name,
                        Description,
                        Definition,
                        IsDefault};
                rowArchiveDatabasesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowArchiveDatabasesRow);
                return rowArchiveDatabasesRow;
            }

            public ArchiveDatabasesRow FindByIDArchiveDatabase(string IDArchiveDatabase) {
                return ((ArchiveDatabasesRow)(this.Rows.Find(new object[] {
                            IDArchiveDatabase})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                ArchiveDatabasesDataTable cln = ((ArchiveDatabasesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ArchiveDatabasesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDArchiveDatabase = base.Columns["IDArchiveDatabase"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnDefinition = base.Columns["Definition"];
                this.columnIsDefault = base.Columns["IsDefault"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDArchiveDatabase = new global::System.Data.DataColumn("IDArchiveDatabase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDArchiveDatabase);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.columnIsDefault = new global::System.Data.DataColumn("IsDefault", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDefault);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDArchiveDatabase}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDArchiveDatabase.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
                this.columnIsDefault.AllowDBNull = false;
                this.columnIDArchiveDatabase.Unique = true;
            }

            public ArchiveDatabasesRow NewArchiveDatabasesRow() {
                return ((ArchiveDatabasesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ArchiveDatabasesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ArchiveDatabasesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ArchiveDatabasesRowChanged != null)) {
                    this.ArchiveDatabasesRowChanged(this, new ArchiveDatabasesRowChangeEvent(((ArchiveDatabasesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ArchiveDatabasesRowChanging != null)) {
                    this.ArchiveDatabasesRowChanging(this, new ArchiveDatabasesRowChangeEvent(((ArchiveDatabasesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ArchiveDatabasesRowDeleted != null)) {
                    this.ArchiveDatabasesRowDeleted(this, new ArchiveDatabasesRowChangeEvent(((ArchiveDatabasesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ArchiveDatabasesRowDeleting != null)) {
                    this.ArchiveDatabasesRowDeleting(this, new ArchiveDatabasesRowChangeEvent(((ArchiveDatabasesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveArchiveDatabasesRow(ArchiveDatabasesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class RecorderPluginDeviceDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDDevice;
            private global::System.Data.DataColumn columnProcessOrder;
            private global::System.Data.DataColumn columnIDRecorderPlugin;
            private global::System.Data.DataColumn columnSettings;
            private global::System.Data.DataColumn columnUISettings;
            private global::System.Data.DataColumn columnDefinition;
            private global::System.Data.DataColumn columnEnabled;

            public RecorderPluginDeviceDataTable() {
                this.TableName = "RecorderPluginDevice";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RecorderPluginDeviceDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected RecorderPluginDeviceDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDDeviceColumn {
                get {
                    return this.columnIDDevice;
                }
            }

            public global::System.Data.DataColumn ProcessOrderColumn {
                get {
                    return this.columnProcessOrder;
                }
            }

            public global::System.Data.DataColumn IDRecorderPluginColumn {
                get {
                    return this.columnIDRecorderPlugin;
                }
            }

            public global::System.Data.DataColumn SettingsColumn {
                get {
                    return this.columnSettings;
                }
            }

            public global::System.Data.DataColumn UISettingsColumn {
                get {
                    return this.columnUISettings;
                }
            }

            public global::System.Data.DataColumn DefinitionColumn {
                get {
                    return this.columnDefinition;
                }
            }

            public global::System.Data.DataColumn EnabledColumn {
                get {
                    return this.columnEnabled;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public RecorderPluginDeviceRow this[int index] {
                get {
                    return ((RecorderPluginDeviceRow)(this.Rows[index]));
                }
            }

            public event RecorderPluginDeviceRowChangeEventHandler RecorderPluginDeviceRowChanging;

            public event RecorderPluginDeviceRowChangeEventHandler RecorderPluginDeviceRowChanged;

            public event RecorderPluginDeviceRowChangeEventHandler RecorderPluginDeviceRowDeleting;

            public event RecorderPluginDeviceRowChangeEventHandler RecorderPluginDeviceRowDeleted;

            public void AddRecorderPluginDeviceRow(RecorderPluginDeviceRow row) {
                this.Rows.Add(row);
            }

            public RecorderPluginDeviceRow AddRecorderPluginDeviceRow(System.DateTime LastModified, string IDDevice, int ProcessOrder, string IDRecorderPlugin, string Settings, string UISettings, string Definition, bool Enabled) {
                RecorderPluginDeviceRow rowRecorderPluginDeviceRow = ((RecorderPluginDeviceRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDDevice,
                        ProcessOrder,
                        IDRecorderPlugin,
                        Settings,
                        UISettings,
                        Definition,
                        Enabled};
                rowRecorderPluginDeviceRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRecorderPluginDeviceRow);
                return rowRecorderPluginDeviceRow;
            }

            public RecorderPluginDeviceRow FindByIDDeviceIDRecorderPlugin(string IDDevice, string IDRecorderPlugin) {
                return ((RecorderPluginDeviceRow)(this.Rows.Find(new object[] {
                            IDDevice,
                            IDRecorderPlugin})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                RecorderPluginDeviceDataTable cln = ((RecorderPluginDeviceDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RecorderPluginDeviceDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDDevice = base.Columns["IDDevice"];
                this.columnProcessOrder = base.Columns["ProcessOrder"];
                this.columnIDRecorderPlugin = base.Columns["IDRecorderPlugin"];
                this.columnSettings = base.Columns["Settings"];
                this.columnUISettings = base.Columns["UISettings"];
                this.columnDefinition = base.Columns["Definition"];
                this.columnEnabled = base.Columns["Enabled"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDDevice = new global::System.Data.DataColumn("IDDevice", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDDevice);
                this.columnProcessOrder = new global::System.Data.DataColumn("ProcessOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessOrder);
                this.columnIDRecorderPlugin = new global::System.Data.DataColumn("IDRecorderPlugin", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorderPlugin);
                this.columnSettings = new global::System.Data.DataColumn("Settings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSettings);
                this.columnUISettings = new global::System.Data.DataColumn("UISettings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUISettings);
                this.columnDefinition = new global::System.Data.DataColumn("Definition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefinition);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDDevice,
                                this.columnIDRecorderPlugin}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDDevice.AllowDBNull = false;
                this.columnProcessOrder.AllowDBNull = false;
                this.columnIDRecorderPlugin.AllowDBNull = false;
                this.columnSettings.AllowDBNull = false;
                this.columnUISettings.AllowDBNull = false;
                this.columnDefinition.AllowDBNull = false;
                this.columnEnabled.AllowDBNull = false;
            }

            public RecorderPluginDeviceRow NewRecorderPluginDeviceRow() {
                return ((RecorderPluginDeviceRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecorderPluginDeviceRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RecorderPluginDeviceRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RecorderPluginDeviceRowChanged != null)) {
                    this.RecorderPluginDeviceRowChanged(this, new RecorderPluginDeviceRowChangeEvent(((RecorderPluginDeviceRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RecorderPluginDeviceRowChanging != null)) {
                    this.RecorderPluginDeviceRowChanging(this, new RecorderPluginDeviceRowChangeEvent(((RecorderPluginDeviceRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RecorderPluginDeviceRowDeleted != null)) {
                    this.RecorderPluginDeviceRowDeleted(this, new RecorderPluginDeviceRowChangeEvent(((RecorderPluginDeviceRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RecorderPluginDeviceRowDeleting != null)) {
                    this.RecorderPluginDeviceRowDeleting(this, new RecorderPluginDeviceRowChangeEvent(((RecorderPluginDeviceRow)(e.Row)), e.Action));
                }
            }

            public void RemoveRecorderPluginDeviceRow(RecorderPluginDeviceRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class DevicesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDDevice;
            private global::System.Data.DataColumn columnIDHardware;
            private global::System.Data.DataColumn columnIDMediaDatabase;
            private global::System.Data.DataColumn columnIDArchiveDatabase;
            private global::System.Data.DataColumn columnArchiveEnabled;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnLocation;
            private global::System.Data.DataColumn columnDeviceType;
            private global::System.Data.DataColumn columnLocked;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnSettings;
            private global::System.Data.DataColumn columnPresets;
            private global::System.Data.DataColumn columnDbEnabled;
            private global::System.Data.DataColumn columnDbSettings;
            private global::System.Data.DataColumn columnShortcut;

            public DevicesDataTable() {
                this.TableName = "Devices";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal DevicesDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected DevicesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDDeviceColumn {
                get {
                    return this.columnIDDevice;
                }
            }

            public global::System.Data.DataColumn IDHardwareColumn {
                get {
                    return this.columnIDHardware;
                }
            }

            public global::System.Data.DataColumn IDMediaDatabaseColumn {
                get {
                    return this.columnIDMediaDatabase;
                }
            }

            public global::System.Data.DataColumn IDArchiveDatabaseColumn {
                get {
                    return this.columnIDArchiveDatabase;
                }
            }

            public global::System.Data.DataColumn ArchiveEnabledColumn {
                get {
                    return this.columnArchiveEnabled;
                }
            }

            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            public global::System.Data.DataColumn LocationColumn {
                get {
                    return this.columnLocation;
                }
            }

            public global::System.Data.DataColumn DeviceTypeColumn {
                get {
                    return this.columnDeviceType;
                }
            }

            public global::System.Data.DataColumn LockedColumn {
                get {
                    return this.columnLocked;
                }
            }

            public global::System.Data.DataColumn EnabledColumn {
                get {
                    return this.columnEnabled;
                }
            }

            public global::System.Data.DataColumn SettingsColumn {
                get {
                    return this.columnSettings;
                }
            }

            public global::System.Data.DataColumn PresetsColumn {
                get {
                    return this.columnPresets;
                }
            }

            public global::System.Data.DataColumn DbEnabledColumn {
                get {
                    return this.columnDbEnabled;
                }
            }

            public global::System.Data.DataColumn DbSettingsColumn {
                get {
                    return this.columnDbSettings;
                }
            }

            public global::System.Data.DataColumn ShortcutColumn {
                get {
                    return this.columnShortcut;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public DevicesRow this[int index] {
                get {
                    return ((DevicesRow)(this.Rows[index]));
                }
            }

            public event DevicesRowChangeEventHandler DevicesRowChanging;

            public event DevicesRowChangeEventHandler DevicesRowChanged;

            public event DevicesRowChangeEventHandler DevicesRowDeleting;

            public event DevicesRowChangeEventHandler DevicesRowDeleted;

            public void AddDevicesRow(DevicesRow row) {
                this.Rows.Add(row);
            }

            public DevicesRow AddDevicesRow(System.DateTime LastModified, string IDDevice, string IDHardware, string IDMediaDatabase, string IDArchiveDatabase, bool ArchiveEnabled, string Name, string Description, string Location, string DeviceType, bool Locked, bool Enabled, string Settings, string Presets, bool DbEnabled, string DbSettings, string Shortcut) {
                DevicesRow rowDevicesRow = ((DevicesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDDevice,
                        IDHardware,
                        IDMediaDatabase,
                        IDArchiveDatabase,
                        ArchiveEnabled,
                        Name,
                        Description,
                        Location,
                        DeviceType,
                        Locked,
                        Enabled,
                        Settings,
                        Presets,
                        DbEnabled,
                        DbSettings,
                        Shortcut};
                rowDevicesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDevicesRow);
                return rowDevicesRow;
            }

            public DevicesRow FindByIDDevice(string IDDevice) {
                return ((DevicesRow)(this.Rows.Find(new object[] {
                            IDDevice})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                DevicesDataTable cln = ((DevicesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new DevicesDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDDevice = base.Columns["IDDevice"];
                this.columnIDHardware = base.Columns["IDHardware"];
                this.columnIDMediaDatabase = base.Columns["IDMediaDatabase"];
                this.columnIDArchiveDatabase = base.Columns["IDArchiveDatabase"];
                this.columnArchiveEnabled = base.Columns["ArchiveEnabled"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnLocation = base.Columns["Location"];
                this.columnDeviceType = base.Columns["DeviceType"];
                this.columnLocked = base.Columns["Locked"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnSettings = base.Columns["Settings"];
                this.columnPresets = base.Columns["Presets"];
                this.columnDbEnabled = base.Columns["DbEnabled"];
                this.columnDbSettings = base.Columns["DbSettings"];
                this.columnShortcut = base.Columns["Shortcut"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDDevice = new global::System.Data.DataColumn("IDDevice", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDDevice);
                this.columnIDHardware = new global::System.Data.DataColumn("IDHardware", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDHardware);
                this.columnIDMediaDatabase = new global::System.Data.DataColumn("IDMediaDatabase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDMediaDatabase);
                this.columnIDArchiveDatabase = new global::System.Data.DataColumn("IDArchiveDatabase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDArchiveDatabase);
                this.columnArchiveEnabled = new global::System.Data.DataColumn("ArchiveEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArchiveEnabled);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnLocation = new global::System.Data.DataColumn("Location", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocation);
                this.columnDeviceType = new global::System.Data.DataColumn("DeviceType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceType);
                this.columnLocked = new global::System.Data.DataColumn("Locked", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocked);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnSettings = new global::System.Data.DataColumn("Settings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSettings);
                this.columnPresets = new global::System.Data.DataColumn("Presets", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPresets);
                this.columnDbEnabled = new global::System.Data.DataColumn("DbEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDbEnabled);
                this.columnDbSettings = new global::System.Data.DataColumn("DbSettings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDbSettings);
                this.columnShortcut = new global::System.Data.DataColumn("Shortcut", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShortcut);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDDevice}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDDevice.AllowDBNull = false;
                this.columnIDHardware.AllowDBNull = false;
                this.columnIDMediaDatabase.AllowDBNull = false;
                this.columnIDArchiveDatabase.AllowDBNull = false;
                this.columnArchiveEnabled.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnLocation.AllowDBNull = false;
                this.columnDeviceType.AllowDBNull = false;
                this.columnLocked.AllowDBNull = false;
                this.columnEnabled.AllowDBNull = false;
                this.columnDbEnabled.AllowDBNull = false;
                this.columnShortcut.AllowDBNull = false;
                this.columnIDDevice.Unique = true;
            }

            public DevicesRow NewDevicesRow() {
                return ((DevicesRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DevicesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(DevicesRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DevicesRowChanged != null)) {
                    this.DevicesRowChanged(this, new DevicesRowChangeEvent(((DevicesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DevicesRowChanging != null)) {
                    this.DevicesRowChanging(this, new DevicesRowChangeEvent(((DevicesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DevicesRowDeleted != null)) {
                    this.DevicesRowDeleted(this, new DevicesRowChangeEvent(((DevicesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DevicesRowDeleting != null)) {
                    this.DevicesRowDeleting(this, new DevicesRowChangeEvent(((DevicesRow)(e.Row)), e.Action));
                }
            }

            public void RemoveDevicesRow(DevicesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents the strongly named DataTable class.</summary>
        [global::System.Serializable()]
        public partial class CustomSettingsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnLastModified;
            private global::System.Data.DataColumn columnIDCustomSetting;
            private global::System.Data.DataColumn columnOwnerSID;
            private global::System.Data.DataColumn columnDataVersion;
            private global::System.Data.DataColumn columnSettingDataXml;
            private global::System.Data.DataColumn columnModifiedDate;
            private global::System.Data.DataColumn columnModifiedUser;

            public CustomSettingsDataTable() {
                this.TableName = "CustomSettings";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CustomSettingsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            protected CustomSettingsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) :
                    base(info, context) {
                this.InitVars();
            }

            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }

            public global::System.Data.DataColumn IDCustomSettingColumn {
                get {
                    return this.columnIDCustomSetting;
                }
            }

            public global::System.Data.DataColumn OwnerSIDColumn {
                get {
                    return this.columnOwnerSID;
                }
            }

            public global::System.Data.DataColumn DataVersionColumn {
                get {
                    return this.columnDataVersion;
                }
            }

            public global::System.Data.DataColumn SettingDataXmlColumn {
                get {
                    return this.columnSettingDataXml;
                }
            }

            public global::System.Data.DataColumn ModifiedDateColumn {
                get {
                    return this.columnModifiedDate;
                }
            }

            public global::System.Data.DataColumn ModifiedUserColumn {
                get {
                    return this.columnModifiedUser;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public CustomSettingsRow this[int index] {
                get {
                    return ((CustomSettingsRow)(this.Rows[index]));
                }
            }

            public event CustomSettingsRowChangeEventHandler CustomSettingsRowChanging;

            public event CustomSettingsRowChangeEventHandler CustomSettingsRowChanged;

            public event CustomSettingsRowChangeEventHandler CustomSettingsRowDeleting;

            public event CustomSettingsRowChangeEventHandler CustomSettingsRowDeleted;

            public void AddCustomSettingsRow(CustomSettingsRow row) {
                this.Rows.Add(row);
            }

            public CustomSettingsRow AddCustomSettingsRow(System.DateTime LastModified, string IDCustomSetting, string OwnerSID, int DataVersion, string SettingDataXml, System.DateTime ModifiedDate, string ModifiedUser) {
                CustomSettingsRow rowCustomSettingsRow = ((CustomSettingsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDCustomSetting,
                        OwnerSID,
                        DataVersion,
                        SettingDataXml,
                        ModifiedDate,
                        ModifiedUser};
                rowCustomSettingsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCustomSettingsRow);
                return rowCustomSettingsRow;
            }

            public CustomSettingsRow FindByIDCustomSetting(string IDCustomSetting) {
                return ((CustomSettingsRow)(this.Rows.Find(new object[] {
                            IDCustomSetting})));
            }

            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override global::System.Data.DataTable Clone() {
                CustomSettingsDataTable cln = ((CustomSettingsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new CustomSettingsDataTable();
            }

            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDCustomSetting = base.Columns["IDCustomSetting"];
                this.columnOwnerSID = base.Columns["OwnerSID"];
                this.columnDataVersion = base.Columns["DataVersion"];
                this.columnSettingDataXml = base.Columns["SettingDataXml"];
                this.columnModifiedDate = base.Columns["ModifiedDate"];
                this.columnModifiedUser = base.Columns["ModifiedUser"];
            }

            private void InitClass() {
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDCustomSetting = new global::System.Data.DataColumn("IDCustomSetting", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDCustomSetting);
                this.columnOwnerSID = new global::System.Data.DataColumn("OwnerSID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerSID);
                this.columnDataVersion = new global::System.Data.DataColumn("DataVersion", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataVersion);
                this.columnSettingDataXml = new global::System.Data.DataColumn("SettingDataXml", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSettingDataXml);
                this.columnModifiedDate = new global::System.Data.DataColumn("ModifiedDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedDate);
                this.columnModifiedUser = new global::System.Data.DataColumn("ModifiedUser", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedUser);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDCustomSetting}, true));
                this.columnLastModified.AllowDBNull = false;
                this.columnIDCustomSetting.AllowDBNull = false;
                this.columnOwnerSID.AllowDBNull = false;
                this.columnDataVersion.AllowDBNull = false;
                this.columnSettingDataXml.AllowDBNull = false;
                this.columnModifiedDate.AllowDBNull = false;
                this.columnModifiedUser.AllowDBNull = false;
                this.columnIDCustomSetting.Unique = true;
            }

            public CustomSettingsRow NewCustomSettingsRow() {
                return ((CustomSettingsRow)(this.NewRow()));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CustomSettingsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CustomSettingsRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CustomSettingsRowChanged != null)) {
                    this.CustomSettingsRowChanged(this, new CustomSettingsRowChangeEvent(((CustomSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CustomSettingsRowChanging != null)) {
                    this.CustomSettingsRowChanging(this, new CustomSettingsRowChangeEvent(((CustomSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CustomSettingsRowDeleted != null)) {
                    this.CustomSettingsRowDeleted(this, new CustomSettingsRowChangeEvent(((CustomSettingsRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CustomSettingsRowDeleting != null)) {
                    this.CustomSettingsRowDeleting(this, new CustomSettingsRowChangeEvent(((CustomSettingsRow)(e.Row)), e.Action));
                }
            }

            public void RemoveCustomSettingsRow(CustomSettingsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class RecordersRow : global::System.Data.DataRow {

            private RecordersDataTable tableRecorders;

            internal RecordersRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableRecorders = ((RecordersDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRecorders.LastModifiedColumn]));
                }
                set {
                    this[this.tableRecorders.LastModifiedColumn] = value;
                }
            }

            public string IDRecorder {
                get {
                    return ((string)(this[this.tableRecorders.IDRecorderColumn]));
                }
                set {
                    this[this.tableRecorders.IDRecorderColumn] = value;
                }
            }

            public string HostName {
                get {
                    return ((string)(this[this.tableRecorders.HostNameColumn]));
                }
                set {
                    this[this.tableRecorders.HostNameColumn] = value;
                }
            }

            public bool Enabled {
                get {
                    return ((bool)(this[this.tableRecorders.EnabledColumn]));
                }
                set {
                    this[this.tableRecorders.EnabledColumn] = value;
                }
            }

            public string Name {
                get {
                    return ((string)(this[this.tableRecorders.NameColumn]));
                }
                set {
                    this[this.tableRecorders.NameColumn] = value;
                }
            }

            public string WebServerUri {
                get {
                    return ((string)(this[this.tableRecorders.WebServerUriColumn]));
                }
                set {
                    this[this.tableRecorders.WebServerUriColumn] = value;
                }
            }

            public string WebServerUriConfiguration {
                get {
                    try {
                        return ((string)(this[this.tableRecorders.WebServerUriConfigurationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WebServerUriConfiguration\' in table \'Recorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecorders.WebServerUriConfigurationColumn] = value;
                }
            }

            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableRecorders.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Recorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecorders.DescriptionColumn] = value;
                }
            }

            public string ScanRanges {
                get {
                    return ((string)(this[this.tableRecorders.ScanRangesColumn]));
                }
                set {
                    this[this.tableRecorders.ScanRangesColumn] = value;
                }
            }

            public string TimeZoneName {
                get {
                    return ((string)(this[this.tableRecorders.TimeZoneNameColumn]));
                }
                set {
                    this[this.tableRecorders.TimeZoneNameColumn] = value;
                }
            }

            public bool IsWebServerUriConfigurationNull() {
                return this.IsNull(this.tableRecorders.WebServerUriConfigurationColumn);
            }

            public void SetWebServerUriConfigurationNull() {
                this[this.tableRecorders.WebServerUriConfigurationColumn] = global::System.Convert.DBNull;
            }

            public bool IsDescriptionNull() {
                return this.IsNull(this.tableRecorders.DescriptionColumn);
            }

            public void SetDescriptionNull() {
                this[this.tableRecorders.DescriptionColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class HardwareRow : global::System.Data.DataRow {

            private HardwareDataTable tableHardware;

            internal HardwareRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableHardware = ((HardwareDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableHardware.LastModifiedColumn]));
                }
                set {
                    this[this.tableHardware.LastModifiedColumn] = value;
                }
            }

            public string IDHardware {
                get {
                    return ((string)(this[this.tableHardware.IDHardwareColumn]));
                }
                set {
                    this[this.tableHardware.IDHardwareColumn] = value;
                }
            }

            public string IDHardwareDriver {
                get {
                    return ((string)(this[this.tableHardware.IDHardwareDriverColumn]));
                }
                set {
                    this[this.tableHardware.IDHardwareDriverColumn] = value;
                }
            }

            public string Name {
                get {
                    return ((string)(this[this.tableHardware.NameColumn]));
                }
                set {
                    this[this.tableHardware.NameColumn] = value;
                }
            }

            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableHardware.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Hardware\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardware.DescriptionColumn] = value;
                }
            }

            public string URI {
                get {
                    return ((string)(this[this.tableHardware.URIColumn]));
                }
                set {
                    this[this.tableHardware.URIColumn] = value;
                }
            }

            public string Type {
                get {
                    return ((string)(this[this.tableHardware.TypeColumn]));
                }
                set {
                    this[this.tableHardware.TypeColumn] = value;
                }
            }

            public string LoginID {
                get {
                    try {
                        return ((string)(this[this.tableHardware.LoginIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LoginID\' in table \'Hardware\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardware.LoginIDColumn] = value;
                }
            }

            public string EncryptedPassword {
                get {
                    try {
                        return ((string)(this[this.tableHardware.EncryptedPasswordColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncryptedPassword\' in table \'Hardware\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardware.EncryptedPasswordColumn] = value;
                }
            }

            public string IDRecorder {
                get {
                    return ((string)(this[this.tableHardware.IDRecorderColumn]));
                }
                set {
                    this[this.tableHardware.IDRecorderColumn] = value;
                }
            }

            public bool Locked {
                get {
                    return ((bool)(this[this.tableHardware.LockedColumn]));
                }
                set {
                    this[this.tableHardware.LockedColumn] = value;
                }
            }

            public bool Enabled {
                get {
                    return ((bool)(this[this.tableHardware.EnabledColumn]));
                }
                set {
                    this[this.tableHardware.EnabledColumn] = value;
                }
            }

            public string Definition {
                get {
                    try {
                        return ((string)(this[this.tableHardware.DefinitionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Definition\' in table \'Hardware\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardware.DefinitionColumn] = value;
                }
            }

            public string Settings {
                get {
                    try {
                        return ((string)(this[this.tableHardware.SettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Settings\' in table \'Hardware\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardware.SettingsColumn] = value;
                }
            }

            public string VendorProductID {
                get {
                    try {
                        return ((string)(this[this.tableHardware.VendorProductIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VendorProductID\' in table \'Hardware\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardware.VendorProductIDColumn] = value;
                }
            }

            public bool IsDescriptionNull() {
                return this.IsNull(this.tableHardware.DescriptionColumn);
            }

            public void SetDescriptionNull() {
                this[this.tableHardware.DescriptionColumn] = global::System.Convert.DBNull;
            }

            public bool IsLoginIDNull() {
                return this.IsNull(this.tableHardware.LoginIDColumn);
            }

            public void SetLoginIDNull() {
                this[this.tableHardware.LoginIDColumn] = global::System.Convert.DBNull;
            }

            public bool IsEncryptedPasswordNull() {
                return this.IsNull(this.tableHardware.EncryptedPasswordColumn);
            }

            public void SetEncryptedPasswordNull() {
                this[this.tableHardware.EncryptedPasswordColumn] = global::System.Convert.DBNull;
            }

            public bool IsDefinitionNull() {
                return this.IsNull(this.tableHardware.DefinitionColumn);
            }

            public void SetDefinitionNull() {
                this[this.tableHardware.DefinitionColumn] = global::System.Convert.DBNull;
            }

            public bool IsSettingsNull() {
                return this.IsNull(this.tableHardware.SettingsColumn);
            }

            public void SetSettingsNull() {
                this[this.tableHardware.SettingsColumn] = global::System.Convert.DBNull;
            }

            public bool IsVendorProductIDNull() {
                return this.IsNull(this.tableHardware.VendorProductIDColumn);
            }

            public void SetVendorProductIDNull() {
                this[this.tableHardware.VendorProductIDColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class MediaDatabasesRow : global::System.Data.DataRow {

            private MediaDatabasesDataTable tableMediaDatabases;

            internal MediaDatabasesRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableMediaDatabases = ((MediaDatabasesDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableMediaDatabases.LastModifiedColumn]));
                }
                set {
                    this[this.tableMediaDatabases.LastModifiedColumn] = value;
                }
            }

            public string IDMediaDatabase {
                get {
                    return ((string)(this[this.tableMediaDatabases.IDMediaDatabaseColumn]));
                }
                set {
                    this[this.tableMediaDatabases.IDMediaDatabaseColumn] = value;
                }
            }

            public string IDRecorder {
                get {
                    return ((string)(this[this.tableMediaDatabases.IDRecorderColumn]));
                }
                set {
                    this[this.tableMediaDatabases.IDRecorderColumn] = value;
                }
            }

            public string Name {
                get {
                    return ((string)(this[this.tableMediaDatabases.NameColumn]));
                }
                set {
                    this[this.tableMediaDatabases.NameColumn] = value;
                }
            }

            public string Description {
                get {
                    return ((string)(this[this.tableMediaDatabases.DescriptionColumn]));
                }
                set {
                    this[this.tableMediaDatabases.DescriptionColumn] = value;
                }
            }

            public string Path {
                get {
                    return ((string)(this[this.tableMediaDatabases.PathColumn]));
                }
                set {
                    this[this.tableMediaDatabases.PathColumn] = value;
                }
            }

            public bool IsDefault {
                get {
                    return ((bool)(this[this.tableMediaDatabases.IsDefaultColumn]));
                }
                set {
                    this[this.tableMediaDatabases.IsDefaultColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class HardwareDriverRecorderRow : global::System.Data.DataRow {

            private HardwareDriverRecorderDataTable tableHardwareDriverRecorder;

            internal HardwareDriverRecorderRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableHardwareDriverRecorder = ((HardwareDriverRecorderDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableHardwareDriverRecorder.LastModifiedColumn]));
                }
                set {
                    this[this.tableHardwareDriverRecorder.LastModifiedColumn] = value;
                }
            }

            public string IDHardwareDriver {
                get {
                    return ((string)(this[this.tableHardwareDriverRecorder.IDHardwareDriverColumn]));
                }
                set {
                    this[this.tableHardwareDriverRecorder.IDHardwareDriverColumn] = value;
                }
            }

            public string IDRecorder {
                get {
                    return ((string)(this[this.tableHardwareDriverRecorder.IDRecorderColumn]));
                }
                set {
                    this[this.tableHardwareDriverRecorder.IDRecorderColumn] = value;
                }
            }

            public string ClassName {
                get {
                    return ((string)(this[this.tableHardwareDriverRecorder.ClassNameColumn]));
                }
                set {
                    this[this.tableHardwareDriverRecorder.ClassNameColumn] = value;
                }
            }

            public string AssemblyFile {
                get {
                    return ((string)(this[this.tableHardwareDriverRecorder.AssemblyFileColumn]));
                }
                set {
                    this[this.tableHardwareDriverRecorder.AssemblyFileColumn] = value;
                }
            }

            public string Definition {
                get {
                    return ((string)(this[this.tableHardwareDriverRecorder.DefinitionColumn]));
                }
                set {
                    this[this.tableHardwareDriverRecorder.DefinitionColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class RuleActionLocationRow : global::System.Data.DataRow {

            private RuleActionLocationDataTable tableRuleActionLocation;

            internal RuleActionLocationRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableRuleActionLocation = ((RuleActionLocationDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRuleActionLocation.LastModifiedColumn]));
                }
                set {
                    this[this.tableRuleActionLocation.LastModifiedColumn] = value;
                }
            }

            public string IDRuleAction {
                get {
                    return ((string)(this[this.tableRuleActionLocation.IDRuleActionColumn]));
                }
                set {
                    this[this.tableRuleActionLocation.IDRuleActionColumn] = value;
                }
            }

            public string IDLocation {
                get {
                    return ((string)(this[this.tableRuleActionLocation.IDLocationColumn]));
                }
                set {
                    this[this.tableRuleActionLocation.IDLocationColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class RecorderPluginRecorderRow : global::System.Data.DataRow {

            private RecorderPluginRecorderDataTable tableRecorderPluginRecorder;

            internal RecorderPluginRecorderRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableRecorderPluginRecorder = ((RecorderPluginRecorderDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRecorderPluginRecorder.LastModifiedColumn]));
                }
                set {
                    this[this.tableRecorderPluginRecorder.LastModifiedColumn] = value;
                }
            }

            public string IDRecorderPlugin {
                get {
                    return ((string)(this[this.tableRecorderPluginRecorder.IDRecorderPluginColumn]));
                }
                set {
                    this[this.tableRecorderPluginRecorder.IDRecorderPluginColumn] = value;
                }
            }

            public string IDRecorder {
                get {
                    return ((string)(this[this.tableRecorderPluginRecorder.IDRecorderColumn]));
                }
                set {
                    this[this.tableRecorderPluginRecorder.IDRecorderColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class ViewGroupDataRow : global::System.Data.DataRow {

            private ViewGroupDataDataTable tableViewGroupData;

            internal ViewGroupDataRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableViewGroupData = ((ViewGroupDataDataTable)(this.Table));
            }

            public int DataVersion {
                get {
                    return ((int)(this[this.tableViewGroupData.DataVersionColumn]));
                }
                set {
                    this[this.tableViewGroupData.DataVersionColumn] = value;
                }
            }

            public string GroupDataXml {
                get {
                    return ((string)(this[this.tableViewGroupData.GroupDataXmlColumn]));
                }
                set {
                    this[this.tableViewGroupData.GroupDataXmlColumn] = value;
                }
            }

            public string IDViewGroup {
                get {
                    return ((string)(this[this.tableViewGroupData.IDViewGroupColumn]));
                }
                set {
                    this[this.tableViewGroupData.IDViewGroupColumn] = value;
                }
            }

            public string IDViewGroupType {
                get {
                    return ((string)(this[this.tableViewGroupData.IDViewGroupTypeColumn]));
                }
                set {
                    this[this.tableViewGroupData.IDViewGroupTypeColumn] = value;
                }
            }

            public System.DateTime ModifiedDate {
                get {
                    return ((System.DateTime)(this[this.tableViewGroupData.ModifiedDateColumn]));
                }
                set {
                    this[this.tableViewGroupData.ModifiedDateColumn] = value;
                }
            }

            public string ModifiedUser {
                get {
                    return ((string)(this[this.tableViewGroupData.ModifiedUserColumn]));
                }
                set {
                    this[this.tableViewGroupData.ModifiedUserColumn] = value;
                }
            }

            public int XmlVersion {
                get {
                    return ((int)(this[this.tableViewGroupData.XmlVersionColumn]));
                }
                set {
                    this[this.tableViewGroupData.XmlVersionColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class ViewGroupsRow : global::System.Data.DataRow {

            private ViewGroupsDataTable tableViewGroups;

            internal ViewGroupsRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableViewGroups = ((ViewGroupsDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableViewGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableViewGroups.LastModifiedColumn] = value;
                }
            }

            public string IDViewGroup {
                get {
                    return ((string)(this[this.tableViewGroups.IDViewGroupColumn]));
                }
                set {
                    this[this.tableViewGroups.IDViewGroupColumn] = value;
                }
            }

            public string Name {
                get {
                    return ((string)(this[this.tableViewGroups.NameColumn]));
                }
                set {
                    this[this.tableViewGroups.NameColumn] = value;
                }
            }

            public int Type {
                get {
                    return ((int)(this[this.tableViewGroups.TypeColumn]));
                }
                set {
                    this[this.tableViewGroups.TypeColumn] = value;
                }
            }

            public string OwnerSID {
                get {
                    try {
                        return ((string)(this[this.tableViewGroups.OwnerSIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OwnerSID\' in table \'ViewGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableViewGroups.OwnerSIDColumn] = value;
                }
            }

            public bool IsOwnerSIDNull() {
                return this.IsNull(this.tableViewGroups.OwnerSIDColumn);
            }

            public void SetOwnerSIDNull() {
                this[this.tableViewGroups.OwnerSIDColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class RegisteredDeviceTypesRow : global::System.Data.DataRow {

            private RegisteredDeviceTypesDataTable tableRegisteredDeviceTypes;

            internal RegisteredDeviceTypesRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableRegisteredDeviceTypes = ((RegisteredDeviceTypesDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRegisteredDeviceTypes.LastModifiedColumn]));
                }
                set {
                    this[this.tableRegisteredDeviceTypes.LastModifiedColumn] = value;
                }
            }

            public string DeviceType {
                get {
                    return ((string)(this[this.tableRegisteredDeviceTypes.DeviceTypeColumn]));
                }
                set {
                    this[this.tableRegisteredDeviceTypes.DeviceTypeColumn] = value;
                }
            }

            public string Description {
                get {
                    return ((string)(this[this.tableRegisteredDeviceTypes.DescriptionColumn]));
                }
                set {
                    this[this.tableRegisteredDeviceTypes.DescriptionColumn] = value;
                }
            }

            public int SortOrder {
                get {
                    return ((int)(this[this.tableRegisteredDeviceTypes.SortOrderColumn]));
                }
                set {
                    this[this.tableRegisteredDeviceTypes.SortOrderColumn] = value;
                }
            }

            public int PrimaryIconNumber {
                get {
                    return ((int)(this[this.tableRegisteredDeviceTypes.PrimaryIconNumberColumn]));
                }
                set {
                    this[this.tableRegisteredDeviceTypes.PrimaryIconNumberColumn] = value;
                }
            }

            public bool IsRecordingDevice {
                get {
                    return ((bool)(this[this.tableRegisteredDeviceTypes.IsRecordingDeviceColumn]));
                }
                set {
                    this[this.tableRegisteredDeviceTypes.IsRecordingDeviceColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class RecorderPluginsRow : global::System.Data.DataRow {

            private RecorderPluginsDataTable tableRecorderPlugins;

            internal RecorderPluginsRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableRecorderPlugins = ((RecorderPluginsDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRecorderPlugins.LastModifiedColumn]));
                }
                set {
                    this[this.tableRecorderPlugins.LastModifiedColumn] = value;
                }
            }

            public string IDRecorderPlugin {
                get {
                    return ((string)(this[this.tableRecorderPlugins.IDRecorderPluginColumn]));
                }
                set {
                    this[this.tableRecorderPlugins.IDRecorderPluginColumn] = value;
                }
            }

            public string Name {
                get {
                    return ((string)(this[this.tableRecorderPlugins.NameColumn]));
                }
                set {
                    this[this.tableRecorderPlugins.NameColumn] = value;
                }
            }

            public string Description {
                get {
                    return ((string)(this[this.tableRecorderPlugins.DescriptionColumn]));
                }
                set {
                    this[this.tableRecorderPlugins.DescriptionColumn] = value;
                }
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class DeviceGroupsRow : global::System.Data.DataRow {

            private DeviceGroupsDataTable tableDeviceGroups;

            internal DeviceGroupsRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableDeviceGroups = ((DeviceGroupsDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableDeviceGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableDeviceGroups.LastModifiedColumn] = value;
                }
            }

            public string IDDeviceGroup {
                get {
                    return ((string)(this[this.tableDeviceGroups.IDDeviceGroupColumn]));
                }
                set {
                    this[this.tableDeviceGroups.IDDeviceGroupColumn] = value;
                }
            }

            public string IDParentDeviceGroup {
                get {
                    try {
                        return ((string)(this[this.tableDeviceGroups.IDParentDeviceGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDParentDeviceGroup\' in table \'DeviceGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDeviceGroups.IDParentDeviceGroupColumn] = value;
                }
            }

            public string DeviceType {
                get {
                    return ((string)(this[this.tableDeviceGroups.DeviceTypeColumn]));
                }
                set {
                    this[this.tableDeviceGroups.DeviceTypeColumn] = value;
                }
            }

            public string Name {
                get {
                    return ((string)(this[this.tableDeviceGroups.NameColumn]));
                }
                set {
                    this[this.tableDeviceGroups.NameColumn] = value;
                }
            }

            public string Description {
                get {
                    return ((string)(this[this.tableDeviceGroups.DescriptionColumn]));
                }
                set {
                    this[this.tableDeviceGroups.DescriptionColumn] = value;
                }
            }

            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableDeviceGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableDeviceGroups.BuiltInColumn] = value;
                }
            }

            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableDeviceGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableDeviceGroups.AutoInsertNewColumn] = value;
                }
            }

            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableDeviceGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableDeviceGroups.IsUserControlledColumn] = value;
                }
            }

            public bool IsIDParentDeviceGroupNull() {
                return this.IsNull(this.tableDeviceGroups.IDParentDeviceGroupColumn);
            }

            public void SetIDParentDeviceGroupNull() {
                this[this.tableDeviceGroups.IDParentDeviceGroupColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>Represents strongly named DataRow class.</summary>
        public partial class DeviceGroupMembersRow : global::System.Data.DataRow {

            private DeviceGroupMembersDataTable tableDeviceGroupMembers;

            internal DeviceGroupMembersRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableDeviceGroupMembers = ((DeviceGroupMembersDataTable)(this.Table));
            }

            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableDeviceGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableDeviceGroupMembers.LastModifiedColumn] = value;
                }
            }

            public string IDDeviceGroup {
                get {
                    return ((string)(this[this.tableDeviceGroupMembers.IDDeviceGroupColumn]));
                }
                set {
                    this[this.tableDeviceGroupMembers.IDDeviceGroupColumn] = value;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class HardwareRowChangeEvent : global::System.EventArgs {

            private HardwareRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public HardwareRowChangeEvent(HardwareRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public HardwareRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class MediaDatabasesRowChangeEvent : global::System.EventArgs {

            private MediaDatabasesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public MediaDatabasesRowChangeEvent(MediaDatabasesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public MediaDatabasesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class HardwareDriverRecorderRowChangeEvent : global::System.EventArgs {

            private HardwareDriverRecorderRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public HardwareDriverRecorderRowChangeEvent(HardwareDriverRecorderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public HardwareDriverRecorderRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RuleActionLocationRowChangeEvent : global::System.EventArgs {

            private RuleActionLocationRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RuleActionLocationRowChangeEvent(RuleActionLocationRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RuleActionLocationRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RecorderPluginRecorderRowChangeEvent : global::System.EventArgs {

            private RecorderPluginRecorderRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RecorderPluginRecorderRowChangeEvent(RecorderPluginRecorderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RecorderPluginRecorderRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class ViewGroupDataRowChangeEvent : global::System.EventArgs {

            private ViewGroupDataRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public ViewGroupDataRowChangeEvent(ViewGroupDataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ViewGroupDataRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class ViewGroupsRowChangeEvent : global::System.EventArgs {

            private ViewGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public ViewGroupsRowChangeEvent(ViewGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ViewGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RegisteredDeviceTypesRowChangeEvent : global::System.EventArgs {

            private RegisteredDeviceTypesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RegisteredDeviceTypesRowChangeEvent(RegisteredDeviceTypesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RegisteredDeviceTypesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RecorderPluginsRowChangeEvent : global::System.EventArgs {

            private RecorderPluginsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RecorderPluginsRowChangeEvent(RecorderPluginsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RecorderPluginsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class DeviceGroupsRowChangeEvent : global::System.EventArgs {

            private DeviceGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public DeviceGroupsRowChangeEvent(DeviceGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public DeviceGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class DeviceGroupMembersRowChangeEvent : global::System.EventArgs {

            private DeviceGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public DeviceGroupMembersRowChangeEvent(DeviceGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public DeviceGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class EnterpriseServersRowChangeEvent : global::System.EventArgs {

            private EnterpriseServersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public EnterpriseServersRowChangeEvent(EnterpriseServersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EnterpriseServersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class ExternalPluginsRowChangeEvent : global::System.EventArgs {

            private ExternalPluginsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public ExternalPluginsRowChangeEvent(ExternalPluginsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ExternalPluginsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class EventTypeGroupMembersRowChangeEvent : global::System.EventArgs {

            private EventTypeGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public EventTypeGroupMembersRowChangeEvent(EventTypeGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EventTypeGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class EventTypesRowChangeEvent : global::System.EventArgs {

            private EventTypesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public EventTypesRowChangeEvent(EventTypesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EventTypesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class EventTypeGroupsRowChangeEvent : global::System.EventArgs {

            private EventTypeGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public EventTypeGroupsRowChangeEvent(EventTypeGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EventTypeGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class AlertTypeGroupMembersRowChangeEvent : global::System.EventArgs {

            private AlertTypeGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public AlertTypeGroupMembersRowChangeEvent(AlertTypeGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public AlertTypeGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class AlertTypesRowChangeEvent : global::System.EventArgs {

            private AlertTypesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public AlertTypesRowChangeEvent(AlertTypesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public AlertTypesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class AlertTypeGroupsRowChangeEvent : global::System.EventArgs {

            private AlertTypeGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public AlertTypeGroupsRowChangeEvent(AlertTypeGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public AlertTypeGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class CompressorsRowChangeEvent : global::System.EventArgs {

            private CompressorsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CompressorsRowChangeEvent(CompressorsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CompressorsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class LicenseRowChangeEvent : global::System.EventArgs {

            private LicenseRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public LicenseRowChangeEvent(LicenseRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public LicenseRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class HardwareGroupMembersRowChangeEvent : global::System.EventArgs {

            private HardwareGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public HardwareGroupMembersRowChangeEvent(HardwareGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public HardwareGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class HardwareGroupsRowChangeEvent : global::System.EventArgs {

            private HardwareGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public HardwareGroupsRowChangeEvent(HardwareGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public HardwareGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RuleActionsRowChangeEvent : global::System.EventArgs {

            private RuleActionsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RuleActionsRowChangeEvent(RuleActionsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RuleActionsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class SystemSettingsRowChangeEvent : global::System.EventArgs {

            private SystemSettingsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public SystemSettingsRowChangeEvent(SystemSettingsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public SystemSettingsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class TimeProfileGroupMembersRowChangeEvent : global::System.EventArgs {

            private TimeProfileGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public TimeProfileGroupMembersRowChangeEvent(TimeProfileGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TimeProfileGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class TimeProfilesRowChangeEvent : global::System.EventArgs {

            private TimeProfilesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public TimeProfilesRowChangeEvent(TimeProfilesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TimeProfilesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class TimeProfileGroupsRowChangeEvent : global::System.EventArgs {

            private TimeProfileGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public TimeProfileGroupsRowChangeEvent(TimeProfileGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TimeProfileGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RuleGroupMembersRowChangeEvent : global::System.EventArgs {

            private RuleGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RuleGroupMembersRowChangeEvent(RuleGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RuleGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RulesRowChangeEvent : global::System.EventArgs {

            private RulesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RulesRowChangeEvent(RulesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RulesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RuleGroupsRowChangeEvent : global::System.EventArgs {

            private RuleGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RuleGroupsRowChangeEvent(RuleGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RuleGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RecorderGroupMembersRowChangeEvent : global::System.EventArgs {

            private RecorderGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RecorderGroupMembersRowChangeEvent(RecorderGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RecorderGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RecorderGroupsRowChangeEvent : global::System.EventArgs {

            private RecorderGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RecorderGroupsRowChangeEvent(RecorderGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RecorderGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class PatrollingProfileGroupMembersRowChangeEvent : global::System.EventArgs {

            private PatrollingProfileGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public PatrollingProfileGroupMembersRowChangeEvent(PatrollingProfileGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PatrollingProfileGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class PatrollingProfilesRowChangeEvent : global::System.EventArgs {

            private PatrollingProfilesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public PatrollingProfilesRowChangeEvent(PatrollingProfilesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PatrollingProfilesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class PatrollingProfileGroupsRowChangeEvent : global::System.EventArgs {

            private PatrollingProfileGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public PatrollingProfileGroupsRowChangeEvent(PatrollingProfileGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PatrollingProfileGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class NotificationProfileGroupMembersRowChangeEvent : global::System.EventArgs {

            private NotificationProfileGroupMembersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public NotificationProfileGroupMembersRowChangeEvent(NotificationProfileGroupMembersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NotificationProfileGroupMembersRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class NotificationTypesRowChangeEvent : global::System.EventArgs {

            private NotificationTypesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public NotificationTypesRowChangeEvent(NotificationTypesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NotificationTypesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class NotificationProfileGroupsRowChangeEvent : global::System.EventArgs {

            private NotificationProfileGroupsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public NotificationProfileGroupsRowChangeEvent(NotificationProfileGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NotificationProfileGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class NotificationProfilesRowChangeEvent : global::System.EventArgs {

            private NotificationProfilesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public NotificationProfilesRowChangeEvent(NotificationProfilesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NotificationProfilesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class NotificationSettingsRowChangeEvent : global::System.EventArgs {

            private NotificationSettingsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public NotificationSettingsRowChangeEvent(NotificationSettingsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NotificationSettingsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class ArchiveDatabasesRowChangeEvent : global::System.EventArgs {

            private ArchiveDatabasesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public ArchiveDatabasesRowChangeEvent(ArchiveDatabasesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ArchiveDatabasesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class RecorderPluginDeviceRowChangeEvent : global::System.EventArgs {

            private RecorderPluginDeviceRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public RecorderPluginDeviceRowChangeEvent(RecorderPluginDeviceRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RecorderPluginDeviceRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class DevicesRowChangeEvent : global::System.EventArgs {

            private DevicesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public DevicesRowChangeEvent(DevicesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public DevicesRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>Row event argument class</summary>
        public class CustomSettingsRowChangeEvent : global::System.EventArgs {

            private CustomSettingsRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            public CustomSettingsRowChangeEvent(CustomSettingsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CustomSettingsRow Row {
                get {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
#pragma warning restore 1591
