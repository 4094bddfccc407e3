namespace VideoOS.Common.Proxy.Server.WCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    public class MarkedData : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IMarkedData {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime CreatedField;
        
        private string DescriptionField;
        
        private System.Guid[] DeviceIdsField;
        
        private System.DateTime EndTimeField;
        
        private string HeaderField;
        
        private System.Guid IdField;
        
        private System.DateTime LastModifiedField;
        
        private string ReferenceField;
        
        private System.DateTime RetentionExpireField;
        
        private RetentionOption RetentionOptionField;
        
        private long RetentionSizeField;
        
        private System.DateTime StartTimeField;
        
        private System.DateTime TagTimeField;
        
        private bool UseRetentionField;
        
        private string UserField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Created {
            get {
                return this.CreatedField;
            }
            set {
                this.CreatedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds {
            get {
                return this.DeviceIdsField;
            }
            set {
                this.DeviceIdsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime {
            get {
                return this.EndTimeField;
            }
            set {
                this.EndTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header {
            get {
                return this.HeaderField;
            }
            set {
                this.HeaderField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference {
            get {
                return this.ReferenceField;
            }
            set {
                this.ReferenceField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RetentionExpire {
            get {
                return this.RetentionExpireField;
            }
            set {
                this.RetentionExpireField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOption RetentionOption {
            get {
                return this.RetentionOptionField;
            }
            set {
                this.RetentionOptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long RetentionSize {
            get {
                return this.RetentionSizeField;
            }
            set {
                this.RetentionSizeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime {
            get {
                return this.StartTimeField;
            }
            set {
                this.StartTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TagTime {
            get {
                return this.TagTimeField;
            }
            set {
                this.TagTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseRetention {
            get {
                return this.UseRetentionField;
            }
            set {
                this.UseRetentionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User {
            get {
                return this.UserField;
            }
            set {
                this.UserField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IRetentionOption VideoOS.Platform.SDK.Interface.IMarkedData.RetentionOption
        {
            get { return RetentionOption; }
            set { RetentionOption = (RetentionOption) value; }
        }
    }
}
