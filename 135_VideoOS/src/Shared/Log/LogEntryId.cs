/*
 * Assigns a fixed numeric code to each kind of log entry, grouped into ranges by thousands: server
 * from 1000, recorder from 2000, archiver from 2500, device from 3000, device communication from
 * 3500, audit 4000, event 5000, alert 6000 and rule 7000. Every value is written out explicitly,
 * so members can be moved around without changing their codes, and a new member must take a free
 * number inside its range.
 */
namespace VideoOS.Shared.Log
{
	public enum LogEntryId
	{
		/// <summary>
		/// This is zero, and therefore the default of any LogEntryId field or array element that
		/// was never assigned.
		/// </summary>
		Undefined							=	0,

		#region 1000 Server
		/// <summary>
		/// Codes 1001 and 1002 are start and stop, and 1003 to 1010 are failures during
		/// initialization.
		/// </summary>
		ServerStarted						=	1001,
		ServerStopped						=	1002,
		ConfigLoadFailed					=	1003,
		InitializeDatabaseFailed			=	1004,
		InitializeSecurityManagerFailed		=	1005,
		InitializeServerCommandProcessorFailed	=	1006,
		InitializeServerProxyManagerFailed		=	1007,
		InitializeRecorderCommunicationFailed	=	1008,
		InitializeServerRuleProcessorFailed	=	1009,
		InitializeLogManagerFailed			=	1010,
		ServerFailed						=	1020,
		/// <summary>
		/// Shutdown codes run from 1031; 1034 reports completion rather than a failure.
		/// </summary>
		ShutdownCommandProcessorFailed		=	1031,
		ShutdownServerProxyManagerFailed	=	1032,
		ShutdownRuleProcessorFailed			=	1033,
		ShutdownServerComplete				=	1034,
		/// <summary>
		/// A second initialization group, 1041 to 1064, follows the shutdown codes, so codes of one
		/// kind are not contiguous.
		/// </summary>
		InitializeDriverScanFailed			=	1041,
		InitializeRecorderCommandProcessorFailed=1042,
		InitializeServerCommunicationFailed	=	1043,
		InitializeMediaDbFailed				=	1044,
		InitializeMediaDbGroupConsumerFailed=	1045,
		InitializeLivefeedConsumerFailed	=	1046,
		InitializeRecorderRuleProcessorInitializeFailed=1047,
		InitializeServerConnectionFailed	=	1048,
		InitializeRetrieveTokensFailed		=	1049,
		InitializeRetrieveConfigurationFailed=	1050,
		InitializeRetrieveSecurityConfigurationFailed=1051,
		InitializeLoadCachedConfigurationFailed=1052,
		InitializeLoadCachedSecurityConfigurationFailed=1053,
		InitializeRecorderRuleProcessorConfigureFailed=1054,
		InitializeMediaDbConfigureFailed	=	1055,
		InitializeLicenseManagerFailed		=	1056,
		InitializePatrollingControllerFailed=	1057,
		InitializeApplyConfigurationFailed	=	1058,
		InitializeSmartSearchManagerFailed	=	1059,
		InitializeDriverServicesFailed		=	1060,
		InitializePipelinesFailed			=	1061,
		InitializeWebServerFailed			=	1062,
		InitializeRecorderRuleProcessorStartFailed	=	1063,
		LoadExternalPluginConfigurationFailed=	1064,
		/// <summary>
		/// 1070 is followed by a second shutdown group running from 1081 to 1092.
		/// </summary>
		RecorderFailed						=	1070,
		ShutdownRecorderRuleProcessorFailed	=	1081,
		ShutdownPatrollingControllerFailed	=	1082,
		ShutdownEngineFailed				=	1083,
		ShutdownMediaDbGroupConsumerFailed	=	1084,
		ShutdownLivefeedConsumerFailed		=	1085,
		ShutdownWebServerFailed				=	1086,
		ShutdownSmartSearchManagerFailed	=	1087,
		ShutdownMediaDbFailed				=	1088,
		ShutdownRecorderCommandProcessorFailed	=	1089,
		ShutdownDriverServicesFailed		=	1090,
		ShutdownPerformanceCounterFailed	=	1091,
		ShutdownServerCommunicationManagerFailed=1092,
		/// <summary>
		/// License codes use 1101 to 1105.
		/// </summary>
		LicenseNoDefinitionForHardware      =   1101,
		LicenseNoMacAddressForHardware	    =   1102,
		LicenseUnknownDeviceType			=	1103,
		LicenseUnLicensedServer				=	1104,
		LicenseFailed						=	1105,
		/// <summary>
		/// Notification and media creation errors use 1201 to 1204; 1250 stands apart, for
		/// distributing rule actions.
		/// </summary>
		SendNotificationError				=	1201,
		EMailError							=	1202,
		CodecDoesNotSupportThisMedia		=	1203,
		CreateAVIError						=	1204,
		FailedToDistributeRuleActions		=	1250,
		#endregion

