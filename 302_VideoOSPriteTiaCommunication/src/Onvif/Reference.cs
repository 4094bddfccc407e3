#pragma warning disable 1591

namespace VideoOS.PriteTia.Communication.Onvif {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute (Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="VideoOS.PriteTia.Communication.Onvif.SubscriptionManager")]
    public interface SubscriptionManager {
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute (Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.FaultContractAttribute(typeof(VideoOS.PriteTia.Communication.Onvif.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(VideoOS.PriteTia.Communication.Onvif.UnacceptableTerminationTimeFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name="UnacceptableTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        VideoOS.PriteTia.Communication.Onvif.RenewResponse1 Renew(VideoOS.PriteTia.Communication.Onvif.RenewRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute (AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction="*")]
        global::System.IAsyncResult BeginRenew(VideoOS.PriteTia.Communication.Onvif.RenewRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Completes a call started by BeginRenew and must be passed the IAsyncResult that
        /// BeginRenew returned. It blocks until the reply arrives and throws any fault raised
        /// during the exchange. It carries no OperationContract because WCF merges a Begin/End pair
        /// into one operation keyed by the Begin method's Action. That Action equals Renew's, so
        /// the request and response types of all three methods must stay identical. Renew's
        /// declared faults arrive as FaultException of ResourceUnknownFaultType or
        /// UnacceptableTerminationTimeFaultType.
        /// </summary>
        VideoOS.PriteTia.Communication.Onvif.RenewResponse1 EndRenew(global::System.IAsyncResult result);

        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute (Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(VideoOS.PriteTia.Communication.Onvif.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(VideoOS.PriteTia.Communication.Onvif.UnableToDestroySubscriptionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name="UnableToDestroySubscriptionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        VideoOS.PriteTia.Communication.Onvif.UnsubscribeResponse1 Unsubscribe(VideoOS.PriteTia.Communication.Onvif.UnsubscribeRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute (AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        global::System.IAsyncResult BeginUnsubscribe(VideoOS.PriteTia.Communication.Onvif.UnsubscribeRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Finishes a BeginUnsubscribe call and returns its UnsubscribeResponse1; calling it twice
        /// with the same IAsyncResult, or with one from another operation, is not valid under the
        /// Begin/End pattern. On Unsubscribe, XmlSerializerFormat with SupportFaults set means both
        /// fault details, ResourceUnknownFaultType and UnableToDestroySubscriptionFaultType, are
        /// read with XmlSerializer rather than the data-contract serializer. The two faults sit in
        /// different XML namespaces, so each FaultContract names its own.
        /// </summary>
        VideoOS.PriteTia.Communication.Onvif.UnsubscribeResponse1 EndUnsubscribe(global::System.IAsyncResult result);
    }
}

namespace VideoOS.PriteTia.Communication.Pacs {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public enum Decision {
        
        /// <remarks/>
        Granted,
        
        /// <remarks/>
        Denied,
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public enum CredentialStatusEnum {
        
        /// <remarks/>
        NotActivated,
        
        /// <remarks/>
        Enabled,
        
        /// <remarks/>
        Disabled,
        
        /// <remarks/>
        LockedOut,
        
        /// <remarks/>
        Lost,
        
        /// <remarks/>
        Stolen,
        
        /// <remarks/>
        Damaged,
        
        /// <remarks/>
        Destroyed,
        
        /// <remarks/>
        Inactive,
        
        /// <remarks/>
        MaxDays,
        
        /// <remarks/>
        MaxUses,
        
        /// <remarks/>
        Expired,
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public enum DoorActionType {
        
        /// <remarks/>
        NoAction,
        
        /// <remarks/>
        Release,
        
        /// <remarks/>
        LockDownRelease,
        
        /// <remarks/>
        LockOpenRelease,
        
        /// <remarks/>
        Lock,
        
        /// <remarks/>
        Unlock,
        
        /// <remarks/>
        Access,
        
        /// <remarks/>
        Block,
        
        /// <remarks/>
        LockDown,
        
        /// <remarks/>
        LockOpen,
        
        /// <remarks/>
        DoubleLock,
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public enum DoorAlarmState {
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        DoorForcedOpen,
        
        /// <remarks/>
        DoorOpenTooLong,
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://www.axis.com/vapix/ws/connection", ConfigurationName="VideoOS.PriteTia.Communication.Pacs.ConnectionPort")]
    public interface ConnectionPort {
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/connection/GetPeerList", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="Self")]
        VideoOS.PriteTia.Communication.Pacs.GetPeerListResponse GetPeerList(VideoOS.PriteTia.Communication.Pacs.GetPeerListRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/connection/GetPeerList", ReplyAction="*")]
        global::System.IAsyncResult BeginGetPeerList(VideoOS.PriteTia.Communication.Pacs.GetPeerListRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns the GetPeerListResponse for a BeginGetPeerList call. On GetPeerList,
        /// ServiceKnownType registers DataEntity so the serializer can handle that type wherever it
        /// appears in the contract's messages. The return part is named Self there, but this End
        /// method does not repeat that attribute. The enums above have no explicit values, so their
        /// integers follow declaration order (Denied is 1, Damaged is 6). XmlSerializer writes
        /// member names, so a rename changes the wire text while a reorder changes only in-process
        /// integers.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.GetPeerListResponse EndGetPeerList(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/connection/AddPeers", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.AddPeersResponse AddPeers(VideoOS.PriteTia.Communication.Pacs.AddPeersRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/connection/AddPeers", ReplyAction="*")]
        global::System.IAsyncResult BeginAddPeers(VideoOS.PriteTia.Communication.Pacs.AddPeersRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Ends an AddPeers exchange and hands back its AddPeersResponse. AddPeers has no return
        /// attribute, so its reply element names come from the AddPeersResponse type.
        /// ReplyAction="*" on both forms lets the client accept a reply whatever action header it
        /// carries. Without it, a reply whose action did not match the expected default would not
        /// be correlated with the request.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.AddPeersResponse EndAddPeers(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/connection/RemovePeers", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemovePeersResponse RemovePeers(VideoOS.PriteTia.Communication.Pacs.RemovePeersRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/connection/RemovePeers", ReplyAction="*")]
        global::System.IAsyncResult BeginRemovePeers(VideoOS.PriteTia.Communication.Pacs.RemovePeersRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Completes a RemovePeers call begun with BeginRemovePeers. The Begin method's Action must
        /// keep exactly the same string as the synchronous RemovePeers. If the two differ, WCF
        /// treats them as separate operations, and the contract then has a Begin/End pair whose
        /// signatures clash with a sync method for different messages. ConfigurationName on
        /// ConnectionPort is the contract name an endpoint in configuration must use, so renaming
        /// the interface alone does not break config binding.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.RemovePeersResponse EndRemovePeers(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/connection/SetStandAloneMode", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void SetStandAloneMode(bool StandAlone);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/connection/SetStandAloneMode", ReplyAction="*")]
        global::System.IAsyncResult BeginSetStandAloneMode(bool StandAlone, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Must still be called even though it returns nothing: it waits for the reply and surfaces
        /// any fault. SetStandAloneMode is not marked IsOneWay, so the client expects a response
        /// message. Its argument is a bare bool, so the parameter name StandAlone becomes the
        /// request element name. Renaming the parameter here, on SetStandAloneMode or on
        /// BeginSetStandAloneMode changes the message sent, for example producing an element named
        /// after the new identifier instead of StandAlone.
        /// </summary>
        void EndSetStandAloneMode(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/connection/GetStandAloneMode", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="StandAlone")]
        bool GetStandAloneMode();
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/connection/GetStandAloneMode", ReplyAction="*")]
        global::System.IAsyncResult BeginGetStandAloneMode(global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Repeats the StandAlone return name used on GetStandAloneMode so the async path reads the
        /// same reply element as the synchronous one. Without it, the End method would expect a
        /// default result name derived from the operation, and the pair would no longer match. A
        /// reply whose StandAlone element holds true yields true from both GetStandAloneMode and
        /// this method. Neither form takes arguments, so BeginGetStandAloneMode passes only the
        /// callback and state object.
        /// </summary>
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="StandAlone")]
        bool EndGetStandAloneMode(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/connection/LeaveNetwork", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void LeaveNetwork();
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/connection/LeaveNetwork", ReplyAction="*")]
        global::System.IAsyncResult BeginLeaveNetwork(global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Completes a BeginLeaveNetwork call. LeaveNetwork takes no arguments and returns nothing,
        /// but like SetStandAloneMode it is a request–reply operation with ReplyAction="*". The
        /// only way to learn that the call failed is the exception this method throws. A caller
        /// that fires BeginLeaveNetwork and never calls this method never observes a fault.
        /// </summary>
        void EndLeaveNetwork(global::System.IAsyncResult result);
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", ConfigurationName="VideoOS.PriteTia.Communication.Pacs.AxisDoorControlPort")]
    public interface AxisDoorControlPort {
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorConfigurationList", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationListResponse GetDoorConfigurationList(VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationListRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorConfigurationList", ReplyAction="*")]
        global::System.IAsyncResult BeginGetDoorConfigurationList(VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationListRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns the response for a BeginGetDoorConfigurationList call. The synchronous
        /// GetDoorConfigurationList names its return part NextStartReference, an attribute this End
        /// method does not carry. AxisDoorControlPort uses its own contract namespace and
        /// ConfigurationName, separate from ConnectionPort. Client endpoint configuration for door
        /// control must therefore name this contract, not the connection one.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationListResponse EndGetDoorConfigurationList(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorConfiguration", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="DoorConfiguration")]
        VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationResponse GetDoorConfiguration(VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorConfiguration", ReplyAction="*")]
        global::System.IAsyncResult BeginGetDoorConfiguration(VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Ends a GetDoorConfiguration call and returns its GetDoorConfigurationResponse. The
        /// synchronous form tags its return part DoorConfiguration. As with every operation on this
        /// port, XmlSerializerFormat is applied only to the synchronous method. The shared Action
        /// makes the Begin/End pair resolve to the same operation, so changing the serializer
        /// choice on one form without the other risks the two forms disagreeing on message shape.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationResponse EndGetDoorConfiguration(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/SetDoorConfiguration", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetDoorConfigurationResponse SetDoorConfiguration(VideoOS.PriteTia.Communication.Pacs.SetDoorConfigurationRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/SetDoorConfiguration", ReplyAction="*")]
        global::System.IAsyncResult BeginSetDoorConfiguration(VideoOS.PriteTia.Communication.Pacs.SetDoorConfigurationRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Completes BeginSetDoorConfiguration and returns the SetDoorConfigurationResponse. The
        /// synchronous SetDoorConfiguration names its return part Token, the same name
        /// SetDoorScheduleConfiguration uses. Handling code written for one setter can therefore
        /// look for the same element name in the other's reply. The request type is passed through
        /// unchanged from BeginSetDoorConfiguration to the wire.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.SetDoorConfigurationResponse EndSetDoorConfiguration(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/RemoveDoorConfiguration", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveDoorConfigurationResponse RemoveDoorConfiguration(VideoOS.PriteTia.Communication.Pacs.RemoveDoorConfigurationRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/RemoveDoorConfiguration", ReplyAction="*")]
        global::System.IAsyncResult BeginRemoveDoorConfiguration(VideoOS.PriteTia.Communication.Pacs.RemoveDoorConfigurationRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Finishes a BeginRemoveDoorConfiguration call. RemoveDoorConfiguration has no return
        /// attribute, unlike the get and set operations on this port, so its reply is described
        /// only by the RemoveDoorConfigurationResponse type. Any failure reported by the service
        /// surfaces here as an exception rather than through the returned object.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.RemoveDoorConfigurationResponse EndRemoveDoorConfiguration(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorConfigurationInfo", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="ConfigurationInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationInfoResponse GetDoorConfigurationInfo(VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationInfoRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorConfigurationInfo", ReplyAction="*")]
        global::System.IAsyncResult BeginGetDoorConfigurationInfo(VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationInfoRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns the reply for BeginGetDoorConfigurationInfo. The synchronous
        /// GetDoorConfigurationInfo names its return part ConfigurationInfo, distinct from
        /// DoorConfiguration on GetDoorConfiguration. The two getters are separate operations with
        /// separate Actions and response types. Mixing up their IAsyncResult objects between End
        /// methods is not supported by the Begin/End pattern.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.GetDoorConfigurationInfoResponse EndGetDoorConfigurationInfo(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/SetDoorScheduleConfiguration", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetDoorScheduleConfigurationResponse SetDoorScheduleConfiguration(VideoOS.PriteTia.Communication.Pacs.SetDoorScheduleConfigurationRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/SetDoorScheduleConfiguration", ReplyAction="*")]
        global::System.IAsyncResult BeginSetDoorScheduleConfiguration(VideoOS.PriteTia.Communication.Pacs.SetDoorScheduleConfigurationRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Ends a SetDoorScheduleConfiguration call and yields its
        /// SetDoorScheduleConfigurationResponse. The schedule operations repeat the
        /// door-configuration set of operations under their own Actions: list, get, set and remove.
        /// A change made to one family, such as a new known type, has to be copied onto the other
        /// by hand if both should behave alike.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.SetDoorScheduleConfigurationResponse EndSetDoorScheduleConfiguration(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorScheduleConfigurationList", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationListResponse GetDoorScheduleConfigurationList(VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationListRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorScheduleConfigurationList", ReplyAction="*")]
        global::System.IAsyncResult BeginGetDoorScheduleConfigurationList(VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationListRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Completes BeginGetDoorScheduleConfigurationList. Like GetDoorConfigurationList, the
        /// synchronous form names its return part NextStartReference. Both list operations also
        /// register DataEntity through ServiceKnownType. Every synchronous operation on both Pacs
        /// ports carries that same ServiceKnownType entry, so adding an operation without it would
        /// make it the only one lacking DataEntity.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationListResponse EndGetDoorScheduleConfigurationList(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorScheduleConfiguration", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="DoorScheduleConfiguration")]
        VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationResponse GetDoorScheduleConfiguration(VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/GetDoorScheduleConfiguration", ReplyAction="*")]
        global::System.IAsyncResult BeginGetDoorScheduleConfiguration(VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns the GetDoorScheduleConfigurationResponse for a BeginGetDoorScheduleConfiguration
        /// call. The synchronous form names its return part DoorScheduleConfiguration. The End
        /// method must be passed the same IAsyncResult its Begin returned, typically from inside
        /// the AsyncCallback given to Begin or after waiting on that result.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.GetDoorScheduleConfigurationResponse EndGetDoorScheduleConfiguration(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/RemoveDoorScheduleConfiguration", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveDoorScheduleConfigurationResponse RemoveDoorScheduleConfiguration(VideoOS.PriteTia.Communication.Pacs.RemoveDoorScheduleConfigurationRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/RemoveDoorScheduleConfiguration", ReplyAction="*")]
        global::System.IAsyncResult BeginRemoveDoorScheduleConfiguration(VideoOS.PriteTia.Communication.Pacs.RemoveDoorScheduleConfigurationRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Finishes a BeginRemoveDoorScheduleConfiguration call. Like RemoveDoorConfiguration, the
        /// synchronous form has no return attribute, so the response type alone describes the
        /// reply. It throws if the exchange faulted, which is the only way the async caller sees
        /// that the removal was refused.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.RemoveDoorScheduleConfigurationResponse EndRemoveDoorScheduleConfiguration(global::System.IAsyncResult result);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://www.axis.com/vapix/ws/DoorControl/AccessDoorWithoutUnlock", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.AccessDoorWithoutUnlockResponse AccessDoorWithoutUnlock(VideoOS.PriteTia.Communication.Pacs.AccessDoorWithoutUnlockRequest request);
        
        /// <remarks/>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/DoorControl/AccessDoorWithoutUnlock", ReplyAction="*")]
        global::System.IAsyncResult BeginAccessDoorWithoutUnlock(VideoOS.PriteTia.Communication.Pacs.AccessDoorWithoutUnlockRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Completes a BeginAccessDoorWithoutUnlock call and returns its
        /// AccessDoorWithoutUnlockResponse. It is the last operation of this contract and the only
        /// one on this port that is not part of a configuration list, get, set or remove family.
        /// The enums above are XML-typed in this port's namespace. DoorActionType and
        /// DoorAlarmState belong there, while Decision and CredentialStatusEnum use a separate
        /// access-control namespace.
        /// </summary>
        VideoOS.PriteTia.Communication.Pacs.AccessDoorWithoutUnlockResponse EndAccessDoorWithoutUnlock(global::System.IAsyncResult result);
    }
}

#pragma warning restore 1591
