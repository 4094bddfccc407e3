namespace VideoOS.PriteTia.Communication.Onvif {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="VideoOS.PriteTia.Communication.Onvif.NotificationConsumer")]
    public interface NotificationConsumer {
        
        // CODEGEN: Generating message contract since the wrapper name (Notify) of message NotifyRequest
        // does not match the default value (Notify1).
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify")]
        void Notify(Notify1 request);
        
        // CODEGEN: Generating message contract since the wrapper name (Notify) of message NotifyRequest
        // does not match the default value (Notify1).
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify")]
        System.IAsyncResult BeginNotify(Notify1 request, System.AsyncCallback callback, object asyncState);
        
        // CODEGEN: Generating message contract since the wrapper name (Notify) of message NotifyRequest
        // does not match the default value (Notify1).
        void EndNotify(System.IAsyncResult result);
    }
}
