namespace VideoOS.Platform.SDK.Proxy.Server 
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class CustomSettingInfo : VideoOS.Platform.SDK.Interface.ICustomSettingInfo {
        
        private System.Guid idField;
        
        private System.DateTime lastModifiedTimeField;
        
        private string lastModifiedUserField;
        
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public System.DateTime LastModifiedTime {
            get {
                return this.lastModifiedTimeField;
            }
            set {
                this.lastModifiedTimeField = value;
            }
        }
        
        public string LastModifiedUser {
            get {
                return this.lastModifiedUserField;
            }
            set {
                this.lastModifiedUserField = value;
            }
        }
    }
}
