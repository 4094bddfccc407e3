/*
 * Gives typed, named access to the columns of configuration rows: enterprise servers, external
 * plugins, event and alert types and their groups and group members, compressors, licenses, and
 * hardware groups and their members. Each row class keeps a reference to its own typed table,
 * taken from the row's Table when the row is built. Each property reads or writes the row's
 * storage through the DataRow indexer, keyed by that table's column object, and casts the boxed
 * value to the column's CLR type. Some properties wrap the read in a catch that turns an
 * InvalidCastException into a StrongTypingException and come with an IsXNull and SetXNull pair.
 * The rest cast directly.
 */
namespace VideoOS.Shared.Configuration.DataSet {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ConfigurationDataSet : global::System.Data.DataSet {
        
        public partial class DeviceGroupMembersRow : global::System.Data.DataRow {

            /// <summary>
            /// Gets or sets the device identifier of a group-membership row as a string, through
            /// the row's DeviceGroupMembers table. The DebuggerNonUserCode attribute makes the
            /// debugger step over this member by default, as it does for every member marked the
            /// same way below.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDDevice {
                get {
                    // The boxed value is cast straight to string with no catch. If the column
                    // holds DBNull, the caller gets a raw InvalidCastException rather than a
                    // StrongTypingException.
                    return ((string)(this[this.tableDeviceGroupMembers.IDDeviceColumn]));
                }
                set {
                    // Assigning through the DataRow indexer runs the column's type conversion,
                    // constraint checks and column-change events before the value is stored.
                    this[this.tableDeviceGroupMembers.IDDeviceColumn] = value;
                }
            }
        }
        
        /// <summary>
        /// Typed row for the EnterpriseServers table, holding an identifier, a display name, an
        /// address, a user name, a password and a last-modified time. No property here has a null
        /// check or a null-setting method, so reading a column that holds DBNull ends in
        /// InvalidCastException.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EnterpriseServersRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed table this row belongs to, cached once by the constructor so that each
            /// property can reach its column objects without casting Table again.
            /// </summary>
            private EnterpriseServersDataTable tableEnterpriseServers;

