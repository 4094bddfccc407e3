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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ServerProxyServiceClient : System.ServiceModel.ClientBase<global::VideoOS.Administration.Client.IServerProxyService>, global::VideoOS.Administration.Client.IServerProxyService {
        
        /// <remarks/>
        public ServerProxyServiceClient() {
        }
        
        /// <remarks/>
        public ServerProxyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public ServerProxyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ServerProxyServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ServerProxyServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <remarks/>
        public global::VideoOS.Common.Integration.Security.SecurityToken Login(string currentToken) {
            return base.Channel.Login(currentToken);

        }
        
        /// <remarks/>
        public string Authorize(string userDomainName, global::VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType type) {
            return base.Channel.Authorize(userDomainName, type);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.Change[] QueryChanges(System.DateTime changesFrom) {
            return base.Channel.QueryChanges(changesFrom);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RecorderInfo QueryRecorderInfo(System.Guid recorderId, string serverHostAddress) {
            return base.Channel.QueryRecorderInfo(recorderId, serverHostAddress);
        }
        
        /// <remarks/>
        public void RegisterPluginIntegrations(string token, string instanceId, global::VideoOS.WebService.Common.ServerCommandService.IntegrationType integrationType, global::VideoOS.WebService.Common.ServerCommandService.PluginIntegration[] pluginIntegrations) {
            base.Channel.RegisterPluginIntegrations(token, instanceId, integrationType, pluginIntegrations);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live) {
            return base.Channel.MarkedDataGetNewReference(token, deviceId, live);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, global::VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataUpdate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, global::VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataUpdate(markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds) {
            return base.Channel.MarkedDataDelete(token, markedDataIds);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, System.Guid markedDataId) {
            return base.Channel.MarkedDataGet(token, markedDataId);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, global::VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, global::VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch2(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        /// <remarks/>
        public bool RecordingServerContainMarkedData(string recordingServerId) {
            return base.Channel.RecordingServerContainMarkedData(recordingServerId);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime startTime, System.DateTime endTime) {
            return base.Channel.RestrictedMediaCreate(id, deviceIds, header, description, startTime, endTime);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime startTime, System.DateTime endTime) {
            return base.Channel.RestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, startTime, endTime);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaDelete(System.Guid id) {
            return base.Channel.RestrictedMediaDelete(id);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] QueryAll() {
            return base.Channel.QueryAll();
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime startTime) {
            return base.Channel.RestrictedMediaLiveModeEnter(deviceIds, startTime);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime startTime, System.DateTime endTime) {
            return base.Channel.RestrictedMediaLiveModeExit(id, deviceIds, header, description, startTime, endTime);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime startTime) {
            return base.Channel.RestrictedMediaLiveUpdate(deviceIds, startTime);
        }
        
        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds) {
            return base.Channel.RestrictedMediaLiveDelete(deviceIds);
        }

        /// <remarks/>
        public global::VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLive[] QueryAllLive()
        {
            return base.Channel.QueryAllLive();
        }

        /// <remarks/>
        public string GetServerVersion()
        {
            return base.Channel.GetServerVersion();
        }

        /// <remarks/>
        public string GetUserHostAddress()
        {
            return base.Channel.GetUserHostAddress();
        }

        /// <remarks/>
        public void SendCommand(System.Guid proxyId, global::VideoOS.Common.Integration.Command.CommandBase command) {
            base.Channel.SendCommand(proxyId, command);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Command.ResponseBase[] GetResponses(System.Guid proxyId, System.TimeSpan timeout) {
            return base.Channel.GetResponses(proxyId, timeout);
        }
        
        /// <remarks/>
        public void ReleaseGetResponses(System.Guid proxyId) {
            base.Channel.ReleaseGetResponses(proxyId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(System.Guid roleId) {
            return base.Channel.GetSecurityConfigurationDtoByRole(roleId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames) {
            return base.Channel.GetSecurityConfigurationDtoByTables(tableNames);
        }

        /// <remarks/>
        public void Log(LogEntry logEntry)
        {
            base.Channel.Log(logEntry);
        }

        /// <remarks/>
        public void LogLogs(LogEntry[] logEntries)
        {
            base.Channel.LogLogs(logEntries);
        }

        /// <remarks/>
        public global::VideoOS.Common.Integration.LogQueryResult QueryLog(global::VideoOS.Common.Integration.LogQuery logQuery) {
            return base.Channel.QueryLog(logQuery);
        }
        
        /// <remarks/>
        public byte[] QueryLogExport(global::VideoOS.Common.Integration.LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture) {
            return base.Channel.QueryLogExport(logQuery, codePage, culture);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.LogEntryField[] QueryLogFilter(global::VideoOS.Common.Integration.LogFilter logFilter) {
            return base.Channel.QueryLogFilter(logFilter);
        }

        /// <remarks/>
        public byte[] GetLicenseRequestFromConfiguration() {
            return base.Channel.GetLicenseRequestFromConfiguration();
        }
        
        /// <remarks/>
        public string GetSystemInformationXml() {
            return base.Channel.GetSystemInformationXml();
        }
        
        /// <remarks/>
        public string GetNavigationXml() {
            return base.Channel.GetNavigationXml();
        }
        
        /// <remarks/>
        public string GetLicenseInformation() {
            return base.Channel.GetLicenseInformation();
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.AviConfig.AviCodec64[] GetInstalledCodecs() {
            return base.Channel.GetInstalledCodecs();
        }
        
        /// <remarks/>
        public string SendMail(global::VideoOS.Common.Integration.MailGeneratorData mailGeneratorData) {
            return base.Channel.SendMail(mailGeneratorData);
        }
        
        /// <remarks/>
        public void Logout(string currentToken) {
            base.Channel.Logout(currentToken);
        }
        
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetLicenseByLicenseId(System.Guid licenseId) {
            return base.Channel.GetLicenseByLicenseId(licenseId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(System.Guid[] deviceIds) {
            return base.Channel.GetDevicePrivacyMaskByDeviceIds(deviceIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(System.Guid[] deviceIds) {
            return base.Channel.GetDeviceTracksByDeviceIds(deviceIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest) {
            return base.Channel.GetHardwareDefinitionByDigest(digest);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByRecorderId(System.Guid recorderId) {
            return base.Channel.GetHardwareByRecorderId(recorderId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHardwareId(System.Guid hardwareId) {
            return base.Channel.GetHardwareByHardwareId(hardwareId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(System.Guid[] hardwareIds) {
            return base.Channel.GetHardwareByHardwareIds(hardwareIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId) {
            return base.Channel.GetHardwareByHostedHardwareId(hostedHardwareId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(System.Guid deviceGroupId) {
            return base.Channel.GetHardwareByDeviceGroupId(deviceGroupId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByHardwareId(System.Guid hardwareId) {
            return base.Channel.GetDevicesByHardwareId(hardwareId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByRecorderId(System.Guid recorderId) {
            return base.Channel.GetDevicesByRecorderId(recorderId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceByDeviceId(System.Guid deviceId) {
            return base.Channel.GetDeviceByDeviceId(deviceId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(System.Guid[] deviceIds) {
            return base.Channel.GetDevicesByDeviceIds(deviceIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(System.Guid deviceGroupId) {
            return base.Channel.GetDeviceGroupByDeviceGroupId(deviceGroupId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(System.Guid parentDeviceGroupId) {
            return base.Channel.GetDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(System.Guid deviceGroupId) {
            return base.Channel.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(System.Guid deviceId) {
            return base.Channel.GetDeviceGroupMembersByDeviceId(deviceId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(System.Guid recorderPluginID, System.Guid deviceId) {
            return base.Channel.GetDeviceRecorderPlugin(recorderPluginID, deviceId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(System.Guid recorderPluginID, System.Guid[] deviceIds) {
            return base.Channel.GetDeviceRecorderPlugins(recorderPluginID, deviceIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(System.Guid deviceId) {
            return base.Channel.GetDeviceRecorderPluginsByDeviceId(deviceId);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds) {
            return base.Channel.GetHostedHardwareByIds(hostedHardwareIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds) {
            return base.Channel.GetHostingServersByIds(hostingServerIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames) {
            return base.Channel.GetConfigurationDataSetTables(tableNames);
        }
        
        /// <remarks/>
        public System.Guid[] QueryRolesForDefaultTimeProfile(System.Guid timeProfileId) {
            return base.Channel.QueryRolesForDefaultTimeProfile(timeProfileId);
        }
        
        /// <remarks/>
        public System.Guid[] QueryRolesForPermissionsWithTimeProfile(System.Guid timeProfileId) {
            return base.Channel.QueryRolesForPermissionsWithTimeProfile(timeProfileId);
        }

        /// <remarks/>
        public GetFileResult ReadFile(string fileName, long index, long count) {
            return base.Channel.ReadFile(fileName, index, count);
        }

        /// <remarks/>
        public int[] QueryHostedHardwareIdsNotAdded() {
            return base.Channel.QueryHostedHardwareIdsNotAdded();
        }
    }
}
