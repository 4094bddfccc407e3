namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using SuppressStatusObjectState = VideoOS.Event.Server.WebService.Status.SuppressStatusObjectState;

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MapObjectState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapObjectState : object, IExtensibleDataObject
    {
        
        private AlarmObjectState AlarmsField;
        
        private DisableObjectState DisableField;
        
        private ExtensionDataObject extensionDataField;
                
        private string IDField;
        
        private System.Guid ServerIDField;
        
        private System.Guid StateField;
        
        private SuppressStatusObjectState SuppressStatusField;
        
        private System.Guid TypeField;
        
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
        public AlarmObjectState Alarms
        {
            get
            {
                return this.AlarmsField;
            }
            set
            {
                this.AlarmsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public DisableObjectState Disable
        {
            get
            {
                return this.DisableField;
            }
            set
            {
                this.DisableField = value;
            }
        }

        [DataMemberAttribute()]
        public string ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid ServerID
        {
            get
            {
                return this.ServerIDField;
            }
            set
            {
                this.ServerIDField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid State
        {
            get
            {
                return this.StateField;
            }
            set
            {
                this.StateField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SuppressStatusObjectState SuppressStatus
        {
            get
            {
                return this.SuppressStatusField;
            }
            set
            {
                this.SuppressStatusField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid Type
        {
            get
            {
                return this.TypeField;
            }
            set
            {
                this.TypeField = value;
            }
        }
    }

}
