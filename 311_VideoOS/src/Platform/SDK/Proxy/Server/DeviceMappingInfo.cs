namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class DeviceMappingInfo : VideoOS.Platform.SDK.Interface.IDeviceMappingInfo {
        
        private System.Guid deviceAField;
        
        private System.Guid deviceBField;
        
        public System.Guid DeviceA {
            get {
                return this.deviceAField;
            }
            set {
                this.deviceAField = value;
            }
        }
        
        public System.Guid DeviceB {
            get {
                return this.deviceBField;
            }
            set {
                this.deviceBField = value;
            }
        }
    }
}
