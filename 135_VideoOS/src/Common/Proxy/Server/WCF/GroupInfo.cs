namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EventTypeGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerGroupInfo))]
    public class GroupInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DescriptionField;
        
        private System.Guid GroupIdField;
        
        private string NameField;
        
        /// <summary>
        /// Provides access to data that is not explicitly defined in the type defining this property and therefore would otherwise be lost during the serialization roundtrip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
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
        public System.Guid GroupId {
            get {
                return this.GroupIdField;
            }
            set {
                this.GroupIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
    }
}
