namespace VideoOS.PriteTia.Communication.Onvif {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/events/wsdl", ConfigurationName="VideoOS.PriteTia.Communication.Onvif.PullPointSubscription")]
    public interface PullPointSubscription {
        
        // CODEGEN: Generating message contract since the wrapper name (PullMessages) of message PullMessagesRequest
        // does not match the default value (PullMessagesResponse)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesReques" +
            "t", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(PullMessagesFaultResponse), Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessages/Fault" +
            "/PullMessagesFaultResponse", Name="PullMessagesFaultResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CurrentTime")]
        PullMessagesResponse PullMessages(PullMessagesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (PullMessages) of message PullMessagesRequest
        // does not match the default value (PullMessagesResponse)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesReques" +
            "t", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesRespon" +
            "se")]
        System.IAsyncResult BeginPullMessages(PullMessagesRequest request, System.AsyncCallback callback, object asyncState);
        
        // CODEGEN: Generating message contract since the wrapper name (PullMessages) of message PullMessagesRequest
        // does not match the default value (PullMessagesResponse)
        PullMessagesResponse EndPullMessages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronization" +
            "PointRequest", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchroniz" +
            "ationPointResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetSynchronizationPoint();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronization" +
            "PointRequest", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchroniz" +
            "ationPointResponse")]
        System.IAsyncResult BeginSetSynchronizationPoint(System.AsyncCallback callback, object asyncState);
        
        void EndSetSynchronizationPoint(System.IAsyncResult result);
    }
}
