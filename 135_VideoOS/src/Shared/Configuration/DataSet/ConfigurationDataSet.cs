/*
 * A typed DataSet that holds one typed table per configuration area in private fields and hands
 * each out through a read-only property. The public constructor builds a fresh instance between
 * BeginInit and EndInit. The protected constructor rebuilds an instance from SerializationInfo by
 * one of three paths: binary, XML with the schema included, or XML with the schema excluded. On
 * the included-schema path it wraps each known table read from the stored XSD in its typed class,
 * merges the rest of that schema, and then loads the row data. Both constructors attach
 * SchemaChanged to the Tables and Relations collection events only after their own setup, so that
 * setup never raises it.
 */
namespace VideoOS.Shared.Configuration.DataSet {
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ConfigurationDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class ConfigurationDataSet : DataSet {
        /// <summary>
        /// Each of these forty-six fields holds the typed table that the property of the same name
        /// returns. A field is null until something assigns it, and adding a table to Tables does
        /// not by itself set the matching field.
        /// </summary>
        private RecordersDataTable tableRecorders;
        private HardwareDataTable tableHardware;
        private MediaDatabasesDataTable tableMediaDatabases;
        private HardwareDriverRecorderDataTable tableHardwareDriverRecorder;
        private RuleActionLocationDataTable tableRuleActionLocation;
        private RecorderPluginRecorderDataTable tableRecorderPluginRecorder;
        private ViewGroupDataDataTable tableViewGroupData;
        private ViewGroupsDataTable tableViewGroups;
        private RegisteredDeviceTypesDataTable tableRegisteredDeviceTypes;
        private RecorderPluginsDataTable tableRecorderPlugins;
        private DeviceGroupsDataTable tableDeviceGroups;
        private DeviceGroupMembersDataTable tableDeviceGroupMembers;
        private EnterpriseServersDataTable tableEnterpriseServers;
        private ExternalPluginsDataTable tableExternalPlugins;
        private EventTypeGroupMembersDataTable tableEventTypeGroupMembers;
        private EventTypesDataTable tableEventTypes;
        private EventTypeGroupsDataTable tableEventTypeGroups;
        private AlertTypeGroupMembersDataTable tableAlertTypeGroupMembers;
        private AlertTypesDataTable tableAlertTypes;
        private AlertTypeGroupsDataTable tableAlertTypeGroups;
        private CompressorsDataTable tableCompressors;
        private LicenseDataTable tableLicense;
        private HardwareGroupMembersDataTable tableHardwareGroupMembers;
        private HardwareGroupsDataTable tableHardwareGroups;
        private RuleActionsDataTable tableRuleActions;
        private SystemSettingsDataTable tableSystemSettings;
        private TimeProfileGroupMembersDataTable tableTimeProfileGroupMembers;
        private TimeProfilesDataTable tableTimeProfiles;
        private TimeProfileGroupsDataTable tableTimeProfileGroups;
        private RuleGroupMembersDataTable tableRuleGroupMembers;
        private RulesDataTable tableRules;
        private RuleGroupsDataTable tableRuleGroups;
        private RecorderGroupMembersDataTable tableRecorderGroupMembers;
        private RecorderGroupsDataTable tableRecorderGroups;
        private PatrollingProfileGroupMembersDataTable tablePatrollingProfileGroupMembers;
        private PatrollingProfilesDataTable tablePatrollingProfiles;
        private PatrollingProfileGroupsDataTable tablePatrollingProfileGroups;
        private NotificationProfileGroupMembersDataTable tableNotificationProfileGroupMembers;
        private NotificationTypesDataTable tableNotificationTypes;
        private NotificationProfileGroupsDataTable tableNotificationProfileGroups;
        private NotificationProfilesDataTable tableNotificationProfiles;
        private NotificationSettingsDataTable tableNotificationSettings;
        private ArchiveDatabasesDataTable tableArchiveDatabases;
        private RecorderPluginDeviceDataTable tableRecorderPluginDevice;
        private DevicesDataTable tableDevices;
        private CustomSettingsDataTable tableCustomSettings;

        /// <summary>
        /// Starts as IncludeSchema, so unless something changes it, the schema travels with the
        /// data whenever this instance is serialized.
        /// </summary>
        private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

        /// <summary>
        /// Builds an empty instance for direct use, as opposed to the deserializing constructor
        /// below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ConfigurationDataSet() {
            // BeginInit and EndInit bracket the setup so that DataSet treats the table and
            // relation additions made during InitClass as one initialization.
            this.BeginInit();
            this.InitClass();
            // The handler is attached only after InitClass has run, so the tables and relations
            // added during setup do not reach SchemaChanged. Only later changes to either
            // collection do.
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            // The same handler instance listens to both collections, so adding or removing a table
            // and adding or removing a relation lead to the same callback.
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            // Ending initialization last means the handler is already in place when DataSet
            // finishes its init work.
            this.EndInit();
        }

