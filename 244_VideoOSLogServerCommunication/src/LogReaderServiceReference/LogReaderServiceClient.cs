/*
 * Client side of the log server's query protocol. StartQuerySession opens a session and returns a
 * QuerySessionId and TotalLoglinesCount. The Fetch operations then take that id plus BatchSize and
 * Offset and return lines, and EndQuerySession takes the id again to close the session.
 * GetFilterValues and GetFilterValuesTimestamp return display values keyed by FilterType.
 * DataContractSerializer carries the requests and replies, so their contract namespaces and member
 * names are the wire format. Each client is a thin ClientBase wrapper that forwards every call to
 * its channel unchanged, either synchronously or inside Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace VideoOS.LogServer.Communication.LogReaderServiceReference
{
    // The data contracts and clients of the log server's reader services (ILogReaderService and
    // ILogReaderTokenService in Reference.cs). Names and members follow the server's data contracts.
    // The Task-based calls run the plain operation on the thread pool: Mono's WCF client sends a
    // Task-based operation under its method name and cannot read its reply.

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService")]
    public class StartQuerySessionParams
    {
        /// <summary>
        /// Unlike every other contract here, this one sits in the WebService contract namespace
        /// rather than WebService.DataContracts. The serializer matches on namespace and name
        /// together, so changing either breaks the exchange with the server.
        /// </summary>
        [DataMember] public QueryFilters QueryFilters { get; set; }
        /// <summary>
        /// A plain string; an unset value is null and is sent as a nil element.
        /// </summary>
        [DataMember] public string Language { get; set; }
    }

    /// <summary>
    /// DataMember with no explicit Name or Order puts each property on the wire under its own name,
    /// in alphabetical order. Renaming a property in any of these contracts therefore changes the
    /// message the server has to accept.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class QueryFilters
    {
        /// <summary>
        /// DateTime values are serialized with their Kind: a Utc value gets a trailing Z, a Local
        /// value its offset, and an Unspecified value neither. The instant the server reads for
        /// this range therefore depends on the Kind the caller sets.
        /// </summary>
        [DataMember] public DateTime FromTime { get; set; }
        [DataMember] public DateTime ToTime { get; set; }
        [DataMember] public LogType LogType { get; set; }
        /// <summary>
        /// A null array is sent as a nil element, which differs from an empty array, sent as an
        /// empty element.
        /// </summary>
        [DataMember] public Filter[] Filters { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class Filter
    {
        [DataMember] public FilterType FilterType { get; set; }
        [DataMember] public string Value { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class StartQuerySessionResp
    {
        /// <summary>
        /// Ties a session's later calls together: FetchLoglinesParams and EndQuerySessionParams
        /// carry this same Guid back to the server.
        /// </summary>
        [DataMember] public Guid QuerySessionId { get; set; }
        [DataMember] public int TotalLoglinesCount { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class FetchLoglinesParams
    {
        [DataMember] public Guid QuerySessionId { get; set; }
        [DataMember] public int BatchSize { get; set; }
        [DataMember] public int Offset { get; set; }
    }

    /// <summary>
    /// The KnownType attributes let the serializer accept an AuditLogline, SystemLogline or
    /// RuleLogline wherever LoglineBase is declared, identified by xsi:type. A further subclass
    /// needs its own attribute here or it cannot be serialized in that position. The base is
    /// abstract, so every line instance is of some subclass.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    [KnownType(typeof(AuditLogline))]
    [KnownType(typeof(SystemLogline))]
    [KnownType(typeof(RuleLogline))]
    public abstract class LoglineBase
    {
        /// <summary>
        /// These inherited members are written before a subclass's own members, with each group in
        /// alphabetical order.
        /// </summary>
        [DataMember] public DateTime ClientTimestampUtc { get; set; }
        [DataMember] public string MessageText { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public string SourceType { get; set; }
        [DataMember] public string SourceName { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class AuditLogline : LoglineBase
    {
        [DataMember] public string User { get; set; }
        [DataMember] public string UserLocation { get; set; }
        [DataMember] public PermissionType PermissionType { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class SystemLogline : LoglineBase
    {
        [DataMember] public string EventType { get; set; }
        [DataMember] public LogLevel LogLevel { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class RuleLogline : LoglineBase
    {
        [DataMember] public string EventType { get; set; }
        [DataMember] public string RuleName { get; set; }
        [DataMember] public string ServiceName { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class FetchAuditLoglinesResp
    {
        /// <summary>
        /// Typed as the concrete class, so the items of this reply need no KnownType lookup.
        /// </summary>
        [DataMember] public AuditLogline[] Loglines { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class FetchSystemLoglinesResp
    {
        [DataMember] public SystemLogline[] Loglines { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class FetchRuleLoglinesResp
    {
        [DataMember] public RuleLogline[] Loglines { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class EndQuerySessionParams
    {
        [DataMember] public Guid QuerySessionId { get; set; }
    }

    /// <summary>
    /// Has no members; the reply carries nothing beyond its arrival, and a failure reaches the
    /// caller only as an exception.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class EndQuerySessionResp
    {
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class GetFilterValuesParams
    {
        [DataMember] public string Language { get; set; }
        [DataMember] public LogType LogType { get; set; }
        [DataMember] public FilterType[] FilterTypes { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class GetFilterValuesTimestampParams
    {
        [DataMember] public string Language { get; set; }
        [DataMember] public LogType LogType { get; set; }
        [DataMember] public DateTime FromTime { get; set; }
        [DataMember] public DateTime ToTime { get; set; }
        [DataMember] public FilterType[] FilterTypes { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class GetFilterValuesResp
    {
        /// <summary>
        /// DataContractSerializer writes the dictionary as a list of key/value entries and rebuilds
        /// it on read, giving one FilterValue array per FilterType key.
        /// </summary>
        [DataMember] public Dictionary<FilterType, FilterValue[]> FilterValues { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class FilterValue
    {
        [DataMember] public string FilterId { get; set; }
        [DataMember] public string DisplayValue { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UserValidationFault
    {
        [DataMember] public string Message { get; set; }
    }

    /// <summary>
    /// Like QueryTimeoutFault, this contract has no members, so only its contract name tells it
    /// apart.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class UnknownSessionFault
    {
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public class QueryTimeoutFault
    {
    }

    public class LogReaderServiceClient : ClientBase<ILogReaderService>, ILogReaderService
    {
        /// <summary>
        /// Takes the binding and address directly, so the client reads no endpoint settings from
        /// the application's configuration file.
        /// </summary>
        public LogReaderServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// ClientBase creates and opens Channel on first use. Every synchronous call blocks the
        /// calling thread for the whole round trip and surfaces server faults as exceptions.
        /// </summary>
        public StartQuerySessionResp StartQuerySession(StartQuerySessionParams parameters) => Channel.StartQuerySession(parameters);
        /// <summary>
        /// Task.Run holds a pool thread for the length of the blocking call. An exception or fault
        /// from that call is stored in the returned task and rethrown when the task is awaited.
        /// </summary>
        public Task<StartQuerySessionResp> StartQuerySessionAsync(StartQuerySessionParams parameters) => Task.Run(() => Channel.StartQuerySession(parameters));
        /// <summary>
        /// The three fetch operations take the same FetchLoglinesParams and differ only in which
        /// logline subclass their reply holds.
        /// </summary>
        public FetchAuditLoglinesResp FetchAuditLoglines(FetchLoglinesParams parameters) => Channel.FetchAuditLoglines(parameters);
        public Task<FetchAuditLoglinesResp> FetchAuditLoglinesAsync(FetchLoglinesParams parameters) => Task.Run(() => Channel.FetchAuditLoglines(parameters));
        public FetchSystemLoglinesResp FetchSystemLoglines(FetchLoglinesParams parameters) => Channel.FetchSystemLoglines(parameters);
        public Task<FetchSystemLoglinesResp> FetchSystemLoglinesAsync(FetchLoglinesParams parameters) => Task.Run(() => Channel.FetchSystemLoglines(parameters));
        public FetchRuleLoglinesResp FetchRuleLoglines(FetchLoglinesParams parameters) => Channel.FetchRuleLoglines(parameters);
        public Task<FetchRuleLoglinesResp> FetchRuleLoglinesAsync(FetchLoglinesParams parameters) => Task.Run(() => Channel.FetchRuleLoglines(parameters));
        public EndQuerySessionResp EndQuerySession(EndQuerySessionParams parameters) => Channel.EndQuerySession(parameters);
        public Task<EndQuerySessionResp> EndQuerySessionAsync(EndQuerySessionParams parameters) => Task.Run(() => Channel.EndQuerySession(parameters));
        public GetFilterValuesResp GetFilterValues(GetFilterValuesParams parameters) => Channel.GetFilterValues(parameters);
        public Task<GetFilterValuesResp> GetFilterValuesAsync(GetFilterValuesParams parameters) => Task.Run(() => Channel.GetFilterValues(parameters));
        /// <summary>
        /// Returns the same reply contract as GetFilterValues; only the request differs, by adding
        /// FromTime and ToTime.
        /// </summary>
        public GetFilterValuesResp GetFilterValuesTimestamp(GetFilterValuesTimestampParams parameters) => Channel.GetFilterValuesTimestamp(parameters);
        public Task<GetFilterValuesResp> GetFilterValuesTimestampAsync(GetFilterValuesTimestampParams parameters) => Task.Run(() => Channel.GetFilterValuesTimestamp(parameters));
    }

    /// <summary>
    /// Offers the same operations as LogReaderServiceClient except GetFilterValuesTimestamp, with a
    /// token string passed as a separate first argument beside the unchanged parameter contract.
    /// The client adds no handling of its own and hands the token to the channel exactly as given.
    /// </summary>
    public class LogReaderTokenServiceClient : ClientBase<ILogReaderTokenService>, ILogReaderTokenService
    {
        public LogReaderTokenServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public StartQuerySessionResp StartQuerySessionToken(string token, StartQuerySessionParams parameters) => Channel.StartQuerySessionToken(token, parameters);
        public Task<StartQuerySessionResp> StartQuerySessionTokenAsync(string token, StartQuerySessionParams parameters) => Task.Run(() => Channel.StartQuerySessionToken(token, parameters));
        public FetchAuditLoglinesResp FetchAuditLoglinesToken(string token, FetchLoglinesParams parameters) => Channel.FetchAuditLoglinesToken(token, parameters);
        public Task<FetchAuditLoglinesResp> FetchAuditLoglinesTokenAsync(string token, FetchLoglinesParams parameters) => Task.Run(() => Channel.FetchAuditLoglinesToken(token, parameters));
        public FetchSystemLoglinesResp FetchSystemLoglinesToken(string token, FetchLoglinesParams parameters) => Channel.FetchSystemLoglinesToken(token, parameters);
        public Task<FetchSystemLoglinesResp> FetchSystemLoglinesTokenAsync(string token, FetchLoglinesParams parameters) => Task.Run(() => Channel.FetchSystemLoglinesToken(token, parameters));
        public FetchRuleLoglinesResp FetchRuleLoglinesToken(string token, FetchLoglinesParams parameters) => Channel.FetchRuleLoglinesToken(token, parameters);
        public Task<FetchRuleLoglinesResp> FetchRuleLoglinesTokenAsync(string token, FetchLoglinesParams parameters) => Task.Run(() => Channel.FetchRuleLoglinesToken(token, parameters));
        public EndQuerySessionResp EndQuerySessionToken(string token, EndQuerySessionParams parameters) => Channel.EndQuerySessionToken(token, parameters);
        public Task<EndQuerySessionResp> EndQuerySessionTokenAsync(string token, EndQuerySessionParams parameters) => Task.Run(() => Channel.EndQuerySessionToken(token, parameters));
        public GetFilterValuesResp GetFilterValuesToken(string token, GetFilterValuesParams parameters) => Channel.GetFilterValuesToken(token, parameters);
        public Task<GetFilterValuesResp> GetFilterValuesTokenAsync(string token, GetFilterValuesParams parameters) => Task.Run(() => Channel.GetFilterValuesToken(token, parameters));
    }
}
