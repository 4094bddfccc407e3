/*
 * Client side of the log server's write protocol. The Register operations describe source types,
 * categories and messages, each with texts keyed by LanguageCode. WriteLogline and
 * WriteLegacyLogline then write individual lines. Every message and line exists in two shapes, one
 * identified by a Guid and a legacy one identified by a string, with otherwise matching members.
 * DataContractSerializer carries these contracts, so their contract namespace and member names are
 * the wire format. The two clients are thin ClientBase wrappers whose methods forward straight to
 * the channel, either synchronously or through Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace VideoOS.LogServer.Communication.LogWriterServiceReference
{
    // The data contracts and clients of the log server's writer services (ILogWriterService and
    // ILogWriterTokenService in Reference.cs). Names and members follow the server's data contracts.
    // The Task-based calls run the plain operation on the thread pool: Mono's WCF client sends a
    // Task-based operation under its method name and cannot read its reply.

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogMessageSourceType
    {
        /// <summary>
        /// Each entry of the texts array gives this Id's display text for that entry's
        /// LanguageCode.
        /// </summary>
        [DataMember] public string Id { get; set; }
        [DataMember] public LogMessageSourceTypeText[] LogMessageSourceTypeTexts { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogMessageSourceTypeText
    {
        [DataMember] public string LanguageCode { get; set; }
        [DataMember] public string Text { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogMessageCategory
    {
        /// <summary>
        /// Same shape as LogMessageSourceType, holding category texts instead.
        /// </summary>
        [DataMember] public string Id { get; set; }
        [DataMember] public LogMessageCategoryText[] LogMessageCategoryTexts { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogMessageCategoryText
    {
        [DataMember] public string LanguageCode { get; set; }
        [DataMember] public string Text { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogMessageText
    {
        [DataMember] public string LanguageCode { get; set; }
        [DataMember] public string MessageText { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LogMessage
    {
        /// <summary>
        /// A Guid Id. LegacyLogMessage carries the same members with a string Id, and the MessageId
        /// of WriteLoglineParams and of WriteLegacyLoglineParams uses the matching type for each
        /// shape.
        /// </summary>
        [DataMember] public Guid Id { get; set; }
        [DataMember] public LogType LogType { get; set; }
        /// <summary>
        /// Plain strings, of the same type as the Id of LogMessageCategory and of
        /// LogMessageSourceType.
        /// </summary>
        [DataMember] public string Category { get; set; }
        [DataMember] public string SourceType { get; set; }
        /// <summary>
        /// A null array is sent as a nil element and an empty array as an empty element, so the two
        /// stay distinct on the wire.
        /// </summary>
        [DataMember] public LogMessageText[] MessageTexts { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class LegacyLogMessage
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public LogType LogType { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public string SourceType { get; set; }
        [DataMember] public LogMessageText[] MessageTexts { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterSourceTypeParams
    {
        /// <summary>
        /// All Register requests take arrays, so a single call can carry several entries.
        /// </summary>
        [DataMember] public LogMessageSourceType[] SourceTypes { get; set; }
    }

    /// <summary>
    /// An empty reply: a returned instance carries nothing, and a failure reaches the caller only
    /// as an exception from the call.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterSourceTypeResp
    {
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterCategoryParams
    {
        [DataMember] public LogMessageCategory[] Categories { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterCategoryResp
    {
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterLogMessagesParams
    {
        [DataMember] public LogMessage[] LogMessages { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterLegacyLogMessagesParams
    {
        /// <summary>
        /// Its operation answers with the shared RegisterLogMessagesResp, not a legacy-specific
        /// reply.
        /// </summary>
        [DataMember] public LegacyLogMessage[] LogMessages { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RegisterLogMessagesResp
    {
    }

    /// <summary>
    /// The base is not abstract, but the KnownType attributes let either subclass travel wherever
    /// the base type is declared. Adding another subclass needs another attribute here.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    [KnownType(typeof(WriteLoglineParams))]
    [KnownType(typeof(WriteLegacyLoglineParams))]
    public class WriteLoglineParamsBase
    {
        /// <summary>
        /// Serialized with its Kind like any DateTime: Utc with a Z, Local with its offset, and
        /// Unspecified with neither.
        /// </summary>
        [DataMember] public DateTime ClientTimestamp { get; set; }
        [DataMember] public string Source { get; set; }
        [DataMember] public string User { get; set; }
        [DataMember] public string UserLocation { get; set; }
        [DataMember] public string RuleName { get; set; }
        [DataMember] public string ServiceName { get; set; }
        [DataMember] public string EventType { get; set; }
        /// <summary>
        /// Every member is sent on each write, whether or not it applies to the kind of line; unset
        /// strings go out as nil elements.
        /// </summary>
        [DataMember] public PermissionType PermissionType { get; set; }
        [DataMember] public LogLevel LogLevel { get; set; }
        /// <summary>
        /// Sent as a list of key/value entries; a null dictionary goes out as nil.
        /// </summary>
        [DataMember] public Dictionary<string, string> Parameters { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class WriteLoglineParams : WriteLoglineParamsBase
    {
        /// <summary>
        /// A Guid, of the same type as LogMessage.Id.
        /// </summary>
        [DataMember] public Guid MessageId { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class WriteLegacyLoglineParams : WriteLoglineParamsBase
    {
        /// <summary>
        /// A string, of the same type as LegacyLogMessage.Id.
        /// </summary>
        [DataMember] public string MessageId { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class WriteLoglineResp
    {
    }

    /// <summary>
    /// Has the same contract name and namespace as the reader namespace's UserValidationFault but
    /// is a separate CLR type, so an instance of one cannot be used where the other is declared.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UserValidationFault
    {
        [DataMember] public string Message { get; set; }
    }

    public class LogWriterServiceClient : ClientBase<ILogWriterService>, ILogWriterService
    {
        /// <summary>
        /// Takes the binding and address directly, so no endpoint settings are read from the
        /// application's configuration file.
        /// </summary>
        public LogWriterServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// ClientBase opens Channel on first use. Each synchronous call blocks for the full round
        /// trip, and server faults surface as exceptions.
        /// </summary>
        public RegisterSourceTypeResp RegisterSourceType(RegisterSourceTypeParams parameters) => Channel.RegisterSourceType(parameters);
        /// <summary>
        /// The pool thread stays blocked until the reply arrives. Any exception is held in the
        /// returned task and rethrown when it is awaited.
        /// </summary>
        public Task<RegisterSourceTypeResp> RegisterSourceTypeAsync(RegisterSourceTypeParams parameters) => Task.Run(() => Channel.RegisterSourceType(parameters));
        public RegisterCategoryResp RegisterCategory(RegisterCategoryParams parameters) => Channel.RegisterCategory(parameters);
        public Task<RegisterCategoryResp> RegisterCategoryAsync(RegisterCategoryParams parameters) => Task.Run(() => Channel.RegisterCategory(parameters));
        public RegisterLogMessagesResp RegisterLogMessages(RegisterLogMessagesParams parameters) => Channel.RegisterLogMessages(parameters);
        public Task<RegisterLogMessagesResp> RegisterLogMessagesAsync(RegisterLogMessagesParams parameters) => Task.Run(() => Channel.RegisterLogMessages(parameters));
        /// <summary>
        /// Legacy registration returns the same response type as RegisterLogMessages.
        /// </summary>
        public RegisterLogMessagesResp RegisterLegacyLogMessages(RegisterLegacyLogMessagesParams parameters) => Channel.RegisterLegacyLogMessages(parameters);
        public Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesAsync(RegisterLegacyLogMessagesParams parameters) => Task.Run(() => Channel.RegisterLegacyLogMessages(parameters));
        public WriteLoglineResp WriteLogline(WriteLoglineParams parameters) => Channel.WriteLogline(parameters);
        public Task<WriteLoglineResp> WriteLoglineAsync(WriteLoglineParams parameters) => Task.Run(() => Channel.WriteLogline(parameters));
        /// <summary>
        /// Returns the same WriteLoglineResp as WriteLogline.
        /// </summary>
        public WriteLoglineResp WriteLegacyLogline(WriteLegacyLoglineParams parameters) => Channel.WriteLegacyLogline(parameters);
        public Task<WriteLoglineResp> WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters) => Task.Run(() => Channel.WriteLegacyLogline(parameters));
    }

    /// <summary>
    /// Mirrors LogWriterServiceClient for all six operations, taking a token string as the first
    /// argument and passing it to the channel unchanged beside the same parameter contract.
    /// </summary>
    public class LogWriterTokenServiceClient : ClientBase<ILogWriterTokenService>, ILogWriterTokenService
    {
        public LogWriterTokenServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public RegisterSourceTypeResp RegisterSourceTypeToken(string token, RegisterSourceTypeParams parameters) => Channel.RegisterSourceTypeToken(token, parameters);
        public Task<RegisterSourceTypeResp> RegisterSourceTypeTokenAsync(string token, RegisterSourceTypeParams parameters) => Task.Run(() => Channel.RegisterSourceTypeToken(token, parameters));
        public RegisterCategoryResp RegisterCategoryToken(string token, RegisterCategoryParams parameters) => Channel.RegisterCategoryToken(token, parameters);
        public Task<RegisterCategoryResp> RegisterCategoryTokenAsync(string token, RegisterCategoryParams parameters) => Task.Run(() => Channel.RegisterCategoryToken(token, parameters));
        public RegisterLogMessagesResp RegisterLogMessagesToken(string token, RegisterLogMessagesParams parameters) => Channel.RegisterLogMessagesToken(token, parameters);
        public Task<RegisterLogMessagesResp> RegisterLogMessagesTokenAsync(string token, RegisterLogMessagesParams parameters) => Task.Run(() => Channel.RegisterLogMessagesToken(token, parameters));
        public RegisterLogMessagesResp RegisterLegacyLogMessagesToken(string token, RegisterLegacyLogMessagesParams parameters) => Channel.RegisterLegacyLogMessagesToken(token, parameters);
        public Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesTokenAsync(string token, RegisterLegacyLogMessagesParams parameters) => Task.Run(() => Channel.RegisterLegacyLogMessagesToken(token, parameters));
        public WriteLoglineResp WriteLoglineToken(string token, WriteLoglineParams parameters) => Channel.WriteLoglineToken(token, parameters);
        public Task<WriteLoglineResp> WriteLoglineTokenAsync(string token, WriteLoglineParams parameters) => Task.Run(() => Channel.WriteLoglineToken(token, parameters));
        public WriteLoglineResp WriteLegacyLoglineToken(string token, WriteLegacyLoglineParams parameters) => Channel.WriteLegacyLoglineToken(token, parameters);
        public Task<WriteLoglineResp> WriteLegacyLoglineTokenAsync(string token, WriteLegacyLoglineParams parameters) => Task.Run(() => Channel.WriteLegacyLoglineToken(token, parameters));
    }
}