        /// <summary>
        /// Deserializing constructor. Passing false to the base constructor tells DataSet not to
        /// build the schema itself, which leaves this constructor to choose how the schema is
        /// rebuilt.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected ConfigurationDataSet(SerializationInfo info, StreamingContext context) : 
                base(info, context, false) {
            // For binary-format data the method returns early, so the XmlSchema value is never
            // read and GetSerializationData is never called on this path.
            if (this.IsBinarySerialized(info, context)) {
                this.InitVars(false);
                // As in the public constructor, the SchemaChanged handler is attached only after
                // InitVars(false), so anything that call does to the collections is not reported.
                CollectionChangeEventHandler binaryHandler = new CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += binaryHandler;
                this.Relations.CollectionChanged += binaryHandler;
                return;
            }
            // SerializationInfo.GetValue throws a SerializationException if no entry named
            // XmlSchema exists, so XML-format data without a stored schema fails here rather than
            // further on.
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            // The schema string is read from memory through a StringReader. No file or stream
            // outside the SerializationInfo is involved.
            XmlTextReader schemaReader = new XmlTextReader(new StringReader(strSchema));
            // With DtdProcessing set to Prohibit, the reader throws an XmlException if the schema
            // text contains a DOCTYPE, instead of processing it.
            schemaReader.DtdProcessing = DtdProcessing.Prohibit;
            // A null XmlResolver means the reader does not fetch any external resource that the
            // schema text refers to.
            schemaReader.XmlResolver = null;
            // DetermineSchemaSerializationMode reads from the serialized data which mode was used
            // when it was written. IncludeSchema takes the wrapping path below, and any other mode
            // takes the else branch.
            if (this.DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema) {
                // A throwaway DataSet receives the stored XSD first, so its tables can be
                // inspected by name and wrapped in typed classes before anything reaches this
                // instance.
                DataSet ds = new DataSet();
                ds.ReadXmlSchema(schemaReader);
                // Each check guards against a schema that lacks the table: the name indexer
                // returns null for a missing name, and that table is then simply not added.
                // Because Tables.Add appends, the order of these checks fixes the index order. For
                // example, with Recorders present it becomes Tables[0], but with only Hardware and
                // Devices present, Hardware becomes Tables[0] and Devices Tables[1].
                if (ds.Tables["Recorders"] != null) {
                    base.Tables.Add(new RecordersDataTable(ds.Tables["Recorders"]));
                }
                if (ds.Tables["Hardware"] != null) {
                    base.Tables.Add(new HardwareDataTable(ds.Tables["Hardware"]));
                }
                if (ds.Tables["MediaDatabases"] != null) {
                    base.Tables.Add(new MediaDatabasesDataTable(ds.Tables["MediaDatabases"]));
                }
                if (ds.Tables["HardwareDriverRecorder"] != null) {
                    base.Tables.Add(new HardwareDriverRecorderDataTable(ds.Tables["HardwareDriverRecorder"]));
                }
                if (ds.Tables["RuleActionLocation"] != null) {
                    base.Tables.Add(new RuleActionLocationDataTable(ds.Tables["RuleActionLocation"]));
                }
                // Every block follows the same pattern: the typed table is built from the matching
                // untyped table in ds and added to this instance under the same name. A new typed
                // table therefore needs its own check here, or its data arrives through Merge as a
                // plain DataTable.
                if (ds.Tables["RecorderPluginRecorder"] != null) {
                    base.Tables.Add(new RecorderPluginRecorderDataTable(ds.Tables["RecorderPluginRecorder"]));
                }
                if (ds.Tables["ViewGroupData"] != null) {
                    base.Tables.Add(new ViewGroupDataDataTable(ds.Tables["ViewGroupData"]));
                }
                if (ds.Tables["ViewGroups"] != null) {
                    base.Tables.Add(new ViewGroupsDataTable(ds.Tables["ViewGroups"]));
                }
                if (ds.Tables["RegisteredDeviceTypes"] != null) {
                    base.Tables.Add(new RegisteredDeviceTypesDataTable(ds.Tables["RegisteredDeviceTypes"]));
                }
                if (ds.Tables["RecorderPlugins"] != null) {
                    base.Tables.Add(new RecorderPluginsDataTable(ds.Tables["RecorderPlugins"]));
                }
                if (ds.Tables["DeviceGroups"] != null) {
                    base.Tables.Add(new DeviceGroupsDataTable(ds.Tables["DeviceGroups"]));
                }
                if (ds.Tables["DeviceGroupMembers"] != null) {
                    base.Tables.Add(new DeviceGroupMembersDataTable(ds.Tables["DeviceGroupMembers"]));
                }
                if (ds.Tables["EnterpriseServers"] != null) {
                    base.Tables.Add(new EnterpriseServersDataTable(ds.Tables["EnterpriseServers"]));
                }
                if (ds.Tables["ExternalPlugins"] != null) {
                    base.Tables.Add(new ExternalPluginsDataTable(ds.Tables["ExternalPlugins"]));
                }
                if (ds.Tables["EventTypeGroupMembers"] != null) {
                    base.Tables.Add(new EventTypeGroupMembersDataTable(ds.Tables["EventTypeGroupMembers"]));
                }
                if (ds.Tables["EventTypes"] != null) {
                    base.Tables.Add(new EventTypesDataTable(ds.Tables["EventTypes"]));
                }
                if (ds.Tables["EventTypeGroups"] != null) {
                    base.Tables.Add(new EventTypeGroupsDataTable(ds.Tables["EventTypeGroups"]));
                }
                if (ds.Tables["AlertTypeGroupMembers"] != null) {
                    base.Tables.Add(new AlertTypeGroupMembersDataTable(ds.Tables["AlertTypeGroupMembers"]));
                }
                if (ds.Tables["AlertTypes"] != null) {
                    base.Tables.Add(new AlertTypesDataTable(ds.Tables["AlertTypes"]));
                }
                if (ds.Tables["AlertTypeGroups"] != null) {
                    base.Tables.Add(new AlertTypeGroupsDataTable(ds.Tables["AlertTypeGroups"]));
                }
                if (ds.Tables["Compressors"] != null) {
                    base.Tables.Add(new CompressorsDataTable(ds.Tables["Compressors"]));
                }
                if (ds.Tables["License"] != null) {
                    base.Tables.Add(new LicenseDataTable(ds.Tables["License"]));
                }
                if (ds.Tables["HardwareGroupMembers"] != null) {
                    base.Tables.Add(new HardwareGroupMembersDataTable(ds.Tables["HardwareGroupMembers"]));
                }
                if (ds.Tables["HardwareGroups"] != null) {
                    base.Tables.Add(new HardwareGroupsDataTable(ds.Tables["HardwareGroups"]));
                }
                if (ds.Tables["RuleActions"] != null) {
                    base.Tables.Add(new RuleActionsDataTable(ds.Tables["RuleActions"]));
                }
                if (ds.Tables["SystemSettings"] != null) {
                    base.Tables.Add(new SystemSettingsDataTable(ds.Tables["SystemSettings"]));
                }
                if (ds.Tables["TimeProfileGroupMembers"] != null) {
                    base.Tables.Add(new TimeProfileGroupMembersDataTable(ds.Tables["TimeProfileGroupMembers"]));
                }
                if (ds.Tables["TimeProfiles"] != null) {
                    base.Tables.Add(new TimeProfilesDataTable(ds.Tables["TimeProfiles"]));
                }
                if (ds.Tables["TimeProfileGroups"] != null) {
                    base.Tables.Add(new TimeProfileGroupsDataTable(ds.Tables["TimeProfileGroups"]));
                }
                if (ds.Tables["RuleGroupMembers"] != null) {
                    base.Tables.Add(new RuleGroupMembersDataTable(ds.Tables["RuleGroupMembers"]));
                }
                if (ds.Tables["Rules"] != null) {
                    base.Tables.Add(new RulesDataTable(ds.Tables["Rules"]));
                }
                if (ds.Tables["RuleGroups"] != null) {
                    base.Tables.Add(new RuleGroupsDataTable(ds.Tables["RuleGroups"]));
                }
                if (ds.Tables["RecorderGroupMembers"] != null) {
                    base.Tables.Add(new RecorderGroupMembersDataTable(ds.Tables["RecorderGroupMembers"]));
                }
                if (ds.Tables["RecorderGroups"] != null) {
                    base.Tables.Add(new RecorderGroupsDataTable(ds.Tables["RecorderGroups"]));
                }
                if (ds.Tables["PatrollingProfileGroupMembers"] != null) {
                    base.Tables.Add(new PatrollingProfileGroupMembersDataTable(ds.Tables["PatrollingProfileGroupMembers"]));
                }
                if (ds.Tables["PatrollingProfiles"] != null) {
                    base.Tables.Add(new PatrollingProfilesDataTable(ds.Tables["PatrollingProfiles"]));
                }
                if (ds.Tables["PatrollingProfileGroups"] != null) {
                    base.Tables.Add(new PatrollingProfileGroupsDataTable(ds.Tables["PatrollingProfileGroups"]));
                }
                if (ds.Tables["NotificationProfileGroupMembers"] != null) {
                    base.Tables.Add(new NotificationProfileGroupMembersDataTable(ds.Tables["NotificationProfileGroupMembers"]));
                }
                if (ds.Tables["NotificationTypes"] != null) {
                    base.Tables.Add(new NotificationTypesDataTable(ds.Tables["NotificationTypes"]));
                }
                if (ds.Tables["NotificationProfileGroups"] != null) {
                    base.Tables.Add(new NotificationProfileGroupsDataTable(ds.Tables["NotificationProfileGroups"]));
                }
                if (ds.Tables["NotificationProfiles"] != null) {
                    base.Tables.Add(new NotificationProfilesDataTable(ds.Tables["NotificationProfiles"]));
                }
                if (ds.Tables["NotificationSettings"] != null) {
                    base.Tables.Add(new NotificationSettingsDataTable(ds.Tables["NotificationSettings"]));
                }
                if (ds.Tables["ArchiveDatabases"] != null) {
                    base.Tables.Add(new ArchiveDatabasesDataTable(ds.Tables["ArchiveDatabases"]));
                }
                if (ds.Tables["RecorderPluginDevice"] != null) {
                    base.Tables.Add(new RecorderPluginDeviceDataTable(ds.Tables["RecorderPluginDevice"]));
                }
                if (ds.Tables["Devices"] != null) {
                    base.Tables.Add(new DevicesDataTable(ds.Tables["Devices"]));
                }
                // This is the last typed wrapper. Any table in the stored schema whose name
                // matched none of the checks above is left for Merge to bring in as an untyped
                // DataTable.
                if (ds.Tables["CustomSettings"] != null) {
                    base.Tables.Add(new CustomSettingsDataTable(ds.Tables["CustomSettings"]));
                }
                // These dataset-level settings are copied from the parsed schema onto this
                // instance, so its name, prefix, namespace, locale and case rules match what was
                // serialized.
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                // EnforceConstraints is copied before the merge and before any row data is loaded.
                // Constraint checking during GetSerializationData therefore follows the serialized
                // setting.
                this.EnforceConstraints = ds.EnforceConstraints;
                // ds holds schema only and no rows, so this merge brings over schema items. Tables
                // already added above are matched by name. Thanks to MissingSchemaAction.Add,
                // anything absent from this instance is added. For example, a schema with
                // Recorders and an unknown Extra table leaves Recorders typed and adds Extra as a
                // plain DataTable. Passing false for preserveChanges does not matter here because
                // ds holds no rows to merge.
                this.Merge(ds, false, MissingSchemaAction.Add);
                // InitVars runs after Merge, so it sees the tables in their final, merged state.
                this.InitVars();
            }
            else {
                // When the schema was excluded, none of the typed wrapping above happens. The
                // stored schema text is read straight into this instance instead.
                this.ReadXmlSchema(schemaReader);
            }
            // Row data is loaded only after either branch has settled the schema, so the rows land
            // in tables that already exist with their columns and constraints.
            this.GetSerializationData(info, context);
            // Attaching the handler after the schema and data are in place keeps all the
            // Tables.Add calls, the Merge and the data load in this constructor from reaching
            // SchemaChanged.
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        /// <summary>
        /// Browsable(false) keeps the property out of the designer's property grid.
        /// DesignerSerializationVisibility.Content makes the designer serialize the table's
        /// contents rather than the property's value. The getter reads the field only and never
        /// looks in Tables by name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RecordersDataTable Recorders {
            // Returns the field as it stands. If the included-schema path found no Recorders table
            // and nothing else assigned the field, this is null.
            get {
                return this.tableRecorders;
            }
        }

