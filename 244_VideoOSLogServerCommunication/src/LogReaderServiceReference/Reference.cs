namespace VideoOS.LogServer.Communication.LogReaderServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LogReaderServiceReference.ILogReaderService")]
    public interface ILogReaderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/StartQuerySession", ReplyAction="http://tempuri.org/ILogReaderService/StartQuerySessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/StartQuerySessionUserValidationFaultFault" +
            "", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/StartQuerySessionUnknownSessionFaultFaul" +
            "t", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/StartQuerySessionQueryTimeoutFaultFault", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.Da" +
            "taContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionResp StartQuerySession(VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/StartQuerySession", ReplyAction="http://tempuri.org/ILogReaderService/StartQuerySessionResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionResp> StartQuerySessionAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/FetchAuditLoglines", ReplyAction="http://tempuri.org/ILogReaderService/FetchAuditLoglinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/FetchAuditLoglinesUserValidationFaultFaul" +
            "t", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/FetchAuditLoglinesUnknownSessionFaultFault" +
            "", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/FetchAuditLoglinesQueryTimeoutFaultFault", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService." +
            "DataContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.FetchAuditLoglinesResp FetchAuditLoglines(VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/FetchAuditLoglines", ReplyAction="http://tempuri.org/ILogReaderService/FetchAuditLoglinesResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.FetchAuditLoglinesResp> FetchAuditLoglinesAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/FetchSystemLoglines", ReplyAction="http://tempuri.org/ILogReaderService/FetchSystemLoglinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/FetchSystemLoglinesUserValidationFaultF" +
            "ault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/FetchSystemLoglinesUnknownSessionFaultFau" +
            "lt", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/FetchSystemLoglinesQueryTimeoutFaultFaul" +
            "t", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.FetchSystemLoglinesResp FetchSystemLoglines(VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/FetchSystemLoglines", ReplyAction="http://tempuri.org/ILogReaderService/FetchSystemLoglinesResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.FetchSystemLoglinesResp> FetchSystemLoglinesAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/FetchRuleLoglines", ReplyAction="http://tempuri.org/ILogReaderService/FetchRuleLoglinesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/FetchRuleLoglinesUserValidationFaultFaul" +
            "t", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/FetchRuleLoglinesUnknownSessionFaultFault" +
            "", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/FetchRuleLoglinesQueryTimeoutFaultFault", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService." +
            "DataContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.FetchRuleLoglinesResp FetchRuleLoglines(VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/FetchRuleLoglines", ReplyAction="http://tempuri.org/ILogReaderService/FetchRuleLoglinesResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.FetchRuleLoglinesResp> FetchRuleLoglinesAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/EndQuerySession", ReplyAction="http://tempuri.org/ILogReaderService/EndQuerySessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/EndQuerySessionUserValidationFaultFault" +
            "", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/EndQuerySessionUnknownSessionFaultFault" +
            "", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/EndQuerySessionQueryTimeoutFaultFault", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.Da" +
            "taContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionResp EndQuerySession(VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/EndQuerySession", ReplyAction="http://tempuri.org/ILogReaderService/EndQuerySessionResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionResp> EndQuerySessionAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/GetFilterValues", ReplyAction="http://tempuri.org/ILogReaderService/GetFilterValuesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/GetFilterValuesUserValidationFaultFault" +
            "", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/GetFilterValuesUnknownSessionFaultFault" +
            "", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/GetFilterValuesQueryTimeoutFaultFault", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.Da" +
            "taContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesResp GetFilterValues(VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/GetFilterValues", ReplyAction="http://tempuri.org/ILogReaderService/GetFilterValuesResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesResp> GetFilterValuesAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/GetFilterValuesTimestamp", ReplyAction="http://tempuri.org/ILogReaderService/GetFilterValuesTimestampResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderService/GetFilterValuesTimestampUserValidation" +
            "FaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UnknownSessionFault), Action="http://tempuri.org/ILogReaderService/GetFilterValuesTimestampUnknownSessionFau" +
            "ltFault", Name="UnknownSessionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.QueryTimeoutFault), Action="http://tempuri.org/ILogReaderService/GetFilterValuesTimestampQueryTimeoutFaultFau" +
            "lt", Name="QueryTimeoutFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesResp GetFilterValuesTimestamp(VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesTimestampParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderService/GetFilterValuesTimestamp", ReplyAction="http://tempuri.org/ILogReaderService/GetFilterValuesTimestampResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesResp> GetFilterValuesTimestampAsync(VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesTimestampParams parameters);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LogReaderServiceReference.ILogReaderTokenService")]
    public interface ILogReaderTokenService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/StartQuerySessionToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/StartQuerySessionTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderTokenService/StartQuerySessionTokenUserValidationFaul" +
            "tFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionResp StartQuerySessionToken(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/StartQuerySessionToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/StartQuerySessionTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionResp> StartQuerySessionTokenAsync(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.StartQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/FetchAuditLoglinesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/FetchAuditLoglinesTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderTokenService/FetchAuditLoglinesTokenUserValidatio" +
            "nFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogReaderServiceReference.FetchAuditLoglinesResp FetchAuditLoglinesToken(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/FetchAuditLoglinesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/FetchAuditLoglinesTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.FetchAuditLoglinesResp> FetchAuditLoglinesTokenAsync(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/FetchSystemLoglinesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/FetchSystemLoglinesTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderTokenService/FetchSystemLoglinesTokenUserValid" +
            "ationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogReaderServiceReference.FetchSystemLoglinesResp FetchSystemLoglinesToken(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/FetchSystemLoglinesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/FetchSystemLoglinesTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.FetchSystemLoglinesResp> FetchSystemLoglinesTokenAsync(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/FetchRuleLoglinesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/FetchRuleLoglinesTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderTokenService/FetchRuleLoglinesTokenUserValidati" +
            "onFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogReaderServiceReference.FetchRuleLoglinesResp FetchRuleLoglinesToken(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/FetchRuleLoglinesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/FetchRuleLoglinesTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.FetchRuleLoglinesResp> FetchRuleLoglinesTokenAsync(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.FetchLoglinesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/EndQuerySessionToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/EndQuerySessionTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderTokenService/EndQuerySessionTokenUserValidationFau" +
            "ltFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionResp EndQuerySessionToken(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/EndQuerySessionToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/EndQuerySessionTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionResp> EndQuerySessionTokenAsync(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.EndQuerySessionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/GetFilterValuesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/GetFilterValuesTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogReaderServiceReference.UserValidationFault), Action="http://tempuri.org/ILogReaderTokenService/GetFilterValuesTokenUserValidati" +
            "onFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesResp GetFilterValuesToken(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogReaderTokenService/GetFilterValuesToken", ReplyAction="http://tempuri.org/ILogReaderTokenService/GetFilterValuesTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesResp> GetFilterValuesTokenAsync(string token, VideoOS.LogServer.Communication.LogReaderServiceReference.GetFilterValuesParams parameters);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FilterType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContrac" +
        "ts")]
    public enum FilterType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SourceName = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        User = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserLocation = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RuleName = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceName = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EventType = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogLevel = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Category = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SourceType = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PermissionType = 9,
    }
}
