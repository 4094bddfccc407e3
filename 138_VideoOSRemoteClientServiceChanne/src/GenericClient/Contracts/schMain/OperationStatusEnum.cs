using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    /// <summary>
    /// Status of a server call as the service sends it; GenericClient converts it by name into its
    /// public OperationStatus.
    /// </summary>
    [DataContract(Namespace = SCHServices.CommonNamespace)]
    internal enum OperationStatusEnum
    {
        [EnumMember]
        NotStarted = 0,
        [EnumMember]
        Enqueued = 1,
        [EnumMember]
        InProcess = 2,
        [EnumMember]
        Completed = 3,
        [EnumMember]
        Failed = 4
    }
}
