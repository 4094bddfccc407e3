namespace VideoOS.Platform.SDK.Proxy.Server 
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class CustomSettingData : VideoOS.Platform.SDK.Interface.ICustomSettingData {
        
        private int dataVersionField;
        
        private System.Xml.XmlNode customSettingDataXmlField;
        
        public int DataVersion {
            get {
                return this.dataVersionField;
            }
            set {
                this.dataVersionField = value;
            }
        }
        
        public System.Xml.XmlNode CustomSettingDataXml {
            get {
                return this.customSettingDataXmlField;
            }
            set {
                this.customSettingDataXmlField = value;
            }
        }
    }
}
