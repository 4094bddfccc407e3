/*
 * WCF client proxies for two operation contracts of another event server, plus the data contracts
 * those operations exchange. Every client method passes its arguments unchanged to the matching
 * operation on the ClientBase channel and returns the reply, so the binding and address given to
 * the constructor alone decide transport and target. Faults, timeouts and communication errors
 * reach the caller as the exceptions WCF raises. The data contract classes fix the wire shape of
 * user identities, fault details, report requests and report results. The serializer matches them
 * by contract name and namespace, so those strings must stay equal to the remote side's.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using MapObjectState = VideoOS.EventServer.Maps.Domain.Dto.MapObjectState;

namespace VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client
{
    /// <summary>
    /// Client of the legacy intercommunication channel (Central/InterCommCommand) of another event
    /// server. The map status it returns is the maps domain's MapObjectState, the same contract.
    /// </summary>
    public class InterCommunicationCommandClient : ClientBase<IInterCommunicationCommand>, IInterCommunicationCommand
    {
        /// <summary>
        /// Binding and address come only from the caller. The instance owns one channel, and once a
        /// call faults that channel stays faulted, so later calls on the same instance fail until a
        /// new client is made.
        /// </summary>
        public InterCommunicationCommandClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Returns the MapObjectState array as deserialized from the reply; no check is made on it
        /// here.
        /// </summary>
        public MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID)
        {
            // The first call through Channel also opens the client implicitly, so it carries the
            // connection setup cost.
            return base.Channel.GetStatus(userIDs, ID);
        }

        /// <summary>
        /// ReloadConfiguration and the three queries below are separate round trips. This client
        /// keeps no state between them, so any polling of started, done or progress is left to the
        /// caller.
        /// </summary>
        public void ReloadConfiguration()
        {
            base.Channel.ReloadConfiguration();
        }

        public bool IsReloadConfigurationStarted()
        {
            return base.Channel.IsReloadConfigurationStarted();
        }

        public bool IsReloadConfigurationDone()
        {
            return base.Channel.IsReloadConfigurationDone();
        }

        public int ReloadConfigurationProgress()
        {
            return base.Channel.ReloadConfigurationProgress();
        }

        public InterCommunicationUserID GetServiceAccount()
        {
            return base.Channel.GetServiceAccount();
        }

        /// <summary>
        /// Same operation as the token client's GenerateReportToken. The timeout integer is only
        /// passed on; the binding's own send timeout still bounds the wait on this side.
        /// </summary>
        public IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout)
        {
            return base.Channel.GenerateReportToken(token, culture, timeZoneId, request, timeout);
        }

        /// <summary>
        /// Unlike the token form, the caller is identified by an InterCommunicationUserID, and
        /// serverIds is sent as given.
        /// </summary>
        public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
        {
            return base.Channel.GenerateReportUserId(userId, culture, timeZoneId, request, serverIds, timeout);
        }
    }

    /// <summary>
    /// Client of the token channel (Central/InterCommCommandToken) of another event server.
    /// </summary>
    public class InterCommunicationCommandTokenClient : ClientBase<IInterCommunicationCommandToken>, IInterCommunicationCommandToken
    {
        /// <summary>
        /// Same construction rules as the other client: one channel per instance, built from the
        /// given binding and address.
        /// </summary>
        public InterCommunicationCommandTokenClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout)
        {
            return base.Channel.GenerateReportToken(token, culture, timeZoneId, request, timeout);
        }

        /// <summary>
        /// Combines the token with a user identity and a server id list; all seven arguments go out
        /// unchanged.
        /// </summary>
        public IntercommunicationReport GenerateReportTokenUserId(string token, InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
        {
            return base.Channel.GenerateReportTokenUserId(token, userId, culture, timeZoneId, request, serverIds, timeout);
        }
    }

    /// <summary>
    /// User identity exchanged with the remote server. With no Name or Order on the DataMember
    /// attributes, each member goes on the wire under its property name, in alphabetical order.
    /// </summary>
    [DataContract(Name = "InterCommunicationUserID", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class InterCommunicationUserID : IExtensibleDataObject
    {
        /// <summary>
        /// Holds elements the remote side sends that have no matching member here, so they survive
        /// being sent back. The same holds for every ExtensionData below.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public string SID { get; set; }
        [DataMember()]
        public string Location { get; set; }
        [DataMember()]
        public bool Deleted { get; set; }
        [DataMember()]
        public string Description { get; set; }
        [DataMember()]
        public string DisplayName { get; set; }
        [DataMember()]
        public string DistinguishedName { get; set; }
        [DataMember()]
        public string[] MemberOf { get; set; }
        [DataMember()]
        public string[] Members { get; set; }
        [DataMember()]
        public Guid Type { get; set; }
    }

    /// <summary>
    /// Fault detail shape. Unlike the other contracts here, it lives in the datacontract.org
    /// namespace, which the serializer must match exactly to read the fault.
    /// </summary>
    [DataContract(Name = "MapServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapServiceFault : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public string ErrorDescription { get; set; }
        [DataMember()]
        public FaultType ErrorReason { get; set; }
    }

    /// <summary>
    /// Fault detail shape carrying an IntercommunicationFaultType as its reason, in the same
    /// namespace as the report contracts.
    /// </summary>
    [DataContract(Name = "IntercommunicationServiceFault", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationServiceFault : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public string ErrorDescription { get; set; }
        [DataMember()]
        public IntercommunicationFaultType ErrorReason { get; set; }
    }

    /// <summary>
    /// Report request sent by both GenerateReport operations. ReportType, Interval and Data are
    /// passed through without any check here.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportRequest", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportRequest : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public string ReportType { get; set; }
        [DataMember()]
        public int Interval { get; set; }
        [DataMember()]
        public string Data { get; set; }
    }

    /// <summary>
    /// A report reply: series keyed by time, series keyed by a number, and a list of servers.
    /// </summary>
    [DataContract(Name = "IntercommunicationReport", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReport : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public IntercommunicationReportDateTimeResult[] DateTimeResults { get; set; }
        [DataMember()]
        public IntercommunicationReportDoubleResult[] DoubleResults { get; set; }
        [DataMember()]
        public IntercommunicationReportServer[] Servers { get; set; }
    }

    [DataContract(Name = "IntercommunicationReportDateTimeResult", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDateTimeResult : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public IntercommunicationReportDateTimeResultData[] Data { get; set; }
    }

    /// <summary>
    /// One point of a time-keyed series: Key is the instant, Value its integer value.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportDateTimeResultData", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDateTimeResultData : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public DateTime Key { get; set; }
        [DataMember()]
        public int Value { get; set; }
    }

    /// <summary>
    /// A number-keyed series. StepSize travels as an integer next to the points and is not used
    /// here to compute their keys.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportDoubleResult", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDoubleResult : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public int StepSize { get; set; }
        [DataMember()]
        public IntercommunicationReportDoubleResultData[] Data { get; set; }
    }

    [DataContract(Name = "IntercommunicationReportDoubleResultData", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDoubleResultData : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public double Key { get; set; }
        [DataMember()]
        public int Value { get; set; }
    }

    /// <summary>
    /// A server entry in a report. State travels as free text, and Included is a plain flag set by
    /// the remote side.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportServer", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportServer : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public string Address { get; set; }
        [DataMember()]
        public string State { get; set; }
        [DataMember()]
        public bool Included { get; set; }
    }
}
