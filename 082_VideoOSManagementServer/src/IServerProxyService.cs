/*
 * Defines the WCF contract for a broad set of management server operations: session login, logout
 * and authorization, change queries, marked data and restricted media handling, command exchange,
 * logging, license and system information, configuration lookups and file reads. Every member is
 * an OperationContract, so WCF dispatches each one by its method name within the contract
 * namespace given below. Renaming a method, changing its parameters or altering that namespace
 * changes the wire contract that existing clients see. The interface only declares the calls;
 * their behavior lives in the implementing service.
 */
using System;
using System.Globalization;
using System.ServiceModel;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The contract for the web service only used to basic management functions used in DRARIVEL
	/// </summary>
#pragma warning disable SA1600
	[ServiceContract(Namespace = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01")]
	// NOT PUBLIC: Version 7 - Geenrate for Management Server
	// - make backward in time compatible are OK
	internal interface IServerProxyService
	{
		/// <summary>
		/// Takes the caller's current token as a plain string and returns a SecurityToken object;
		/// Logout takes the same string form.
		/// </summary>
		[OperationContract]
		SecurityToken Login(string currentToken);

		[OperationContract]
		void Logout(string currentToken);

		[OperationContract]
		string Authorize(string userDomainName, AuthorizationActionType type);

		/// <summary>
		/// Only a starting DateTime is passed, so the caller chooses the cut-off for the changes it
		/// asks about.
		/// </summary>
		[OperationContract]
		Change[] QueryChanges(DateTime changesFrom);

		[OperationContract]
		RecorderInfo QueryRecorderInfo(Guid recorderId, string serverHostAddress);

		/// <summary>
		/// The token is passed explicitly as the first argument, as in MarkedDataCreate,
		/// MarkedDataDelete, MarkedDataGet and both marked data searches.
		/// </summary>
		[OperationContract]
		void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);

		[OperationContract]
		VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, Guid[] deviceId, bool live);

		/// <summary>
		/// The caller chooses markedDataId itself, and that same Guid is what MarkedDataUpdate,
		/// MarkedDataGet and MarkedDataDelete later take to address the record.
		/// </summary>
		[OperationContract]
		MarkedDataResult MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

		/// <summary>
		/// Unlike MarkedDataCreate, this call carries no token parameter, although its remaining
		/// arguments mirror creation one for one.
		/// </summary>
		[OperationContract]
		MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

		/// <summary>
		/// Accepts several ids at once and returns an array of MarkedDataResult rather than a
		/// single result.
		/// </summary>
		[OperationContract]
		MarkedDataResult[] MarkedDataDelete(string token, Guid[] markedDataIds);

		[OperationContract]
		VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, Guid markedDataId);

		/// <summary>
		/// pageIndex and pageSize select a page of matches, and sortOrder with sortAscending set
		/// its ordering; each time filter is given as a from and to pair.
		/// </summary>
		[OperationContract]
		VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

		/// <summary>
		/// WCF does not allow two operations with the same name in one contract, so this extended
		/// search, with per-field flags and header and description filters, is a separate operation
		/// rather than an overload of MarkedDataSearch.
		/// </summary>
		[OperationContract]
		VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

		[OperationContract]
		bool RecordingServerContainMarkedData(string recordingServerId);

		[OperationContract]
		RestrictedMediaResult RestrictedMediaCreate(Guid id, Guid[] deviceIds, string header, string description, DateTime startTime, DateTime endTime);

		/// <summary>
		/// Devices are changed as a delta through separate add and remove arrays, unlike
		/// RestrictedMediaCreate, which takes a single full device list.
		/// </summary>
		[OperationContract]
		RestrictedMediaResult RestrictedMediaUpdate(Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime startTime, DateTime endTime);

		[OperationContract]
		RestrictedMediaResult RestrictedMediaDelete(Guid id);

		[OperationContract]
		VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] QueryAll();

		/// <summary>
		/// The live-mode calls address entries by device ids and a start time, while
		/// RestrictedMediaLiveModeExit also takes an id and the same header, description and time
		/// range that RestrictedMediaCreate takes.
		/// </summary>
		[OperationContract]
		RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime startTime);

		[OperationContract]
		RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id, Guid[] deviceIds, string header, string description, DateTime startTime, DateTime endTime);

		[OperationContract]
		RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime startTime);

		[OperationContract]
		RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds);

		[OperationContract]
		RestrictedMediaLive[] QueryAllLive();

		[OperationContract]
		string GetServerVersion();

		[OperationContract]
		string GetUserHostAddress();

		/// <summary>
		/// SendCommand, GetResponses and ReleaseGetResponses are all keyed by the same proxyId
		/// Guid, so a caller uses one Guid across the three; GetResponses also takes a TimeSpan
		/// timeout.
		/// </summary>
		[OperationContract]
		void SendCommand(Guid proxyId, CommandBase command);

		[OperationContract]
		ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout);

		[OperationContract]
		void ReleaseGetResponses(Guid proxyId);

		/// <summary>
		/// Security configuration is fetched either for one role or for a set of named tables, and
		/// both forms return a SecurityManagerDataTransferObject.
		/// </summary>
		[OperationContract]
		SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId);

		[OperationContract]
		SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames);

		/// <summary>
		/// Log sends one entry per call, while LogLogs sends a batch in a single call.
		/// </summary>
		[OperationContract]
		void Log(LogEntry logEntry);

		[OperationContract]
		void LogLogs(LogEntry[] logEntries);

		[OperationContract]
		LogQueryResult QueryLog(LogQuery logQuery);

		/// <summary>
		/// The export is returned as a byte array, and the caller passes a code page and a
		/// CultureInfo alongside the query.
		/// </summary>
		[OperationContract]
		byte[] QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture);

		[OperationContract]
		LogEntryField[] QueryLogFilter(LogFilter logFilter);

		[OperationContract]
		byte[] GetLicenseRequestFromConfiguration();

		[OperationContract]
		string GetSystemInformationXml();

		[OperationContract]
		string GetNavigationXml();

		[OperationContract]
		string GetLicenseInformation();

		[OperationContract]
		AviCodec64[] GetInstalledCodecs();

		[OperationContract]
		string SendMail(MailGeneratorData mailGeneratorData);

		/// <summary>
		/// Every lookup from here through GetConfigurationDataSetTables returns the same
		/// ConfigurationManagerDataTransferObject type; they differ only in the key, which may be a
		/// single Guid, a Guid array, an int or int array, a digest string or table names.
		/// </summary>
		[OperationContract]
		ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareIds);

		/// <summary>
		/// Hosted hardware is keyed by int rather than Guid, as are the ids that
		/// QueryHostedHardwareIdsNotAdded returns at the end of the contract.
		/// </summary>
		[OperationContract]
		ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds);

		[OperationContract]
		ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames);

		[OperationContract]
		Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId);

		[OperationContract]
		Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId);

		/// <summary>
		/// index and count are long values, so offsets beyond the int range can be requested; the
		/// reply comes wrapped in a GetFileResult.
		/// </summary>
		[OperationContract]
		GetFileResult ReadFile(string fileName, long index, long count);

		[OperationContract]
		int[] QueryHostedHardwareIdsNotAdded();
	}
#pragma warning restore SA1600
}
