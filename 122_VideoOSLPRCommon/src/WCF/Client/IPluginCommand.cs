namespace VideoOS.LPR.Common.WCF.Client {
    using System;
    using VideoOS.LPR.Common.WCF.DataContracts;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/LPRCommand", ConfigurationName="VideoOS.LPR.Common.WCF.Client.IPluginCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IPluginCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetVersion", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetVersionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetVersionServiceFaultFault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetVersionResp GetVersion(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.GetVersionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetVersion", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetVersionResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetVersionResp> GetVersionAsync(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.GetVersionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetStatus", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetStatusServiceFaultFault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetStatusResp GetStatus(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.GetStatusParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetStatus", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetStatusResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetStatusResp> GetStatusAsync(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.GetStatusParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetIntradaCountryModules", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetIntradaCountryModulesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetIntradaCountryModulesServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetIntradaCountryModulesResp GetIntradaCountryModules(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.GetIntradaCountryModulesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetIntradaCountryModules", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetIntradaCountryModulesResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetIntradaCountryModulesResp> GetIntradaCountryModulesAsync(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.GetIntradaCountryModulesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/SystemConfigurationHasChanged", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/SystemConfigurationHasChangedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/SystemConfigurationHasChangedServiceF" +
            "aultFault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.SystemConfigurationHasChangedResp SystemConfigurationHasChanged(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.SystemConfigurationHasChangedParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/SystemConfigurationHasChanged", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/SystemConfigurationHasChangedResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.SystemConfigurationHasChangedResp> SystemConfigurationHasChangedAsync(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.SystemConfigurationHasChangedParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/AddLicensePlateList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/AddLicensePlateListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/AddLicensePlateListServiceFaultFau" +
            "lt", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlateListResp AddLicensePlateList(string token, VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/AddMatchList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/AddMatchListResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlateListResp> AddMatchListAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlateList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlateListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlateListServiceFaul" +
            "tFault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlateListResp DeleteLicensePlateList(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteMatchList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteMatchListResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlateListResp> DeleteMatchListAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/RenameLicensePlateList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/RenameLicensePlateListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/RenameLicensePlateListServiceFault" +
            "Fault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.RenameLicensePlateListResp RenameLicensePlateList(string token, VideoOS.LPR.Common.WCF.DataContracts.RenameLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/RenameMatchList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/RenameMatchListResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.RenameLicensePlateListResp> RenameMatchListAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.RenameLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/ModifyLicensePlateList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/ModifyLicensePlateListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/ModifyLicensePlateListServiceFaultF" +
            "ault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.ModifyLicensePlateListResp ModifyLicensePlateList(string token, VideoOS.LPR.Common.WCF.DataContracts.ModifyLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/ModifyMatchList", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/ModifyMatchListResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.ModifyLicensePlateListResp> ModifyMatchListAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.ModifyLicensePlateListParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/AddLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/AddLicensePlatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/AddLicensePlatesServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlatesResp AddLicensePlates(string token, VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/AddMatchListItems", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/AddMatchListItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlatesResp> AddMatchListItemsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.AddLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlatesServiceFaultFa" +
            "ult", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlatesResp DeleteLicensePlates(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteMatchListItems", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteMatchListItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlatesResp> DeleteMatchListItemsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/ClearLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/ClearLicensePlatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/ClearLicensePlatesServiceFaultFaul" +
            "t", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.ClearLicensePlatesResp ClearLicensePlates(string token, VideoOS.LPR.Common.WCF.DataContracts.ClearLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/ClearMatchListItems", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/ClearMatchListItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.ClearLicensePlatesResp> ClearMatchListItemsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.ClearLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateCount", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateCountResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateCountServiceFaultF" +
            "ault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateCountResp GetLicensePlateCount(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateCountParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetMatchListItemsCount", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetMatchListItemsCountResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateCountResp> GetMatchListItemsCountAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateCountParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateLists", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateListsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateListsServiceFaultFa" +
            "ult", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateListsResp GetLicensePlateLists(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateListsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetMatchLists", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetMatchListsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateListsResp> GetMatchListsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateListsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlatesServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlatesResp GetLicensePlates(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetMatchListItems", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetMatchListItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlatesResp> GetMatchListItemsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/LookupLicensePlateInfos", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/LookupLicensePlateInfosResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/LookupLicensePlateInfosServiceFaultF" +
            "ault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.LookupLicensePlateInfosResp LookupLicensePlateInfos(string token, VideoOS.LPR.Common.WCF.DataContracts.LookupLicensePlateInfosParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/LookupMatchListItemInfos", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/LookupMatchListItemInfosResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.LookupLicensePlateInfosResp> LookupMatchListItemInfosAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.LookupLicensePlateInfosParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/SearchLicensePlateEvents", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/SearchLicensePlateEventsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/SearchLicensePlateEventsServiceF" +
            "aultFault", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.SearchLicensePlateEventsResp SearchLicensePlateEvents(string token, VideoOS.LPR.Common.WCF.DataContracts.SearchLicensePlateEventsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetVideoSources", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetVideoSourcesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetVideoSourcesServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetVideoSourcesResp GetVideoSources(string token, VideoOS.LPR.Common.WCF.DataContracts.GetVideoSourcesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetVideoSources", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetVideoSourcesResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetVideoSourcesResp> GetVideoSourcesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetVideoSourcesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetAllCountryCodes", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetAllCountryCodesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetAllCountryCodesServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetAllCountryCodesResp GetAllCountryCodes(string token, VideoOS.LPR.Common.WCF.DataContracts.GetAllCountryCodesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetAllCountryCodes", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetAllCountryCodesResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetAllCountryCodesResp> GetAllCountryCodesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetAllCountryCodesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/AnalyzeJpeg", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/AnalyzeJpegResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/AnalyzeJpegServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.AnalyzeJpegResp AnalyzeJpeg(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.AnalyzeJpegParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/AnalyzeJpeg", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/AnalyzeJpegResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.AnalyzeJpegResp> AnalyzeJpegAsync(string token, System.Guid serverId, VideoOS.LPR.Common.WCF.DataContracts.AnalyzeJpegParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/SetSnapshots", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/SetSnapshotsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/SetSnapshotsServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.SetSnapshotsResp SetSnapshots(string token, VideoOS.LPR.Common.WCF.DataContracts.SetSnapshotsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/SetSnapshots", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/SetSnapshotsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.SetSnapshotsResp> SetSnapshotsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.SetSnapshotsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteSnapshots", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteSnapshotsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteSnapshotsServiceFaultFaul" +
            "t", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.DeleteSnapshotsResp DeleteSnapshots(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteSnapshotsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteSnapshots", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteSnapshotsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.DeleteSnapshotsResp> DeleteSnapshotsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteSnapshotsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetSnapshots", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetSnapshotsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LPR.Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetSnapshotsServiceFaultFault" +
            "", Name="ServiceFault")]
        VideoOS.LPR.Common.WCF.DataContracts.GetSnapshotsResp GetSnapshots(string token, VideoOS.LPR.Common.WCF.DataContracts.GetSnapshotsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetSnapshots", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetSnapshotsResponse")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetSnapshotsResp> GetSnapshotsAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetSnapshotsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetCountryModulesWithLicensePlateStyles", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetCountryModulesWithLicensePlateStylesRespons" +
            "e")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetCountryModulesWithLicensePlateStylesResp> GetCountryModulesWithLicensePlateStylesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetCountryModulesWithLicensePlateStylesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/PatchCountryModulesPlateStyles", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/PatchCountryModulesPlateStylesRespon" +
            "se")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.PatchCountryModulesLicensePlateStylesResp> PatchCountryModulesPlateStylesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.PatchCountryModulesLicensePlateStylesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateStyleAliases", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/GetLicensePlateStyleAliasesResponse" +
            "")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateStyleAliasResp> GetLicensePlateStyleAliasesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.GetLicensePlateStyleAliasParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/PatchLicensePlateStyleAliases", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/PatchLicensePlateStyleAliasesResponse" +
            "")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.PatchLicensePlateStyleAliasResp> PatchLicensePlateStyleAliasesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.PatchLicensePlateStyleAliasParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlateStyleAliases", ReplyAction="http://videoos.net/2/LPRCommand/IPluginCommand/DeleteLicensePlateStyleAliasesResponse" +
            "")]
        System.Threading.Tasks.Task<VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlateStyleAliasResp> DeleteLicensePlateStyleAliasesAsync(string token, VideoOS.LPR.Common.WCF.DataContracts.DeleteLicensePlateStyleAliasParams parameters);
    }
}
