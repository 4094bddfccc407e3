#pragma warning disable 1591

namespace VideoOS.EventServer.Communication.Configuration {
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System;
    using VideoOS.Platform;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmDefinition", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AlarmDefinition : System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private AlarmAction[] alarmActionsField;
        
        private bool autoCloseField;

        private bool assignableToAdminsField;

        private int mapTypeField;

        private bool requireCommentOnCloseField;

        private bool requireReasonOnCloseField;
        
        private System.Guid categoryField;
        
        private string descriptionField;
        
        private VideoOS.Platform.FQID[] disablingEventsField;
        
        private EnableRule enableRuleField;
        
        private bool enabledField;
        
        private VideoOS.Platform.FQID[] enablingEventsField;
        
        private string eventTypeField;
        
        private System.Guid idField;
        
        private VideoOS.Platform.FQID[] managementTimeoutEventsField;
        
        private System.TimeSpan managementTimeoutTimeField;
        
        private string nameField;
        
        private string ownerField;
        
        private System.Guid priorityField;
        
        private VideoOS.Platform.FQID[] relatedCamerasField;
        
        private VideoOS.Platform.FQID[] sourcesField;
        
        private System.Guid timeProfileIdField;
        
        private VideoOS.Platform.FQID[] triggerEventsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlarmAction[] AlarmActions {
            get {
                return this.alarmActionsField;
            }
            set {
                this.alarmActionsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AssignableToAdmins {
            get {
                return this.assignableToAdminsField;
            }
            set {
                this.assignableToAdminsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MapType {
            get {
                return this.mapTypeField;
            }
            set {
                this.mapTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RequireCommentOnClose {
            get {
                return this.requireCommentOnCloseField;
            }
            set {
                this.requireCommentOnCloseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RequireReasonOnClose {
            get {
                return this.requireReasonOnCloseField;
            }
            set {
                this.requireReasonOnCloseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AutoClose {
            get {
                return this.autoCloseField;
            }
            set {
                this.autoCloseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] DisablingEvents {
            get {
                return this.disablingEventsField;
            }
            set {
                this.disablingEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EnableRule EnableRule {
            get {
                return this.enableRuleField;
            }
            set {
                this.enableRuleField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] EnablingEvents {
            get {
                return this.enablingEventsField;
            }
            set {
                this.enablingEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EventType {
            get {
                return this.eventTypeField;
            }
            set {
                this.eventTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] ManagementTimeoutEvents {
            get {
                return this.managementTimeoutEventsField;
            }
            set {
                this.managementTimeoutEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ManagementTimeoutTime {
            get {
                return this.managementTimeoutTimeField;
            }
            set {
                this.managementTimeoutTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] RelatedCameras {
            get {
                return this.relatedCamerasField;
            }
            set {
                this.relatedCamerasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] Sources {
            get {
                return this.sourcesField;
            }
            set {
                this.sourcesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TimeProfileId {
            get {
                return this.timeProfileIdField;
            }
            set {
                this.timeProfileIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.FQID[] TriggerEvents {
            get {
                return this.triggerEventsField;
            }
            set {
                this.triggerEventsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmAction", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AlarmAction : System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid actionTypeField;
        
        private string dataField;
        
        private System.Guid idField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ActionType {
            get {
                return this.actionTypeField;
            }
            set {
                this.actionTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
#pragma warning restore 1591
