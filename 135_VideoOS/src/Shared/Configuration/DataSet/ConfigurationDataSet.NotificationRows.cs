/*
 * Gives typed, property-style access to the rows of several configuration tables held in
 * ConfigurationDataSet, plus an event-argument type for RecordersRow changes. Each row class keeps
 * a reference to its owning typed table, taken once in its constructor. Every property reads or
 * writes a DataRow cell by looking up the matching DataColumn on that table. Getters cast the
 * stored object to the property's CLR type. Where a column has an IsXNull test, the getter turns a
 * failed cast into a StrongTypingException, and IsXNull and SetXNull let callers check for or
 * store DBNull without going through the property. Setters write through the DataRow indexer, so
 * the table's column rules and change events apply to every assignment.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;

namespace VideoOS.Shared.Configuration.DataSet {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ConfigurationDataSet : global::System.Data.DataSet {

        public partial class PatrollingProfileGroupsRow : global::System.Data.DataRow {

            /// <summary>
            /// Wraps the IDParentPatrollingProfileGroup cell of the table held in
            /// tablePatrollingProfileGroups. It is one of two columns in this row with a DBNull
            /// test, so callers should check IsIDParentPatrollingProfileGroupNull before reading
            /// it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentPatrollingProfileGroup {
                get {
                    try {
                        // The cast from object succeeds when the cell holds a string. When the
                        // cell holds DBNull.Value the cast throws InvalidCastException, which the
                        // catch below turns into a typed error.
                        return ((string)(this[this.tablePatrollingProfileGroups.IDParentPatrollingProfileGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException, with the table and column names in
                        // the message and the cast failure as the inner exception. For example,
                        // after SetIDParentPatrollingProfileGroupNull(), reading this property
                        // ends here instead of returning null.
                        throw new global::System.Data.StrongTypingException("The value for column \'IDParentPatrollingProfileGroup\' in table \'PatrollingProfileGroups\'" +
                                " is DBNull.", e);
                    }
                }
                set {
                    // Writes through the DataRow indexer, which applies the column's type,
                    // read-only and null rules and raises the table's column-change events. To
                    // store DBNull, call SetIDParentPatrollingProfileGroupNull, since this setter
                    // takes a string.
                    this[this.tablePatrollingProfileGroups.IDParentPatrollingProfileGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Name has no DBNull handling. The getter assumes the cell always holds a string, so a
            /// DBNull value would surface as a plain InvalidCastException from the cast rather than
            /// as a StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tablePatrollingProfileGroups.NameColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroups.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Follows the same DBNull contract as IDParentPatrollingProfileGroup: the getter reads
            /// through a guarded cast, and IsDescriptionNull and SetDescriptionNull handle the
            /// empty case.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tablePatrollingProfileGroups.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // The message names the PatrollingProfileGroups table, which tells this
                        // error apart from the Description errors raised by the other row classes
                        // in this file.
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'PatrollingProfileGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePatrollingProfileGroups.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes the stored value as bool. Unboxing needs a boxed Boolean in the cell, so
            /// DBNull or a value of any other type raises InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tablePatrollingProfileGroups.BuiltInColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroups.BuiltInColumn] = value;
                }
            }
            
            /// <summary>
            /// A plain bool flag column, read with the same unboxing cast as BuiltIn. Assigning
            /// boxes the value and passes it to the DataRow indexer.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tablePatrollingProfileGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroups.AutoInsertNewColumn] = value;
                }
            }
            
            /// <summary>
            /// The third bool flag of this row. Like the other two, it has no null test, so the
            /// cell must hold a Boolean whenever it is read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tablePatrollingProfileGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroups.IsUserControlledColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns true when the parent-group cell holds DBNull, using DataRow.IsNull on the
            /// column object. Callers use it to avoid the StrongTypingException thrown by the
            /// property getter.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentPatrollingProfileGroupNull() {
                return this.IsNull(this.tablePatrollingProfileGroups.IDParentPatrollingProfileGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentPatrollingProfileGroupNull() {
                // Convert.DBNull is the same value as DBNull.Value. After this call,
                // IsIDParentPatrollingProfileGroupNull returns true and the property getter
                // throws.
                this[this.tablePatrollingProfileGroups.IDParentPatrollingProfileGroupColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                // Checks the Description column object itself, so the result does not depend on
                // the getter's cast or exception path.
                return this.IsNull(this.tablePatrollingProfileGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Stores DBNull in Description. Like every write in this file it goes through the
                // row indexer, so the column-change events fire for it as well.
                this[this.tablePatrollingProfileGroups.DescriptionColumn] = System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class NotificationProfileGroupMembersRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed reference to the owning NotificationProfileGroupMembersDataTable. It is cached
            /// once so each property reaches its DataColumn objects without casting Table again on
            /// every access.
            /// </summary>
            private NotificationProfileGroupMembersDataTable tableNotificationProfileGroupMembers;

            /// <summary>
            /// Internal, so rows are built only within this assembly, from a DataRowBuilder.
            /// base(rb) attaches the row to its table, and that must happen before this.Table can
            /// be read on the next line.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NotificationProfileGroupMembersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast assumes the row belongs to a NotificationProfileGroupMembersDataTable.
                // A row built for any other table type would throw InvalidCastException here, at
                // construction time.
                this.tableNotificationProfileGroupMembers = ((NotificationProfileGroupMembersDataTable)(this.Table));
            }
            
            /// <summary>
            /// Unboxes the cell as DateTime. There is no DBNull guard, so the row must carry a
            /// timestamp whenever this is read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableNotificationProfileGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Group side of the membership row. This column and IDNotificationProfile below are
            /// both plain string columns, so each row pairs one group identifier with one profile
            /// identifier.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationProfileGroup {
                get {
                    return ((string)(this[this.tableNotificationProfileGroupMembers.IDNotificationProfileGroupColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroupMembers.IDNotificationProfileGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Profile side of the pair. It is read with an unguarded string cast, like the group
            /// identifier, and the row offers no IsXNull helper for it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationProfile {
                get {
                    return ((string)(this[this.tableNotificationProfileGroupMembers.IDNotificationProfileColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroupMembers.IDNotificationProfileColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class NotificationTypesRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed table reference used by every accessor of NotificationTypesRow. It is set once
            /// in the constructor and never reassigned.
            /// </summary>
            private NotificationTypesDataTable tableNotificationTypes;

            /// <summary>
            /// Same construction order as the other rows: base(rb) binds the row to its table
            /// first, and then the typed table reference is taken from that table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NotificationTypesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableNotificationTypes = ((NotificationTypesDataTable)(this.Table));
            }
            
            /// <summary>
            /// Timestamp cell, unboxed as DateTime. Reading it throws InvalidCastException if the
            /// cell holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableNotificationTypes.LastModifiedColumn]));
                }
                set {
                    this[this.tableNotificationTypes.LastModifiedColumn] = value;
                }
            }
            
            /// <summary>
            /// Read with an unguarded string cast, so the cell must hold a value whenever it is
            /// read. NotificationSettingsRow carries a column with the same name.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationType {
                get {
                    return ((string)(this[this.tableNotificationTypes.IDNotificationTypeColumn]));
                }
                set {
                    this[this.tableNotificationTypes.IDNotificationTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableNotificationTypes.NameColumn]));
                }
                set {
                    this[this.tableNotificationTypes.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// All four columns of this row are read without DBNull handling, and the row has no
            /// IsXNull helpers, so every cell is expected to be filled.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PageName {
                get {
                    return ((string)(this[this.tableNotificationTypes.PageNameColumn]));
                }
                set {
                    this[this.tableNotificationTypes.PageNameColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class NotificationProfileGroupsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Cached NotificationProfileGroupsDataTable used to resolve the ten or so columns of
            /// this row. Its layout mirrors PatrollingProfileGroupsRow, with an extra LastModified
            /// and an explicit group identifier.
            /// </summary>
            private NotificationProfileGroupsDataTable tableNotificationProfileGroups;

            /// <summary>
            /// Binds to the table through base(rb) before the typed cast below reads this.Table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NotificationProfileGroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableNotificationProfileGroups = ((NotificationProfileGroupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    // Unguarded DateTime unbox. Unlike the parent identifier and Description, this
                    // column has no null test in the row.
                    return ((System.DateTime)(this[this.tableNotificationProfileGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroups.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationProfileGroup {
                get {
                    // The row's own identifier, read as a plain string. The parent column below
                    // holds a value of the same kind but may be DBNull.
                    return ((string)(this[this.tableNotificationProfileGroups.IDNotificationProfileGroupColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroups.IDNotificationProfileGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Nullable parent reference. Check IsIDParentNotificationProfileGroupNull first,
            /// because the getter throws StrongTypingException when the cell holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentNotificationProfileGroup {
                get {
                    try {
                        return ((string)(this[this.tableNotificationProfileGroups.IDParentNotificationProfileGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // The message literal is split across two source lines only for width.
                        // Concatenated, it reads as a single sentence ending in "is DBNull.".
                        throw new global::System.Data.StrongTypingException("The value for column \'IDParentNotificationProfileGroup\' in table \'NotificationProfileGroups\' is DBNu" +
                                "ll.", e);
                    }
                }
                set {
                    this[this.tableNotificationProfileGroups.IDParentNotificationProfileGroupColumn] = value;
                }
            }
            
            /// <summary>
            /// Name uses a direct cast with no DBNull wrapping, the same as Name in
            /// PatrollingProfileGroupsRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableNotificationProfileGroups.NameColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroups.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        // Guarded read. InvalidCastException from a DBNull cell is caught and
                        // replaced by the StrongTypingException below.
                        return ((string)(this[this.tableNotificationProfileGroups.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'NotificationProfileGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNotificationProfileGroups.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// The three bool flags of this row match those of PatrollingProfileGroupsRow and use
            /// the same unboxing reads and indexer writes.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableNotificationProfileGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroups.BuiltInColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                // The cell must hold a boxed Boolean. A DBNull here throws InvalidCastException
                // directly from the unbox.
                get {
                    return ((bool)(this[this.tableNotificationProfileGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroups.AutoInsertNewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableNotificationProfileGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableNotificationProfileGroups.IsUserControlledColumn] = value;
                }
            }
            
            /// <summary>
            /// DataRow.IsNull check on the parent column. It is the safe way to tell a group
            /// without a parent value from one that has one.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentNotificationProfileGroupNull() {
                return this.IsNull(this.tableNotificationProfileGroups.IDParentNotificationProfileGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentNotificationProfileGroupNull() {
                // Puts DBNull into the parent cell. Later reads of
                // IDParentNotificationProfileGroup throw until a string is assigned again.
                this[this.tableNotificationProfileGroups.IDParentNotificationProfileGroupColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                // Returns true for a DBNull Description, letting callers skip the getter's
                // StrongTypingException.
                return this.IsNull(this.tableNotificationProfileGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Clears Description to DBNull through the row indexer, raising the same
                // column-change events as a normal assignment.
                this[this.tableNotificationProfileGroups.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class NotificationProfilesRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed reference to NotificationProfilesDataTable, set by the constructor and used by
            /// every property and null helper below.
            /// </summary>
            private NotificationProfilesDataTable tableNotificationProfiles;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NotificationProfilesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Cast of the row's Table to the typed table. It succeeds only when the
                // DataRowBuilder came from a NotificationProfilesDataTable.
                this.tableNotificationProfiles = ((NotificationProfilesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    // DateTime unbox with no DBNull guard.
                    return ((System.DateTime)(this[this.tableNotificationProfiles.LastModifiedColumn]));
                }
                set {
                    this[this.tableNotificationProfiles.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationProfile {
                get {
                    // Profile identifier, stored as a string. NotificationProfileGroupMembersRow
                    // and NotificationSettingsRow each carry a column with this name.
                    return ((string)(this[this.tableNotificationProfiles.IDNotificationProfileColumn]));
                }
                set {
                    this[this.tableNotificationProfiles.IDNotificationProfileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    // Direct string cast. Name has no null helper in this row, so it is expected
                    // to be filled.
                    return ((string)(this[this.tableNotificationProfiles.NameColumn]));
                }
                set {
                    this[this.tableNotificationProfiles.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// The only column of this row with DBNull support, through IsDescriptionNull and
            /// SetDescriptionNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        // A DBNull cell makes this cast throw InvalidCastException, which is
                        // caught and rethrown as StrongTypingException.
                        return ((string)(this[this.tableNotificationProfiles.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'NotificationProfiles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNotificationProfiles.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                // Tests Description for DBNull on the column itself, without calling the getter.
                return this.IsNull(this.tableNotificationProfiles.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Writes Convert.DBNull, which equals DBNull.Value. Afterwards IsDescriptionNull
                // returns true.
                this[this.tableNotificationProfiles.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class NotificationSettingsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed NotificationSettingsDataTable reference, captured once at construction.
            /// </summary>
            private NotificationSettingsDataTable tableNotificationSettings;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NotificationSettingsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Requires the row's table to be a NotificationSettingsDataTable. Otherwise the
                // cast throws when the row is created.
                this.tableNotificationSettings = ((NotificationSettingsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    // Unguarded DateTime read. DBNull here raises InvalidCastException.
                    return ((System.DateTime)(this[this.tableNotificationSettings.LastModifiedColumn]));
                }
                set {
                    this[this.tableNotificationSettings.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationSetting {
                get {
                    // String identifier of this settings row, read with a direct cast.
                    return ((string)(this[this.tableNotificationSettings.IDNotificationSettingColumn]));
                }
                set {
                    this[this.tableNotificationSettings.IDNotificationSettingColumn] = value;
                }
            }
            
            /// <summary>
            /// The only nullable column in this row. Reading it while it holds DBNull throws
            /// StrongTypingException, so test IsSettingsNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Settings {
                get {
                    try {
                        // The cast fails only for a non-string value such as DBNull.Value. That
                        // InvalidCastException is what the catch converts.
                        return ((string)(this[this.tableNotificationSettings.SettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // The message names the NotificationSettings table, telling this error
                        // apart from the Settings error in DevicesRow.
                        throw new global::System.Data.StrongTypingException("The value for column \'Settings\' in table \'NotificationSettings\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNotificationSettings.SettingsColumn] = value;
                }
            }
            
            /// <summary>
            /// This row holds IDNotificationType and IDNotificationProfile as plain strings, so
            /// each settings row pairs one type identifier with one profile identifier alongside
            /// its Settings text.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationType {
                get {
                    return ((string)(this[this.tableNotificationSettings.IDNotificationTypeColumn]));
                }
                set {
                    this[this.tableNotificationSettings.IDNotificationTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDNotificationProfile {
                get {
                    // Direct string cast with no null helper, so the cell must hold a value when
                    // read.
                    return ((string)(this[this.tableNotificationSettings.IDNotificationProfileColumn]));
                }
                set {
                    this[this.tableNotificationSettings.IDNotificationProfileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSettingsNull() {
                // DataRow.IsNull on SettingsColumn. It returns true after SetSettingsNull or when
                // the cell was never filled with a value.
                return this.IsNull(this.tableNotificationSettings.SettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSettingsNull() {
                // Stores DBNull in Settings. The typed getter throws until a string is assigned
                // again.
                this[this.tableNotificationSettings.SettingsColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ArchiveDatabasesRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed ArchiveDatabasesDataTable used to resolve this row's columns.
            /// </summary>
            private ArchiveDatabasesDataTable tableArchiveDatabases;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ArchiveDatabasesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Binds the typed table reference after base(rb) has attached the row.
                this.tableArchiveDatabases = ((ArchiveDatabasesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    // DateTime unbox. No DBNull guard exists for this column.
                    return ((System.DateTime)(this[this.tableArchiveDatabases.LastModifiedColumn]));
                }
                set {
                    this[this.tableArchiveDatabases.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDArchiveDatabase {
                get {
                    // The archive database's own identifier. DevicesRow carries a column with the
                    // same name.
                    return ((string)(this[this.tableArchiveDatabases.IDArchiveDatabaseColumn]));
                }
                set {
                    this[this.tableArchiveDatabases.IDArchiveDatabaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRecorder {
                get {
                    // Plain string column read without DBNull handling.
                    return ((string)(this[this.tableArchiveDatabases.IDRecorderColumn]));
                }
                set {
                    this[this.tableArchiveDatabases.IDRecorderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    // Direct string cast, expected to be filled whenever it is read.
                    return ((string)(this[this.tableArchiveDatabases.NameColumn]));
                }
                set {
                    this[this.tableArchiveDatabases.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    // Guarded read. A DBNull cell produces the StrongTypingException below instead
                    // of a raw cast error.
                    try {
                        return ((string)(this[this.tableArchiveDatabases.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'ArchiveDatabases\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableArchiveDatabases.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// Unlike Description, Definition has no DBNull guard and no null helper, so a DBNull
            /// here surfaces as InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Definition {
                get {
                    return ((string)(this[this.tableArchiveDatabases.DefinitionColumn]));
                }
                set {
                    this[this.tableArchiveDatabases.DefinitionColumn] = value;
                }
            }
            
            /// <summary>
            /// Bool unbox of the IsDefault cell. The row itself does nothing to limit how many rows
            /// hold true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefault {
                get {
                    return ((bool)(this[this.tableArchiveDatabases.IsDefaultColumn]));
                }
                set {
                    this[this.tableArchiveDatabases.IsDefaultColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                // Null test for Description only. It is the one column of this row with such a
                // helper.
                return this.IsNull(this.tableArchiveDatabases.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Sets Description to DBNull through the indexer, so the change is recorded
                // against the row like any other edit.
                this[this.tableArchiveDatabases.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RecorderPluginDeviceRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed RecorderPluginDeviceDataTable reference. None of the columns reached through
            /// it in this row has a null helper.
            /// </summary>
            private RecorderPluginDeviceDataTable tableRecorderPluginDevice;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RecorderPluginDeviceRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast requires the row to belong to a RecorderPluginDeviceDataTable. It runs
                // once, at construction.
                this.tableRecorderPluginDevice = ((RecorderPluginDeviceDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    // Unguarded DateTime read of the modification timestamp.
                    return ((System.DateTime)(this[this.tableRecorderPluginDevice.LastModifiedColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDDevice {
                get {
                    // Device identifier as a string. DevicesRow has a column with the same name.
                    return ((string)(this[this.tableRecorderPluginDevice.IDDeviceColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.IDDeviceColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes the cell as int. The setter boxes an int, and reading a DBNull cell throws
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProcessOrder {
                get {
                    return ((int)(this[this.tableRecorderPluginDevice.ProcessOrderColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.ProcessOrderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRecorderPlugin {
                get {
                    // Plain string column with a direct cast and no DBNull guard.
                    return ((string)(this[this.tableRecorderPluginDevice.IDRecorderPluginColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.IDRecorderPluginColumn] = value;
                }
            }
            
            /// <summary>
            /// Unlike the Settings columns of NotificationSettingsRow and DevicesRow, this one has
            /// no null test and no StrongTypingException wrapping.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Settings {
                get {
                    return ((string)(this[this.tableRecorderPluginDevice.SettingsColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.SettingsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UISettings {
                // Direct string cast. A DBNull cell throws InvalidCastException.
                get {
                    return ((string)(this[this.tableRecorderPluginDevice.UISettingsColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.UISettingsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Definition {
                // Unguarded string read, like the other text columns of this row.
                get {
                    return ((string)(this[this.tableRecorderPluginDevice.DefinitionColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.DefinitionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Enabled {
                // Bool unbox. The cell must hold a Boolean when read.
                get {
                    return ((bool)(this[this.tableRecorderPluginDevice.EnabledColumn]));
                }
                set {
                    this[this.tableRecorderPluginDevice.EnabledColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DevicesRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed DevicesDataTable reference, the widest table in this file. Every property and
            /// null helper of DevicesRow resolves its column through it.
            /// </summary>
            private DevicesDataTable tableDevices;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DevicesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Taken from this.Table after base(rb) has attached the row. A table of another
                // type throws InvalidCastException here.
                this.tableDevices = ((DevicesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    // DateTime unbox with no DBNull guard.
                    return ((System.DateTime)(this[this.tableDevices.LastModifiedColumn]));
                }
                set {
                    this[this.tableDevices.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDDevice {
                get {
                    // The device's own identifier, read as a plain string.
                    return ((string)(this[this.tableDevices.IDDeviceColumn]));
                }
                set {
                    this[this.tableDevices.IDDeviceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDHardware {
                get {
                    // Hardware identifier, read with an unguarded cast.
                    return ((string)(this[this.tableDevices.IDHardwareColumn]));
                }
                set {
                    this[this.tableDevices.IDHardwareColumn] = value;
                }
            }
            
            /// <summary>
            /// IDMediaDatabase and IDArchiveDatabase are both plain string columns, so each device
            /// row references one media database identifier and one archive database identifier.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDMediaDatabase {
                get {
                    return ((string)(this[this.tableDevices.IDMediaDatabaseColumn]));
                }
                set {
                    this[this.tableDevices.IDMediaDatabaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDArchiveDatabase {
                get {
                    // Direct string cast. This column has no null helper.
                    return ((string)(this[this.tableDevices.IDArchiveDatabaseColumn]));
                }
                set {
                    this[this.tableDevices.IDArchiveDatabaseColumn] = value;
                }
            }
            
            /// <summary>
            /// Bool unbox of the archive flag. It is stored independently of IDArchiveDatabase, and
            /// setting one does not change the other.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ArchiveEnabled {
                get {
                    return ((bool)(this[this.tableDevices.ArchiveEnabledColumn]));
                }
                set {
                    this[this.tableDevices.ArchiveEnabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    // Direct string cast. The cell must hold a value when read.
                    return ((string)(this[this.tableDevices.NameColumn]));
                }
                set {
                    this[this.tableDevices.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// The first of four nullable text columns in this row, together with Settings, Presets
            /// and DbSettings. Each has an IsXNull and SetXNull pair.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        // The cast throws InvalidCastException for DBNull, and the catch turns it
                        // into a StrongTypingException naming the Devices table.
                        return ((string)(this[this.tableDevices.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Devices\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevices.DescriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// Location is read with a direct cast and has no null helper, unlike Description.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Location {
                get {
                    return ((string)(this[this.tableDevices.LocationColumn]));
                }
                set {
                    this[this.tableDevices.LocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceType {
                get {
                    // Plain string read. The row does not check the value against any list of
                    // types.
                    return ((string)(this[this.tableDevices.DeviceTypeColumn]));
                }
                set {
                    this[this.tableDevices.DeviceTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Locked {
                get {
                    // Bool unbox. Locked and Enabled below are separate cells, each changed only
                    // by its own setter.
                    return ((bool)(this[this.tableDevices.LockedColumn]));
                }
                set {
                    this[this.tableDevices.LockedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Enabled {
                get {
                    // Bool unbox of the Enabled cell. DBNull throws InvalidCastException.
                    return ((bool)(this[this.tableDevices.EnabledColumn]));
                }
                set {
                    this[this.tableDevices.EnabledColumn] = value;
                }
            }
            
            /// <summary>
            /// Nullable text column. Check IsSettingsNull first, because a DBNull cell makes this
            /// getter throw StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Settings {
                get {
                    try {
                        return ((string)(this[this.tableDevices.SettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Settings\' in table \'Devices\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevices.SettingsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Presets {
                get {
                    try {
                        // Guarded cast. Reading Presets while it holds DBNull raises the
                        // StrongTypingException below.
                        return ((string)(this[this.tableDevices.PresetsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Presets\' in table \'Devices\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevices.PresetsColumn] = value;
                }
            }
            
            /// <summary>
            /// Bool unbox of DbEnabled. It has no null test, unlike its companion DbSettings.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool DbEnabled {
                get {
                    return ((bool)(this[this.tableDevices.DbEnabledColumn]));
                }
                set {
                    this[this.tableDevices.DbEnabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DbSettings {
                get {
                    try {
                        // Same guarded pattern. The caught InvalidCastException becomes the inner
                        // exception of the StrongTypingException below.
                        return ((string)(this[this.tableDevices.DbSettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DbSettings\' in table \'Devices\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevices.DbSettingsColumn] = value;
                }
            }
            
            /// <summary>
            /// Shortcut is a plain string column with no DBNull handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Shortcut {
                get {
                    return ((string)(this[this.tableDevices.ShortcutColumn]));
                }
                set {
                    this[this.tableDevices.ShortcutColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                // Null test for Description. The three methods that follow repeat the pattern for
                // Settings, Presets and DbSettings.
                return this.IsNull(this.tableDevices.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                // Writes DBNull into Description through the row indexer.
                this[this.tableDevices.DescriptionColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSettingsNull() {
                // True when Settings holds DBNull. Use it before reading the Settings property.
                return this.IsNull(this.tableDevices.SettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSettingsNull() {
                // Clears Settings to DBNull. The getter throws until a new string is assigned.
                this[this.tableDevices.SettingsColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPresetsNull() {
                // True when Presets holds DBNull.
                return this.IsNull(this.tableDevices.PresetsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPresetsNull() {
                // Stores DBNull in Presets through the indexer.
                this[this.tableDevices.PresetsColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDbSettingsNull() {
                // True when DbSettings holds DBNull. It does not look at DbEnabled.
                return this.IsNull(this.tableDevices.DbSettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDbSettingsNull() {
                // Clears DbSettings to DBNull. DbEnabled keeps its value.
                this[this.tableDevices.DbSettingsColumn] = System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CustomSettingsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed CustomSettingsDataTable reference, captured in the constructor.
            /// </summary>
            private CustomSettingsDataTable tableCustomSettings;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CustomSettingsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Requires the row to belong to a CustomSettingsDataTable. Otherwise construction
                // fails with InvalidCastException.
                this.tableCustomSettings = ((CustomSettingsDataTable)(this.Table));
            }
            
            /// <summary>
            /// CustomSettingsRow has two DateTime columns, LastModified and ModifiedDate. They are
            /// independent cells, and setting one does not touch the other.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableCustomSettings.LastModifiedColumn]));
                }
                set {
                    this[this.tableCustomSettings.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDCustomSetting {
                get {
                    // Identifier of the custom setting, read as a plain string.
                    return ((string)(this[this.tableCustomSettings.IDCustomSettingColumn]));
                }
                set {
                    this[this.tableCustomSettings.IDCustomSettingColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OwnerSID {
                // Owner column, read with an unguarded string cast.
                get {
                    return ((string)(this[this.tableCustomSettings.OwnerSIDColumn]));
                }
                set {
                    this[this.tableCustomSettings.OwnerSIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes the cell as int, so the cell must hold an Int32. The row does not interpret
            /// the number.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataVersion {
                get {
                    return ((int)(this[this.tableCustomSettings.DataVersionColumn]));
                }
                set {
                    this[this.tableCustomSettings.DataVersionColumn] = value;
                }
            }
            
            /// <summary>
            /// Holds the setting payload as a string. No XML parsing or validation happens in this
            /// accessor.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SettingDataXml {
                get {
                    return ((string)(this[this.tableCustomSettings.SettingDataXmlColumn]));
                }
                set {
                    this[this.tableCustomSettings.SettingDataXmlColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime ModifiedDate {
                get {
                    // Second timestamp of the row, unboxed as DateTime. A DBNull cell throws
                    // InvalidCastException.
                    return ((System.DateTime)(this[this.tableCustomSettings.ModifiedDateColumn]));
                }
                set {
                    this[this.tableCustomSettings.ModifiedDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ModifiedUser {
                get {
                    // Plain string column, read without DBNull handling.
                    return ((string)(this[this.tableCustomSettings.ModifiedUserColumn]));
                }
                set {
                    this[this.tableCustomSettings.ModifiedUserColumn] = value;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RecordersRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// The row the event refers to, kept exactly as passed to the constructor.
            /// </summary>
            private RecordersRow eventRow;

            /// <summary>
            /// The DataRowAction describing what happened to the row, such as Add, Change or
            /// Delete.
            /// </summary>
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Stores both arguments as given, without any checks, so a null row is handed back
            /// unchanged from Row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersRowChangeEvent(RecordersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecordersRow Row {
                // Returns the same RecordersRow instance the event was built with, not a copy.
                get {
                    return this.eventRow;
                }
            }
        }
    }
}
#pragma warning restore 1591
