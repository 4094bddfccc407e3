namespace VideoOS.EventServer.Communication.AlarmSecurity.Client {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmSecurityFaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmSecurityFaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VideoOS.EventServer.Communication.AlarmSecurity.Client.IAlarmSecurity", SessionMode=System.ServiceModel.SessionMode.NotAllowed, Namespace="http://videoos.net/2/CentralServerAlarmSecurity")]
    public interface IAlarmSecurity {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedB" +
            "yObject", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObjectAlarmSecurityS" +
            "erviceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermitted" +
            "ByObjectList", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObjectListRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObjectListAlarmSe" +
            "curityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string[] objectIdList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermitted" +
            "ByKind", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKindResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKindAlarmSecuri" +
            "tyServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(System.Guid type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermitted" +
            "ByKindOnServer", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKindOnServerR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKindOnServerAlarm" +
            "SecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(System.Guid type, string[] serverIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsers", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsersAlarmSecurityServ" +
            "iceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetAllUsers();
    }
}
