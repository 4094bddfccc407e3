using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;
using VideoOS.Common.UserAuthentication;
using MapObjectState = VideoOS.EventServer.Maps.Domain.Dto.MapObjectState;

namespace VideoOS.EventServer.Maps.Infrastructure.InterCommunication
{
    public interface IRemoteStatusRetriever
    {
        MapObjectState[] GetStatus(IUser[] userIDs, string ID);
    }

    public interface IXpcoTokenRetriever
    {
        string GetToken();
        void Close();
    }

    public interface IRemoteStatusRetrieverFactory
    {
        IRemoteStatusRetriever Create(Guid ServerId);
    }

    public interface IXpcoTokenRetrieverFactory
    {
        IXpcoTokenRetriever Create(IEnumerable<Uri> addresses);
    }

    namespace Client
    {
        [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [DebuggerStepThroughAttribute()]
        [DataContractAttribute(Name = "MapUserId", Namespace = "http://videoos.net/2/VideoOS.Central.Server")]
        public class MapUserId : object, IExtensibleDataObject
        {

            private ExtensionDataObject extensionDataField;

            private string NameField;

            private string SIDField;

            private string LocationField;

            private bool DeletedField;

            private string DescriptionField;

            private string DisplayNameField;

            private string DistinguishedNameField;

            private string[] MemberOfField;

            private string[] MembersField;

            private System.Guid TypeField;

            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return this.extensionDataField;
                }
                set
                {
                    this.extensionDataField = value;
                }
            }

            [DataMemberAttribute()]
            public string Name
            {
                get
                {
                    return this.NameField;
                }
                set
                {
                    this.NameField = value;
                }
            }

            [DataMemberAttribute()]
            public string SID
            {
                get
                {
                    return this.SIDField;
                }
                set
                {
                    this.SIDField = value;
                }
            }

            [DataMemberAttribute()]
            public string Location
            {
                get
                {
                    return this.LocationField;
                }
                set
                {
                    this.LocationField = value;
                }
            }

            [DataMemberAttribute()]
            public bool Deleted
            {
                get
                {
                    return this.DeletedField;
                }
                set
                {
                    this.DeletedField = value;
                }
            }

            [DataMemberAttribute()]
            public string Description
            {
                get
                {
                    return this.DescriptionField;
                }
                set
                {
                    this.DescriptionField = value;
                }
            }

            [DataMemberAttribute()]
            public string DisplayName
            {
                get
                {
                    return this.DisplayNameField;
                }
                set
                {
                    this.DisplayNameField = value;
                }
            }

            [DataMemberAttribute()]
            public string DistinguishedName
            {
                get
                {
                    return this.DistinguishedNameField;
                }
                set
                {
                    this.DistinguishedNameField = value;
                }
            }

            [DataMemberAttribute()]
            public string[] MemberOf
            {
                get
                {
                    return this.MemberOfField;
                }
                set
                {
                    this.MemberOfField = value;
                }
            }

            [DataMemberAttribute()]
            public string[] Members
            {
                get
                {
                    return this.MembersField;
                }
                set
                {
                    this.MembersField = value;
                }
            }

            [DataMemberAttribute()]
            public System.Guid Type
            {
                get
                {
                    return this.TypeField;
                }
                set
                {
                    this.TypeField = value;
                }
            }
        }

