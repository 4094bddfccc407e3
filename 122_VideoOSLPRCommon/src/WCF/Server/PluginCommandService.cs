/*
 * Declares two WCF service contracts in the LPRCommand namespace. IPluginCommand is the larger
 * surface, covering version, status, country modules, license plate or match lists and their
 * items, video sources, snapshots, plate styles and style aliases; IServerCommand covers version,
 * status, country modules, detected plates, configuration changes and JPEG analysis. Both forbid
 * sessions, so no state carries between calls and every operation takes a token string as its
 * first argument. Every operation declares ServiceFault as its typed fault. Each request is a
 * Params type paired with a Resp type, and the match list operations reuse the license plate list
 * types, so both families share one wire format.
 */
using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;

#pragma warning disable 1591

namespace VideoOS.LPR.Common.WCF.Server
{
    /// <summary>
    /// Some operations take a serverId Guid right after the token; each of those mirrors an
    /// IServerCommand operation of the same name, and the added argument is the only signature
    /// difference.
    /// </summary>
    [ServiceContract(Name="IPluginCommand", Namespace="http://videoos.net/2/LPRCommand", SessionMode=SessionMode.NotAllowed)]
    public interface IPluginCommand
    {
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetVersionResp GetVersion(string token, Guid serverId, GetVersionParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetStatusResp GetStatus(string token, Guid serverId, GetStatusParams parameters);

        /// <summary>
        /// WCF names a Task method called XAsync after X by default; the explicit names keep this
        /// operation and the next one as two separate wire operations.
        /// </summary>
        [OperationContract(Name="GetIntradaCountryModules")]
        [FaultContract(typeof(ServiceFault))]
        GetIntradaCountryModulesResp GetIntradaCountryModules(string token, Guid serverId, GetIntradaCountryModulesParams parameters);

        /// <summary>
        /// Task-returning twin of the operation above, with the same arguments including serverId.
        /// </summary>
        [OperationContract(Name="GetIntradaCountryModulesAsync")]
        [FaultContract(typeof(ServiceFault))]
        Task<GetIntradaCountryModulesResp> GetIntradaCountryModulesAsync(string token, Guid serverId, GetIntradaCountryModulesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        SystemConfigurationHasChangedResp SystemConfigurationHasChanged(string token, Guid serverId, SystemConfigurationHasChangedParams parameters);

        /// <summary>
        /// Synchronous license plate list operations; each has a Task-returning match list
        /// counterpart below with the same Params and Resp types, e.g. AddLicensePlateList pairs
        /// with AddMatchListAsync.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        AddLicensePlateListResp AddLicensePlateList(string token, AddLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        DeleteLicensePlateListResp DeleteLicensePlateList(string token, DeleteLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        RenameLicensePlateListResp RenameLicensePlateList(string token, RenameLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        ModifyLicensePlateListResp ModifyLicensePlateList(string token, ModifyLicensePlateListParams parameters);

        /// <summary>
        /// Item operations pair the same way: AddLicensePlates with AddMatchListItemsAsync,
        /// DeleteLicensePlates with DeleteMatchListItemsAsync, ClearLicensePlates with
        /// ClearMatchListItemsAsync.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        AddLicensePlatesResp AddLicensePlates(string token, AddLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        DeleteLicensePlatesResp DeleteLicensePlates(string token, DeleteLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        ClearLicensePlatesResp ClearLicensePlates(string token, ClearLicensePlatesParams parameters);
        
        /// <summary>
        /// Count and lookup pair with GetMatchListItemsCountAsync and LookupMatchListItemInfosAsync
        /// respectively.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlateCountResp GetLicensePlateCount(string token, GetLicensePlateCountParams parameters);
        
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlateListsResp GetLicensePlateLists(string token, GetLicensePlateListsParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetLicensePlatesResp GetLicensePlates(string token, GetLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        LookupLicensePlateInfosResp LookupLicensePlateInfos(string token, LookupLicensePlateInfosParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetVideoSourcesResp GetVideoSources(string token, GetVideoSourcesParams parameters);

        /// <summary>
        /// From here on operations return Task with no explicit Name, so the Async suffix is
        /// dropped from the wire name, e.g. GetAllCountryCodes.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetAllCountryCodesResp> GetAllCountryCodesAsync(string token, GetAllCountryCodesParams parameters);

        /// <summary>
        /// Like GetIntradaCountryModulesAsync this Task operation takes serverId; its
        /// IServerCommand counterpart AnalyzeJpeg is synchronous.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<AnalyzeJpegResp> AnalyzeJpegAsync(string token, Guid serverId, AnalyzeJpegParams parameters);

        /// <summary>
        /// Snapshots are set, deleted and read through three operations with separate Params and
        /// Resp types.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<SetSnapshotsResp> SetSnapshotsAsync(string token, SetSnapshotsParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<DeleteSnapshotsResp> DeleteSnapshotsAsync(string token, DeleteSnapshotsParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetSnapshotsResp> GetSnapshotsAsync(string token, GetSnapshotsParams parameters);

        /// <summary>
        /// The patch method is named PatchCountryModulesPlateStylesAsync while its types use
        /// LicensePlateStyles, so search by type name as well as method name.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetCountryModulesWithLicensePlateStylesResp> GetCountryModulesWithLicensePlateStylesAsync(string token, GetCountryModulesWithLicensePlateStylesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<PatchCountryModulesLicensePlateStylesResp> PatchCountryModulesPlateStylesAsync(string token, PatchCountryModulesLicensePlateStylesParams parameters);

        /// <summary>
        /// Style aliases are read, patched and deleted through their own operations.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetLicensePlateStyleAliasResp> GetLicensePlateStyleAliasesAsync(string token, GetLicensePlateStyleAliasParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<PatchLicensePlateStyleAliasResp> PatchLicensePlateStyleAliasesAsync(string token, PatchLicensePlateStyleAliasParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<DeleteLicensePlateStyleAliasResp> DeleteLicensePlateStyleAliasesAsync(string token, DeleteLicensePlateStyleAliasParams parameters);

        /// <summary>
        /// Wire name GetMatchLists differs from GetLicensePlateLists, so both exist side by side
        /// while sharing GetLicensePlateListsParams and GetLicensePlateListsResp.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetLicensePlateListsResp> GetMatchListsAsync(string token, GetLicensePlateListsParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<AddLicensePlateListResp> AddMatchListAsync(string token, AddLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<DeleteLicensePlateListResp> DeleteMatchListAsync(string token, DeleteLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<RenameLicensePlateListResp> RenameMatchListAsync(string token, RenameLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<ModifyLicensePlateListResp> ModifyMatchListAsync(string token, ModifyLicensePlateListParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<AddLicensePlatesResp> AddMatchListItemsAsync(string token, AddLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<DeleteLicensePlatesResp> DeleteMatchListItemsAsync(string token, DeleteLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<ClearLicensePlatesResp> ClearMatchListItemsAsync(string token, ClearLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetLicensePlateCountResp> GetMatchListItemsCountAsync(string token, GetLicensePlateCountParams parameters);

        /// <summary>
        /// Pairs with GetLicensePlates and returns the same GetLicensePlatesResp.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<GetLicensePlatesResp> GetMatchListItemsAsync(string token, GetLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        Task<LookupLicensePlateInfosResp> LookupMatchListItemInfosAsync(string token, LookupLicensePlateInfosParams parameters);
    }

    [ServiceContract(Name="IServerCommand", Namespace="http://videoos.net/2/LPRCommand", SessionMode=SessionMode.NotAllowed)]
    public interface IServerCommand
    {
        /// <summary>
        /// Has no OperationContract, so this property is not part of the service contract and is
        /// reachable only through an implementing object in process.
        /// </summary>
        DateTime LastDetectedLicensePlatesPollTime {get; set;}

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetVersionResp GetVersion(string token, GetVersionParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetStatusResp GetStatus(string token, GetStatusParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetIntradaCountryModulesResp GetIntradaCountryModules(string token, GetIntradaCountryModulesParams parameters);

        /// <summary>
        /// Only IServerCommand declares GetDetectedLicensePlates; IPluginCommand has no operation
        /// with that name.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        GetDetectedLicensePlatesResp GetDetectedLicensePlates(string token, GetDetectedLicensePlatesParams parameters);

        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        SystemConfigurationHasChangedResp SystemConfigurationHasChanged(string token, SystemConfigurationHasChangedParams parameters);

        /// <summary>
        /// Synchronous here, while IPluginCommand exposes AnalyzeJpegAsync with an extra serverId.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ServiceFault))]
        AnalyzeJpegResp AnalyzeJpeg(string token, AnalyzeJpegParams parameters);
    }
}
