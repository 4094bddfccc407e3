namespace VideoOS.Event.PlatformPlugin.AlarmSecurityClient {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerAlarmSecurity", ConfigurationName="VideoOS.Event.PlatformPlugin.AlarmSecurityClient.IAlarmSecurity", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IAlarmSecurity {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByO" +
            "bject", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByO" +
            "bjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByO" +
            "bjectAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByO" +
            "bjectList", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByO" +
            "bjectListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByOb" +
            "jectListAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string[] objectIdList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKi" +
            "nd", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKi" +
            "ndResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKi" +
            "ndAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(System.Guid type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKi" +
            "ndOnServer", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKi" +
            "ndOnServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByKin" +
            "dOnServerAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(System.Guid type, string[] serverIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsers", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsersAlarmSecurityS" +
            "erviceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetAllUsers();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerAlarmSecurityToken", ConfigurationName="VideoOS.Event.PlatformPlugin.AlarmSecurityClient.IAlarmSecurityToken", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IAlarmSecurityToken {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByObject", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByObjectAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string token, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByObjectList", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByObjectListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByObjectListAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string token, string[] objectIdList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByKind", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByKindResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByKindAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(string token, System.Guid type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByKindOnServer", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByKindOnServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPerm" +
            "ittedByKindOnServerAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(string token, System.Guid type, string[] serverIds);
    }
}
