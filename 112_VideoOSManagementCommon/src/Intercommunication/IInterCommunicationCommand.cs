using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Management.Common.Intercommunication
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand", ConfigurationName = "VideoOS.Management.Common.Intercommunication.IInterCommunicationCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IInterCommunicationCommand
    {
        [OperationContract]
        [FaultContract(typeof(MapServiceFault), Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID);

        [OperationContract]
        void ReloadConfiguration();

        [OperationContract]
        bool IsReloadConfigurationStarted();

        [OperationContract]
        bool IsReloadConfigurationDone();

        [OperationContract]
        int ReloadConfigurationProgress();

        /// <summary>
        /// Return the Service Account logged on to the server.
        /// </summary>
        /// <returns>The Service Account logged on to the server.</returns>
        [OperationContract]
        InterCommunicationUserID GetServiceAccount();

        // Report Handling
        [OperationContract]
        [FaultContract(typeof(IntercommunicationServiceFault))]
        IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout);

        [OperationContract]
        [FaultContract(typeof(IntercommunicationServiceFault))]
        IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout);
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "FaultType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public enum FaultType
    {

        [EnumMember]
        Unknown = 0,
        [EnumMember]
        EndpointNotFound = 1,
        [EnumMember]
        InvalidToken = 2,
        [EnumMember]
        ReferenceExists = 3,
        [EnumMember]
        Timestamp = 4,
        [EnumMember]
        InvalidID = 5,
        [EnumMember]
        InvalidBounds = 6,
        [EnumMember]
        MarkedForDeletion = 7,
        [EnumMember]
        InvalidTimeout = 8,
        [EnumMember]
        InvalidVisualizationState = 9,
        [EnumMember]
        ReloadRequired = 10,
        [EnumMember]
        InsufficientRights = 11,
        [EnumMember]
        InvalidServerID = 12,
        [EnumMember]
        InvalidAuthentication = 13,
    }
}
