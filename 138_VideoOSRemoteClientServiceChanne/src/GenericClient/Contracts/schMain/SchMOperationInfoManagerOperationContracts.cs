/*
 * Result contracts for the operation-info queries: connected clients with their group memberships,
 * and the match operators on offer by name and description, each paired with an OperationStatus.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    [DataContract(Namespace = SCHServices.OperationInfoNamespace)]
    internal sealed class GetConnectedClientsMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }
        [DataMember]
        public SCHclient[] Clients { get; set; }
    }

    [DataContract(Namespace = SCHServices.OperationInfoNamespace)]
    internal sealed class GetAllMatchOperatorsMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }
        [DataMember]
        public MatchOperator[] MatchOperators { get; set; }
    }
}
