namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="AlarmObjectState", Namespace="http://videoos.net/2/CentralServerStatusCommand")]
    public class AlarmObjectState : object, IExtensibleDataObject
    {
        
        private ExtensionDataObject extensionDataField;
        
        private int InProgressAlarmsField;
        
        private int NewAlarmsField;
        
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
        public int InProgressAlarms
        {
            get
            {
                return this.InProgressAlarmsField;
            }
            set
            {
                this.InProgressAlarmsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int NewAlarms
        {
            get
            {
                return this.NewAlarmsField;
            }
            set
            {
                this.NewAlarmsField = value;
            }
        }
    }

}
