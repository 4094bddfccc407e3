// The service channel hub's data and service contracts, as the service reference beside SCHmessage
// (ServiceChannelObject.cs) and OperationStatusEnum (Enums.cs) declares them: the wire shapes that the
// service channel clients (032) send and read. The server's services (SCHMessageWatchManager,
// SCHOperationInfoManager, ServiceChannelServiceV1) name these types too.
namespace VideoOS.Management.Server
{
    using System.Net.Security;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// These wire types keep the names and namespaces given in DataContract. Renaming a C# class
    /// does not change the message, but changing Name or Namespace does, and members without a Name
    /// use the property name. This type is the key and value used as a match expression's data.
    /// </summary>
    [DataContract(Name = "SCHmessageDataItem", Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
    public class SCHmessageDataItem
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// A connected client. The engine's ServiceChannelClient list sets only the name and leaves the
    /// member groups unset.
    /// </summary>
    [DataContract(Name = "SCHclient", Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
    public class SCHclient
    {
        [DataMember]
        public string ClientName { get; set; }

        [DataMember]
        public string[] MemberGroups { get; set; }
    }

    /// <summary>
    /// Shares its name with the engine's business ErrorItem; this one is the wire form, in a
    /// different CLR namespace.
    /// </summary>
    [DataContract(Name = "ErrorItem", Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
    public class ErrorItem
    {
        [DataMember]
        public int ErrorNumber { get; set; }

        [DataMember]
        public string ErrorDescription { get; set; }
    }

    [DataContract(Name = "MatchOperator", Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
    public class MatchOperator
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    /// <summary>
    /// The outcome that every hub operation returns, alone or inside a ...MsgOut type. BatchJob,
    /// for example, returns Completed with an empty Errors array.
    /// </summary>
    [DataContract(Name = "OperationStatus", Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
    public class OperationStatus
    {
        [DataMember]
        public OperationStatusEnum Status { get; set; }

        [DataMember]
        public ErrorItem[] Errors { get; set; }
    }

    /// <summary>
    /// Counts session messages, not posted ones: the engine's CreateMessages counts one message
    /// queued for three watching sessions as 3.
    /// </summary>
    [DataContract(Name = "CreateMessagesMsgOut", Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1")]
    public class CreateMessagesMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }

        [DataMember]
        public int NoofSessionMessagesCreated { get; set; }
    }

    /// <summary>
    /// SessionID names the session that later watch and check calls pass back; the engine
    /// recommends checking every 1000 ms.
    /// </summary>
    [DataContract(Name = "BeginSessionMsgOut", Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
    public class BeginSessionMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }

        [DataMember]
        public string SessionID { get; set; }

        [DataMember]
        public int RecommendedMsgChkIntervalInMs { get; set; }
    }

    /// <summary>
    /// The engine counts every expression it is given, duplicates included.
    /// </summary>
    [DataContract(Name = "AddMatchExpressionsMsgOut", Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
    public class AddMatchExpressionsMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }

        [DataMember]
        public int NoofExpressionsCreated { get; set; }
    }

    /// <summary>
    /// One session and one message type, with the expressions to add or remove. SessionID is text
    /// here, while the engine's MessageWatch holds a Guid.
    /// </summary>
    [DataContract(Name = "SCHwatchItem", Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
    public class SCHwatchItem
    {
        [DataMember]
        public string SessionID { get; set; }

        [DataMember]
        public string MsgTypeName { get; set; }

        [DataMember]
        public SCHmatchExpression[] MatchExpressions { get; set; }
    }

    /// <summary>
    /// OperatorName must be one of the four names that GetAllMatchOperators returns, and the engine
    /// compares it case-sensitively when expressions are added.
    /// </summary>
    [DataContract(Name = "SCHmatchExpression", Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
    public class SCHmatchExpression
    {
        [DataMember]
        public SCHmessageDataItem Data { get; set; }

        [DataMember]
        public string OperatorName { get; set; }
    }

    /// <summary>
    /// Messages holds what was queued for the session since its last check; the check empties that
    /// queue.
    /// </summary>
    [DataContract(Name = "CheckForMessagesMsgOut", Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
    public class CheckForMessagesMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }

        [DataMember]
        public SCHmessage[] Messages { get; set; }
    }

    [DataContract(Name = "GetConnectedClientsMsgOut", Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1")]
    public class GetConnectedClientsMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }

        [DataMember]
        public SCHclient[] Clients { get; set; }
    }

    [DataContract(Name = "GetAllMatchOperatorsMsgOut", Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1")]
    public class GetAllMatchOperatorsMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }

        [DataMember]
        public MatchOperator[] MatchOperators { get; set; }
    }

    /// <summary>
    /// SessionMode.NotAllowed makes each call stand alone, which is why every operation carries the
    /// session id and identity token as parameters. ProtectionLevel.None asks for no message-level
    /// signing or encryption on each operation.
    /// </summary>
    [ServiceContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1", SessionMode = SessionMode.NotAllowed)]
    public interface ISCHMessageWatchManager
    {
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        BeginSessionMsgOut BeginSession(string clientName, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        OperationStatus EndSession(string sessionID, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        OperationStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        OperationStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        AddMatchExpressionsMsgOut AddMatchExpressions(SCHwatchItem[] watchItems, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        OperationStatus RemoveMatchExpressions(SCHwatchItem[] watchItems, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        OperationStatus ClearMessageWatchers(string sessionID, string identityToken);

        /// <summary>
        /// millisecsToWaitForMsgs is the longest the call blocks when nothing is queued; the engine
        /// treats a negative value as zero.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        CheckForMessagesMsgOut CheckForMessages(string sessionID, int millisecsToWaitForMsgs, string identityToken);
    }

    /// <summary>
    /// Read-only information about the hub: its connected clients and its match operators.
    /// </summary>
    [ServiceContract(Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1", SessionMode = SessionMode.NotAllowed)]
    public interface ISCHOperationInfoManager
    {
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        GetConnectedClientsMsgOut GetConnectedClients(string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        GetAllMatchOperatorsMsgOut GetAllMatchOperators(string identityToken);
    }
}
