namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MetadataDeviceGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo {
        
        private MetadataDeviceGroupInfo[] MetadataDeviceGroupsField;
        
        private System.Guid[] MetadataDevicesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups {
            get {
                return this.MetadataDeviceGroupsField;
            }
            set {
                this.MetadataDeviceGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] MetadataDevices {
            get {
                return this.MetadataDevicesField;
            }
            set {
                this.MetadataDevicesField = value;
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo.MetadataDeviceGroups {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] g = this.MetadataDeviceGroups;
                return g;
            }
            set {
                this.MetadataDeviceGroups = ((MetadataDeviceGroupInfo[])(value));
            }
        }
    }
}
