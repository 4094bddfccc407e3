/*
 * Defines typed ADO.NET tables and rows for the configuration data set. Each table class adds its
 * columns, and a primary key where it has one, in its constructor, and pairs with a row class
 * whose properties read and write those columns by name. NewRowFromBuilder and GetRowType make the
 * base DataTable create the typed row, which is what lets the indexers, New*Row and Find cast
 * their results. New*Row makes a detached row, which joins the table only through an Add method;
 * the Add overloads that take values fill ItemArray in column order. Because TypedTableBase is
 * enumerable, LINQ over a table yields typed rows. Column names are repeated as string literals in
 * table and row, so a rename must change both.
 */
namespace VideoOS.Common.Integration.Configuration {
    using System;
    using System.Data;

    // Tables of the configuration that the management server hands to the recorders (tracks,
    // evidence locks, restricted media, driver numbers, recorder and failover information, audio
    // messages), with the columns that their readers use.
    public partial class ConfigurationDataSet {

        /// <summary>Evidence locks on device tracks: the lock (marked data), the device and the track, and the locked span in ticks.</summary>
        public partial class DeviceTrackEvidenceLockDataTable : TypedTableBase<DeviceTrackEvidenceLockRow> {
            /// <summary>
            /// Columns are added before the key is set, since the key looks them up by name.
            /// Setting PrimaryKey makes the three columns unique as a set and disallows DBNull in
            /// each.
            /// </summary>
            public DeviceTrackEvidenceLockDataTable() {
                this.TableName = "DeviceTrackEvidenceLock";
                this.Columns.Add("IDMarkedData", typeof(Guid));
                // The device id is a string here, while DeviceTrackInfo stores it as a Guid, so
                // matching rows across the two needs a conversion.
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("IDTrack", typeof(Guid));
                this.Columns.Add("StartTime", typeof(long));
                this.Columns.Add("EndTime", typeof(long));
                // Uniqueness covers the three together: one lock may list the same device with
                // several tracks, but repeating all three throws ConstraintException on Add.
                this.PrimaryKey = new DataColumn[] { this.Columns["IDMarkedData"], this.Columns["IDDevice"], this.Columns["IDTrack"] };
            }

