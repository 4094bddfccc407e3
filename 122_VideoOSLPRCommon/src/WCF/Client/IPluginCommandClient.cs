/*
 * Declares the calls a client makes to the LPR command service, each returning a typed response
 * object. Server-scoped calls for version, status, country modules, configuration changes and test
 * preview take a server Guid. List, plate and video source calls take only a parameter object. Two
 * searches are exposed as Begin/End pairs.
 */
using System;
using System.ServiceModel;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.WCF.Client
{
    public interface IPluginCommandClient
    {
        #region Métodos

        /// <summary>
        /// The first eight calls take the target server's Guid alongside their parameters; the
        /// calls after them take only a parameter object.
        /// </summary>
        GetVersionResp GetVersion(Guid serverId, GetVersionParams parameters);
        GetStatusResp GetStatus(Guid serverId, GetStatusParams parameters);
        GetIntradaCountryModulesResp GetIntradaCountryModules(Guid serverId, GetIntradaCountryModulesParams parameters);
        SystemConfigurationHasChangedResp SystemConfigurationHasChanged(Guid serverId, SystemConfigurationHasChangedParams parameters);
        TestPreviewStartResp TestPreviewStart(Guid serverId, TestPreviewStartParams parameters);
        TestPreviewStopResp TestPreviewStop(Guid serverId, TestPreviewStopParams parameters);
        TestPreviewGetStatusResp TestPreviewGetStatus(Guid serverId, TestPreviewGetStatusParams parameters);
        TestPreviewGetDetectedLicensePlatesResp TestPreviewGetDetectedLicensePlates(Guid serverId, TestPreviewGetDetectedLicensePlatesParams parameters);
        AddLicensePlateListResp AddLicensePlateList(AddLicensePlateListParams parameters);
        DeleteLicensePlateListResp DeleteLicensePlateList(DeleteLicensePlateListParams parameters);
        RenameLicensePlateListResp RenameLicensePlateList(RenameLicensePlateListParams parameters);
        ModifyLicensePlateListResp ModifyLicensePlateList(ModifyLicensePlateListParams parameters);
        AddLicensePlatesResp AddLicensePlates(AddLicensePlatesParams parameters);
        DeleteLicensePlatesResp DeleteLicensePlates(DeleteLicensePlatesParams parameters);
        GetLicensePlateCountResp GetLicensePlateCount(GetLicensePlateCountParams parameters);
        GetLicensePlateListsResp GetLicensePlateLists(GetLicensePlateListsParams parameters);
        GetLicensePlateListsWithMatchResp GetLicensePlateListsWithMatch(GetLicensePlateListsWithMatchParams parameters);
        GetLicensePlatesResp GetLicensePlates(GetLicensePlatesParams parameters);
        LookupLicensePlateResp LookupLicensePlate(LookupLicensePlateParams parameters);
        LookupLicensePlatesResp LookupLicensePlates(LookupLicensePlatesParams parameters);
        /// <summary>
        /// Begin starts the search and returns an IAsyncResult; End must be called with that same
        /// result to collect the response, following the .NET asynchronous programming model.
        /// </summary>
        IAsyncResult BeginSearchLicensePlateEvents(SearchLicensePlateEventsParams parameters, AsyncCallback callback, object asyncState);
        SearchLicensePlateEventsResp EndSearchLicensePlateEvents(IAsyncResult result);
        /// <summary>
        /// Country codes are fetched the same way, so each BeginGetAllCountryCodes needs a matching
        /// EndGetAllCountryCodes.
        /// </summary>
        IAsyncResult BeginGetAllCountryCodes(GetAllCountryCodesParams parameters, AsyncCallback callback, object asyncState);
        GetAllCountryCodesResp EndGetAllCountryCodes(IAsyncResult result);
        GetVideoSourcesResp GetVideoSources(GetVideoSourcesParams parameters);

        void Close();
        #endregion
    }
}
