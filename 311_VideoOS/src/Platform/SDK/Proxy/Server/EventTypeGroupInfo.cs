namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class EventTypeGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo, VideoOS.Platform.SDK.Interface.IGroupInfo
    {
        private EventTypeGroupInfo[] eventTypeGroupsField;

        private System.Guid[] eventTypesField;

        #region Explicit interface implementation for IEventTypeGroupInfo
        VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo.EventTypeGroups
        {
            get { return EventTypeGroups; }
            set { EventTypeGroups = (EventTypeGroupInfo[])value; }
        }
        #endregion

        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.eventTypeGroupsField;
            }
            set {
                this.eventTypeGroupsField = value;
            }
        }
        
        public System.Guid[] EventTypes {
            get {
                return this.eventTypesField;
            }
            set {
                this.eventTypesField = value;
            }
        }
    }
}