            /// <summary>
            /// Internal, so rows come from the table's own row-building path rather than from
            /// callers. The cast assumes the builder attached this row to an
            /// EnterpriseServersDataTable; any other table type would throw InvalidCastException
            /// here.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EnterpriseServersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEnterpriseServers = ((EnterpriseServersDataTable)(this.Table));
            }

            /// <summary>
            /// Unboxes the stored value as DateTime. Unboxing needs the exact boxed type, so a
            /// DBNull value or a value of another type throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableEnterpriseServers.LastModifiedColumn]));
                }
                set {
                    this[this.tableEnterpriseServers.LastModifiedColumn] = value;
                }
            }

            /// <summary>
            /// Identifier of the enterprise server, as a string. A DBNull value fails the string
            /// cast with an InvalidCastException that is not wrapped.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDEnterpriseServer {
                get {
                    return ((string)(this[this.tableEnterpriseServers.IDEnterpriseServerColumn]));
                }
                set {
                    this[this.tableEnterpriseServers.IDEnterpriseServerColumn] = value;
                }
            }

            /// <summary>
            /// Display name of the server. It is read and written as a plain string with no null
            /// handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableEnterpriseServers.NameColumn]));
                }
                set {
                    this[this.tableEnterpriseServers.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Address of the server as a string. The value is stored and returned as given; this
            /// class neither parses nor checks it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Address {
                get {
                    return ((string)(this[this.tableEnterpriseServers.AddressColumn]));
                }
                set {
                    this[this.tableEnterpriseServers.AddressColumn] = value;
                }
            }
            
            /// <summary>
            /// User name stored with the server entry. Like the other string properties, it reads
            /// the column directly with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UserName {
                get {
                    return ((string)(this[this.tableEnterpriseServers.UserNameColumn]));
                }
                set {
                    this[this.tableEnterpriseServers.UserNameColumn] = value;
                }
            }
            
            /// <summary>
            /// Password column as a string. The getter returns the value held in the row, and the
            /// setter stores the value passed in, with no change made by this class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Password {
                get {
                    return ((string)(this[this.tableEnterpriseServers.PasswordColumn]));
                }
                set {
                    this[this.tableEnterpriseServers.PasswordColumn] = value;
                }
            }
        }
        
        /// <summary>
        /// Typed row for the ExternalPlugins table: a plugin identifier, a plugin type, a Data
        /// string and a last-modified time. Every column is read with a direct cast, and the row
        /// has no null-check helpers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExternalPluginsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Table reference that each property uses to find its column objects. It is set once
            /// in the constructor.
            /// </summary>
            private ExternalPluginsDataTable tableExternalPlugins;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExternalPluginsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Downcasts the base Table so that later column lookups are typed. This only
                // succeeds when the row belongs to an ExternalPluginsDataTable.
                this.tableExternalPlugins = ((ExternalPluginsDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time of the plugin entry, unboxed as DateTime. A DBNull value throws
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableExternalPlugins.LastModifiedColumn]));
                }
                set {
                    this[this.tableExternalPlugins.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Plugin identifier as a string, read without a DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginID {
                get {
                    return ((string)(this[this.tableExternalPlugins.PluginIDColumn]));
                }
                set {
                    this[this.tableExternalPlugins.PluginIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Plugin type string, stored and returned as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginType {
                get {
                    return ((string)(this[this.tableExternalPlugins.PluginTypeColumn]));
                }
                set {
                    this[this.tableExternalPlugins.PluginTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// Data column of the plugin as a string. This class stores it unchanged and never
            /// parses it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Data {
                get {
                    return ((string)(this[this.tableExternalPlugins.DataColumn]));
                }
                set {
                    this[this.tableExternalPlugins.DataColumn] = value;
                }
            }
        }
        
        /// <summary>
        /// Typed row for EventTypeGroupMembers. Each row pairs one event-type group identifier with
        /// one event-type identifier, plus a last-modified time.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EventTypeGroupMembersRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table; the three properties below look up their columns through it.
            /// </summary>
            private EventTypeGroupMembersDataTable tableEventTypeGroupMembers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EventTypeGroupMembersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to its EventTypeGroupMembersDataTable once, at construction.
                this.tableEventTypeGroupMembers = ((EventTypeGroupMembersDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time of the membership, unboxed as DateTime with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableEventTypeGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableEventTypeGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Group side of the membership pair. Its value matches IDEventTypeGroup on an
            /// EventTypeGroupsRow only to the extent the stored data makes it so; nothing here
            /// checks that.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDEventTypeGroup {
                get {
                    return ((string)(this[this.tableEventTypeGroupMembers.IDEventTypeGroupColumn]));
                }
                set {
                    this[this.tableEventTypeGroupMembers.IDEventTypeGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Event-type side of the membership pair, read as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDEventType {
                get {
                    return ((string)(this[this.tableEventTypeGroupMembers.IDEventTypeColumn]));
                }
                set {
                    this[this.tableEventTypeGroupMembers.IDEventTypeColumn] = value;
                }
            }
        }
        
        /// <summary>
        /// Typed row for EventTypes: an identifier, a definition, a generator type, an optional
        /// generator identifier, a Builtin flag, a name and a last-modified time. IDGenerator is
        /// the only column here with a null-aware getter and a matching IsIDGeneratorNull and
        /// SetIDGeneratorNull pair.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EventTypesRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table, set by the constructor and read by every property and helper
            /// method.
            /// </summary>
            private EventTypesDataTable tableEventTypes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EventTypesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast ties this row to an EventTypesDataTable; rows built for any other table
                // would fail here.
                this.tableEventTypes = ((EventTypesDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime. A DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableEventTypes.LastModifiedColumn]));
                }
                set {
                    this[this.tableEventTypes.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Identifier of the event type as a string, with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDEventType {
                get {
                    return ((string)(this[this.tableEventTypes.IDEventTypeColumn]));
                }
                set {
                    this[this.tableEventTypes.IDEventTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// Definition string of the event type. It is stored as given; this class does not
            /// interpret it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Definition {
                get {
                    return ((string)(this[this.tableEventTypes.DefinitionColumn]));
                }
                set {
                    this[this.tableEventTypes.DefinitionColumn] = value;
                }
            }
            
            /// <summary>
            /// Generator type string. Unlike IDGenerator, it has no null handling, so a DBNull
            /// value gives a raw InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GeneratorType {
                get {
                    return ((string)(this[this.tableEventTypes.GeneratorTypeColumn]));
                }
                set {
                    this[this.tableEventTypes.GeneratorTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional generator identifier. Callers should test IsIDGeneratorNull first, because
            /// reading a DBNull value throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDGenerator {
                get {
                    // A DBNull value cannot be cast to string, so this cast throws
                    // InvalidCastException when the column is null.
                    try {
                        return ((string)(this[this.tableEventTypes.IDGeneratorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException with the original cast failure as the
                        // inner exception. A null column therefore surfaces as a typed-data error
                        // that names the column and table.
                        throw new global::System.Data.StrongTypingException("The value for column \'IDGenerator\' in table \'EventTypes\' is DBNull.", e);
                    }
                }
                set {
                    // Assigning a string clears the null state. For example, after
                    // SetIDGeneratorNull followed by IDGenerator = "g1", IsIDGeneratorNull returns
                    // false and the getter returns "g1".
                    this[this.tableEventTypes.IDGeneratorColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes the column as bool. A DBNull value throws InvalidCastException directly,
            /// because this getter has no catch.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Builtin {
                get {
                    return ((bool)(this[this.tableEventTypes.BuiltinColumn]));
                }
                set {
                    this[this.tableEventTypes.BuiltinColumn] = value;
                }
            }
            
            /// <summary>
            /// Name of the event type as a string, read without a DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableEventTypes.NameColumn]));
                }
                set {
                    this[this.tableEventTypes.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns true when the current value of IDGenerator is DBNull. This is the check to
            /// make before reading IDGenerator without a try block.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDGeneratorNull() {
                return this.IsNull(this.tableEventTypes.IDGeneratorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDGeneratorNull() {
                // Stores DBNull in IDGenerator. Afterwards IsIDGeneratorNull returns true and the
                // IDGenerator getter throws StrongTypingException.
                this[this.tableEventTypes.IDGeneratorColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Typed row for EventTypeGroups. A group has an identifier, an optional parent group, a
        /// name, an optional description and three flags. IDParentEventTypeGroup and Description
        /// are the columns with null-aware getters and IsXNull and SetXNull pairs.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EventTypeGroupsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table, read by every property and null helper on this row.
            /// </summary>
            private EventTypeGroupsDataTable tableEventTypeGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EventTypeGroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to its EventTypeGroupsDataTable once, when it is constructed.
                this.tableEventTypeGroups = ((EventTypeGroupsDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableEventTypeGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableEventTypeGroups.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Identifier of this group as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDEventTypeGroup {
                get {
                    return ((string)(this[this.tableEventTypeGroups.IDEventTypeGroupColumn]));
                }
                set {
                    this[this.tableEventTypeGroups.IDEventTypeGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Identifier of the parent group. Reading it while it holds DBNull throws
            /// StrongTypingException, so test IsIDParentEventTypeGroupNull before treating the
            /// group as a child.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentEventTypeGroup {
                get {
                    // A DBNull value makes this cast throw InvalidCastException. The catch below
                    // turns that into a StrongTypingException.
                    try {
                        return ((string)(this[this.tableEventTypeGroups.IDParentEventTypeGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Wraps the cast failure as StrongTypingException and keeps the original
                        // exception as the inner exception.
                        throw new global::System.Data.StrongTypingException("The value for column \'IDParentEventTypeGroup\' in table \'EventTypeGroups\' is DB" +
                                "Null.", e);
                    }
                }
                // Any string assigned here replaces the null state; SetIDParentEventTypeGroupNull
                // restores it.
                set {
                    this[this.tableEventTypeGroups.IDParentEventTypeGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Group name as a string, read directly with no null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableEventTypeGroups.NameColumn]));
                }
                set {
                    this[this.tableEventTypeGroups.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional description. A DBNull value turns into StrongTypingException on read, so
            /// check IsDescriptionNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableEventTypeGroups.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'EventTypeGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEventTypeGroups.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// BuiltIn flag unboxed as bool. A DBNull value throws InvalidCastException without
            /// wrapping.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableEventTypeGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableEventTypeGroups.BuiltInColumn] = value;
                }
            }
            
            /// <summary>
            /// AutoInsertNew flag read as bool, with the same direct unboxing and no null handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableEventTypeGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableEventTypeGroups.AutoInsertNewColumn] = value;
                }
            }
            
            /// <summary>
            /// IsUserControlled flag read as bool, with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableEventTypeGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableEventTypeGroups.IsUserControlledColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns true when the parent-group column is DBNull, which is what lets the
            /// IDParentEventTypeGroup getter be skipped instead of throwing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentEventTypeGroupNull() {
                return this.IsNull(this.tableEventTypeGroups.IDParentEventTypeGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentEventTypeGroupNull() {
                // Stores DBNull in the parent column. Once this is done, reading
                // IDParentEventTypeGroup throws until a string is assigned again.
                this[this.tableEventTypeGroups.IDParentEventTypeGroupColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for Description, to use before reading that property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableEventTypeGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Clears Description to DBNull; IsDescriptionNull returns true afterwards.
                this[this.tableEventTypeGroups.DescriptionColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Typed row for AlertTypeGroupMembers. Each row pairs one alert-type group identifier with
        /// one alert-type identifier, plus a last-modified time. None of its columns has null
        /// handling.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AlertTypeGroupMembersRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table used by the three properties of this row.
            /// </summary>
            private AlertTypeGroupMembersDataTable tableAlertTypeGroupMembers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AlertTypeGroupMembersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast succeeds only for rows built by an AlertTypeGroupMembersDataTable.
                this.tableAlertTypeGroupMembers = ((AlertTypeGroupMembersDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime. DBNull throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableAlertTypeGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableAlertTypeGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Group side of the membership pair, read as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDAlertTypeGroup {
                get {
                    return ((string)(this[this.tableAlertTypeGroupMembers.IDAlertTypeGroupColumn]));
                }
                set {
                    this[this.tableAlertTypeGroupMembers.IDAlertTypeGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Alert-type side of the membership pair, read as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDAlertType {
                get {
                    return ((string)(this[this.tableAlertTypeGroupMembers.IDAlertTypeColumn]));
                }
                set {
                    this[this.tableAlertTypeGroupMembers.IDAlertTypeColumn] = value;
                }
            }
        }
        
        /// <summary>
        /// Typed row for AlertTypes: an identifier, a name, an optional description and a
        /// last-modified time. Description is the only column here with a null-aware getter and an
        /// IsDescriptionNull and SetDescriptionNull pair.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AlertTypesRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table, set once by the constructor.
            /// </summary>
            private AlertTypesDataTable tableAlertTypes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AlertTypesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to its AlertTypesDataTable.
                this.tableAlertTypes = ((AlertTypesDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableAlertTypes.LastModifiedColumn]));
                }
                set {
                    this[this.tableAlertTypes.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Identifier of the alert type as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDAlertType {
                get {
                    return ((string)(this[this.tableAlertTypes.IDAlertTypeColumn]));
                }
                set {
                    this[this.tableAlertTypes.IDAlertTypeColumn] = value;
                }
            }
            
            /// <summary>
            /// Name of the alert type, read with a direct string cast.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableAlertTypes.NameColumn]));
                }
                set {
                    this[this.tableAlertTypes.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional description. Reading it while it holds DBNull throws StrongTypingException
            /// wrapping the original InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableAlertTypes.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'AlertTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAlertTypes.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns true when Description holds DBNull; check this before calling the
            /// Description getter.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableAlertTypes.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Sets Description to DBNull, after which its getter throws until a new string is
                // assigned.
                this[this.tableAlertTypes.DescriptionColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Typed row for AlertTypeGroups. It has the same shape as EventTypeGroupsRow: an
        /// identifier, an optional parent, a name, an optional description and BuiltIn,
        /// AutoInsertNew and IsUserControlled flags. The parent and description columns have null
        /// helpers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AlertTypeGroupsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table, read by every property and helper below.
            /// </summary>
            private AlertTypeGroupsDataTable tableAlertTypeGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AlertTypeGroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to its AlertTypeGroupsDataTable once, at construction.
                this.tableAlertTypeGroups = ((AlertTypeGroupsDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime. A DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableAlertTypeGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableAlertTypeGroups.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Identifier of this alert-type group as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDAlertTypeGroup {
                get {
                    return ((string)(this[this.tableAlertTypeGroups.IDAlertTypeGroupColumn]));
                }
                set {
                    this[this.tableAlertTypeGroups.IDAlertTypeGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Parent group identifier. A DBNull value makes the read throw StrongTypingException,
            /// so test IsIDParentAlertTypeGroupNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentAlertTypeGroup {
                get {
                    try {
                        // The cast to string fails on DBNull, which the catch below turns into a
                        // StrongTypingException.
                        return ((string)(this[this.tableAlertTypeGroups.IDParentAlertTypeGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDParentAlertTypeGroup\' in table \'AlertTypeGroups\' is D" +
                                "BNull.", e);
                    }
                }
                set {
                    this[this.tableAlertTypeGroups.IDParentAlertTypeGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Group name, read with a direct string cast and no null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableAlertTypeGroups.NameColumn]));
                }
                set {
                    this[this.tableAlertTypeGroups.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional description, with the same DBNull-to-StrongTypingException behaviour as the
            /// parent column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableAlertTypeGroups.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'AlertTypeGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAlertTypeGroups.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// BuiltIn flag unboxed as bool, with no null handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableAlertTypeGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableAlertTypeGroups.BuiltInColumn] = value;
                }
            }
            
            /// <summary>
            /// AutoInsertNew flag, unboxed as bool.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableAlertTypeGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableAlertTypeGroups.AutoInsertNewColumn] = value;
                }
            }
            
            /// <summary>
            /// IsUserControlled flag, unboxed as bool. A DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableAlertTypeGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableAlertTypeGroups.IsUserControlledColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns true when the parent-group column holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentAlertTypeGroupNull() {
                return this.IsNull(this.tableAlertTypeGroups.IDParentAlertTypeGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentAlertTypeGroupNull() {
                // Stores DBNull in the parent column; the IDParentAlertTypeGroup getter throws
                // afterwards.
                this[this.tableAlertTypeGroups.IDParentAlertTypeGroupColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for Description.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableAlertTypeGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Clears Description to DBNull.
                this[this.tableAlertTypeGroups.DescriptionColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Typed row for Compressors: a codec identifier and a Handler integer, then optional
        /// Flags, Quality, KeyFrames, DataRate and ConfigData columns. Each optional column has a
        /// null-aware getter and its own IsXNull and SetXNull pair.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CompressorsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table, read by all properties and null helpers on this row.
            /// </summary>
            private CompressorsDataTable tableCompressors;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CompressorsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast succeeds only for rows built by a CompressorsDataTable.
                this.tableCompressors = ((CompressorsDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableCompressors.LastModifiedColumn]));
                }
                set {
                    this[this.tableCompressors.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Codec identifier as a string, read directly.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDCodec {
                get {
                    return ((string)(this[this.tableCompressors.IDCodecColumn]));
                }
                set {
                    this[this.tableCompressors.IDCodecColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes Handler as int. This column has no null helper, so a DBNull value throws a
            /// raw InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Handler {
                get {
                    return ((int)(this[this.tableCompressors.HandlerColumn]));
                }
                set {
                    this[this.tableCompressors.HandlerColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional Flags integer. If the column holds DBNull, unboxing fails and the catch
            /// rethrows as StrongTypingException. For example, after SetFlagsNull, IsFlagsNull
            /// returns true and reading Flags throws; after Flags = 5, Flags returns 5.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Flags {
                get {
                    try {
                        // Unboxing to int needs a boxed Int32, so DBNull throws
                        // InvalidCastException here.
                        return ((int)(this[this.tableCompressors.FlagsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Flags\' in table \'Compressors\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompressors.FlagsColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional Quality integer. Check IsQualityNull before reading it, because DBNull
            /// turns into StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Quality {
                get {
                    try {
                        return ((int)(this[this.tableCompressors.QualityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Quality\' in table \'Compressors\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompressors.QualityColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional KeyFrames integer, with the same null-to-StrongTypingException behaviour.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int KeyFrames {
                get {
                    try {
                        return ((int)(this[this.tableCompressors.KeyFramesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'KeyFrames\' in table \'Compressors\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompressors.KeyFramesColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional DataRate integer. A DBNull value turns into StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataRate {
                get {
                    try {
                        return ((int)(this[this.tableCompressors.DataRateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataRate\' in table \'Compressors\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompressors.DataRateColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional ConfigData byte array. A DBNull value cannot be cast to byte[], so the read
            /// throws StrongTypingException; test IsConfigDataNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] ConfigData {
                get {
                    try {
                        return ((byte[])(this[this.tableCompressors.ConfigDataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConfigData\' in table \'Compressors\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCompressors.ConfigDataColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns true when Flags holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFlagsNull() {
                return this.IsNull(this.tableCompressors.FlagsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFlagsNull() {
                // Stores DBNull in Flags, putting that column back into the state where its getter
                // throws.
                this[this.tableCompressors.FlagsColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for Quality.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsQualityNull() {
                return this.IsNull(this.tableCompressors.QualityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetQualityNull() {
                // Clears Quality to DBNull.
                this[this.tableCompressors.QualityColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for KeyFrames.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyFramesNull() {
                return this.IsNull(this.tableCompressors.KeyFramesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyFramesNull() {
                // Clears KeyFrames to DBNull.
                this[this.tableCompressors.KeyFramesColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for DataRate.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataRateNull() {
                return this.IsNull(this.tableCompressors.DataRateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataRateNull() {
                // Clears DataRate to DBNull.
                this[this.tableCompressors.DataRateColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for ConfigData; use it before reading the byte array.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigDataNull() {
                return this.IsNull(this.tableCompressors.ConfigDataColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfigDataNull() {
                // Clears ConfigData to DBNull. The ConfigData getter throws StrongTypingException
                // afterwards.
                this[this.tableCompressors.ConfigDataColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Typed row for the License table: an identifier, a Data string and a last-modified time,
        /// all read with direct casts and no null helpers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LicenseRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table, set once by the constructor.
            /// </summary>
            private LicenseDataTable tableLicense;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LicenseRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to its LicenseDataTable.
                this.tableLicense = ((LicenseDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime. A DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableLicense.LastModifiedColumn]));
                }
                set {
                    this[this.tableLicense.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// License identifier as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDLicense {
                get {
                    return ((string)(this[this.tableLicense.IDLicenseColumn]));
                }
                set {
                    this[this.tableLicense.IDLicenseColumn] = value;
                }
            }
            
            /// <summary>
            /// Data column of the license as a string. This class stores it as given and does not
            /// parse it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Data {
                get {
                    return ((string)(this[this.tableLicense.DataColumn]));
                }
                set {
                    this[this.tableLicense.DataColumn] = value;
                }
            }
        }
        
        /// <summary>
        /// Typed row for HardwareGroupMembers. Each row pairs one hardware-group identifier with
        /// one hardware identifier, plus a last-modified time.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class HardwareGroupMembersRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached typed table used by the three properties below.
            /// </summary>
            private HardwareGroupMembersDataTable tableHardwareGroupMembers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HardwareGroupMembersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast succeeds only for rows built by a HardwareGroupMembersDataTable.
                this.tableHardwareGroupMembers = ((HardwareGroupMembersDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableHardwareGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableHardwareGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Group side of the membership pair, read as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDHardwareGroup {
                get {
                    return ((string)(this[this.tableHardwareGroupMembers.IDHardwareGroupColumn]));
                }
                set {
                    this[this.tableHardwareGroupMembers.IDHardwareGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Hardware side of the membership pair, read as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDHardware {
                get {
                    return ((string)(this[this.tableHardwareGroupMembers.IDHardwareColumn]));
                }
                set {
                    this[this.tableHardwareGroupMembers.IDHardwareColumn] = value;
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class HardwareGroupsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed table of a HardwareGroupsRow. That row holds an identifier, an optional
            /// parent, a name, an optional description and BuiltIn and AutoInsertNew flags, and
            /// every property looks up its column through this field.
            /// </summary>
            private HardwareGroupsDataTable tableHardwareGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HardwareGroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the row to its HardwareGroupsDataTable once, at construction.
                this.tableHardwareGroups = ((HardwareGroupsDataTable)(this.Table));
            }
            
            /// <summary>
            /// Last-modified time, unboxed as DateTime. A DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((global::System.DateTime)(this[this.tableHardwareGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableHardwareGroups.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Identifier of this hardware group as a string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDHardwareGroup {
                get {
                    return ((string)(this[this.tableHardwareGroups.IDHardwareGroupColumn]));
                }
                set {
                    this[this.tableHardwareGroups.IDHardwareGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Parent group identifier. Reading it while it holds DBNull throws
            /// StrongTypingException. No null-test method for this column is declared in this
            /// class, so callers can check with the DataRow IsNull method and ParentHardwareGroup's
            /// column instead.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentHardwareGroup {
                get {
                    try {
                        // The string cast fails on DBNull, and the catch below wraps that failure.
                        return ((string)(this[this.tableHardwareGroups.IDParentHardwareGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDParentHardwareGroup\' in table \'HardwareGroups\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableHardwareGroups.IDParentHardwareGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Group name as a string, read with no null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableHardwareGroups.NameColumn]));
                }
                set {
                    this[this.tableHardwareGroups.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional description. A DBNull value is reported as StrongTypingException, with the
            /// InvalidCastException kept as the inner exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableHardwareGroups.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'HardwareGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHardwareGroups.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// BuiltIn flag unboxed as bool, with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableHardwareGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableHardwareGroups.BuiltInColumn] = value;
                }
            }
            
            /// <summary>
            /// AutoInsertNew flag unboxed as bool. A DBNull value throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableHardwareGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableHardwareGroups.AutoInsertNewColumn] = value;
                }
            }
        }
    }
}
