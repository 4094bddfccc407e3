/*
 * Result and request contracts for the message watch operations. BeginSessionMsgOut returns a
 * session ID and a recommended check interval in milliseconds. AddMatchExpressionsMsgOut reports
 * how many expressions were created, and CheckForMessagesMsgOut carries the messages found. A
 * watch is sent as an SCHwatchItem: a session ID, a message type name and match expressions, each
 * pairing a data item with an operator name.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    [DataContract(Namespace = SCHServices.MessageWatchNamespace)]
    internal sealed class BeginSessionMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }
        [DataMember]
        public string SessionID { get; set; }
        [DataMember]
        public int RecommendedMsgChkIntervalInMs { get; set; }
    }

    [DataContract(Namespace = SCHServices.MessageWatchNamespace)]
    internal sealed class AddMatchExpressionsMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }
        [DataMember]
        public int NoofExpressionsCreated { get; set; }
    }

    [DataContract(Namespace = SCHServices.MessageWatchNamespace)]
    internal sealed class SCHwatchItem
    {
        [DataMember]
        public string SessionID;
        [DataMember]
        public string MsgTypeName;
        [DataMember]
        public SCHmatchExpression[] MatchExpressions;
    }

    [DataContract(Namespace = SCHServices.MessageWatchNamespace)]
    internal sealed class SCHmatchExpression
    {
        /// <summary>
        /// When ExpressionValue is built from this expression, only the Key of this data item is
        /// read.
        /// </summary>
        [DataMember]
        public SCHmessageDataItem Data;
        [DataMember]
        public string OperatorName;
    }

    [DataContract(Namespace = SCHServices.MessageWatchNamespace)]
    internal sealed class CheckForMessagesMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }
        [DataMember]
        public SCHmessage[] Messages { get; set; }
    }
}