            /// <summary>
            /// Each column property looks the column up by name on every call, so a renamed column
            /// must be renamed here, in the constructor and in the row.
            /// </summary>
            public DataColumn IDMarkedDataColumn {
                get { return this.Columns["IDMarkedData"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn IDTrackColumn {
                get { return this.Columns["IDTrack"]; }
            }

            public DataColumn StartTimeColumn {
                get { return this.Columns["StartTime"]; }
            }

            public DataColumn EndTimeColumn {
                get { return this.Columns["EndTime"]; }
            }

            /// <summary>
            /// Same as Rows.Count, which includes rows marked deleted and not yet accepted.
            /// </summary>
            public int Count {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Throws for an index outside 0 to Count - 1, as the Rows collection it casts from
            /// does.
            /// </summary>
            public DeviceTrackEvidenceLockRow this[int index] {
                get { return (DeviceTrackEvidenceLockRow)this.Rows[index]; }
            }

            public DeviceTrackEvidenceLockRow NewDeviceTrackEvidenceLockRow() {
                // The row gets this table's schema but stays detached, with DBNull in every
                // column, until it is set and passed to an Add method.
                return (DeviceTrackEvidenceLockRow)this.NewRow();
            }

            public void AddDeviceTrackEvidenceLockRow(DeviceTrackEvidenceLockRow row) {
                // Adding checks the key, so a duplicate key throws ConstraintException, and a key
                // column left DBNull throws NoNullAllowedException.
                this.Rows.Add(row);
            }

            public DeviceTrackEvidenceLockRow AddDeviceTrackEvidenceLockRow(Guid IDMarkedData, string IDDevice, Guid IDTrack, long StartTime, long EndTime) {
                DeviceTrackEvidenceLockRow row = this.NewDeviceTrackEvidenceLockRow();
                // Values must follow the column order set in the constructor; for example,
                // swapping StartTime and EndTime compiles and stores each in the other's column.
                row.ItemArray = new object[] { IDMarkedData, IDDevice, IDTrack, StartTime, EndTime };
                // Add is what attaches the row and checks the constraints; the row returned is the
                // same one now held by the table.
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceTrackEvidenceLockRow(DeviceTrackEvidenceLockRow row) {
                // Removes the row outright rather than marking it deleted, so no pending change is
                // left for a later AcceptChanges.
                this.Rows.Remove(row);
            }

            public DeviceTrackEvidenceLockRow FindByIDMarkedDataIDDeviceIDTrack(Guid IDMarkedData, string IDDevice, Guid IDTrack) {
                // Key values go in the primary key's order. Find matches them exactly and returns
                // null when no row has that key.
                return (DeviceTrackEvidenceLockRow)this.Rows.Find(new object[] { IDMarkedData, IDDevice, IDTrack });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                // Makes the base table build this typed row, so every row it holds can be cast to
                // DeviceTrackEvidenceLockRow.
                return new DeviceTrackEvidenceLockRow(builder);
            }

            protected override Type GetRowType() {
                // Tells the base table which row type belongs to it; it must agree with
                // NewRowFromBuilder above.
                return typeof(DeviceTrackEvidenceLockRow);
            }
        }

        public partial class DeviceTrackEvidenceLockRow : DataRow {
            /// <summary>
            /// Internal, so callers outside the assembly cannot construct rows and get them from
            /// NewDeviceTrackEvidenceLockRow.
            /// </summary>
            internal DeviceTrackEvidenceLockRow(DataRowBuilder rb) : base(rb) {
            }

            public Guid IDMarkedData {
                // Field<Guid> throws InvalidCastException when the cell holds DBNull, which is the
                // case on a fresh detached row before this column is set.
                get { return this.Field<Guid>("IDMarkedData"); }
                // Changing a key column on a row already in the table rechecks uniqueness, so a
                // value that clashes with another row throws ConstraintException.
                set { this["IDMarkedData"] = value; }
            }

            public string IDDevice {
                // String columns check IsNull first and report DBNull as null instead of failing a
                // cast.
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public Guid IDTrack {
                // As a key column, IDTrack cannot be DBNull once the row is in the table; this
                // getter throws only on a detached row that has not been filled.
                get { return this.Field<Guid>("IDTrack"); }
                set { this["IDTrack"] = value; }
            }

            public long StartTime {
                // No constraint relates StartTime and EndTime, so keeping them in order is up to
                // whoever writes the row.
                get { return this.Field<long>("StartTime"); }
                set { this["StartTime"] = value; }
            }

            public long EndTime {
                get { return this.Field<long>("EndTime"); }
                set { this["EndTime"] = value; }
            }

        }

        /// <summary>The tracks whose media a recorder keeps for a device that was moved away (synthetic tracks): recorder, device, track, the device's name and type, the track definition.</summary>
        public partial class DeviceTrackInfoDataTable : TypedTableBase<DeviceTrackInfoRow> {
            /// <summary>
            /// The key leaves out IDDevice, so a recorder can list a given track only once,
            /// whatever device the row names.
            /// </summary>
            public DeviceTrackInfoDataTable() {
                this.TableName = "DeviceTrackInfo";
                this.Columns.Add("IDRecorder", typeof(Guid));
                this.Columns.Add("IDDevice", typeof(Guid));
                this.Columns.Add("IDTrack", typeof(Guid));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("IDTrackDefinition", typeof(Guid));
                // Only IDRecorder and IDTrack lose AllowDBNull through the key; device, name, type
                // and definition may be left empty.
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRecorder"], this.Columns["IDTrack"] };
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn IDTrackColumn {
                get { return this.Columns["IDTrack"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DeviceTypeColumn {
                get { return this.Columns["DeviceType"]; }
            }

            public DataColumn IDTrackDefinitionColumn {
                get { return this.Columns["IDTrackDefinition"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceTrackInfoRow this[int index] {
                get { return (DeviceTrackInfoRow)this.Rows[index]; }
            }

            public DeviceTrackInfoRow NewDeviceTrackInfoRow() {
                return (DeviceTrackInfoRow)this.NewRow();
            }

            public void AddDeviceTrackInfoRow(DeviceTrackInfoRow row) {
                // The row must come from NewDeviceTrackInfoRow on this table; a row already
                // belonging to another table throws when added here.
                this.Rows.Add(row);
            }

            public DeviceTrackInfoRow AddDeviceTrackInfoRow(Guid IDRecorder, Guid IDDevice, Guid IDTrack, string Name, string DeviceType, Guid IDTrackDefinition) {
                DeviceTrackInfoRow row = this.NewDeviceTrackInfoRow();
                // Order is recorder, device, track, name, type, definition, while the key lookup
                // below takes only recorder and track.
                row.ItemArray = new object[] { IDRecorder, IDDevice, IDTrack, Name, DeviceType, IDTrackDefinition };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceTrackInfoRow(DeviceTrackInfoRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// For example, rows (R, D1, T) and (R, D2, T) cannot both exist, and
            /// FindByIDRecorderIDTrack(R, T) returns whichever one was added.
            /// </summary>
            public DeviceTrackInfoRow FindByIDRecorderIDTrack(Guid IDRecorder, Guid IDTrack) {
                return (DeviceTrackInfoRow)this.Rows.Find(new object[] { IDRecorder, IDTrack });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceTrackInfoRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceTrackInfoRow);
            }
        }

        public partial class DeviceTrackInfoRow : DataRow {
            internal DeviceTrackInfoRow(DataRowBuilder rb) : base(rb) {
            }

            public Guid IDRecorder {
                get { return this.Field<Guid>("IDRecorder"); }
                set { this["IDRecorder"] = value; }
            }

            public Guid IDDevice {
                // Unlike the other tables here, the device id is a Guid and is read with
                // Field<Guid>, which throws if the cell was never set.
                get { return this.Field<Guid>("IDDevice"); }
                set { this["IDDevice"] = value; }
            }

            public Guid IDTrack {
                get { return this.Field<Guid>("IDTrack"); }
                set { this["IDTrack"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string DeviceType {
                // Name and DeviceType may be DBNull and then read as null; only the key columns
                // are required.
                get { return this.IsNull("DeviceType") ? null : (string)this["DeviceType"]; }
                set { this["DeviceType"] = value; }
            }

            public Guid IDTrackDefinition {
                get { return this.Field<Guid>("IDTrackDefinition"); }
                set { this["IDTrackDefinition"] = value; }
            }

        }

        /// <summary>The recording tracks of the devices.</summary>
        public partial class DeviceTrackDataTable : TypedTableBase<DeviceTrackRow> {
            /// <summary>
            /// Each track id appears at most once; the device, the definition, the three flags and
            /// the two dates are ordinary columns.
            /// </summary>
            public DeviceTrackDataTable() {
                this.TableName = "DeviceTrack";
                this.Columns.Add("IDTrack", typeof(Guid));
                this.Columns.Add("IDDevice", typeof(string));
                // Nothing here ties IDTrackDefinition to the DeviceTrackDefinition table, so Add
                // accepts an id that table does not hold.
                this.Columns.Add("IDTrackDefinition", typeof(Guid));
                this.Columns.Add("DefaultPlayback", typeof(bool));
                this.Columns.Add("MergeEdge", typeof(bool));
                this.Columns.Add("InUse", typeof(bool));
                this.Columns.Add("OnlyUseMediaAfter", typeof(DateTime));
                this.Columns.Add("CreatedDate", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDTrack"] };
            }

            public DataColumn IDTrackColumn {
                get { return this.Columns["IDTrack"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn IDTrackDefinitionColumn {
                get { return this.Columns["IDTrackDefinition"]; }
            }

            public DataColumn DefaultPlaybackColumn {
                get { return this.Columns["DefaultPlayback"]; }
            }

            public DataColumn MergeEdgeColumn {
                get { return this.Columns["MergeEdge"]; }
            }

            public DataColumn InUseColumn {
                get { return this.Columns["InUse"]; }
            }

            public DataColumn OnlyUseMediaAfterColumn {
                get { return this.Columns["OnlyUseMediaAfter"]; }
            }

            public DataColumn CreatedDateColumn {
                get { return this.Columns["CreatedDate"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceTrackRow this[int index] {
                get { return (DeviceTrackRow)this.Rows[index]; }
            }

            public DeviceTrackRow NewDeviceTrackRow() {
                return (DeviceTrackRow)this.NewRow();
            }

            public void AddDeviceTrackRow(DeviceTrackRow row) {
                this.Rows.Add(row);
            }

            public DeviceTrackRow AddDeviceTrackRow(Guid IDTrack, string IDDevice, Guid IDTrackDefinition, bool DefaultPlayback, bool MergeEdge, bool InUse, DateTime OnlyUseMediaAfter, DateTime CreatedDate) {
                DeviceTrackRow row = this.NewDeviceTrackRow();
                // Eight values in constructor order; the three bools sit next to each other, so
                // swapping DefaultPlayback, MergeEdge or InUse compiles unnoticed.
                row.ItemArray = new object[] { IDTrack, IDDevice, IDTrackDefinition, DefaultPlayback, MergeEdge, InUse, OnlyUseMediaAfter, CreatedDate };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceTrackRow(DeviceTrackRow row) {
                // Removing a track leaves alone the rows in other tables that name it, such as
                // evidence locks and track infos.
                this.Rows.Remove(row);
            }

            public DeviceTrackRow FindByIDTrack(Guid IDTrack) {
                // A one-element key array, since the key is IDTrack alone.
                return (DeviceTrackRow)this.Rows.Find(new object[] { IDTrack });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceTrackRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceTrackRow);
            }
        }

        public partial class DeviceTrackRow : DataRow {
            internal DeviceTrackRow(DataRowBuilder rb) : base(rb) {
            }

            public Guid IDTrack {
                get { return this.Field<Guid>("IDTrack"); }
                set { this["IDTrack"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public Guid IDTrackDefinition {
                get { return this.Field<Guid>("IDTrackDefinition"); }
                set { this["IDTrackDefinition"] = value; }
            }

            public bool DefaultPlayback {
                // The bool and DateTime getters use Field<T> and throw on DBNull, so reading a
                // flag or date that was never set fails.
                get { return this.Field<bool>("DefaultPlayback"); }
                set { this["DefaultPlayback"] = value; }
            }

            public bool MergeEdge {
                get { return this.Field<bool>("MergeEdge"); }
                set { this["MergeEdge"] = value; }
            }

            public bool InUse {
                get { return this.Field<bool>("InUse"); }
                set { this["InUse"] = value; }
            }

            public DateTime OnlyUseMediaAfter {
                get { return this.Field<DateTime>("OnlyUseMediaAfter"); }
                set { this["OnlyUseMediaAfter"] = value; }
            }

            public DateTime CreatedDate {
                get { return this.Field<DateTime>("CreatedDate"); }
                set { this["CreatedDate"] = value; }
            }

        }

        /// <summary>The kinds of device track (primary, edge, ...).</summary>
        public partial class DeviceTrackDefinitionDataTable : TypedTableBase<DeviceTrackDefinitionRow> {
            /// <summary>
            /// A one-column table: each row holds nothing but its key.
            /// </summary>
            public DeviceTrackDefinitionDataTable() {
                this.TableName = "DeviceTrackDefinition";
                this.Columns.Add("IDTrackDefinition", typeof(Guid));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDTrackDefinition"] };
            }

            public DataColumn IDTrackDefinitionColumn {
                get { return this.Columns["IDTrackDefinition"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceTrackDefinitionRow this[int index] {
                get { return (DeviceTrackDefinitionRow)this.Rows[index]; }
            }

            public DeviceTrackDefinitionRow NewDeviceTrackDefinitionRow() {
                // New*Row only shapes a row; without the Add call it stays outside the table and
                // out of Count.
                return (DeviceTrackDefinitionRow)this.NewRow();
            }

            public void AddDeviceTrackDefinitionRow(DeviceTrackDefinitionRow row) {
                this.Rows.Add(row);
            }

            public DeviceTrackDefinitionRow AddDeviceTrackDefinitionRow(Guid IDTrackDefinition) {
                DeviceTrackDefinitionRow row = this.NewDeviceTrackDefinitionRow();
                // Adding an id that is already present throws ConstraintException; it does not
                // return the existing row.
                row.ItemArray = new object[] { IDTrackDefinition };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceTrackDefinitionRow(DeviceTrackDefinitionRow row) {
                this.Rows.Remove(row);
            }

            public DeviceTrackDefinitionRow FindByIDTrackDefinition(Guid IDTrackDefinition) {
                // Callers that may meet the same id twice can check here first; null means the id
                // is absent.
                return (DeviceTrackDefinitionRow)this.Rows.Find(new object[] { IDTrackDefinition });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceTrackDefinitionRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceTrackDefinitionRow);
            }
        }

        public partial class DeviceTrackDefinitionRow : DataRow {
            internal DeviceTrackDefinitionRow(DataRowBuilder rb) : base(rb) {
            }

            public Guid IDTrackDefinition {
                get { return this.Field<Guid>("IDTrackDefinition"); }
                set { this["IDTrackDefinition"] = value; }
            }

        }

        /// <summary>Spans of a device's media that are restricted, in ticks.</summary>
        public partial class DeviceRestrictedMediaDataTable : TypedTableBase<DeviceRestrictedMediaRow> {
            public DeviceRestrictedMediaDataTable() {
                this.TableName = "DeviceRestrictedMedia";
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("StartTime", typeof(long));
                this.Columns.Add("EndTime", typeof(long));
                // The key is device plus start, so a device can have many spans but not two with
                // the same start; EndTime takes no part in it.
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDevice"], this.Columns["StartTime"] };
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn StartTimeColumn {
                get { return this.Columns["StartTime"]; }
            }

            public DataColumn EndTimeColumn {
                get { return this.Columns["EndTime"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceRestrictedMediaRow this[int index] {
                get { return (DeviceRestrictedMediaRow)this.Rows[index]; }
            }

            public DeviceRestrictedMediaRow NewDeviceRestrictedMediaRow() {
                return (DeviceRestrictedMediaRow)this.NewRow();
            }

            public void AddDeviceRestrictedMediaRow(DeviceRestrictedMediaRow row) {
                // Add throws ConstraintException when the device and start already exist, and
                // NoNullAllowedException when either is DBNull.
                this.Rows.Add(row);
            }

            public DeviceRestrictedMediaRow AddDeviceRestrictedMediaRow(string IDDevice, long StartTime, long EndTime) {
                DeviceRestrictedMediaRow row = this.NewDeviceRestrictedMediaRow();
                // For example, adding ("A", 10, 30) when ("A", 10, 20) exists throws, while ("A",
                // 20, 30) is accepted even though it touches the first span.
                row.ItemArray = new object[] { IDDevice, StartTime, EndTime };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceRestrictedMediaRow(DeviceRestrictedMediaRow row) {
                this.Rows.Remove(row);
            }

            public DeviceRestrictedMediaRow FindByIDDeviceStartTime(string IDDevice, long StartTime) {
                // Finds only an exact start: for a span from 10 to 20, FindByIDDeviceStartTime(d,
                // 10) returns it, but (d, 15) returns null.
                return (DeviceRestrictedMediaRow)this.Rows.Find(new object[] { IDDevice, StartTime });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceRestrictedMediaRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceRestrictedMediaRow);
            }
        }

        public partial class DeviceRestrictedMediaRow : DataRow {
            internal DeviceRestrictedMediaRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public long StartTime {
                get { return this.Field<long>("StartTime"); }
                set { this["StartTime"] = value; }
            }

            public long EndTime {
                // EndTime is not a key column, so it may be DBNull, and reading it then throws
                // InvalidCastException.
                get { return this.Field<long>("EndTime"); }
                set { this["EndTime"] = value; }
            }

        }

        /// <summary>The driver number of each driver id.</summary>
        public partial class DriverNumbersDataTable : TypedTableBase<DriverNumbersRow> {
            public DriverNumbersDataTable() {
                this.TableName = "DriverNumbers";
                this.Columns.Add("IDDriver", typeof(Guid));
                this.Columns.Add("DriverNumber", typeof(int));
                // Only the driver id is unique; the schema lets two drivers share the same number.
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDriver"] };
            }

            public DataColumn IDDriverColumn {
                get { return this.Columns["IDDriver"]; }
            }

            public DataColumn DriverNumberColumn {
                get { return this.Columns["DriverNumber"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DriverNumbersRow this[int index] {
                get { return (DriverNumbersRow)this.Rows[index]; }
            }

            public DriverNumbersRow NewDriverNumbersRow() {
                return (DriverNumbersRow)this.NewRow();
            }

            public void AddDriverNumbersRow(DriverNumbersRow row) {
                this.Rows.Add(row);
            }

            public DriverNumbersRow AddDriverNumbersRow(Guid IDDriver, int DriverNumber) {
                DriverNumbersRow row = this.NewDriverNumbersRow();
                row.ItemArray = new object[] { IDDriver, DriverNumber };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDriverNumbersRow(DriverNumbersRow row) {
                this.Rows.Remove(row);
            }

            public DriverNumbersRow FindByIDDriver(Guid IDDriver) {
                // Returns the row for a driver id, or null when there is none; the number is then
                // read from its DriverNumber.
                return (DriverNumbersRow)this.Rows.Find(new object[] { IDDriver });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DriverNumbersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DriverNumbersRow);
            }
        }

        public partial class DriverNumbersRow : DataRow {
            internal DriverNumbersRow(DataRowBuilder rb) : base(rb) {
            }

            public Guid IDDriver {
                get { return this.Field<Guid>("IDDriver"); }
                set { this["IDDriver"] = value; }
            }

            public int DriverNumber {
                // Read with Field<int>, so a row whose number was never set throws
                // InvalidCastException.
                get { return this.Field<int>("DriverNumber"); }
                set { this["DriverNumber"] = value; }
            }

        }

        /// <summary>The host and media database port of each recorder.</summary>
        public partial class RecorderInfoDataTable : TypedTableBase<RecorderInfoRow> {
            public RecorderInfoDataTable() {
                this.TableName = "RecorderInfo";
                // Column names here are lowercase with underscores, and the members keep them, as
                // in recorder_idColumn and FindByrecorder_id.
                this.Columns.Add("recorder_id", typeof(string));
                this.Columns.Add("host_name", typeof(string));
                this.Columns.Add("database_port", typeof(int));
                // The key is a string. String keys compare by the table's CaseSensitive setting,
                // which is false unless changed, so "ABC" and "abc" collide on Add and match on
                // Find.
                this.PrimaryKey = new DataColumn[] { this.Columns["recorder_id"] };
            }

            public DataColumn recorder_idColumn {
                get { return this.Columns["recorder_id"]; }
            }

            public DataColumn host_nameColumn {
                get { return this.Columns["host_name"]; }
            }

            public DataColumn database_portColumn {
                get { return this.Columns["database_port"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecorderInfoRow this[int index] {
                get { return (RecorderInfoRow)this.Rows[index]; }
            }

            public RecorderInfoRow NewRecorderInfoRow() {
                return (RecorderInfoRow)this.NewRow();
            }

            public void AddRecorderInfoRow(RecorderInfoRow row) {
                this.Rows.Add(row);
            }

            public RecorderInfoRow AddRecorderInfoRow(string recorder_id, string host_name, int database_port) {
                // recorder_id is required and host_name may be null, but database_port is an int
                // parameter, so this overload always stores a number.
                RecorderInfoRow row = this.NewRecorderInfoRow();
                row.ItemArray = new object[] { recorder_id, host_name, database_port };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRecorderInfoRow(RecorderInfoRow row) {
                this.Rows.Remove(row);
            }

            public RecorderInfoRow FindByrecorder_id(string recorder_id) {
                // The id must be given in the same text form that was stored; for example, an id
                // with braces and the same id without them are different keys.
                return (RecorderInfoRow)this.Rows.Find(new object[] { recorder_id });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecorderInfoRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecorderInfoRow);
            }
        }

        public partial class RecorderInfoRow : DataRow {
            internal RecorderInfoRow(DataRowBuilder rb) : base(rb) {
            }

            public string recorder_id {
                get { return this.IsNull("recorder_id") ? null : (string)this["recorder_id"]; }
                set { this["recorder_id"] = value; }
            }

            public string host_name {
                get { return this.IsNull("host_name") ? null : (string)this["host_name"]; }
                set { this["host_name"] = value; }
            }

            public int database_port {
                // database_port is not a key column, so it can be DBNull on rows added through the
                // row overload, and this getter then throws InvalidCastException.
                get { return this.Field<int>("database_port"); }
                set { this["database_port"] = value; }
            }

        }

        /// <summary>Failover information of the recorders (its columns are read by no code of the tree).</summary>
        public partial class FailoverInfoDataTable : TypedTableBase<FailoverInfoRow> {
            public FailoverInfoDataTable() {
                // Sets only the name: there are no columns and no key, so a row from
                // NewFailoverInfoRow has no fields, and there is no Find or Add overload that
                // takes values.
                this.TableName = "FailoverInfo";
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public FailoverInfoRow this[int index] {
                get { return (FailoverInfoRow)this.Rows[index]; }
            }

            public FailoverInfoRow NewFailoverInfoRow() {
                return (FailoverInfoRow)this.NewRow();
            }

            public void AddFailoverInfoRow(FailoverInfoRow row) {
                this.Rows.Add(row);
            }

            public void RemoveFailoverInfoRow(FailoverInfoRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new FailoverInfoRow(builder);
            }

            protected override Type GetRowType() {
                // Rows of this table are still FailoverInfoRow instances, so the indexer's cast
                // holds even without columns.
                return typeof(FailoverInfoRow);
            }
        }

        public partial class FailoverInfoRow : DataRow {
            internal FailoverInfoRow(DataRowBuilder rb) : base(rb) {
            }

        }

        /// <summary>The DRARIVEL objects (its columns are read by no code of the tree).</summary>
        public partial class DRARIVELObjectDataTable : TypedTableBase<DRARIVELObjectRow> {
            public DRARIVELObjectDataTable() {
                // Like FailoverInfo, the table gets no columns or key, so Rows.Find on it throws
                // MissingPrimaryKeyException.
                this.TableName = "DRARIVELObject";
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DRARIVELObjectRow this[int index] {
                get { return (DRARIVELObjectRow)this.Rows[index]; }
            }

            public DRARIVELObjectRow NewDRARIVELObjectRow() {
                return (DRARIVELObjectRow)this.NewRow();
            }

            public void AddDRARIVELObjectRow(DRARIVELObjectRow row) {
                this.Rows.Add(row);
            }

            public void RemoveDRARIVELObjectRow(DRARIVELObjectRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DRARIVELObjectRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DRARIVELObjectRow);
            }
        }

        public partial class DRARIVELObjectRow : DataRow {
            internal DRARIVELObjectRow(DataRowBuilder rb) : base(rb) {
            }

        }

        /// <summary>The audio messages that recorders play: id, the file name uploaded and its content.</summary>
        public partial class AudioMessageDataTable : TypedTableBase<AudioMessageRow> {
            public AudioMessageDataTable() {
                this.TableName = "AudioMessage";
                this.Columns.Add("ID", typeof(string));
                this.Columns.Add("OriginalFileName", typeof(string));
                this.Columns.Add("Content", typeof(byte[]));
                // The id is a string key, so uniqueness and lookup follow the table's case rule;
                // OriginalFileName and Content are optional.
                this.PrimaryKey = new DataColumn[] { this.Columns["ID"] };
            }

            public DataColumn IDColumn {
                get { return this.Columns["ID"]; }
            }

            public DataColumn OriginalFileNameColumn {
                get { return this.Columns["OriginalFileName"]; }
            }

            public DataColumn ContentColumn {
                get { return this.Columns["Content"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public AudioMessageRow this[int index] {
                get { return (AudioMessageRow)this.Rows[index]; }
            }

            public AudioMessageRow NewAudioMessageRow() {
                return (AudioMessageRow)this.NewRow();
            }

            public void AddAudioMessageRow(AudioMessageRow row) {
                // Attaching a row whose ID is DBNull throws NoNullAllowedException, because ID is
                // the key.
                this.Rows.Add(row);
            }

            public AudioMessageRow AddAudioMessageRow(string ID, string OriginalFileName, byte[] Content) {
                AudioMessageRow row = this.NewAudioMessageRow();
                // A null Content is accepted, since the column is not part of the key.
                row.ItemArray = new object[] { ID, OriginalFileName, Content };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveAudioMessageRow(AudioMessageRow row) {
                this.Rows.Remove(row);
            }

            public AudioMessageRow FindByID(string ID) {
                // Looks up the exact id under the table's case rule and returns null when no row
                // has it.
                return (AudioMessageRow)this.Rows.Find(new object[] { ID });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AudioMessageRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(AudioMessageRow);
            }
        }

        public partial class AudioMessageRow : DataRow {
            internal AudioMessageRow(DataRowBuilder rb) : base(rb) {
            }

            public string ID {
                get { return this.IsNull("ID") ? null : (string)this["ID"]; }
                set { this["ID"] = value; }
            }

            public string OriginalFileName {
                get { return this.IsNull("OriginalFileName") ? null : (string)this["OriginalFileName"]; }
                set { this["OriginalFileName"] = value; }
            }

            public byte[] Content {
                // Returns null for a DBNull cell, so callers must handle a message that has no
                // content.
                get { return this.IsNull("Content") ? null : (byte[])this["Content"]; }
                set { this["Content"] = value; }
            }

        }

    }
}
