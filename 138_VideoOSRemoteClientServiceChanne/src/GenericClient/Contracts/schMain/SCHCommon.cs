/*
 * Holds the shared data contracts of the service channel protocol. SCHServices collects the four
 * XML namespace strings that the contract classes and service contracts bind to, so each group of
 * contracts serializes under its own namespace. SCHmessage is a typed message with an ID, a
 * creation time, a type name and key/value data items. SCHclient names a connected client and its
 * groups. OperationStatus pairs a status value with any ErrorItem entries and comes back alongside
 * the results of the server operations.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    internal sealed class SCHServices
    {
        /// <summary>
        /// Changing any of these strings changes the wire namespace, and data contracts then no
        /// longer match the server's when serialized or deserialized.
        /// </summary>
        public const string CommonNamespace = "urn:videoos:contracts:servicechannel:main:common:1";
        public const string MessageCreatorNamespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1";
        public const string MessageWatchNamespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1";
        public const string OperationInfoNamespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1";
    }

    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal sealed class SCHmessage
    {
        [DataMember]
        public int MessageID { get; set; }
        [DataMember]
        public DateTime Created { get; set; }
        [DataMember]
        public string MsgTypeName;
        [DataMember]
        public SCHmessageDataItem[] DataItems;
    }

    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal sealed class SCHmessageDataItem
    {
        [DataMember]
        public string Key;
        [DataMember]
        public string Value;
    }

    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal sealed class SCHclient
    {
        [DataMember]
        public string ClientName { get; set; }
        [DataMember]
        public string[] MemberGroups { get; set; }
    }

    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal sealed class ErrorItem
    {
        [DataMember]
        public int ErrorNumber { get; set; }
        [DataMember]
        public string ErrorDescription { get; set; }
    }

    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal sealed class MatchOperator
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
    }

    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal sealed class OperationStatus
    {
        [DataMember]
        public OperationStatusEnum Status { get; set; }
        [DataMember]
        public ErrorItem[] Errors { get; set; }
    }
}
