/*
 * Declares the server side of the LPR command service as a WCF service contract with sessions
 * disallowed, so no call can rely on state from a session shared with earlier calls. Each
 * OperationContract also declares ServiceFault as a fault contract, letting the service report
 * errors to clients as typed faults. Server-scoped calls take a server Guid, list and plate
 * management calls take a parameter object, and the event search and country code calls use the
 * asynchronous Begin/End pattern.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.WCF.Server
{

    /// <summary>
    /// The namespace and Name given here define the contract's identity on the wire, and the data
    /// contracts use the same namespace; changing either breaks compatibility with existing
    /// clients.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/2/LPRCommand", Name = "IPluginCommandCredentials", SessionMode = SessionMode.NotAllowed)]
    public interface IPluginCommandCredentials
    {
        /// <summary>
        /// The first eight operations take the target server's Guid as a separate argument ahead of
        /// their parameters object.
        /// </summary>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        GetVersionResp GetVersion(Guid serverId, GetVersionParams parameters);
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        GetStatusResp GetStatus(Guid serverId, GetStatusParams parameters);
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        GetIntradaCountryModulesResp GetIntradaCountryModules(Guid serverId, GetIntradaCountryModulesParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        SystemConfigurationHasChangedResp SystemConfigurationHasChanged(Guid serverId, SystemConfigurationHasChangedParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TestPreviewStartResp TestPreviewStart(Guid serverId, TestPreviewStartParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TestPreviewStopResp TestPreviewStop(Guid serverId, TestPreviewStopParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TestPreviewGetStatusResp TestPreviewGetStatus(Guid serverId, TestPreviewGetStatusParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TestPreviewGetDetectedLicensePlatesResp TestPreviewGetDetectedLicensePlates(Guid serverId, TestPreviewGetDetectedLicensePlatesParams parameters);
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        AddLicensePlateListResp AddLicensePlateList(AddLicensePlateListParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DeleteLicensePlateListResp DeleteLicensePlateList(DeleteLicensePlateListParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        RenameLicensePlateListResp RenameLicensePlateList(RenameLicensePlateListParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ModifyLicensePlateListResp ModifyLicensePlateList(ModifyLicensePlateListParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        AddLicensePlatesResp AddLicensePlates(AddLicensePlatesParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DeleteLicensePlatesResp DeleteLicensePlates(DeleteLicensePlatesParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlateCountResp GetLicensePlateCount(GetLicensePlateCountParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlateListsResp GetLicensePlateLists(GetLicensePlateListsParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlateListsWithMatchResp GetLicensePlateListsWithMatch(GetLicensePlateListsWithMatchParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlatesResp GetLicensePlates(GetLicensePlatesParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        LookupLicensePlateResp LookupLicensePlate(LookupLicensePlateParams parameters);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        LookupLicensePlatesResp LookupLicensePlates(LookupLicensePlatesParams parameters);
        /// <summary>
        /// With AsyncPattern set, WCF treats BeginSearchLicensePlateEvents and
        /// EndSearchLicensePlateEvents as one operation named SearchLicensePlateEvents; the End
        /// method carries no OperationContract of its own and returns the response type.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        IAsyncResult BeginSearchLicensePlateEvents(SearchLicensePlateEventsParams parameters, AsyncCallback callback, object asyncState);
        /// <summary>
        /// WCF calls this with the IAsyncResult returned by the Begin method once it completes,
        /// then sends the returned response to the client.
        /// </summary>
        SearchLicensePlateEventsResp EndSearchLicensePlateEvents(IAsyncResult result);
        /// <summary>
        /// GetVideoSources is synchronous and takes no server Guid, like the other list and plate
        /// operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetVideoSourcesResp GetVideoSources(GetVideoSourcesParams parameters);
        /// <summary>
        /// The same asynchronous pairing applies to country codes; the operation name becomes
        /// GetAllCountryCodes.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        IAsyncResult BeginGetAllCountryCodes(GetAllCountryCodesParams parameters, AsyncCallback callback, object asyncState);
        GetAllCountryCodesResp EndGetAllCountryCodes(IAsyncResult result);
    }
}
