namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="DisableObjectState", Namespace="http://videoos.net/2/MapServerMapCommand")]
    public class DisableObjectState : object, IExtensibleDataObject
    {
        
        private ExtensionDataObject extensionDataField;
        
        private DisableAlarmItem[] ItemsField;
        
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public DisableAlarmItem[] Items
        {
            get
            {
                return this.ItemsField;
            }
            set
            {
                this.ItemsField = value;
            }
        }
    }
}
