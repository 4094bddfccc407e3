/*
 * Declares the data contracts exchanged with the configuration services and two clients that
 * forward every call to the WCF channel. One client is for the plain service; the other is for the
 * token service, each of whose operations also takes a token string. Each operation has a
 * synchronous and a Task form, and both reach the same channel method with the same arguments.
 * Both clients are built from an explicit binding and address.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace VideoOS.LogServer.Communication.LogConfigurationServiceReference
{
    // The data contracts and clients of the log server's configuration services
    // (ILogConfigurationService and ILogConfigurationTokenService). Names and members follow the
    // server's data contracts.
    // The Task-based calls run the plain operation on the thread pool: Mono's WCF client sends a
    // Task-based operation under its method name and cannot read its reply.

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogRetentions
    {
        /// <summary>
        /// Ints are always serialized, so an update sends all three retentions together, with any
        /// unset one as 0.
        /// </summary>
        [DataMember] public int AuditLogRetention { get; set; }
        [DataMember] public int SystemLogRetention { get; set; }
        [DataMember] public int RuleLogRetention { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class GetLogRetentionsResp
    {
        /// <summary>
        /// Stays null when the reply has no LogRetentions element, so check it before reading the
        /// values.
        /// </summary>
        [DataMember] public LogRetentions LogRetentions { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UpdateLogRetentionsParams
    {
        [DataMember] public LogRetentions LogRetentions { get; set; }
    }

    /// <summary>
    /// An empty reply contract: a successful update returns no data, only completion.
    /// </summary>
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

    /// <summary>
    /// Every member goes through Channel, which ClientBase opens on first use; once the channel has
    /// faulted, later calls on this client fail, so a new client is needed.
    /// </summary>
    public class LogConfigurationServiceClient : ClientBase<ILogConfigurationService>, ILogConfigurationService
    {
        public LogConfigurationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public GetLogRetentionsResp GetLogRetentions() => Channel.GetLogRetentions();
        /// <summary>
        /// Task.Run puts the blocking call on a thread pool thread for its whole duration, and
        /// channel exceptions surface when the Task is awaited.
        /// </summary>
        public Task<GetLogRetentionsResp> GetLogRetentionsAsync() => Task.Run(() => Channel.GetLogRetentions());
        public GetAnonymousLoggingResp GetAnonymousLogging() => Channel.GetAnonymousLogging();
        public Task<GetAnonymousLoggingResp> GetAnonymousLoggingAsync() => Task.Run(() => Channel.GetAnonymousLogging());
        public UpdateLogRetentionsResp UpdateLogRetentions(UpdateLogRetentionsParams parameters) => Channel.UpdateLogRetentions(parameters);
        public Task<UpdateLogRetentionsResp> UpdateLogRetentionsAsync(UpdateLogRetentionsParams parameters) => Task.Run(() => Channel.UpdateLogRetentions(parameters));
        public UpdateAnonymousLoggingResp UpdateAnonymousLogging(UpdateAnonymousLoggingParams parameters) => Channel.UpdateAnonymousLogging(parameters);
        public Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingAsync(UpdateAnonymousLoggingParams parameters) => Task.Run(() => Channel.UpdateAnonymousLogging(parameters));
    }

    /// <summary>
    /// Mirrors the plain client but adds a token to each call; the token is passed per call and
    /// never stored, so one client can serve calls with different tokens.
    /// </summary>
    public class LogConfigurationTokenServiceClient : ClientBase<ILogConfigurationTokenService>, ILogConfigurationTokenService
    {
        public LogConfigurationTokenServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public GetLogRetentionsResp GetLogRetentionsToken(string token) => Channel.GetLogRetentionsToken(token);
        public Task<GetLogRetentionsResp> GetLogRetentionsTokenAsync(string token) => Task.Run(() => Channel.GetLogRetentionsToken(token));
        public GetAnonymousLoggingResp GetAnonymousLoggingToken(string token) => Channel.GetAnonymousLoggingToken(token);
        public Task<GetAnonymousLoggingResp> GetAnonymousLoggingTokenAsync(string token) => Task.Run(() => Channel.GetAnonymousLoggingToken(token));
        /// <summary>
        /// The token follows the parameters in both forms, matching the channel method's argument
        /// order.
        /// </summary>
        public UpdateLogRetentionsResp UpdateLogRetentionsToken(UpdateLogRetentionsParams parameters, string token) => Channel.UpdateLogRetentionsToken(parameters, token);
        public Task<UpdateLogRetentionsResp> UpdateLogRetentionsTokenAsync(UpdateLogRetentionsParams parameters, string token) => Task.Run(() => Channel.UpdateLogRetentionsToken(parameters, token));
        public UpdateAnonymousLoggingResp UpdateAnonymousLoggingToken(UpdateAnonymousLoggingParams parameters, string token) => Channel.UpdateAnonymousLoggingToken(parameters, token);
        public Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingTokenAsync(UpdateAnonymousLoggingParams parameters, string token) => Task.Run(() => Channel.UpdateAnonymousLoggingToken(parameters, token));
    }
}
