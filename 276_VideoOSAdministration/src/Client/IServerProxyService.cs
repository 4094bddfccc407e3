namespace VideoOS.Administration.Client {
    using System.ServiceModel;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01", ConfigurationName="VideoOS.Administration.Client.IServerProxyService")]
    public interface IServerProxyService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Login" +
            "", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/LoginResponse" +
            "")]
        VideoOS.Common.Integration.Security.SecurityToken Login(string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Logout" +
            "", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/LogoutResponse" +
            "")]
        void Logout(string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Autho" +
            "rize", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Autho" +
            "rizeResponse")]
        string Authorize(string userDomainName, VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "Changes", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "ChangesResponse")]
        VideoOS.WebService.Common.ServerCommandService.Change[] QueryChanges(System.DateTime changesFrom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "RecorderInfo", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "RecorderInfoResponse")]
        VideoOS.WebService.Common.ServerCommandService.RecorderInfo QueryRecorderInfo(System.Guid recorderId, string serverHostAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Regis" +
            "terPluginIntegrations", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Regis" +
            "terPluginIntegrationsResponse")]
        void RegisterPluginIntegrations(string token, string instanceId, VideoOS.WebService.Common.ServerCommandService.IntegrationType integrationType, VideoOS.WebService.Common.ServerCommandService.PluginIntegration[] pluginIntegrations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataGetNewReference", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataGetNewReferenceResponse")]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataCreate", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataCreateResponse")]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataUpdate", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataUpdateResponse")]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataUpdate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataDelete", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataDeleteResponse")]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataGet", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataGetResponse")]
        VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataSearch", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataSearchResponse")]
        VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataSearch2", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Marke" +
            "dDataSearch2Response")]
        VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Recor" +
            "dingServerContainMarkedData", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Recor" +
            "dingServerContainMarkedDataResponse")]
        bool RecordingServerContainMarkedData(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaCreate", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaCreateResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime startTime, System.DateTime endTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaUpdate", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaUpdateResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime startTime, System.DateTime endTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaDelete", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaDeleteResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaDelete(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "All", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "AllResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] QueryAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveModeEnter", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveModeEnterResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime startTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveModeExit", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveModeExitResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime startTime, System.DateTime endTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveUpdate", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveUpdateResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime startTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveDelete", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Restr" +
            "ictedMediaLiveDeleteResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "AllLive", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "AllLiveResponse")]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLive[] QueryAllLive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSe" +
            "rverVersion", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSe" +
            "rverVersionResponse")]
        string GetServerVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetUs" +
            "erHostAddress", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetUs" +
            "erHostAddressResponse")]
        string GetUserHostAddress();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/SendCo" +
            "mmand", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/SendCo" +
            "mmandResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.CommonCommandBase))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.AuditLogCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.BackupConfigCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.DatabaseOperationCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.HardwareScanCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.HardwareSetupInformationCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.GetAbsolutePtzPositionCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.PtzReserveSessionCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.PtzReleaseSessionCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.PtzStopSessionCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.RecorderStatusCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.ReplaceHardwareCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.ServerFileSystemOperationCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.SynchronizeDevicePresetsCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.UpdateConfigurationManagerCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.UpdateSecurityManagerCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.DeleteConfigurationItemCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.ChangeHardwarePasswordCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.PingDeviceCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.GetHardwareNetworkSettingsCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.SetHardwareNetworkSettingsCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.GetHardwareUsersCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.AddHardwareUserCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.SetupInitialHardwareUserCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.DeleteHardwareUserCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.FirmwareUpgradeCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.UploadFileChunkCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.FileUploadToRecorderCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.CheckExternalRecorderRegistrationCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.CheckMsFailoverStatusCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.Command.RecorderAttachCommand))]
        void SendCommand(System.Guid proxyId, VideoOS.Common.Integration.Command.CommandBase command);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetRe" +
            "sponses", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetRe" +
            "sponsesResponse")]
        VideoOS.Common.Integration.Command.ResponseBase[] GetResponses(System.Guid proxyId, System.TimeSpan timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Relea" +
            "seGetResponses", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Relea" +
            "seGetResponsesResponse")]
        void ReleaseGetResponses(System.Guid proxyId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSe" +
            "curityConfigurationDtoByRole", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSe" +
            "curityConfigurationDtoByRoleResponse")]
        VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSe" +
            "curityConfigurationDtoByTables", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSe" +
            "curityConfigurationDtoByTablesResponse")]
        VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Log", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/LogResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.LogEntrySystem))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.LogEntryRule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Common.Integration.LogEntryAudit))]
        void Log(VideoOS.Common.Integration.LogEntry logEntry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/LogLo" +
            "gs", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/LogLo" +
            "gsResponse")]
        void LogLogs(VideoOS.Common.Integration.LogEntry[] logEntries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "Log", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "LogResponse")]
        VideoOS.Common.Integration.LogQueryResult QueryLog(VideoOS.Common.Integration.LogQuery logQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "LogExport", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "LogExportResponse")]
        byte[] QueryLogExport(VideoOS.Common.Integration.LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "LogFilter", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "LogFilterResponse")]
        VideoOS.Common.Integration.LogEntryField[] QueryLogFilter(VideoOS.Common.Integration.LogFilter logFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetLi" +
            "censeRequestFromConfiguration", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetLi" +
            "censeRequestFromConfigurationResponse")]
        byte[] GetLicenseRequestFromConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSy" +
            "stemInformationXml", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetSy" +
            "stemInformationXmlResponse")]
        string GetSystemInformationXml();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetNa" +
            "vigationXml", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetNa" +
            "vigationXmlResponse")]
        string GetNavigationXml();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetLi" +
            "censeInformation", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetLi" +
            "censeInformationResponse")]
        string GetLicenseInformation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetIn" +
            "stalledCodecs", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetIn" +
            "stalledCodecsResponse")]
        VideoOS.Common.Integration.AviConfig.AviCodec64[] GetInstalledCodecs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/SendMa" +
            "il", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/SendMa" +
            "ilResponse")]
        string SendMail(VideoOS.Common.Integration.MailGeneratorData mailGeneratorData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetLi" +
            "censeByLicenseId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetLi" +
            "censeByLicenseIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetLicenseByLicenseId(System.Guid licenseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicePrivacyMaskByDeviceIds", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicePrivacyMaskByDeviceIdsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceTracksByDeviceIds", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceTracksByDeviceIdsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareDefinitionByDigest", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareDefinitionByDigestResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByRecorderId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByRecorderIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByRecorderId(System.Guid recorderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByHardwareId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByHardwareIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHardwareId(System.Guid hardwareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByHardwareIds", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByHardwareIdsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(System.Guid[] hardwareIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByHostedHardwareId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByHostedHardwareIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByDeviceGroupId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHa" +
            "rdwareByDeviceGroupIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(System.Guid deviceGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicesByHardwareId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicesByHardwareIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByHardwareId(System.Guid hardwareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicesByRecorderId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicesByRecorderIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByRecorderId(System.Guid recorderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceByDeviceId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceByDeviceIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceByDeviceId(System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicesByDeviceIds", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "vicesByDeviceIdsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupByDeviceGroupId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupByDeviceGroupIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(System.Guid deviceGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupsByParentDeviceGroupId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupsByParentDeviceGroupIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(System.Guid parentDeviceGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupMembersByDeviceGroupId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupMembersByDeviceGroupIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(System.Guid deviceGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupMembersByDeviceId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceGroupMembersByDeviceIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceRecorderPlugin", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceRecorderPluginResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(System.Guid recorderPluginID, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceRecorderPlugins", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceRecorderPluginsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(System.Guid recorderPluginID, System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceRecorderPluginsByDeviceId", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetDe" +
            "viceRecorderPluginsByDeviceIdResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHo" +
            "stedHardwareByIds", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHo" +
            "stedHardwareByIdsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHo" +
            "stingServersByIds", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetHo" +
            "stingServersByIdsResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetCo" +
            "nfigurationDataSetTables", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetCo" +
            "nfigurationDataSetTablesResponse")]
        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "RolesForDefaultTimeProfile", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "RolesForDefaultTimeProfileResponse")]
        System.Guid[] QueryRolesForDefaultTimeProfile(System.Guid timeProfileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "RolesForPermissionsWithTimeProfile", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "RolesForPermissionsWithTimeProfileResponse")]
        System.Guid[] QueryRolesForPermissionsWithTimeProfile(System.Guid timeProfileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/ReadF" +
            "ile", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/ReadF" +
            "ileResponse")]
        VideoOS.Common.Integration.GetFileResult ReadFile(string fileName, long index, long count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "HostedHardwareIdsNotAdded", ReplyAction="http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/Query" +
            "HostedHardwareIdsNotAddedResponse")]
        int[] QueryHostedHardwareIdsNotAdded();
    }
}