        [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [ServiceContractAttribute(Namespace = "http://videoos.net/2/MapServerStatusCommand", ConfigurationName = "VideoOS.EventServer.Communication.Status.Client.IStatusCommandToken2", SessionMode = SessionMode.NotAllowed)]
        public interface IStatusCommandToken2
        {
            [OperationContractAttribute(Action = "http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusByUserIds", ReplyAction = "http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusByUserIdsResponse")]
            [FaultContractAttribute(typeof(VideoOS.EventServer.Maps.Domain.StatusDto.StatusServiceFault), Action = "http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusByUserIdsStatusServiceFaultFault", Name = "StatusServiceFault")]
            MapObjectState[] GetStatusByUserIds(string token, string ID, MapUserId[] userIds);
        }

        public interface IStatusCommandToken2ClientFactory
        {
            StatusCommandToken2Client Create(string serverAddress);
        }

        [DebuggerStepThroughAttribute()]
        [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        public class StatusCommandToken2Client : System.ServiceModel.ClientBase<IStatusCommandToken2>, IStatusCommandToken2
        {

            public StatusCommandToken2Client()
            {
            }

            public StatusCommandToken2Client(string endpointConfigurationName) : 
                    base(endpointConfigurationName)
            {
            }

            public StatusCommandToken2Client(string endpointConfigurationName, string remoteAddress) : 
                    base(endpointConfigurationName, remoteAddress)
            {
            }

            public StatusCommandToken2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                    base(endpointConfigurationName, remoteAddress)
            {
            }

            public StatusCommandToken2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                    base(binding, remoteAddress)
            {
            }
            
            public MapObjectState[] GetStatusByUserIds(string token, string ID, VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client.MapUserId[] userIds)
            {
                return base.Channel.GetStatusByUserIds(token, ID, userIds);
            }
        }
        
        [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [DataContractAttribute(Name = "FaultType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
        public enum FaultType
        {

            [EnumMemberAttribute()]
            Unknown = 0,

            [EnumMemberAttribute()]
            EndpointNotFound = 1,

            [EnumMemberAttribute()]
            InvalidToken = 2,

            [EnumMemberAttribute()]
            ReferenceExists = 3,

            [EnumMemberAttribute()]
            Timestamp = 4,

            [EnumMemberAttribute()]
            InvalidID = 5,

            [EnumMemberAttribute()]
            InvalidBounds = 6,

            [EnumMemberAttribute()]
            MarkedForDeletion = 7,

            [EnumMemberAttribute()]
            InvalidTimeout = 8,

            [EnumMemberAttribute()]
            InvalidVisualizationState = 9,

            [EnumMemberAttribute()]
            ReloadRequired = 10,

            [EnumMemberAttribute()]
            InsufficientRights = 11,
            
            [EnumMemberAttribute()]
            InvalidServerID = 12,
            
            [EnumMemberAttribute()]
            InvalidAuthentication = 13,
        }
        
        [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [DataContractAttribute(Name = "IntercommunicationFaultType", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
        public enum IntercommunicationFaultType
        {

            [EnumMemberAttribute()]
            Unknown = 0,

            [EnumMemberAttribute()]
            InvalidToken = 1,

            [EnumMemberAttribute()]
            Unauthorized = 2,

            [EnumMemberAttribute()]
            InvalidTimeout = 3,

            [EnumMemberAttribute()]
            InvalidTimeZone = 4,

            [EnumMemberAttribute()]
            InvalidRequest = 5,
            
            // A value the event server (026) uses: a request that only the primary event server answers.
            [EnumMemberAttribute()]
            NotPrimaryEventServer = 6,
        }        
        
        [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [FlagsAttribute()]
        [DataContractAttribute(Name = "TargetServerType", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
        public enum TargetServerType
        {

            [EnumMemberAttribute()]
            XPE = 1,

            [EnumMemberAttribute()]
            XPCO = 2,
        }

        [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [ServiceContractAttribute(Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand", ConfigurationName = "VideoOS.Event.Server.WebService.InterCommunication.Client.IInterCommunicationCommand", SessionMode = SessionMode.NotAllowed)]
        public interface IInterCommunicationCommand
        {
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GetStatus", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GetStatusResponse")]
            [FaultContractAttribute(typeof(MapServiceFault), Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GetStatusMapServiceFaultFault", Name = "MapServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
            MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID);
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/ReloadConfiguration", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/ReloadConfigurationResponse")]
            void ReloadConfiguration();
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/IsReloadConfigurationStarted", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/IsReloadConfigurationStartedResponse")]
            bool IsReloadConfigurationStarted();
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/IsReloadConfigurationDone", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/IsReloadConfigurationDoneResponse")]
            bool IsReloadConfigurationDone();
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/ReloadConfigurationProgress", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/ReloadConfigurationProgressResponse")]
            int ReloadConfigurationProgress();
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GetServiceAccount", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GetServiceAccountResponse")]
            InterCommunicationUserID GetServiceAccount();
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GenerateReportToken", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GenerateReportTokenResponse")]
            [FaultContractAttribute(typeof(IntercommunicationServiceFault), Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GenerateReportTokenIntercommunicationServiceFaultFault", Name = "IntercommunicationServiceFault")]
            IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout);
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GenerateReportUserId", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GenerateReportUserIdResponse")]
            [FaultContractAttribute(typeof(IntercommunicationServiceFault), Action = "http://videoos.net/2/CentralServerInterCommunicationCommand/IInterCommunicationCommand/GenerateReportUserIdIntercommunicationServiceFaultFault", Name = "IntercommunicationServiceFault")]
            IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, System.Guid[] serverIds, int timeout);
        }

        [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [ServiceContractAttribute(Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommandToken", ConfigurationName = "VideoOS.Event.Server.WebService.InterCommunication.Client.IInterCommunicationCommandToken", SessionMode = SessionMode.NotAllowed)]
        public interface IInterCommunicationCommandToken
        {   
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommandToken/IInterCommunicationCommandToken/GenerateReportToken", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommandToken/IInterCommunicationCommandToken/GenerateReportTokenResponse")]
            [FaultContractAttribute(typeof(IntercommunicationServiceFault), Action = "http://videoos.net/2/CentralServerInterCommunicationCommandToken/IInterCommunicationCommandToken/GenerateReportTokenIntercommunicationServiceFaultFault", Name = "IntercommunicationServiceFault")]
            IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout);
            
            [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerInterCommunicationCommandToken/IInterCommunicationCommandToken/GenerateReportTokenUserId", ReplyAction = "http://videoos.net/2/CentralServerInterCommunicationCommandToken/IInterCommunicationCommandToken/GenerateReportTokenUserIdResponse")]
            [FaultContractAttribute(typeof(IntercommunicationServiceFault), Action = "http://videoos.net/2/CentralServerInterCommunicationCommandToken/IInterCommunicationCommandToken/GenerateReportTokenUserIdIntercommunicationServiceFaultFault", Name = "IntercommunicationServiceFault")]
            IntercommunicationReport GenerateReportTokenUserId(string token, InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, System.Guid[] serverIds, int timeout);   
        }
        
        public interface IIntercommunicationCommandClientFactory
        {  
            InterCommunicationCommandClient Create(string serverAddress, TimeSpan timeout, Guid wcfServerId);
        }
        
        public interface IIntercommunicationCommandTokenClientFactory
        {
            InterCommunicationCommandTokenClient Create(string serverAddress, TimeSpan timeout, Guid wcfServerId);
        }
    }
}
