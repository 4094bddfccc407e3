/*
 * Declares the legacy log service contract and the types that shape its messages for the
 * XmlSerializer-based WCF stack. Each operation appears twice, in a synchronous and a Task form
 * under the same Action, so both forms put the same message on the wire. The message contracts are
 * unwrapped and hold exactly one body member, so each SOAP body is that single element. Its name
 * comes from the member's field name or explicit Name, in LogServiceNamespace.Value. Body classes
 * with no members still serialize to an empty element, which is all some operations send or
 * receive.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace VideoOS.LogServer.Communication.LegacyLogServer
{
    // The SOAP contract of the legacy log service (LogServicePortType) and its messages, as
    // LogServicePortTypeClient and LegacyLogClient call them. The element names are the wire
    // names of the service's schema (namespace below, as the enums in LogServerClient.cs).

    [ServiceContract(Namespace = LogServiceNamespace.Value, ConfigurationName = "LegacyLogServer.LogServicePortType")]
    [XmlSerializerFormat(SupportFaults = true)]
    public interface LogServicePortType
    {
        /// <summary>
        /// One-way, so no reply message exists and an error on the service side is not reported
        /// back through this call.
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "LogWrite")]
        void LogWrite(LogWrite request);
        /// <summary>
        /// Because it shares the Action, the Task form sends the identical one-way message and
        /// carries no reply data.
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "LogWrite")]
        Task LogWriteAsync(LogWrite request);

        /// <summary>
        /// Carries the same LogEntry array as LogWrite but is request-reply, so the caller waits
        /// for an answer and SOAP faults can surface; ReplyAction "*" accepts a reply under any
        /// action.
        /// </summary>
        [OperationContract(Action = "LogWrite2", ReplyAction = "*")]
        LogWrite2Response1 LogWrite2(LogWrite2Request request);
        [OperationContract(Action = "LogWrite2", ReplyAction = "*")]
        Task<LogWrite2Response1> LogWrite2Async(LogWrite2Request request);

        /// <summary>
        /// Sends an empty GetCultures element; Culture has no members, so the reply yields only how
        /// many Culture elements came back.
        /// </summary>
        [OperationContract(Action = "GetCultures", ReplyAction = "*")]
        GetCulturesResponse GetCultures(GetCulturesRequest request);
        [OperationContract(Action = "GetCultures", ReplyAction = "*")]
        Task<GetCulturesResponse> GetCulturesAsync(GetCulturesRequest request);

        /// <summary>
        /// The whole culture definition travels as one string in cultureXml, and the reply body is
        /// an empty element.
        /// </summary>
        [OperationContract(Action = "SetCulture", ReplyAction = "*")]
        SetCultureResponse1 SetCulture(SetCultureRequest request);
        [OperationContract(Action = "SetCulture", ReplyAction = "*")]
        Task<SetCultureResponse1> SetCultureAsync(SetCultureRequest request);

        /// <summary>
        /// One-way with an empty body, since SetRetentionTime has no members.
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "SetRetentionTime")]
        void SetRetentionTime(SetRetentionTime1 request);
        [OperationContract(IsOneWay = true, Action = "SetRetentionTime")]
        Task SetRetentionTimeAsync(SetRetentionTime1 request);

        /// <summary>
        /// GetRetentionTimeResponse has no members, so no retention value is read from the reply.
        /// </summary>
        [OperationContract(Action = "GetRetentionTime", ReplyAction = "*")]
        GetRetentionTimeResponse1 GetRetentionTime(GetRetentionTimeRequest request);
        [OperationContract(Action = "GetRetentionTime", ReplyAction = "*")]
        Task<GetRetentionTimeResponse1> GetRetentionTimeAsync(GetRetentionTimeRequest request);

        /// <summary>
        /// The request chooses a page by page and pagesize, and each reply Message is an id with
        /// its values as strings.
        /// </summary>
        [OperationContract(Action = "GetLogMessages", ReplyAction = "*")]
        GetLogMessagesResponse GetLogMessages(GetLogMessagesRequest request);
        [OperationContract(Action = "GetLogMessages", ReplyAction = "*")]
        Task<GetLogMessagesResponse> GetLogMessagesAsync(GetLogMessagesRequest request);

        /// <summary>
        /// Returns, for the requested culture, a name and a ColumnType for each column.
        /// </summary>
        [OperationContract(Action = "GetLogMessageColumns", ReplyAction = "*")]
        GetLogMessageColumnsResponse GetLogMessageColumns(GetLogMessageColumnsRequest request);
        [OperationContract(Action = "GetLogMessageColumns", ReplyAction = "*")]
        Task<GetLogMessageColumnsResponse> GetLogMessageColumnsAsync(GetLogMessageColumnsRequest request);

        /// <summary>
        /// The request body is empty, and the reply reuses GetLogMessagesResponse, so it is read as
        /// the same Message list.
        /// </summary>
        [OperationContract(Action = "TranslateLogMessage", ReplyAction = "*")]
        GetLogMessagesResponse TranslateLogMessage(TranslateLogMessageRequest request);
        [OperationContract(Action = "TranslateLogMessage", ReplyAction = "*")]
        Task<GetLogMessagesResponse> TranslateLogMessageAsync(TranslateLogMessageRequest request);

        /// <summary>
        /// Request and reply are both empty elements, so a completed call shows only that the
        /// service answered.
        /// </summary>
        [OperationContract(Action = "Ping", ReplyAction = "*")]
        PingResponse1 Ping(PingRequest request);
        [OperationContract(Action = "Ping", ReplyAction = "*")]
        Task<PingResponse1> PingAsync(PingRequest request);

        [OperationContract(Action = "GetStatus", ReplyAction = "*")]
        GetStatusResponse1 GetStatus(GetStatusRequest request);
        [OperationContract(Action = "GetStatus", ReplyAction = "*")]
        Task<GetStatusResponse1> GetStatusAsync(GetStatusRequest request);

        /// <summary>
        /// One-way with an empty body, so nothing about the outcome comes back.
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "Clear")]
        void Clear(Clear1 request);
        [OperationContract(IsOneWay = true, Action = "Clear")]
        Task ClearAsync(Clear1 request);

        /// <summary>
        /// Asks for one column's values from a table with a filter string, paged like
        /// GetLogMessages; the reply is a flat list of strings.
        /// </summary>
        [OperationContract(Action = "GetColumnValues", ReplyAction = "*")]
        GetColumnValuesResponse GetColumnValues(GetColumnValuesRequest request);
        [OperationContract(Action = "GetColumnValues", ReplyAction = "*")]
        Task<GetColumnValuesResponse> GetColumnValuesAsync(GetColumnValuesRequest request);

        /// <summary>
        /// The request is empty, and the reply is read as the GetLogMessages Message list.
        /// </summary>
        [OperationContract(Action = "GetColumnValuesEx", ReplyAction = "*")]
        GetLogMessagesResponse GetColumnValuesEx(GetColumnValuesExRequest request);
        [OperationContract(Action = "GetColumnValuesEx", ReplyAction = "*")]
        Task<GetLogMessagesResponse> GetColumnValuesExAsync(GetColumnValuesExRequest request);

        [OperationContract(Action = "GetServerVersion", ReplyAction = "*")]
        GetServerVersionResponse GetServerVersion(GetServerVersionRequest request);
        [OperationContract(Action = "GetServerVersion", ReplyAction = "*")]
        Task<GetServerVersionResponse> GetServerVersionAsync(GetServerVersionRequest request);
    }

    /// <summary>
    /// A const so that attribute arguments can use it; every XmlType and MessageBodyMember here
    /// refers to it, so changing it moves the whole contract to another namespace.
    /// </summary>
    internal static class LogServiceNamespace
    {
        internal const string Value = "http://videoos.net/2/MeltaLioLogService";
    }

    // Entries, as LegacyLogClient fills them.

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class LogEntry
    {
        /// <summary>
        /// XmlSerializer requires Order on every element member once one member has it. It writes
        /// the elements in this sequence, so a new member needs its own place in the numbering and
        /// must match the service's schema.
        /// </summary>
        [XmlElement(Order = 0)] public string Token { get; set; }
        [XmlElement(Order = 1)] public string UserId { get; set; }
        [XmlElement(Order = 2)] public string UserLocation { get; set; }
        [XmlElement(Order = 3)] public string ObjectType { get; set; }
        [XmlElement(Order = 4)] public string ObjectId { get; set; }
        [XmlElement(Order = 5)] public string ObjectName { get; set; }
        [XmlElement(Order = 6)] public string ObjectLocationId { get; set; }
        [XmlElement(Order = 7)] public string ObjectLocationName { get; set; }
        /// <summary>
        /// DateTime is a value type, so both time stamps are always written; an unset one goes out
        /// as DateTime.MinValue.
        /// </summary>
        [XmlElement(Order = 8)] public DateTime CustomTimeStamp { get; set; }
        [XmlElement(Order = 9)] public DateTime ReceivedTimeStamp { get; set; }
        [XmlElement(Order = 10)] public string Version { get; set; }
        [XmlElement(Order = 11)] public string Application { get; set; }
        [XmlElement(Order = 12)] public string Component { get; set; }
        [XmlElement(Order = 13)] public string Module { get; set; }
        [XmlElement(Order = 14)] public string Group { get; set; }
        [XmlElement(Order = 15)] public string Category { get; set; }
        /// <summary>
        /// Enums are always written; an unset Status or Severity goes out as the enum's default
        /// value.
        /// </summary>
        [XmlElement(Order = 16)] public Status Status { get; set; }
        [XmlElement(Order = 17)] public Severity Severity { get; set; }
        [XmlElement(Order = 18)] public string MessageId { get; set; }
        [XmlElement(Order = 19)] public string MessageText { get; set; }
        [XmlElement(Order = 20)] public string MessageCulture { get; set; }
        /// <summary>
        /// XmlElement on an array writes each variable as a repeated MessageVariables element
        /// directly inside LogEntry with no wrapping element, and a null array writes nothing.
        /// </summary>
        [XmlElement("MessageVariables", Order = 21)] public MessageVariable[] MessageVariables { get; set; }
        /// <summary>
        /// User fields are unwrapped in the same way, as repeated UserFields elements.
        /// </summary>
        [XmlElement("UserFields", Order = 22)] public UserField[] UserFields { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class MessageVariable
    {
        /// <summary>
        /// Both parts are strings, so no type travels with a variable, unlike UserField, which
        /// names one in Type.
        /// </summary>
        [XmlElement(Order = 0)] public string Key { get; set; }
        [XmlElement(Order = 1)] public string Value { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class UserField
    {
        [XmlElement(Order = 0)] public string FieldName { get; set; }
        /// <summary>
        /// Type is a plain string, and nothing here checks that Value fits it.
        /// </summary>
        [XmlElement(Order = 1)] public string Type { get; set; }
        [XmlElement(Order = 2)] public string Value { get; set; }
    }

    // Request and reply bodies.

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class LogWrite2Response { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetCultures { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class Culture { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class SetCulture
    {
        /// <summary>
        /// The lower-case property names here and below are the wire element names, so renaming one
        /// changes the XML.
        /// </summary>
        [XmlElement(Order = 0)] public string cultureXml { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class SetCultureResponse { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class SetRetentionTime { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetRetentionTime { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetRetentionTimeResponse { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetLogMessages
    {
        [XmlElement(Order = 0)] public string query { get; set; }
        [XmlElement(Order = 1)] public string culture { get; set; }
        /// <summary>
        /// Both paging values are ints and always sent; each is zero when the caller leaves it
        /// unset.
        /// </summary>
        [XmlElement(Order = 2)] public int page { get; set; }
        [XmlElement(Order = 3)] public int pagesize { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class Message
    {
        [XmlElement(Order = 0)] public int id { get; set; }
        /// <summary>
        /// Unwrapped, so the values repeat as sibling values elements, in the order the reply lists
        /// them.
        /// </summary>
        [XmlElement("values", Order = 1)] public string[] values { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetLogMessageColumns
    {
        [XmlElement(Order = 0)] public string culture { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class MessageColumn
    {
        [XmlElement(Order = 0)] public string name { get; set; }
        /// <summary>
        /// ColumnType is an enum, so element text matching none of its names makes deserialization
        /// of the reply fail.
        /// </summary>
        [XmlElement(Order = 1)] public ColumnType type { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class TranslateLogMessage { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class Ping { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class PingResponse { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetStatus { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetStatusResponse { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class Clear { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetColumnValues
    {
        [XmlElement(Order = 0)] public string column { get; set; }
        [XmlElement(Order = 1)] public string culture { get; set; }
        [XmlElement(Order = 2)] public string table { get; set; }
        [XmlElement(Order = 3)] public string filter { get; set; }
        /// <summary>
        /// Paged the same way as GetLogMessages, and both ints are always sent.
        /// </summary>
        [XmlElement(Order = 4)] public int page { get; set; }
        [XmlElement(Order = 5)] public int pagesize { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetColumnValuesEx { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class GetServerVersion { }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class VersionInfo { }

    // Message contracts: each wraps one body element.

    [MessageContract(IsWrapped = false)]
    public class LogWrite
    {
        /// <summary>
        /// Name sets the body element to LogWrite, since the field cannot share its class's name;
        /// the entries are LogEntry elements inside it.
        /// </summary>
        [MessageBodyMember(Name = "LogWrite", Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlElement("LogEntry")]
        public LogEntry[] LogWrite1;
    }

    [MessageContract(IsWrapped = false)]
    public class LogWrite2Request
    {
        /// <summary>
        /// No Name is set, so the body element takes the field name LogWrite2 and holds LogEntry
        /// elements as LogWrite does.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlElement("LogEntry")]
        public LogEntry[] LogWrite2;
    }

    [MessageContract(IsWrapped = false)]
    public class LogWrite2Response1
    {
        /// <summary>
        /// The field, and so the body element, is LogWrite2Response, a name the body type already
        /// holds; this is why the message class carries the suffix 1.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public LogWrite2Response LogWrite2Response;
    }

    [MessageContract(IsWrapped = false)]
    public class GetCulturesRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetCultures GetCultures;
    }

    [MessageContract(IsWrapped = false)]
    public class GetCulturesResponse
    {
        /// <summary>
        /// Name keeps the element GetCulturesResponse while the field differs. Each item is written
        /// as a Culture element, and IsNullable false means a null item is left out rather than
        /// written as nil.
        /// </summary>
        [MessageBodyMember(Name = "GetCulturesResponse", Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlArrayItem("Culture", IsNullable = false)]
        public Culture[] GetCulturesResponse1;
    }

    [MessageContract(IsWrapped = false)]
    public class SetCultureRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public SetCulture SetCulture;
    }

    [MessageContract(IsWrapped = false)]
    public class SetCultureResponse1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public SetCultureResponse SetCultureResponse;
    }

    [MessageContract(IsWrapped = false)]
    public class SetRetentionTime1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public SetRetentionTime SetRetentionTime;
    }

    [MessageContract(IsWrapped = false)]
    public class GetRetentionTimeRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetRetentionTime GetRetentionTime;
    }

    [MessageContract(IsWrapped = false)]
    public class GetRetentionTimeResponse1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetRetentionTimeResponse GetRetentionTimeResponse;
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessagesRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetLogMessages GetLogMessages;
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessagesResponse
    {
        /// <summary>
        /// No Name is set, so the element is GetLogMessageResponse without an s; GetLogMessages,
        /// TranslateLogMessage and GetColumnValuesEx all read their replies through this member.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlArrayItem("Message", IsNullable = false)]
        public Message[] GetLogMessageResponse;
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessageColumnsRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetLogMessageColumns GetLogMessageColumns;
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessageColumnsResponse
    {
        /// <summary>
        /// The element is named GetLogMessageColumnsResponse on the wire, with one MessageColumn
        /// element per column.
        /// </summary>
        [MessageBodyMember(Name = "GetLogMessageColumnsResponse", Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlArrayItem("MessageColumn", IsNullable = false)]
        public MessageColumn[] GetLogMessageColumnsResponse1;
    }

    [MessageContract(IsWrapped = false)]
    public class TranslateLogMessageRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public TranslateLogMessage TranslateLogMessage;
    }

    [MessageContract(IsWrapped = false)]
    public class PingRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public Ping Ping;
    }

    [MessageContract(IsWrapped = false)]
    public class PingResponse1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public PingResponse PingResponse;
    }

    [MessageContract(IsWrapped = false)]
    public class GetStatusRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetStatus GetStatus;
    }

    [MessageContract(IsWrapped = false)]
    public class GetStatusResponse1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetStatusResponse GetStatusResponse;
    }

    [MessageContract(IsWrapped = false)]
    public class Clear1
    {
        /// <summary>
        /// The message class has a suffix because Clear is taken by the body type; the body is
        /// still a single empty Clear element.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public Clear Clear;
    }

    [MessageContract(IsWrapped = false)]
    public class GetColumnValuesRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetColumnValues GetColumnValues;
    }

    [MessageContract(IsWrapped = false)]
    public class GetColumnValuesResponse
    {
        /// <summary>
        /// Each string is a lower-case value element inside GetColumnValuesResponse.
        /// </summary>
        [MessageBodyMember(Name = "GetColumnValuesResponse", Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlArrayItem("value", IsNullable = false)]
        public string[] GetColumnValuesResponse1;
    }

    [MessageContract(IsWrapped = false)]
    public class GetColumnValuesExRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetColumnValuesEx GetColumnValuesEx;
    }

    [MessageContract(IsWrapped = false)]
    public class GetServerVersionRequest
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public GetServerVersion GetServerVersion;
    }

    [MessageContract(IsWrapped = false)]
    public class GetServerVersionResponse
    {
        /// <summary>
        /// The body element takes the field name VersionInfo, not GetServerVersionResponse.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public VersionInfo VersionInfo;
    }
}
