namespace VideoOS.Event.Server.WebService.Action.Client
{
    using System.Runtime.Serialization;
    using System;
    using System.ServiceModel;
    
    
    /// <summary>
    /// Representation of the data BActionExecutionParams.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActionExecutionParams", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Action" +
        "")]
    public class ActionExecutionParams : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid ActionIdField;
        
        private System.Guid[] ActionTargetsField;

        private System.Guid[] ActionTargets2Field;

        private TriggerEventData TriggerEventDataField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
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
        
        /// <summary>
        /// The id of the action. Must be of an existing action-type.
        /// Short for ActionTypeId
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ActionId
        {
            get
            {
                return this.ActionIdField;
            }
            set
            {
                this.ActionIdField = value;
            }
        }
        
        /// <summary>
        /// Primary targets of the action. May be empty, and will hold the targets
        /// that the action should be applied to, and is dependent on the input type of the action.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] ActionTargets
        {
            get
            {
                return this.ActionTargetsField;
            }
            set
            {
                this.ActionTargetsField = value;
            }
        }

        /// <summary>
        /// Secondary targets of the action. May be empty, and will hold the targets
        /// that the action may also use in addition to the primary targets. 
        /// This can e.g. happen in case of a listviewitem, which may have another item series as it's "procedence" (i.e. "derived from").
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] ActionTargets2
        {
            get
            {
                return this.ActionTargets2Field;
            }
            set
            {
                this.ActionTargets2Field = value;
            }
        }
        
        /// <summary>
        /// May be null unless the action requires trigger data. In any case, the XML attribute MetaData will also be included and may hold the any applicable data that may have been used by the actions
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TriggerEventData TriggerEventData
        {
            get
            {
                return this.TriggerEventDataField;
            }
            set
            {
                this.TriggerEventDataField = value;
            }
        }
    }
    
    /// <summary>
    /// Representation of the data in TriggerEventData.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TriggerEventData", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Action" +
        "")]
    public class TriggerEventData : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string MetadataField;

        private System.Guid[] RelatedDevicesField;
        
        /// <summary>
        /// Short for LocalizedEventTypeGroupName
        /// </summary>
        private string TriggerEventNameField;

        private System.DateTime TriggerEventTimeField;

        /// <summary>
        /// Short for LocalizedEventTypeName
        /// </summary>
        private System.Guid TriggerEventTypeField;
        
        private System.Guid TriggerSourceField;
        
        private string TriggerSourceDescriptionField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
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
        
        /// <summary>
        /// Meta data used when configuring rules.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Metadata
        {
            get
            {
                return this.MetadataField;
            }
            set
            {
                this.MetadataField = value;
            }
        }

        /// <summary>
        /// Meta data used when configuring rules.
        /// RelatedDevices represents all txDevice and rxDevice that is involved in this event if any.
        /// It is populated by the ConvertToActionTriggerEventData method if it is BookmarkTriggeredEventArgs.
        /// You can write/read the rxDevice and txDevice using TryReadBookmarkReceivingDevice and 
        /// TryReadBookmarkTransmitterDevice function.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] RelatedDevices
        {
            get
            {
                return this.RelatedDevicesField;
            }
            set
            {
                this.RelatedDevicesField = value;
            }
        }

        
        /// <summary>
        /// Meta data used when configuring rules. Short for LocalizedEventTypeGroupName.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TriggerEventName
        {
            get
            {
                return this.TriggerEventNameField;
            }
            set
            {
                this.TriggerEventNameField = value;
            }
        }

        /// <summary>
        /// Time of event. This is mainly used by rules
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TriggerEventTime
        {
            get
            {
                return this.TriggerEventTimeField;
            }
            set
            {
                this.TriggerEventTimeField = value;
            }
        }
        
        /// <summary>
        /// Meta data used when configuring rules. Short for LocalizedEventTypeName
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TriggerEventType
        {
            get
            {
                return this.TriggerEventTypeField;
            }
            set
            {
                this.TriggerEventTypeField = value;
            }
        }
        
        /// <summary>
        /// Meta data used when configuring rules.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TriggerSource
        {
            get
            {
                return this.TriggerSourceField;
            }
            set
            {
                this.TriggerSourceField = value;
            }
        }
        
        /// <summary>
        /// Meta data used when configuring rules.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TriggerSourceDescription
        {
            get
            {
                return this.TriggerSourceDescriptionField;
            }
            set
            {
                this.TriggerSourceDescriptionField = value;
            }
        }
    }
    
    /// <summary>
    /// Representation of the data in ActionServiceFault.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActionServiceFault", Namespace="http://videoos.net/2/CentralServerActionCommand")]
    public class ActionServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ErrorDescriptionField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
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
        
        /// <summary>
        /// When actionservice connects to RECServer/EventServer. Only the first ErrorDescription should be evaluated
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription
        {
            get
            {
                return this.ErrorDescriptionField;
            }
            set
            {
                this.ErrorDescriptionField = value;
            }
        }
    }
    
    /// <summary>
    /// Default setup of ActionCommand client end of the WCF communication with the EventServer.
    /// Do not change this unless there are good reasons to customize it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ActionCommandClient : System.ServiceModel.ClientBase<IActionCommand>, IActionCommand
    {
        
        public ActionCommandClient()
        {
        }
        
        public ActionCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public ActionCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public ActionCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public ActionCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public void ExecuteAction(ActionExecutionParams actionParams)
        {
            base.Channel.ExecuteAction(actionParams);
        }
        
        public void RuleConfigurationChanged()
        {
            base.Channel.RuleConfigurationChanged();
        }
    }
}