        /// <summary>
        /// Like every property below, this one is get-only, so callers can change the table's rows
        /// and columns but cannot swap in a different table through the property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HardwareDataTable Hardware {
            get {
                return this.tableHardware;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MediaDatabasesDataTable MediaDatabases {
            get {
                return this.tableMediaDatabases;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HardwareDriverRecorderDataTable HardwareDriverRecorder {
            get {
                return this.tableHardwareDriverRecorder;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RuleActionLocationDataTable RuleActionLocation {
            get {
                return this.tableRuleActionLocation;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RecorderPluginRecorderDataTable RecorderPluginRecorder {
            get {
                return this.tableRecorderPluginRecorder;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ViewGroupDataDataTable ViewGroupData {
            get {
                return this.tableViewGroupData;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ViewGroupsDataTable ViewGroups {
            get {
                return this.tableViewGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RegisteredDeviceTypesDataTable RegisteredDeviceTypes {
            get {
                return this.tableRegisteredDeviceTypes;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RecorderPluginsDataTable RecorderPlugins {
            get {
                return this.tableRecorderPlugins;
            }
        }

        /// <summary>
        /// Each group-style area such as this one sits beside a separate members table, and each
        /// has its own field and property. Neither property reaches the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DeviceGroupsDataTable DeviceGroups {
            get {
                return this.tableDeviceGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DeviceGroupMembersDataTable DeviceGroupMembers {
            get {
                return this.tableDeviceGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EnterpriseServersDataTable EnterpriseServers {
            get {
                return this.tableEnterpriseServers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExternalPluginsDataTable ExternalPlugins {
            get {
                return this.tableExternalPlugins;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EventTypeGroupMembersDataTable EventTypeGroupMembers {
            get {
                return this.tableEventTypeGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EventTypesDataTable EventTypes {
            get {
                return this.tableEventTypes;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EventTypeGroupsDataTable EventTypeGroups {
            get {
                return this.tableEventTypeGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlertTypeGroupMembersDataTable AlertTypeGroupMembers {
            get {
                return this.tableAlertTypeGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlertTypesDataTable AlertTypes {
            get {
                return this.tableAlertTypes;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlertTypeGroupsDataTable AlertTypeGroups {
            get {
                return this.tableAlertTypeGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CompressorsDataTable Compressors {
            get {
                return this.tableCompressors;
            }
        }

        /// <summary>
        /// If the stored schema had no License table, no LicenseDataTable is added on the
        /// included-schema path. This getter then returns whatever the field holds, regardless of
        /// what Tables contains.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LicenseDataTable License {
            get {
                return this.tableLicense;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HardwareGroupMembersDataTable HardwareGroupMembers {
            get {
                return this.tableHardwareGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HardwareGroupsDataTable HardwareGroups {
            get {
                return this.tableHardwareGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RuleActionsDataTable RuleActions {
            get {
                return this.tableRuleActions;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SystemSettingsDataTable SystemSettings {
            get {
                return this.tableSystemSettings;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeProfileGroupMembersDataTable TimeProfileGroupMembers {
            get {
                return this.tableTimeProfileGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeProfilesDataTable TimeProfiles {
            get {
                return this.tableTimeProfiles;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeProfileGroupsDataTable TimeProfileGroups {
            get {
                return this.tableTimeProfileGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RuleGroupMembersDataTable RuleGroupMembers {
            get {
                return this.tableRuleGroupMembers;
            }
        }

        /// <summary>
        /// Reading this property does no lookup or lazy creation. Repeated reads return the same
        /// reference until the field is reassigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RulesDataTable Rules {
            get {
                return this.tableRules;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RuleGroupsDataTable RuleGroups {
            get {
                return this.tableRuleGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RecorderGroupMembersDataTable RecorderGroupMembers {
            get {
                return this.tableRecorderGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RecorderGroupsDataTable RecorderGroups {
            get {
                return this.tableRecorderGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PatrollingProfileGroupMembersDataTable PatrollingProfileGroupMembers {
            get {
                return this.tablePatrollingProfileGroupMembers;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PatrollingProfilesDataTable PatrollingProfiles {
            get {
                return this.tablePatrollingProfiles;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PatrollingProfileGroupsDataTable PatrollingProfileGroups {
            get {
                return this.tablePatrollingProfileGroups;
            }
        }

        /// <summary>
        /// The same rules hold here as for the other table properties: the getter returns the
        /// backing field as it stands, which is null until assigned, and is hidden from the
        /// property grid while its contents are serialized by the designer.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NotificationProfileGroupMembersDataTable NotificationProfileGroupMembers {
            get {
                return this.tableNotificationProfileGroupMembers;
            }
        }
    }
}