		#region 2000 Recorder
		/// <summary>
		/// The recorder range starts at 2000 itself, unlike the server range, whose first member is
		/// 1001.
		/// </summary>
		RecorderStarted						=	2000,
		RecorderStopped						=	2001,
		ConfigureDatabaseTableFailed		=	2020,

		/// <summary>
		/// Recorder codes step by tens per subject: 2031, then 2041 to 2044, 2051, 2061 to 2066 and
		/// 2070 to 2073.
		/// </summary>
		MatrixLog							=	2031,
		LicenseGetHardwareMacAddressFailed	=	2041,
		LicenseChangedMacAddressIdentified	=	2042,
		LicenseHardwareUnlicensed			=	2043,
		LicenseDeviceUnlicensed				=	2044,
		RecorderPluginNotConfigured			=	2051,
		MediaDatabaseServerStartingServer	=	2061,
		MediaDatabaseServerStoppingServer	=	2062,
		MediaDatabaseServerConnectionEstablished=2063,
		MediaDatabaseServerConnectionClosed	=	2064,
		MediaDatabaseServerErrorReadingData	=	2065,
		MediaDatabaseServerErrorWritingData	=	2066,
		MediaDatabaseRepairColumnStarted	=	2070,
		MediaDatabaseRepairColumnError		=	2071,
		MediaDatabaseRepairColumnCompleted	=	2072,
		MediaDatabaseMinimumDiskSpaceReached=	2073,
		#endregion
	
		#region 2500 Archiver
		/// <summary>
		/// Archiving codes 2500 to 2503 cover start, success, error and skip.
		/// </summary>
		MediaDatabaseArchivingStart			=	2500,
		MediaDatabaseArchivingSuccess		=	2501,
		MediaDatabaseArchivingError			=	2502,
		MediaDatabaseArchivingSkipped		=	2503,
		#endregion
	
		#region 3000 Device
		/// <summary>
		/// Device codes 3010 to 3013 are kept apart from 3020 to 3022, and the second group holds
		/// both device error codes.
		/// </summary>
		DeviceCommunicationEstablished		=	3010,
		DeviceCommunicationStopped			=	3011,
		DeviceSettingsChanged				=	3012,
		DeviceClearOverflowMode				=	3013,

		DeviceSetOverflowMode				=	3020,
		DeviceSettingsChangedError			=	3021,
		DeviceCommunicationError			=	3022,
		#endregion

		#region 3500 Device Communication

		DeviceDriverLoadFailed				=	3501,
		#endregion

		#region 4000 Audit
		/// <summary>
		/// Login audit codes 4009 to 4014 are refusals and 4015 to 4018 are successes, one success
		/// code for each access path.
		/// </summary>
		AuditLoginCallingApplictionUnknown   =  4009,
		AuditLoginUserNotRegisteredOnTheSystem  =   4010,
		AuditLoginUserNotAdminPriviligesOnTheSystem = 4011,
		AuditLoginUserNotAllowedCommandApiAccess  =  4012,
		AuditLoginUserNotAllowedExternalAccess   =  4013,
		AuditLoginUserNotAllowedHttpRequestAccess=   4014,
		AuditLoginSuccessFromAdministration	    =   4015,
		AuditLoginSuccessFromCommandApi		    =   4016,
		AuditLoginSuccessFromExternalSource	    =   4017,
		AuditLoginSuccessFromHttpRequest		=   4018,

		/// <summary>
		/// 4040 is the only database audit code.
		/// </summary>
		AuditDatabaseRequestDelete				=   4040,
		#endregion

		#region 5000 Event
		/// <summary>
		/// The event, alert and rule ranges each hold a single generic code: 5001, 6001 and 7001.
		/// </summary>
		GenericEvent							=	5001,
		#endregion

		#region 6000 Alert
		GenericAlert							=	6001,
		#endregion

		#region 7000 Rule
		GenericRule								=	7001
		#endregion



	}

}
