/*
 * Defines the structure of a typed configuration DataSet and one of its tables, Recorders, as a
 * DataSet subclass that holds typed DataTable instances. The DataSet's InitClass creates every
 * table object and adds it to the base Tables collection. Each table's constructor runs its own
 * InitClass, which builds its columns and constraints and keeps a field for each column. The
 * InitVars methods re-read those column fields by name when a table's columns were produced
 * another way, such as by deserialization or cloning. GetTypedDataSetSchema registers the set's
 * XML schema with a caller's XmlSchemaSet without adding a schema that already compares equal
 * there.
 */
namespace VideoOS.Shared.Configuration.DataSet {
    public partial class ConfigurationDataSet : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "ConfigurationDataSet";
            this.Prefix = "";
            this.Namespace = "http://www.tempuri.org/ConfigurationDataSet.xsd";
            // The culture set here becomes the DataSet's Locale, which string comparison and
            // sorting in its tables follow. The RecordersDataTable copy constructor checks a
            // source table's Locale against its DataSet's Locale to decide whether to carry it
            // over.
            this.Locale = new System.Globalization.CultureInfo("da-DK");
            // With EnforceConstraints true, adding or changing a row that breaks a table
            // constraint fails at once. For example, a second Recorders row with an IDRecorder
            // already in use is rejected with an exception.
            this.EnforceConstraints = true;
            // IncludeSchema makes binary and XML serialization of the set carry the full schema
            // alongside the data. A reader can then rebuild the tables and columns from the
            // stream, which the deserializing table constructors rely on before they call
            // InitVars.
            this.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // Each table is constructed first, so its own InitClass builds its columns, and is
            // then added to base.Tables. It is also kept in a typed field, giving direct access
            // without looking the table up by name. The 46 tables below follow the same two-step
            // pattern in a fixed order.
            this.tableRecorders = new RecordersDataTable();
            base.Tables.Add(this.tableRecorders);
            this.tableHardware = new HardwareDataTable();
            base.Tables.Add(this.tableHardware);
            this.tableMediaDatabases = new MediaDatabasesDataTable();
            base.Tables.Add(this.tableMediaDatabases);
            this.tableHardwareDriverRecorder = new HardwareDriverRecorderDataTable();
            base.Tables.Add(this.tableHardwareDriverRecorder);
            this.tableRuleActionLocation = new RuleActionLocationDataTable();
            base.Tables.Add(this.tableRuleActionLocation);
            this.tableRecorderPluginRecorder = new RecorderPluginRecorderDataTable();
            base.Tables.Add(this.tableRecorderPluginRecorder);
            this.tableViewGroupData = new ViewGroupDataDataTable();
            base.Tables.Add(this.tableViewGroupData);
            this.tableViewGroups = new ViewGroupsDataTable();
            base.Tables.Add(this.tableViewGroups);
            this.tableRegisteredDeviceTypes = new RegisteredDeviceTypesDataTable();
            base.Tables.Add(this.tableRegisteredDeviceTypes);
            this.tableRecorderPlugins = new RecorderPluginsDataTable();
            base.Tables.Add(this.tableRecorderPlugins);
            this.tableDeviceGroups = new DeviceGroupsDataTable();
            base.Tables.Add(this.tableDeviceGroups);
            this.tableDeviceGroupMembers = new DeviceGroupMembersDataTable();
            base.Tables.Add(this.tableDeviceGroupMembers);
            this.tableEnterpriseServers = new EnterpriseServersDataTable();
            base.Tables.Add(this.tableEnterpriseServers);
            this.tableExternalPlugins = new ExternalPluginsDataTable();
            base.Tables.Add(this.tableExternalPlugins);
            this.tableEventTypeGroupMembers = new EventTypeGroupMembersDataTable();
            base.Tables.Add(this.tableEventTypeGroupMembers);
            this.tableEventTypes = new EventTypesDataTable();
            base.Tables.Add(this.tableEventTypes);
            this.tableEventTypeGroups = new EventTypeGroupsDataTable();
            base.Tables.Add(this.tableEventTypeGroups);
            this.tableAlertTypeGroupMembers = new AlertTypeGroupMembersDataTable();
            base.Tables.Add(this.tableAlertTypeGroupMembers);
            this.tableAlertTypes = new AlertTypesDataTable();
            base.Tables.Add(this.tableAlertTypes);
            this.tableAlertTypeGroups = new AlertTypeGroupsDataTable();
            base.Tables.Add(this.tableAlertTypeGroups);
            this.tableCompressors = new CompressorsDataTable();
            base.Tables.Add(this.tableCompressors);
            this.tableLicense = new LicenseDataTable();
            base.Tables.Add(this.tableLicense);
            this.tableHardwareGroupMembers = new HardwareGroupMembersDataTable();
            base.Tables.Add(this.tableHardwareGroupMembers);
            this.tableHardwareGroups = new HardwareGroupsDataTable();
            base.Tables.Add(this.tableHardwareGroups);
            this.tableRuleActions = new RuleActionsDataTable();
            base.Tables.Add(this.tableRuleActions);
            this.tableSystemSettings = new SystemSettingsDataTable();
            base.Tables.Add(this.tableSystemSettings);
            this.tableTimeProfileGroupMembers = new TimeProfileGroupMembersDataTable();
            base.Tables.Add(this.tableTimeProfileGroupMembers);
            this.tableTimeProfiles = new TimeProfilesDataTable();
            base.Tables.Add(this.tableTimeProfiles);
            this.tableTimeProfileGroups = new TimeProfileGroupsDataTable();
            base.Tables.Add(this.tableTimeProfileGroups);
            this.tableRuleGroupMembers = new RuleGroupMembersDataTable();
            base.Tables.Add(this.tableRuleGroupMembers);
            this.tableRules = new RulesDataTable();
            base.Tables.Add(this.tableRules);
            this.tableRuleGroups = new RuleGroupsDataTable();
            base.Tables.Add(this.tableRuleGroups);
            this.tableRecorderGroupMembers = new RecorderGroupMembersDataTable();
            base.Tables.Add(this.tableRecorderGroupMembers);
            this.tableRecorderGroups = new RecorderGroupsDataTable();
            base.Tables.Add(this.tableRecorderGroups);
            this.tablePatrollingProfileGroupMembers = new PatrollingProfileGroupMembersDataTable();
            base.Tables.Add(this.tablePatrollingProfileGroupMembers);
            this.tablePatrollingProfiles = new PatrollingProfilesDataTable();
            base.Tables.Add(this.tablePatrollingProfiles);
            this.tablePatrollingProfileGroups = new PatrollingProfileGroupsDataTable();
            base.Tables.Add(this.tablePatrollingProfileGroups);
            this.tableNotificationProfileGroupMembers = new NotificationProfileGroupMembersDataTable();
            base.Tables.Add(this.tableNotificationProfileGroupMembers);
            this.tableNotificationTypes = new NotificationTypesDataTable();
            base.Tables.Add(this.tableNotificationTypes);
            this.tableNotificationProfileGroups = new NotificationProfileGroupsDataTable();
            base.Tables.Add(this.tableNotificationProfileGroups);
            this.tableNotificationProfiles = new NotificationProfilesDataTable();
            base.Tables.Add(this.tableNotificationProfiles);
            this.tableNotificationSettings = new NotificationSettingsDataTable();
            base.Tables.Add(this.tableNotificationSettings);
            this.tableArchiveDatabases = new ArchiveDatabasesDataTable();
            base.Tables.Add(this.tableArchiveDatabases);
            this.tableRecorderPluginDevice = new RecorderPluginDeviceDataTable();
            base.Tables.Add(this.tableRecorderPluginDevice);
            this.tableDevices = new DevicesDataTable();
            base.Tables.Add(this.tableDevices);
            this.tableCustomSettings = new CustomSettingsDataTable();
            base.Tables.Add(this.tableCustomSettings);
        }

        /// <summary>
        /// Under the System.ComponentModel ShouldSerialize{Property} convention, returning false
        /// tells designers and serializers not to persist the table property on its own. The tables
        /// still travel as part of the DataSet's contents. Every one of the 46 methods below
        /// follows this pattern and always returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRecorders() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHardware() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeMediaDatabases() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHardwareDriverRecorder() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRuleActionLocation() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRecorderPluginRecorder() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeViewGroupData() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeViewGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRegisteredDeviceTypes() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRecorderPlugins() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeDeviceGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeDeviceGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeEnterpriseServers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeExternalPlugins() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeEventTypeGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeEventTypes() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeEventTypeGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeAlertTypeGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeAlertTypes() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeAlertTypeGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCompressors() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeLicense() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHardwareGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHardwareGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRuleActions() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSystemSettings() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTimeProfileGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTimeProfiles() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTimeProfileGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRuleGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRules() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRuleGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRecorderGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRecorderGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializePatrollingProfileGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializePatrollingProfiles() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializePatrollingProfileGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNotificationProfileGroupMembers() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNotificationTypes() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNotificationProfileGroups() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNotificationProfiles() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNotificationSettings() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeArchiveDatabases() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRecorderPluginDevice() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeDevices() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCustomSettings() {
            return false;
        }

        /// <summary>
        /// Handler for changes to the DataSet's table collection. It reacts only to removals;
        /// additions and refresh notifications are ignored.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            // After a table is removed, InitVars is run again so the DataSet's typed table fields
            // are re-read from the tables collection.
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        /// <summary>
        /// Builds the XML schema type used when this DataSet is exposed through XML serialization.
        /// It returns a complex type whose content is a sequence with one xs:any element limited to
        /// the DataSet's namespace. As a side effect, the DataSet's own schema is added to xs
        /// unless a schema comparing equal under the stream check below is already there.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            // A throwaway instance is created only to read its Namespace and the schema it
            // serializes; none of its data is used.
            ConfigurationDataSet ds = new ConfigurationDataSet();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            // The xs:any wildcard only accepts elements from the DataSet's namespace, so any
            // element in that namespace matches at this position of the type.
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            // This schema is the one compared against xs and, when no match is found, added to it.
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            // Without an existing schema for this target namespace there is nothing to compare, so
            // control falls straight through to xs.Add.
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    // The DataSet's schema is written once into s1. Every candidate already in xs
                    // for the same namespace is then rewritten into s2 for comparison.
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        // SetLength(0) empties s2 before each candidate is written, so bytes from
                        // an earlier candidate never mix with the current one.
                        s2.SetLength(0);
                        schema.Write(s2);
                        // Candidates whose serialized length differs are skipped without reading
                        // any bytes. For example, a 4096-byte s1 against a 4100-byte s2 goes
                        // straight to the next schema.
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            // Both streams are read in step, one byte at a time, until s1's end is
                            // reached or a ReadByte pair differs. The empty statement is the loop
                            // body because the condition does all the work.
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            // A candidate counts as a match when the read position of s1 has
                            // reached its length. In that case the type is returned at once and
                            // the DataSet's schema is not added a second time.
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    // Both memory streams are closed on every path, including the early return
                    // from inside the loop.
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            // Reached when no schema for the namespace existed or no candidate matched; the
            // DataSet's schema is added so the returned xs:any type can be resolved against it.
            xs.Add(dsSchema);
            return type;
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RecordersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// Each column field caches a DataColumn of this table. InitClass fills it when it
            /// creates the column, and InitVars fills it by looking the column up by name; the
            /// Column properties below return these fields.
            /// </summary>
            private global::System.Data.DataColumn columnLastModified;
            
            private global::System.Data.DataColumn columnIDRecorder;
            
            private global::System.Data.DataColumn columnHostName;
            
            private global::System.Data.DataColumn columnEnabled;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnWebServerUri;
            
            private global::System.Data.DataColumn columnWebServerUriConfiguration;
            
            private global::System.Data.DataColumn columnDescription;

            private global::System.Data.DataColumn columnScanRanges;
            
            private global::System.Data.DataColumn columnTimeZoneName;
            
            /// <summary>
            /// Builds an empty Recorders table with its full column set. InitClass runs between
            /// BeginInit and EndInit, so the columns and the primary-key constraint are set up as
            /// one initialization step.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersDataTable() {
                this.TableName = "Recorders";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            /// <summary>
            /// Copies table-level settings from another table, such as a table read into a plain
            /// DataSet, without creating any columns. The source table must belong to a DataSet,
            /// because every check reads table.DataSet.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RecordersDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                // CaseSensitive, Locale and Namespace are only copied when the source table
                // overrides its DataSet's value. Otherwise this table keeps inheriting the value
                // from whatever DataSet it is added to.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their ToString names, so two CultureInfo objects for the
                // same culture name count as equal and nothing is copied.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Prefix and MinimumCapacity are copied unconditionally, whatever the DataSet
                // holds.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            /// <summary>
            /// Deserialization constructor: the base constructor restores columns and rows from the
            /// stream, and InitVars then re-binds the typed column fields to the restored columns
            /// by name.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected RecordersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// The Column properties expose the cached DataColumn objects, for example for building
            /// filter expressions or reading column metadata. They return null if the matching
            /// column name was missing when InitVars last ran.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDRecorderColumn {
                get {
                    return this.columnIDRecorder;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HostNameColumn {
                get {
                    return this.columnHostName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EnabledColumn {
                get {
                    return this.columnEnabled;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WebServerUriColumn {
                get {
                    return this.columnWebServerUri;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WebServerUriConfigurationColumn {
                get {
                    return this.columnWebServerUriConfiguration;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScanRangesColumn {
                get {
                    return this.columnScanRanges;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TimeZoneNameColumn {
                get {
                    return this.columnTimeZoneName;
                }
            }
            
            /// <summary>
            /// Count mirrors Rows.Count and includes rows in the Deleted state that are still held
            /// by the table. It is hidden from property browsers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Typed indexer over Rows. The cast holds because NewRowFromBuilder creates every row
            /// of this table as a RecordersRow. An index outside 0 to Count-1 fails in the
            /// DataRowCollection indexer.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersRow this[int index] {
                get {
                    return ((RecordersRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// The four typed events are raised from the OnRow overrides below after the matching
            /// untyped DataTable event, with the row already cast to RecordersRow.
            /// </summary>
            public event RecordersRowChangeEventHandler RecordersRowChanging;
            
            public event RecordersRowChangeEventHandler RecordersRowChanged;
            
            public event RecordersRowChangeEventHandler RecordersRowDeleting;
            
            public event RecordersRowChangeEventHandler RecordersRowDeleted;
            
            /// <summary>
            /// Adds a row made by NewRecordersRow. Constraint checks run here, so a duplicate
            /// IDRecorder or a missing required value makes the add fail and leaves the table
            /// unchanged.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddRecordersRow(RecordersRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Creates, fills and adds a row in one call. The arguments are positional and must
            /// follow the column order set up in InitClass, from LastModified through TimeZoneName.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersRow AddRecordersRow(System.DateTime LastModified, string IDRecorder, string HostName, bool Enabled, string Name, string WebServerUri, string WebServerUriConfiguration, string Description, string ScanRanges, string TimeZoneName) {
                RecordersRow rowRecordersRow = ((RecordersRow)(this.NewRow()));
                // The array order must match the column order exactly. For example, putting
                // HostName before IDRecorder would store the host name in the key column without
                // any error.
                object[] columnValuesArray = new object[] {
                        LastModified,
                        IDRecorder,
                        HostName,
                        Enabled,
                        Name,
                        WebServerUri,
                        WebServerUriConfiguration,
                        Description,
                        ScanRanges,
                        TimeZoneName};
                // Assigning ItemArray writes the values in column order. A string longer than its
                // column's MaxLength fails here, before the row is added.
                rowRecordersRow.ItemArray = columnValuesArray;
                // The add is where the unique primary key and the non-null rules are enforced. If
                // it fails, the row stays detached and is not returned.
                this.Rows.Add(rowRecordersRow);
                return rowRecordersRow;
            }
            
            /// <summary>
            /// Looks up a row by the primary key that InitClass sets on IDRecorder. It returns null
            /// when no row has that key; a null argument does not match any stored key, because
            /// IDRecorder does not allow nulls.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersRow FindByIDRecorder(string IDRecorder) {
                return ((RecordersRow)(this.Rows.Find(new object[] {
                            IDRecorder})));
            }
            
            /// <summary>
            /// Enumerates the underlying Rows collection, so items come back as object and need a
            /// cast to RecordersRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            /// <summary>
            /// Clone copies the structure only, without rows. The typed column fields are then
            /// re-bound with InitVars so they point at the clone's own columns rather than at this
            /// table's.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                RecordersDataTable cln = ((RecordersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Lets the base class create a RecordersDataTable, not a plain DataTable, when it
            /// makes copies such as in Clone.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new RecordersDataTable();
            }
            
            /// <summary>
            /// Re-binds every column field by looking the column up by name in base.Columns. A name
            /// missing from the table leaves its field null instead of throwing, so callers using
            /// the Column properties see null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnLastModified = base.Columns["LastModified"];
                this.columnIDRecorder = base.Columns["IDRecorder"];
                this.columnHostName = base.Columns["HostName"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnName = base.Columns["Name"];
                this.columnWebServerUri = base.Columns["WebServerUri"];
                this.columnWebServerUriConfiguration = base.Columns["WebServerUriConfiguration"];
                this.columnDescription = base.Columns["Description"];
                this.columnScanRanges = base.Columns["ScanRanges"];
                this.columnTimeZoneName = base.Columns["TimeZoneName"];
            }
            
            /// <summary>
            /// Creates the columns in the order that AddRecordersRow and ItemArray depend on, then
            /// adds the key constraint and the per-column limits. Reordering the Columns.Add calls
            /// changes what each positional value means.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                // Every column uses MappingType.Element, so each value is written as a child
                // element in XML rather than as an attribute.
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnIDRecorder = new global::System.Data.DataColumn("IDRecorder", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDRecorder);
                this.columnHostName = new global::System.Data.DataColumn("HostName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHostName);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnWebServerUri = new global::System.Data.DataColumn("WebServerUri", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWebServerUri);
                this.columnWebServerUriConfiguration = new global::System.Data.DataColumn("WebServerUriConfiguration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWebServerUriConfiguration);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnScanRanges = new global::System.Data.DataColumn("ScanRanges", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScanRanges);
                this.columnTimeZoneName = new global::System.Data.DataColumn("TimeZoneName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeZoneName);
                // The last argument, true, makes this unique constraint the table's primary key.
                // That is what Rows.Find in FindByIDRecorder searches on.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIDRecorder}, true));
                // Eight columns reject DBNull: LastModified, IDRecorder, HostName, Enabled, Name,
                // WebServerUri, ScanRanges and TimeZoneName. Only WebServerUriConfiguration and
                // Description may be left null.
                this.columnLastModified.AllowDBNull = false;
                this.columnIDRecorder.AllowDBNull = false;
                // Unique is also set on the column itself, which matches the primary-key
                // constraint added just above.
                this.columnIDRecorder.Unique = true;
                // MaxLength caps string lengths at assignment. For example, an IDRecorder of 37
                // characters is rejected, while one of 36 is accepted.
                this.columnIDRecorder.MaxLength = 36;
                this.columnHostName.AllowDBNull = false;
                this.columnHostName.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 256;
                this.columnWebServerUri.AllowDBNull = false;
                // The four long text columns (WebServerUri, WebServerUriConfiguration, Description
                // and ScanRanges) share the cap 1073741823. HostName allows 1024 characters, and
                // Name and TimeZoneName allow 256.
                this.columnWebServerUri.MaxLength = 1073741823;
                this.columnWebServerUriConfiguration.MaxLength = 1073741823;
                this.columnDescription.MaxLength = 1073741823;
                this.columnScanRanges.AllowDBNull = false;
                this.columnScanRanges.MaxLength = 1073741823;
                this.columnTimeZoneName.AllowDBNull = false;
                this.columnTimeZoneName.MaxLength = 256;
            }
            
            /// <summary>
            /// Returns a detached row with this table's schema and the default value of each
            /// column. It must be filled, including every required column, before AddRecordersRow
            /// can add it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersRow NewRecordersRow() {
                return ((RecordersRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Called by the DataTable base whenever a row is created, which makes every row in
            /// this table a RecordersRow. The typed indexer and events depend on that cast.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecordersRow(builder);
            }
            
            /// <summary>
            /// Reports RecordersRow as the row type, so the base class creates and types row arrays
            /// with it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(RecordersRow);
            }
            
            /// <summary>
            /// Row-event overrides call the base first, so untyped RowChanged handlers run before
            /// the typed RecordersRowChanged handlers. The typed event is raised only when it has
            /// subscribers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RecordersRowChanged != null)) {
                    this.RecordersRowChanged(this, new RecordersRowChangeEvent(((RecordersRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Handlers for RecordersRowChanging run before the change is committed. An exception
            /// thrown there stops the change in the same way as for the untyped RowChanging event.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RecordersRowChanging != null)) {
                    this.RecordersRowChanging(this, new RecordersRowChangeEvent(((RecordersRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// RecordersRowDeleted fires after the row has been marked deleted, so handlers must
            /// not read current-version values from e.Row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RecordersRowDeleted != null)) {
                    this.RecordersRowDeleted(this, new RecordersRowChangeEvent(((RecordersRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// RecordersRowDeleting fires while the row still holds its values, so handlers that
            /// need the deleted values should read them here.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RecordersRowDeleting != null)) {
                    this.RecordersRowDeleting(this, new RecordersRowChangeEvent(((RecordersRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove deletes the row and accepts the change at once, so the row leaves the
            /// table without staying in the Deleted state. Use row.Delete instead if the deletion
            /// must still show up as a pending change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveRecordersRow(RecordersRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}
