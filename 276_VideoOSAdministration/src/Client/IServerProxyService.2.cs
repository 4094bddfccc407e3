using System;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Security.Principal;
using System.Security.Authentication.ExtendedProtection;

using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Web.Services;

using Microsoft.Win32;

using MessageBox = System.Windows.Forms.MessageBox;

using VideoOS.Management.VmoClient;

using VideoOS.Recorder.WebService.Shared;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Security;

using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.Client
{
    /// <remarks/>
    [ServiceContractAttribute(ConfigurationName="VideoOS.Administration.Client.IServerProxyService", SessionMode=SessionMode.Required)]
    public interface IServerProxyService
    {
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/Login", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/LoginResponse")]
        global::VideoOS.Common.Integration.Security.SecurityToken Login(string currentToken);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/Authorize", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/AuthorizeResponse")]
        string Authorize(string userDomainName, global::VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType type);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryChanges", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryChangesResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.Change[] QueryChanges(System.DateTime changesFrom);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryRecorderInfo", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryRecorderInfoResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.RecorderInfo QueryRecorderInfo(System.Guid recorderId, string serverHostAddress);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RegisterPluginIntegrations", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RegisterPluginIntegrationsR" +
            "esponse")]
        void RegisterPluginIntegrations(string token, string instanceId, global::VideoOS.WebService.Common.ServerCommandService.IntegrationType integrationType, global::VideoOS.WebService.Common.ServerCommandService.PluginIntegration[] pluginIntegrations);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataGetNewReference", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataGetNewReferenceResp" +
            "onse")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataCreate", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataCreateResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, global::VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataUpdate", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataUpdateResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataUpdate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, global::VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataDelete", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataDeleteResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataGet", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataGetResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataSearch", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataSearchResponse")]
        [Obsolete("Use the 2 parameter search")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, global::VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataSearch2", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/MarkedDataSearchResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, global::VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RecordingServerContainMa" +
            "rkedData", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RecordingServerContain" +
            "MarkedDataResponse")]
        bool RecordingServerContainMarkedData(string recordingServerId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaCreate", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaCreateResp" +
            "onse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime startTime, System.DateTime endTime);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaUpdate", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaUpdateResp" +
            "onse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime startTime, System.DateTime endTime);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaDelete", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaDeleteResp" +
            "onse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaDelete(System.Guid id);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryAll", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryAllResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] QueryAll();
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveModeEn" +
            "ter", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveModeEnte" +
            "rResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime startTime);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveModeEx" +
            "it", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveModeExitR" +
            "esponse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime startTime, System.DateTime endTime);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveUpdate", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveUpdateResp" +
            "onse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime startTime);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveDelete", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/RestrictedMediaLiveDeleteRe" +
            "sponse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryAllLive", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryAllLiveResponse")]
        global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLive[] QueryAllLive();

        /// <remarks/>
        [OperationContract(Action = "urn:videoos:administration/serverproxy/ServerProxyService/GetServerVersion", ReplyAction = "urn:videoos:administration/serverproxy/ServerProxyService/GetServerVersionResponse")]
        string GetServerVersion();

        /// <remarks/>
        [OperationContract(Action = "urn:videoos:administration/serverproxy/ServerProxyService/GetUserHostAddress", ReplyAction = "urn:videoos:administration/serverproxy/ServerProxyService/GetUserHostAddressResponse")]
        string GetUserHostAddress();

        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/SendCommand", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/SendCommandResponse")]
        void SendCommand(System.Guid proxyId, global::VideoOS.Common.Integration.Command.CommandBase command);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetResponses", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetResponsesResponse")]
        global::VideoOS.Common.Integration.Command.ResponseBase[] GetResponses(System.Guid proxyId, System.TimeSpan timeout);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/ReleaseGetResponses", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/ReleaseGetResponsesResp" +
            "onse")]
        void ReleaseGetResponses(System.Guid proxyId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetSecurityConfiguratio" +
            "nDtoByRole", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetSecurityConfigura" +
            "tionDtoByRoleResponse")]
        global::VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(System.Guid roleId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetSecurityConfiguratio" +
            "nDtoByTables", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetSecurityConfigur" +
            "ationDtoByTablesResponse")]
        global::VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames);

        /// <remarks/>
        [OperationContract(Action = "urn:videoos:administration/serverproxy/ServerProxyService/Log", ReplyAction = "urn:videoos:administration/serverproxy/ServerProxyService/LogResponse")]
        void Log(LogEntry logEntry);

        /// <remarks/>
        [OperationContract(Action = "urn:videoos:administration/serverproxy/ServerProxyService/LogLogs", ReplyAction = "urn:videoos:administration/serverproxy/ServerProxyService/LogLogsResponse")]
        void LogLogs(LogEntry[] logEntries);

        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryLog", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryLogResponse")]
        global::VideoOS.Common.Integration.LogQueryResult QueryLog(global::VideoOS.Common.Integration.LogQuery logQuery);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryLogExport", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryLogExportResponse" +
            "")]
        byte[] QueryLogExport(global::VideoOS.Common.Integration.LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryLogFilter", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryLogFilterRes" +
            "ponse")]
        global::VideoOS.Common.Integration.LogEntryField[] QueryLogFilter(global::VideoOS.Common.Integration.LogFilter logFilter);

        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetLicenseRequestFromC" +
            "onfiguration", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetLicenseRequestF" +
            "romConfigurationResponse")]
        byte[] GetLicenseRequestFromConfiguration();
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetSystemInformationX" +
            "ml", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetSystemInformationXmlResp" +
            "onse")]
        string GetSystemInformationXml();
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetNavigationXml", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetNavigationXmlRespon" +
            "se")]
        string GetNavigationXml();
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetLicenseInformation", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetLicenseInformationRes" +
            "ponse")]
        string GetLicenseInformation();
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetInstalledCodecs", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetInstalledCodecsRe" +
            "sponse")]
        global::VideoOS.Common.Integration.AviConfig.AviCodec64[] GetInstalledCodecs();
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/SendMail", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/SendMailResponse")]
        string SendMail(global::VideoOS.Common.Integration.MailGeneratorData mailGeneratorData);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetLicenseByLicenseId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetLicenseByLicenseI" +
            "dResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetLicenseByLicenseId(System.Guid licenseId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicePrivacyMaskBy" +
            "DeviceIds", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicePrivacyMaskB" +
            "yDeviceIdsResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(System.Guid[] deviceIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceTracksByDeviceI" +
            "ds", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceTracksByDeviceIdsR" +
            "esponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(System.Guid[] deviceIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareDefinitionBy" +
            "Digest", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareDefinitionByD" +
            "igestResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByRecorderId" +
            "", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByRecorderIdRespon" +
            "se")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByRecorderId(System.Guid recorderId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByHardwareId" +
            "", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByHardwareIdRespon" +
            "se")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHardwareId(System.Guid hardwareId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByHardwareId" +
            "s", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByHardwareIdsResp" +
            "onse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(System.Guid[] hardwareIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByHostedHard" +
            "wareId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByHostedHard" +
            "wareIdResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByDeviceGrou" +
            "pId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHardwareByDeviceGroupId" +
            "Response")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(System.Guid deviceGroupId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicesByHardwareId" +
            "", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicesByHardwareIdRespons" +
            "e")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByHardwareId(System.Guid hardwareId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicesByRecorderId" +
            "", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicesByRecorderIdRespons" +
            "e")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByRecorderId(System.Guid recorderId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceByDeviceId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceByDeviceIdRe" +
            "sponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceByDeviceId(System.Guid deviceId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicesByDeviceIds", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDevicesByDeviceIdsRe" +
            "sponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(System.Guid[] deviceIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupByDevice" +
            "GroupId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupByDeviceG" +
            "roupIdResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(System.Guid deviceGroupId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupsByParen" +
            "tDeviceGroupId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupsB" +
            "yParentDeviceGroupIdResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(System.Guid parentDeviceGroupId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupMembersB" +
            "yDeviceGroupId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupMe" +
            "mbersByDeviceGroupIdResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(System.Guid deviceGroupId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupMembersByD" +
            "eviceId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceGroupMembersBy" +
            "DeviceIdResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(System.Guid deviceId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceRecorderPlugin" +
            "", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceRecorderPluginRespon" +
            "se")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(System.Guid recorderPluginID, System.Guid deviceId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceRecorderPlugin" +
            "s", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceRecorderPluginsResp" +
            "onse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(System.Guid recorderPluginID, System.Guid[] deviceIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceRecorderPlugin" +
            "sByDeviceId", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetDeviceRecorderPl" +
            "uginsByDeviceIdResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(System.Guid deviceId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHostedHardwareByIds", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHostedHardwareByI" +
            "dsResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetHostingServersByIds", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetHostingServersB" +
            "yIdsResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/GetConfigurationDataSetT" +
            "ables", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/GetConfigurationDataSetT" +
            "ablesResponse")]
        global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryRolesForDefaultTim" +
            "eProfile", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryRolesForDefaultTi" +
            "meProfileResponse")]
        System.Guid[] QueryRolesForDefaultTimeProfile(System.Guid timeProfileId);
        
        /// <remarks/>
        [OperationContract(Action="urn:videoos:administration/serverproxy/ServerProxyService/QueryRolesForPermission" +
            "sWithTimeProfile", ReplyAction="urn:videoos:administration/serverproxy/ServerProxyService/QueryRolesForP" +
            "ermissionsWithTimeProfileResponse")]
        System.Guid[] QueryRolesForPermissionsWithTimeProfile(System.Guid timeProfileId);

        /// <remarks/>
        [OperationContract(Action = "urn:videoos:administration/serverproxy/ServerProxyService/ReadFile", ReplyAction = "urn:videoos:administration/serverproxy/ServerProxyService/ReadFileResponse")]
        GetFileResult ReadFile(string fileName, long index, long count);

        /// <remarks/>
        [OperationContract(Action = "urn:videoos:administration/serverproxy/ServerProxyService/QueryHostedHardwareId" +
                                    "sNotAdded",
                        ReplyAction = "urn:videoos:administration/serverproxy/ServerProxyService/QueryHostedHardwareId" +
                                      "sNotAddedResponse")]
        int[] QueryHostedHardwareIdsNotAdded();
    }
    
}
