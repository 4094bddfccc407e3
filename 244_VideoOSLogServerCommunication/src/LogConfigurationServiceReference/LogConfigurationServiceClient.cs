using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace VideoOS.LogServer.Communication.LogConfigurationServiceReference
{
    // The data contracts and clients of the log server's configuration services
    // (ILogConfigurationService and ILogConfigurationTokenService). Names and members follow the
    // server's data contracts.

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogRetentions
    {
        [DataMember] public int AuditLogRetention { get; set; }
        [DataMember] public int SystemLogRetention { get; set; }
        [DataMember] public int RuleLogRetention { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class GetLogRetentionsResp
    {
        [DataMember] public LogRetentions LogRetentions { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UpdateLogRetentionsParams
    {
        [DataMember] public LogRetentions LogRetentions { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UpdateLogRetentionsResp
    {
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class GetAnonymousLoggingResp
    {
        [DataMember] public bool Enabled { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UpdateAnonymousLoggingParams
    {
        [DataMember] public bool Enabled { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UpdateAnonymousLoggingResp
    {
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UserValidationFault
    {
        [DataMember] public string Message { get; set; }
    }

    public class LogConfigurationServiceClient : ClientBase<ILogConfigurationService>, ILogConfigurationService
    {
        public LogConfigurationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public GetLogRetentionsResp GetLogRetentions() => Channel.GetLogRetentions();
        public Task<GetLogRetentionsResp> GetLogRetentionsAsync() => Channel.GetLogRetentionsAsync();
        public GetAnonymousLoggingResp GetAnonymousLogging() => Channel.GetAnonymousLogging();
        public Task<GetAnonymousLoggingResp> GetAnonymousLoggingAsync() => Channel.GetAnonymousLoggingAsync();
        public UpdateLogRetentionsResp UpdateLogRetentions(UpdateLogRetentionsParams parameters) => Channel.UpdateLogRetentions(parameters);
        public Task<UpdateLogRetentionsResp> UpdateLogRetentionsAsync(UpdateLogRetentionsParams parameters) => Channel.UpdateLogRetentionsAsync(parameters);
        public UpdateAnonymousLoggingResp UpdateAnonymousLogging(UpdateAnonymousLoggingParams parameters) => Channel.UpdateAnonymousLogging(parameters);
        public Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingAsync(UpdateAnonymousLoggingParams parameters) => Channel.UpdateAnonymousLoggingAsync(parameters);
    }

    public class LogConfigurationTokenServiceClient : ClientBase<ILogConfigurationTokenService>, ILogConfigurationTokenService
    {
        public LogConfigurationTokenServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public GetLogRetentionsResp GetLogRetentionsToken(string token) => Channel.GetLogRetentionsToken(token);
        public Task<GetLogRetentionsResp> GetLogRetentionsTokenAsync(string token) => Channel.GetLogRetentionsTokenAsync(token);
        public GetAnonymousLoggingResp GetAnonymousLoggingToken(string token) => Channel.GetAnonymousLoggingToken(token);
        public Task<GetAnonymousLoggingResp> GetAnonymousLoggingTokenAsync(string token) => Channel.GetAnonymousLoggingTokenAsync(token);
        public UpdateLogRetentionsResp UpdateLogRetentionsToken(UpdateLogRetentionsParams parameters, string token) => Channel.UpdateLogRetentionsToken(parameters, token);
        public Task<UpdateLogRetentionsResp> UpdateLogRetentionsTokenAsync(UpdateLogRetentionsParams parameters, string token) => Channel.UpdateLogRetentionsTokenAsync(parameters, token);
        public UpdateAnonymousLoggingResp UpdateAnonymousLoggingToken(UpdateAnonymousLoggingParams parameters, string token) => Channel.UpdateAnonymousLoggingToken(parameters, token);
        public Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingTokenAsync(UpdateAnonymousLoggingParams parameters, string token) => Channel.UpdateAnonymousLoggingTokenAsync(parameters, token);
    }
}
