namespace VideoOS.Event.Server.WebService.InterCommunication.Client {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerInterCommunicationCommand", ConfigurationName="VideoOS.Event.Server.WebService.InterCommunication.Client.IInterCommunicationC" +
        "ommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IInterCommunicationCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GetStatus", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault), Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GetStatusMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/ReloadConfiguration", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/ReloadConfigurationResponse")]
        void ReloadConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/IsReloadConfigurationStarted", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/IsReloadConfigurationStartedResponse")]
        bool IsReloadConfigurationStarted();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/IsReloadConfigurationDone", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/IsReloadConfigurationDoneResponse")]
        bool IsReloadConfigurationDone();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/ReloadConfigurationProgress", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/ReloadConfigurationProgressResponse")]
        int ReloadConfigurationProgress();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GetServiceAccount", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GetServiceAccountResponse")]
        InterCommunicationUserID GetServiceAccount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GenerateReportToken", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GenerateReportTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.WebService.Intercommunication.IntercommunicationServiceFault), Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GenerateReportTokenIntercommunicationServiceFaultFault", Name="IntercommunicationServiceFault")]
        IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GenerateReportUserId", ReplyAction="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GenerateReportUserIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.WebService.Intercommunication.IntercommunicationServiceFault), Action="http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationC" +
            "ommand/GenerateReportUserIdIntercommunicationServiceFaultFault", Name="IntercommunicationServiceFault")]
        IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, System.Guid[] serverIds, int timeout);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntercommunicationFaultType", Namespace="http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public enum IntercommunicationFaultType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeZone = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidRequest = 5,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.FlagsAttribute()]
    public enum TargetServerType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }
}
