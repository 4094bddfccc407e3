using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.SDK.Proxy.Server
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class EventTypeInfo : VideoOS.Platform.SDK.Interface.IEventTypeInfo 
    {
        private System.Guid eventTypeIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        public System.Guid EventTypeId {
            get {
                return this.eventTypeIdField;
            }
            set {
                this.eventTypeIdField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
