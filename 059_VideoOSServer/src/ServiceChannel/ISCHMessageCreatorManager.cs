using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VideoOS.Server.ServiceChannel
{
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1")]
    [XmlRoot(Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1", IsNullable = false)]
    public partial class SCHmessage
    {
        [XmlElement(Order = 0, IsNullable = true, DataType = "normalizedString")]
        public string comp { get; set; }

        [XmlElement(Order = 1, IsNullable = true, DataType = "normalizedString")]
        public string type { get; set; }

        [XmlElement(Order = 2, IsNullable = true, DataType = "normalizedString")]
        public string descr { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1")]
    [XmlRoot(Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1", IsNullable = false)]
    public partial class OperationStatus
    {
        [XmlElement(Order = 0)]
        public OperationStatusEnum Result { get; set; }

        [XmlElement(Order = 1, IsNullable = true, DataType = "normalizedString")]
        public string FailureClass { get; set; }

        [XmlElement(Order = 2, IsNullable = true, DataType = "normalizedString")]
        public string Details { get; set; }
    }

    [GeneratedCode("System.Xml", "2.0.50727.3038")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(TypeName = "CreateMessages", Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1")]
    public class CreateMessagesMsgIn
    {
        [XmlElement("message", Order = 0)]
        public SCHmessage[] message { get; set; }
    }

    [GeneratedCode("System.Xml", "2.0.50727.3038")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(TypeName = "CreateMessagesResponse", Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1")]
    public class CreateMessagesMsgOut
    {
        [XmlElement(Order = 0)]
        public OperationStatus validationStatus;

        [XmlElement(Order = 1)]
        public OperationStatus messageStatus;
    }

    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "OperationStatusEnum", Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
    public enum OperationStatusEnum
    {
        [EnumMember]
        NotStarted,
        [EnumMember]
        Enqueued,
        [EnumMember]
        InProcess,
        [EnumMember]
        Completed,
        [EnumMember]
        Failed
    }

    [GeneratedCode("System.ServiceModel", "3.0.0.0")]
    [ServiceContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1", ConfigurationName = "VideoOS.Server.ServiceChannel.ISCHMessageCreatorManager", SessionMode = SessionMode.NotAllowed)]
    public interface ISCHMessageCreatorManager
    {
        [OperationContract(Action = "urn:videoos:contracts:servicechannel:main:messagecreator:1/ISCHMessageCreatorManager/CreateMessages", ReplyAction = "urn:videoos:contracts:servicechannel:main:messagecreator:1/ISCHMessageCreatorManager/CreateMessagesResponse", ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
        CreateMessagesMsgOut CreateMessages(SCHmessage[] messages);
    }
}
