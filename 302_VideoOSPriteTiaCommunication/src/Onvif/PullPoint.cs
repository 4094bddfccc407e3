namespace VideoOS.PriteTia.Communication.Onvif {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="VideoOS.PriteTia.Communication.Onvif.PullPoint")]
    public interface PullPoint {
        
        // CODEGEN: Generating message contract since the wrapper name (GetMessages) of message GetMessagesRequest
        // does not match the default value (GetMessagesResponse)
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnableToGetMessagesFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", Name="UnableToGetMessagesFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        GetMessagesResponse1 GetMessages(GetMessagesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetMessages) of message GetMessagesRequest
        // does not match the default value (GetMessagesResponse)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", ReplyAction="*")]
        System.IAsyncResult BeginGetMessages(GetMessagesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMessagesResponse1 EndGetMessages(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (DestroyPullPoint) of message DestroyPullPointRequest
        // does not match the default value (DestroyPullPointResponse)
        [System.ServiceModel.FaultContractAttribute(typeof(UnableToDestroyPullPointFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", Name="UnableToDestroyPullPointFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", ReplyAction="*")]
        DestroyPullPointResponse1 DestroyPullPoint(DestroyPullPointRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DestroyPullPoint) of message DestroyPullPointRequest
        // does not match the default value (DestroyPullPointResponse)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", ReplyAction="*")]
        System.IAsyncResult BeginDestroyPullPoint(DestroyPullPointRequest request, System.AsyncCallback callback, object asyncState);
        
        DestroyPullPointResponse1 EndDestroyPullPoint(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (Notify) of message NotifyRequest
        // does not match the default value (Notify1).
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/Notify")]
        void Notify(Notify1 request);
        
        // CODEGEN: Generating message contract since the wrapper name (Notify) of message NotifyRequest
        // does not match the default value (Notify1).
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/Notify")]
        System.IAsyncResult BeginNotify(Notify1 request, System.AsyncCallback callback, object asyncState);
        
        // CODEGEN: Generating message contract since the wrapper name (Notify) of message NotifyRequest
        // does not match the default value (Notify1).
        void EndNotify(System.IAsyncResult result);
    }
}
