namespace VideoOS.Shared.Configuration.DataSet {
    using System;
    using System.Data;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Diagnostics;
    
    
    public partial class ConfigurationDataSet : DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class HardwareGroupsRow : DataRow {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableHardwareGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableHardwareGroups.IsUserControlledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentHardwareGroupNull() {
                return this.IsNull(this.tableHardwareGroups.IDParentHardwareGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentHardwareGroupNull() {
                this[this.tableHardwareGroups.IDParentHardwareGroupColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableHardwareGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableHardwareGroups.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RuleActionsRow : DataRow {
            private RuleActionsDataTable tableRuleActions;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RuleActionsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableRuleActions = ((RuleActionsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRuleActions.LastModifiedColumn]));
                }
                set {
                    this[this.tableRuleActions.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRuleAction {
                get {
                    return ((string)(this[this.tableRuleActions.IDRuleActionColumn]));
                }
                set {
                    this[this.tableRuleActions.IDRuleActionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClassName {
                get {
                    return ((string)(this[this.tableRuleActions.ClassNameColumn]));
                }
                set {
                    this[this.tableRuleActions.ClassNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AssemblyFile {
                get {
                    try {
                        return ((string)(this[this.tableRuleActions.AssemblyFileColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'AssemblyFile\' in table \'RuleActions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRuleActions.AssemblyFileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAssemblyFileNull() {
                return this.IsNull(this.tableRuleActions.AssemblyFileColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAssemblyFileNull() {
                this[this.tableRuleActions.AssemblyFileColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SystemSettingsRow : DataRow {
            private SystemSettingsDataTable tableSystemSettings;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SystemSettingsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableSystemSettings = ((SystemSettingsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableSystemSettings.LastModifiedColumn]));
                }
                set {
                    this[this.tableSystemSettings.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDSystemSetting {
                get {
                    return ((string)(this[this.tableSystemSettings.IDSystemSettingColumn]));
                }
                set {
                    this[this.tableSystemSettings.IDSystemSettingColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableSystemSettings.NameColumn]));
                }
                set {
                    this[this.tableSystemSettings.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Setting {
                get {
                    return ((string)(this[this.tableSystemSettings.SettingColumn]));
                }
                set {
                    this[this.tableSystemSettings.SettingColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TimeProfileGroupMembersRow : DataRow {
            private TimeProfileGroupMembersDataTable tableTimeProfileGroupMembers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TimeProfileGroupMembersRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableTimeProfileGroupMembers = ((TimeProfileGroupMembersDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableTimeProfileGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableTimeProfileGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDTimeProfileGroup {
                get {
                    return ((string)(this[this.tableTimeProfileGroupMembers.IDTimeProfileGroupColumn]));
                }
                set {
                    this[this.tableTimeProfileGroupMembers.IDTimeProfileGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDTimeProfile {
                get {
                    return ((string)(this[this.tableTimeProfileGroupMembers.IDTimeProfileColumn]));
                }
                set {
                    this[this.tableTimeProfileGroupMembers.IDTimeProfileColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TimeProfilesRow : DataRow {
            private TimeProfilesDataTable tableTimeProfiles;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TimeProfilesRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableTimeProfiles = ((TimeProfilesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableTimeProfiles.LastModifiedColumn]));
                }
                set {
                    this[this.tableTimeProfiles.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDTimeProfile {
                get {
                    return ((string)(this[this.tableTimeProfiles.IDTimeProfileColumn]));
                }
                set {
                    this[this.tableTimeProfiles.IDTimeProfileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableTimeProfiles.NameColumn]));
                }
                set {
                    this[this.tableTimeProfiles.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    return ((string)(this[this.tableTimeProfiles.DescriptionColumn]));
                }
                set {
                    this[this.tableTimeProfiles.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Definition {
                get {
                    return ((string)(this[this.tableTimeProfiles.DefinitionColumn]));
                }
                set {
                    this[this.tableTimeProfiles.DefinitionColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TimeProfileGroupsRow : DataRow {
            private TimeProfileGroupsDataTable tableTimeProfileGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TimeProfileGroupsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableTimeProfileGroups = ((TimeProfileGroupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableTimeProfileGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableTimeProfileGroups.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDTimeProfileGroup {
                get {
                    return ((string)(this[this.tableTimeProfileGroups.IDTimeProfileGroupColumn]));
                }
                set {
                    this[this.tableTimeProfileGroups.IDTimeProfileGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentTimeProfileGroup {
                get {
                    try {
                        return ((string)(this[this.tableTimeProfileGroups.IDParentTimeProfileGroupColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'IDParentTimeProfileGroup\' in table \'TimeProfileGroups\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableTimeProfileGroups.IDParentTimeProfileGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableTimeProfileGroups.NameColumn]));
                }
                set {
                    this[this.tableTimeProfileGroups.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableTimeProfileGroups.DescriptionColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Description\' in table \'TimeProfileGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTimeProfileGroups.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableTimeProfileGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableTimeProfileGroups.BuiltInColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableTimeProfileGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableTimeProfileGroups.AutoInsertNewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableTimeProfileGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableTimeProfileGroups.IsUserControlledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentTimeProfileGroupNull() {
                return this.IsNull(this.tableTimeProfileGroups.IDParentTimeProfileGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentTimeProfileGroupNull() {
                this[this.tableTimeProfileGroups.IDParentTimeProfileGroupColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableTimeProfileGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableTimeProfileGroups.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RuleGroupMembersRow : DataRow {
            private RuleGroupMembersDataTable tableRuleGroupMembers;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RuleGroupMembersRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableRuleGroupMembers = ((RuleGroupMembersDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRuleGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableRuleGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRuleGroup {
                get {
                    return ((string)(this[this.tableRuleGroupMembers.IDRuleGroupColumn]));
                }
                set {
                    this[this.tableRuleGroupMembers.IDRuleGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRule {
                get {
                    return ((string)(this[this.tableRuleGroupMembers.IDRuleColumn]));
                }
                set {
                    this[this.tableRuleGroupMembers.IDRuleColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RulesRow : DataRow {
            private RulesDataTable tableRules;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RulesRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableRules = ((RulesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRules.LastModifiedColumn]));
                }
                set {
                    this[this.tableRules.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRule {
                get {
                    return ((string)(this[this.tableRules.IDRuleColumn]));
                }
                set {
                    this[this.tableRules.IDRuleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableRules.NameColumn]));
                }
                set {
                    this[this.tableRules.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    return ((string)(this[this.tableRules.DescriptionColumn]));
                }
                set {
                    this[this.tableRules.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Definition {
                get {
                    return ((string)(this[this.tableRules.DefinitionColumn]));
                }
                set {
                    this[this.tableRules.DefinitionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Enabled {
                get {
                    return ((bool)(this[this.tableRules.EnabledColumn]));
                }
                set {
                    this[this.tableRules.EnabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    return ((int)(this[this.tableRules.PriorityColumn]));
                }
                set {
                    this[this.tableRules.PriorityColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RuleGroupsRow : DataRow {
            private RuleGroupsDataTable tableRuleGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RuleGroupsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableRuleGroups = ((RuleGroupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRuleGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableRuleGroups.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRuleGroup {
                get {
                    return ((string)(this[this.tableRuleGroups.IDRuleGroupColumn]));
                }
                set {
                    this[this.tableRuleGroups.IDRuleGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentRuleGroup {
                get {
                    try {
                        return ((string)(this[this.tableRuleGroups.IDParentRuleGroupColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'IDParentRuleGroup\' in table \'RuleGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRuleGroups.IDParentRuleGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableRuleGroups.NameColumn]));
                }
                set {
                    this[this.tableRuleGroups.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableRuleGroups.DescriptionColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Description\' in table \'RuleGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRuleGroups.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableRuleGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableRuleGroups.BuiltInColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableRuleGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableRuleGroups.AutoInsertNewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableRuleGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableRuleGroups.IsUserControlledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentRuleGroupNull() {
                return this.IsNull(this.tableRuleGroups.IDParentRuleGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentRuleGroupNull() {
                this[this.tableRuleGroups.IDParentRuleGroupColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableRuleGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableRuleGroups.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RecorderGroupMembersRow : DataRow {
            private RecorderGroupMembersDataTable tableRecorderGroupMembers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RecorderGroupMembersRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableRecorderGroupMembers = ((RecorderGroupMembersDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRecorderGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tableRecorderGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRecorderGroup {
                get {
                    return ((string)(this[this.tableRecorderGroupMembers.IDRecorderGroupColumn]));
                }
                set {
                    this[this.tableRecorderGroupMembers.IDRecorderGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRecorder {
                get {
                    return ((string)(this[this.tableRecorderGroupMembers.IDRecorderColumn]));
                }
                set {
                    this[this.tableRecorderGroupMembers.IDRecorderColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RecorderGroupsRow : DataRow {
            private RecorderGroupsDataTable tableRecorderGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RecorderGroupsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableRecorderGroups = ((RecorderGroupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tableRecorderGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tableRecorderGroups.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDRecorderGroup {
                get {
                    return ((string)(this[this.tableRecorderGroups.IDRecorderGroupColumn]));
                }
                set {
                    this[this.tableRecorderGroups.IDRecorderGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDParentRecorderGroup {
                get {
                    try {
                        return ((string)(this[this.tableRecorderGroups.IDParentRecorderGroupColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'IDParentRecorderGroup\' in table \'RecorderGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecorderGroups.IDParentRecorderGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableRecorderGroups.NameColumn]));
                }
                set {
                    this[this.tableRecorderGroups.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableRecorderGroups.DescriptionColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Description\' in table \'RecorderGroups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecorderGroups.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BuiltIn {
                get {
                    return ((bool)(this[this.tableRecorderGroups.BuiltInColumn]));
                }
                set {
                    this[this.tableRecorderGroups.BuiltInColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoInsertNew {
                get {
                    return ((bool)(this[this.tableRecorderGroups.AutoInsertNewColumn]));
                }
                set {
                    this[this.tableRecorderGroups.AutoInsertNewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserControlled {
                get {
                    return ((bool)(this[this.tableRecorderGroups.IsUserControlledColumn]));
                }
                set {
                    this[this.tableRecorderGroups.IsUserControlledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDParentRecorderGroupNull() {
                return this.IsNull(this.tableRecorderGroups.IDParentRecorderGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDParentRecorderGroupNull() {
                this[this.tableRecorderGroups.IDParentRecorderGroupColumn] = System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableRecorderGroups.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableRecorderGroups.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PatrollingProfileGroupMembersRow : DataRow {
            private PatrollingProfileGroupMembersDataTable tablePatrollingProfileGroupMembers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PatrollingProfileGroupMembersRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tablePatrollingProfileGroupMembers = ((PatrollingProfileGroupMembersDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tablePatrollingProfileGroupMembers.LastModifiedColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroupMembers.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDPatrollingProfileGroup {
                get {
                    return ((string)(this[this.tablePatrollingProfileGroupMembers.IDPatrollingProfileGroupColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroupMembers.IDPatrollingProfileGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDPatrollingProfile {
                get {
                    return ((string)(this[this.tablePatrollingProfileGroupMembers.IDPatrollingProfileColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroupMembers.IDPatrollingProfileColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PatrollingProfilesRow : DataRow {
            private PatrollingProfilesDataTable tablePatrollingProfiles;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PatrollingProfilesRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tablePatrollingProfiles = ((PatrollingProfilesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tablePatrollingProfiles.LastModifiedColumn]));
                }
                set {
                    this[this.tablePatrollingProfiles.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDPatrollingProfile {
                get {
                    return ((string)(this[this.tablePatrollingProfiles.IDPatrollingProfileColumn]));
                }
                set {
                    this[this.tablePatrollingProfiles.IDPatrollingProfileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDDevice {
                get {
                    return ((string)(this[this.tablePatrollingProfiles.IDDeviceColumn]));
                }
                set {
                    this[this.tablePatrollingProfiles.IDDeviceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tablePatrollingProfiles.NameColumn]));
                }
                set {
                    this[this.tablePatrollingProfiles.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tablePatrollingProfiles.DescriptionColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Description\' in table \'PatrollingProfiles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePatrollingProfiles.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Definition {
                get {
                    return ((string)(this[this.tablePatrollingProfiles.DefinitionColumn]));
                }
                set {
                    this[this.tablePatrollingProfiles.DefinitionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tablePatrollingProfiles.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tablePatrollingProfiles.DescriptionColumn] = System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PatrollingProfileGroupsRow : DataRow {
            private PatrollingProfileGroupsDataTable tablePatrollingProfileGroups;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PatrollingProfileGroupsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tablePatrollingProfileGroups = ((PatrollingProfileGroupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastModified {
                get {
                    return ((System.DateTime)(this[this.tablePatrollingProfileGroups.LastModifiedColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroups.LastModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IDPatrollingProfileGroup {
                get {
                    return ((string)(this[this.tablePatrollingProfileGroups.IDPatrollingProfileGroupColumn]));
                }
                set {
                    this[this.tablePatrollingProfileGroups.IDPatrollingProfileGroupColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
