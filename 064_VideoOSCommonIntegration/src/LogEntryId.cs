namespace VideoOS.Common.Integration
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaLogUtil", "1.0.0.0")]
    public enum LogEntryId
    {
        Undefined = 0,                                               // default when event not found

        // System Events
        ServerStarted = 1001,                                        // Level 0, from generic
        ServerStopped = 1002,                                        // Level 0, from generic
        InitializeDatabaseFailed = 1004,                             // Level 0, from generic
        InitializeMasterEncryptionKeyFailed = 1005,                  // Level 0, from generic
        InitializeServerCommandProcessorFailed = 1006,               // Level 0, from generic
        InitializeRecorderCommunicationFailed = 1008,                // Level 0, from generic
        InitializeServerRuleProcessorFailed = 1009,                  // Level 0, from generic
        InitializeLogManagerFailed = 1010,                           // Level 0, from generic
        InitializeVmoClientFailed = 1011,                            // Level 0, from generic
        InitializeVmoServerObjectFailed = 1012,                      // Level 0, from generic
        InitializeTaskManagerFailed = 1013,                          // Level 0, from generic
        ServerFailed = 1020,                                         // Level 0, unspecific error for testing
        ShutdownCommandProcessorFailed = 1031,                       // Level 0, from generic
        ShutdownRuleProcessorFailed = 1033,                          // Level 0, from generic
        ShutdownServerComplete = 1034,                               // Level 0, from generic

        InitializeDriverScanFailed = 1041,                           // Level 0, from recorder
        InitializeRecorderCommandProcessorFailed = 1042,             // Level 0, from recorder
        InitializeServerCommunicationFailed = 1043,                  // Level 0, from recorder
        InitializeMediaDbFailed = 1044,                              // Level 0, from recorder
        InitializeRecorderRuleProcessorInitializeFailed = 1047,      // Level 0, from recorder
        InitializeServerConnectionFailed = 1048,                     // Level 0, from recorder
        InitializeLoadCachedConfigurationFailed = 1052,              // Level 0, from recorder
        InitializeLoadCachedSecurityConfigurationFailed = 1053,      // Level 0, from recorder
        InitializeServerApplyConfigurationFailed = 1054,             // Level 0, from recorder
        InitializeMediaDbConfigureFailed = 1055,                     // Level 0, from recorder
        InitializeLicenseManagerFailed = 1056,                       // Level 0, from recorder
        InitializePatrollingControllerFailed = 1057,                 // Level 0, from recorder
        InitializeRecorderApplyConfigurationFailed = 1058,           // Level 0, from generic
        InitializeSmartSearchManagerFailed = 1059,                   // Level 0, from generic
        InitializeDriverServicesFailed = 1060,                       // Level 0, from generic
        InitializePipelinesFailed = 1061,                            // Level 0, from generic
        InitializeWebServerFailed = 1062,                            // Level 0, from generic
        InitializeRecorderRuleProcessorStartFailed = 1063,           // Level 0, from generic
        LoadExternalPluginConfigurationFailed = 1064,                // Level 0, from recorder
        InitializeStatusManagerFailed = 1065,                        // Level 0, from generic
        InitializeServerSnmpManagerFailed = 1066,                    // Level 0, from generic
        InitializeDriverEventListenerFailed = 1067,                  // Level 0, from generic
        InitializeRecorderSnmpManagerFailed = 1068,                  // Level 0, from generic
        InitializeLiveMulticastProcessorFailed = 1069,               // Level 0, from generic
        RecorderFailed = 1070,                                       // Level 0, from recorder
        RecorderNotAllowedToStart = 1071,                            // Level 0, from recorder
        LoadCachedConfigurationNoData = 1072,                        // Level 0, from recorder
        LoadCachedSecurityConfigurationNoData = 1073,                // Level 0, from recorder
        InitializeEdgeStorageManagerFailed = 1074,                   // Level 0, from generic
        InitializeAudioMessageManagerFailed = 1075,                  // Level 0, from generic

        ShutdownRecorderRuleProcessorFailed = 1081,                  // Level 0, from recorder
        ShutdownPatrollingControllerFailed = 1082,                   // Level 0, from generic
        ShutdownEngineFailed = 1083,                                 // Level 0, from generic
        ShutdownWebServerFailed = 1086,                              // Level 0, from generic
        ShutdownSmartSearchManagerFailed = 1087,                     // Level 0, from generic
        ShutdownMediaDbFailed = 1088,                                // Level 0, from generic
        ShutdownRecorderCommandProcessorFailed = 1089,               // Level 0, from generic
        ShutdownDriverServicesFailed = 1090,                         // Level 0, from generic
        ShutdownServerSnmpManagerFailed = 1091,                      // Level 0, from generic
        ShutdownServerCommunicationManagerFailed = 1092,             // Level 0, from generic
        ShutdownStatusManagerFailed = 1093,                          // Level 0, from generic
        ShutdownDriverEventListenerFailed = 1094,                    // Level 0, from generic
        ShutdownRecorderSnmpManagerFailed = 1095,                    // Level 0, from generic
        ShutdownFailoverResponseServerFailed = 1096,                 // Level 0, from generic
        ShutdownEdgeStorageFailed = 1097,                            // Level 0, from generic
        ShutdownTaskManagerFailed = 1098,                            // Level 0, from generic

        LicenseNoMacAddressForHardware = 1102,                       // Level 0, from recorder
        WebServerLoadCertificateFailed = 1103,                       // Level 0, from generic
        LicenseUnLicensedServer = 1104,                              // Level 0, from recorder
        LicenseUpdateFailed = 1105,                                  // Level 0, from recorder
        LicenseValid = 1106,                                         // Level 0, from recorder
        LicenseExpired = 1107,                                       // Level 0, from recorder
        LicenseInvalid = 1108,                                       // Level 0, from recorder
        LicenseInitializeFailed = 1109,                              // Level 0, from recorder
        AutomaticActivationSuccess = 1110,
        AutomaticActivationFailed = 1111,

        SendNotificationError = 1201,                                // Level 0, from recorder
        EMailError = 1202,                                           // Level 0, from recorder
        CodecDoesNotSupportThisMedia = 1203,
        EMailErrorRecorderUnavailable = 1206,
        DatabaseConnectionLost = 1210,                               // Level 0, from generic
        DatabaseConnectionRestored = 1211,                           // Level 0, from generic
        FailedToDistributeRuleActions = 1250,                        // Level 0, from recorder
        FailedToDistributeGlobalizedEvents = 1251,                   // Level 0, from recorder

        // Device Management Events
        RecorderStarted = 2000,                                      // Level 1, from recorder
        RecorderStopped = 2001,                                      // Level 1, from recorder
        RecorderConnected = 2002,                                    // Level 1, from recorder
        RecorderDisconnected = 2003,                                 // Level 1, from generic
        RecorderAdded = 2008,                                        // Level 1, from generic
        RecorderNotCompatible = 2009,                                // Level 1, from recorder
        AuditRecorderRemoved = 2011,                                 // Level 1, from generic
        AuditRecorderRenamed = 2012,                                 // Level 1, from generic
        MatrixLog = 2031,                                            // Level 2, from matrix plugin

        LicenseGetHardwareMacAddressFailed = 2041,                   // Level 1, from recorder
        LicenseChangedMacAddressIdentified = 2042,                   // Level 1, from recorder
        LicenseHardwareUnlicensed = 2043,                            // Level 1, from recorder
        LicenseDeviceUnlicensed = 2044,                              // Level 1, from recorder
        LicenseChangedMacAddressUpdateNotPossible = 2045,            // Level 1, from recorder
        LicenseChangedUpdatedHardwareMacAddressInvalid = 2046,       // Level 1, from recorder

        RecorderPluginNotConfigured = 2051,

        // Media DB Events
        MediaDatabaseRepairTableStarted = 2070,                      // Level 2, from recorder
        MediaDatabaseRepairTableError = 2071,                        // Level 2, from recorder
        MediaDatabaseRepairTableCompleted = 2072,                    // Level 2, from recorder
        MediaDatabaseMinimumDiskSpaceReached = 2073,                 // Level 2, from recorder
        MediaDatabaseStorageUnavailable = 2075,                      // Level 2, from generic
        MediaDatabaseStorageAvailable = 2076,                        // Level 2, from generic
        ArchiveDatabaseStorageUnavailable = 2077,                    // Level 2, from generic
        ArchiveDatabaseStorageAvailable = 2078,                      // Level 2, from generic
        MediaDatabaseRepairTableStartedUnknown = 2080,               // Level 2, from generic
        MediaDatabaseRepairTableErrorUnknown = 2081,                 // Level 2, from generic
        MediaDatabaseRepairTableCompletedUnknown = 2082,             // Level 2, from generic
        MediaDatabaseDeleteError = 2085,                             // Level 2, from generic
        MediaDatabaseDeleteErrorUnknown = 2087,                      // Level 2, from generic
        MediaDatabaseTableSplitTookLong = 2088,                      // Level 2, from generic
        MediaDatabaseTableSplitTookLongUnknown = 2089,               // Level 2, from generic

        AuditDeviceMulticastEnabledChanged = 2101,                   // Level 1, from generic
        AuditDevicePtzManuelSessionTimeoutChanged = 2102,            // Level 1, from generic
        AuditDevicePtzReservedSessionTimeoutChanged = 2103,          // Level 1, from generic
        AuditDevicePtzExtendedManualSessionTimeoutChanged = 2104,    // Level 1, from generic

        MediaDatabaseArchivingError = 2502,                         // Level 2, from recorder
        MediaDatabaseArchivingErrorUnknown = 2507,                  // Level 2, from generic

        MediaDatabaseStorageDataMoveBegin = 2600,
        MediaDatabaseStorageDataMoveFinishSuccess = 2601,
        MediaDatabaseStorageDataMoveFailed = 2604,
        MediaDatabaseStorageDataMoveRetry = 2605,

        RecordingStorageMoveBegin = 2610,
        RecordingStorageMoveSuccess = 2611,
        RecordingStorageMoveFailedRetry = 2612,
        RecordingStorageMoveFailedLastRetry = 2613,
        RecordingStorageMoveFailedNoRetry = 2614,
        RecordingStorageDeleteBegin = 2615,
        RecordingStorageDeleteSuccess = 2616,
        RecordingStorageDeleteFailedRetry = 2617,
        RecordingStorageDeleteFailedLastRetry = 2618,
        RecordingStorageDeleteFailedNoRetry = 2619,
        ArchiveStorageMoveBegin = 2620,
        ArchiveStorageMoveSuccess = 2621,
        ArchiveStorageMoveFailedRetry = 2622,
        ArchiveStorageMoveFailedLastRetry = 2623,
        ArchiveStorageMoveFailedNoRetry = 2624,
        ArchiveStorageDeleteBegin = 2625,           // same as for RecordingStorageDeleteBegin
        ArchiveStorageDeleteSuccess = 2626,         // same as for RecordingStorageDeleteSuccess
        ArchiveStorageDeleteFailedRetry = 2627,     // same as for RecordingStorageDeleteFailedRetry
        ArchiveStorageDeleteFailedLastRetry = 2628, // same as for RecordingStorageDeleteFailedLastRetry
        ArchiveStorageDeleteFailedNoRetry = 2629,   // same as for RecordingStorageDeleteFailedNoRetry
        MediaDatabaseUpgradeBegin = 2635,
        MediaDatabaseUpgradeSuccess = 2636,
        MediaDatabaseUpgradeFailedRetry = 2637,
        MediaDatabaseUpgradeFailedLastRetry = 2638,
        MediaDatabaseUpgradeFailedNoRetry = 2639,
        // Mounting and unmounting an archive storage (the recorder's archive tasks; LogDefinitions
        // holds their texts): numbers of this tree, in the storage task range.
        ArchiveStorageMountBegin = 2640,
        ArchiveStorageMountSuccess = 2641,
        ArchiveStorageMountFailed = 2642,
        ArchiveStorageUnmountBegin = 2643,
        ArchiveStorageUnmountSuccess = 2644,
        ArchiveStorageUnmountFailed = 2645,
        DeviceEmptyTableBegin = 2660,               // Start Data deletion
        DeviceEmptyTableSuccess = 2661,             // Success in Data deletion
        DeviceEmptyTableFailedRetry = 2662,         // Data deletion failed, will try again
        DeviceEmptyTableFailedLastRetry = 2663,     // Data deletion failed, try last time
        DeviceEmptyTableFailedNoRetry = 2664,       // Data deletion terminally failed
        EdgeStorageRetrievalBegin = 2670,           // Edge storage retrieval start
        EdgeStorageRetrievalSuccess = 2671,         // Edge storage retrieval successful
        EdgeStorageRetrievalFailed = 2672,          // Edge storage retrieval failed
        EdgeStorageRetrievalStopped = 2673,         // Edge storage retrieval stopped by external cause

        MediaDatabaseStorageMergeStarted = 2700,     // Level 1, from recorder
        MediaDatabaseStorageMergeError = 2701,       // Level 1, from recorder
        MediaDatabaseStorageMergeStopped = 2702,     // Level 1, from recorder

        DeviceCommunicationEstablished = 3010,       // Level 1, from recorder
        DeviceCommunicationStopped = 3011,           // Level 1, from recorder
        DeviceSettingsChanged = 3012,                // Level 1, from recorder
        DeviceClearOverflowMode = 3013,              // Level 2, from recorder
        DeviceSetOverflowMode = 3020,                // Level 2, from recorder
        DeviceSettingsChangedError = 3021,           // Level 1, from recorder
        DeviceCommunicationError = 3022,             // Level 1, from recorder

        DeviceDriverLoadFailed = 3501,               // Level 1, from recorder

        HardwareErrorHardwareNotConfigured = 3601,            // Level 1, from recorder
        HardwareIncompatibleDriverFound = 3602,               // Level 1, from recorder
        HardwareDriverNotFound = 3603,                        // Level 1, from recorder
        HardwareUpdatingDriver = 3604,                        // Level 1, from recorder
        HardwareUpdateDriverSuccess = 3605,                   // Level 1, from recorder
        HardwareUpdateDriverFailed = 3606,                    // Level 1, from recorder
        HardwareUpdateDriverNotPossible = 3607,               // Level 1, from recorder
        HardwareUpdateNoDefaultDatabase = 3608,               // Level 1, from recorder
        HardwareCommunicationError = 3609,                   // Level 1, from recorder
        AuditHardwareAdded = 3610,                          // Level 1, from generic
        AuditHardwareRemoved = 3611,                        // Level 1, from generic
        AuditHardwareEnabled = 3612,                        // Level 1, from generic
        AuditHardwareDisabled = 3613,                       // Level 1, from generic
        AuditHardwareRenamed = 3614,                        // Level 1, from generic
        AuditHardwareSettingsChanged = 3615,                // Level 1, from generic
        AuditHardwareReplaced = 3616,                      // Level 1, from generic
        AuditHardwarePasswordRead = 3617,                   // Level 1, from generic
        AuditHardwarePasswordReadFailedInsufficientRights=3618, // Level 1, from generic
        InconsistentHardwareConfiguration = 3619,            // Level 1, from recorder
        AuditHardwarePasswordChanged = 3620,                   // Level 1, from generic
        HardwarePasswordChangeFailedPasswordTooLong = 3622,    // Level 1, from recorder
        HardwarePasswordChangeFailedPasswordTooShort = 3623,   // Level 1, from recorder
        HardwarePasswordChangeFailedPasswordInvalidCharacter = 3624, // Level 1, from recorder
        HardwarePasswordChangeFailedUnsupported = 3625,              // Level 1, from recorder
        HardwarePasswordChangeFailedOtherHardwareError = 3626,       // Level 1, from recorder
        HardwarePasswordChangeFailedHardwareNotStarted = 3627,       // Level 1, from recorder
        HardwarePasswordChangeFailedHardwareNotEnabled = 3628,       // Level 1, from recorder
        HardwarePasswordChangeFailedHardwareBlocked = 3629,          // Level 1, from recorder
        HardwarePasswordChangeFailedUpdateCredentials = 3630,
        HardwarePasswordChangeFailedHardwareReadOnly = 3631,
        HardwarePasswordChangeFailedUnknownResult = 3632,
        HardwarePasswordChangeFailedNetworkIssue = 3633,
        ScheduledHardwarePasswordChangeSuccess = 3634,
        ScheduledHardwarePasswordChangeFailure = 3635,
        HardwarePasswordChangeFailedNoAccess = 3636,
        HardwarePasswordChangeFailedUserLevelAnonymousNotAllowed = 3637,
        HardwarePasswordChangeFailedPasswordOrUserLevelMayNotBeChanged = 3639,
        HardwarePasswordChangeFailedUserAccessDenied = 3640,
        ErrorHardwareNotEnabled = 3641,
        ErrorHardwareBlocked = 3642,
        ErrorHardwareReadOnly = 3643,
        ErrorHardwareNotStarted = 3644,
        ErrorNoHardwareAccess = 3645,
        UserHandlingErrorAccessDenied = 3646,
        UserHandlingErrorUnsupported = 3647,
        UserHandlingErrorUnknown = 3648,
        UserHandlingErrorUserNameNotRecognized = 3649,
        UserHandlingErrorDeleteCurrentUserNotAllowed = 3650,
        UserHandlingErrorUserFixed = 3651,
        UserHandlingErrorUserNameClash = 3652,
        UserHandlingErrorUserNotCreated = 3653,
        NetworkSettingsManagementErrorUnsupported = 3654,
        NetworkSettingsManagementErrorUnknown = 3655,
        NetworkSettingsManagementErrorNoSuitableInterfaceAddress = 3656,

        AuditHardwarePreConfigurationStarted = 3660,
        AuditHardwareFirmwareUpdateStarted = 3670,
        AuditFileUploadStarted = 3671,                      // Level 1, from recorder
        AuditFileTransferToRecorderStarted = 3672,          // Level 1, from recorder
        HardwareCommunicationEstablished = 3700,                 // Level 1, from recorder
        HardwareCommunicationStopped = 3701,                 // Level 1, from recorder
        HardwareUpdateNoDefinitionChanges = 3702,            // Level 1, from recorder
        DeviceFirmwareVersionUpdated = 3710,
        DeviceFirmwareUpdateFailed = 3711,
        FileTransferredToRecorder = 3712,                      // Level 1, from recorder
        FileTransferToRecorderFailed = 3713,                   // level 1, from recorder
        FileUploadedToServer = 3714,                           // Level 1, from recorder
        FileUploadToServerFailed = 3715,                       // Level 1, from recorder

        AuditLoginCallingApplictionUnknown = 4009,          // Level 1, from generic
        AuditLoginUserNotRegisteredOnTheSystem = 4010,      // Level 1, from generic
        AuditLoginUserNotAdminPriviligesOnTheSystem = 4011, // Level 1, from generic
        AuditLoginUserNotAllowedCommandApiAccess = 4012,    // Level 1, from generic
        AuditLoginUserNotAllowedExternalAccess = 4013,      // Level 1, from generic
        AuditLoginUserNotAllowedHttpRequestAccess = 4014,   // Level 1, from generic
        AuditLoginSuccessFromAdministration = 4015,         // Level 1, from generic
        AuditLoginSuccessFromCommandApi = 4016,             // Level 1, from generic
        AuditLoginSuccessFromExternalSource = 4017,         // Level 1, from generic
        AuditLoginSuccessFromHttpRequest = 4018,            // Level 1, from generic
        AuditAuthorizeRecorder = 4021,                      // Level 1, from generic
        AuditDeviceSettingsChanged = 4022,                  // Level 1, from generic
        AuditDeviceAdded = 4023,                            // Level 1, from generic
        AuditDeviceRemoved = 4024,                          // Level 1, from generic
        AuditDeviceEnabled = 4025,                          // Level 1, from generic
        AuditDeviceDisabled = 4026,                         // Level 1, from generic
        AuditDeviceRenamed = 4027,                          // Level 1, from generic
        AuditDeviceRecordSettingsChanged = 4028,            // Level 1, from generic
        AuditDeviceStreamSettingsChanged = 4029,            // Level 1, from recorder
        AuditDeviceArchiveSettingsChanged = 4030,           // Level 1, from generic
        AuditDeviceMotionDetectionSettingsChanged = 4031,   // Level 1, from generic
        AuditDeviceDatabaseDelete = 4032,                   // Level 1, from recorder
        AuditDeviceDatabaseMove = 4033,                     // Level 1, from recorder
        AuditLoginUnSuccessfulUnknownUser = 4034,           // Level 1, from generic
        AuditLoginUnSuccessfulIncorrectPassword = 4035,     // Level 1, from generic
        AuditLogout = 4036,                                 // Level 1, from generic
        AuditLoginLogoutTimeout = 4037,                     // Level 1, from generic
        AuditLoginUserNotAllowed = 4038,                    // Level 1, from generic
        AuditLoginSuccess = 4039,                           // Level 1, from generic

        AuditDevicePrivacyMaskSettingsChanged = 4040,       // Level 1, from generic
        AuditDeviceReplaced = 4041,                        // Level 1, from generic
        AuditDeviceReplacedNoDatabase = 4042,               // Level 1, from generic
        AuditCreateRecordingServer = 4043,                  // Level 1, from generic
        AuditDeviceGisPointChanged = 4044,                  // Level 1, from generic
        AuditDeviceShortNameChanged = 4045,                 // Level 1, from generic
        AuditDeviceIconChanged = 4046,                      // Level 1, from generic
        AuditDeviceCoverageDirectionChanged = 4047,         // Level 1, from generic
        AuditDeviceCoverageDepthChanged = 4048,             // Level 1, from generic
        AuditDeviceCoverageFieldOfViewChanged = 4049,       // Level 1, from generic
        AuditDeviceShortcutChanged = 4050,                  // Level 1, from generic

        AuditClientLiveFeedRequested = 4060,                // Level 1, from generic
        AuditClientLiveFeedTerminated = 4061,               // Level 1, from generic

        AuditClientBrowseSequence = 4070,                   // Level 1, from generic
        AuditUserTriggeredEvent = 4075,                     // Level 1, from generic
        MsFailoverNodeStartedEventFired = 4076,          // Level 1, from Event Server

        ServerSnmpServiceNotStarted = 4078,              // Event Server
        ServerSnmpServiceNotInstalled = 4079,            // Event Server
        RecorderSnmpServiceNotInstalled = 4080,          // Recording Server
        RecorderSnmpServiceNotStarted = 4081,            // Recording Server
        RecordingStorageSetEncryptionPasswordBegin = 4082,
        RecordingStorageSetEncryptionPasswordSuccess = 4083,
        RecordingStorageSetEncryptionPasswordFailedRetry = 4084,
        RecordingStorageSetEncryptionPasswordFailedLastRetry = 4085,
        RecordingStorageSetEncryptionPasswordFailedNoRetry = 4086,
        RecordingStorageSetEncryptionMethodBegin = 4087,
        RecordingStorageSetEncryptionMethodSuccess = 4088,

        AuditLoginTimeBased = 4100,                        // Level 1, from generic
        AuditLogoutTimeBased = 4101,                       // Level 1, from generic

        LegacyRecorderNoEventUpdates = 4500,                 // Level 2, from recorder
        LegacyRecorderNoSecurityUpdates = 4501,              // Level 2, from recorder
        LegacyRecorderNoConfigurationUpdates = 4502,          // Level 2, from recorder

        FailoverServerServiceHasReturnedFromFailoverState = 4700, // Level 1, from generic
        FailoverServerRemoveFailoverServer = 4701,           // Level 1, from generic
        FailoverServerTakingOverTheResponsibilityForRecorder = 4702, // Level 1, from generic
        FailoverServerUnableToUpdateTheRecorderGuid = 4703,  // Level 1, from generic
        FailoverServerStartingHotStandby = 4704,             // Level 1, from generic
        FailoverServerStoppingHotStandby = 4705,             // Level 1, from generic
        FailoverServerUnableToConnectEncryptedToRecorder = 4706, // Level 1, from generic
        FailoverServerUnableToConnectEncryptedToLocalRecorder = 4707, // Level 1, from generic
        FailoverServerAuthorizationFailedWithRecorder = 4708, // Level 1, from generic
        FailoverServerAuthorizationFailedWithLocalRecorder = 4709, // Level 1, from generic
        DeviceDriverProxyFailure = 4710,

        FailoverServerRecorderFailedToStart = 4711,         // Level 1, from Event Server

        // Generic Events
        GenericEvent = 5001,                                // Level 0, from gateway

        // Alerts
        GenericAlert = 6001,                                // Level 0, from gateway

        // Rule Management
        GenericRule = 7001,
        AuditRuleCreated = 7101,                            // Level 1, eventdetector
        AuditRuleDeleted = 7102,                            // Level 1, eventdetector
        AuditRuleEdited = 7103,                             // Level 1, eventdetector
        AuditRuleDisabled = 7104,                           // Level 1, eventdetector
        AuditRuleEnabled = 7105,                            // Level 1, eventdetector
        AuditRuleRenamed = 7106,                            // Level 1, eventdetector
        AuditMediaRestrictionCreated = 7120,                // Level 1, eventdetector
        AuditMediaRestrictionUpdated = 7121,                // Level 1, eventdetector
        AuditMediaRestrictionDeleted = 7122,                // Level 1, eventdetector
        AuditMediaRestrictionLiveModeEntered = 7123,                // Level 1, eventdetector
        AuditMediaRestrictionLiveModeExited = 7124,                // Level 1, eventdetector
        AuditMediaRestrictionLiveUpdated = 7125,                // Level 1, eventdetector
        AuditMediaRestrictionLiveDeleted = 7126,                // Level 1, eventdetector

        AuditTimeProfileCreated = 8001,                     // Level 1, from generic
        AuditTimeProfileDeleted = 8002,                     // Level 1, from generic
        AuditTimeProfileEdited = 8003,                      // Level 1, from generic
        AuditTimeProfileRenamed = 8004,                     // Level 1, from generic

        AuditRoleCreated = 9001,                            // Level 1, from generic
        AuditRoleDeleted = 9002,                            // Level 1, from generic
        AuditRoleEdited = 9003,                             // Level 1, from generic
        AuditRoleRenamed = 9004,                            // Level 1, from generic
        AuditRoleUserAdded = 9005,                          // Level 1, from generic
        AuditRoleUserRemoved = 9006,                        // Level 1, from generic
        AuditRoleGroupAdded = 9007,                         // Level 1, from generic
        AuditRoleGroupRemoved = 9008,                       // Level 1, from generic
        AuditRoleOverallSecurityChanged = 9009,             // Level 1, from generic
        AuditRoleOverallSecurityGranted = 9010,             // Level 1, from generic
        AuditRoleOverallSecurityRevoked = 9011,             // Level 1, from generic
        AuditRoleOverallSecurityDenied = 9012,              // Level 1, from generic
        AuditRoleOverallSecurityRevokedDenied = 9013,       // Level 1, from generic
        AuditRoleObjectSecurityGranted = 9014,              // Level 1, from generic
        AuditRoleObjectSecurityRevoked = 9015,              // Level 1, from generic
        AuditRoleObjectSecurityTimeProfileToProfileChange = 9016,                   // Level 1, from generic
        AuditRoleObjectSecurityTimeProfileToSystemProfileChange = 9017,             // Level 1, from generic
        AuditRoleObjectSecuritySystemTimeProfileToProfileChange = 9018,             // Level 1, from generic
        AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange = 9019,       // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays = 9020,         // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes = 9021,      // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction = 9022,   // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes = 9023,         // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays = 9024,            // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction = 9025,      // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes = 9026,            // Level 1, from generic
        AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays = 9027,               // Level 1, from generic
        AuditRoleObjectSecurityPriorityChanged = 9028,                                      // Level 1, from generic
        AuditRoleObjectSecurityPriorityGranted = 9029,                                      // Level 1, from generic
        AuditRoleObjectSecurityPriorityRevoked = 9030,                                      // Level 1, from generic
        AuditRoleClientProfileChanged = 9031,                               // Level 1, from generic
        AuditRoleDefaultTimeProfileChanged = 9032,                          // Level 1, from generic
        AuditRoleOnlyAllowLoginWithinTimeProfileChanged = 9033,             // Level 1, from generic
        AuditRoleClientLoginGranted = 9034,                                 // Level 1, from generic
        AuditRoleClientLoginRevoked = 9035,                                 // Level 1, from generic
        AuditRoleLoginAuthorizationRequiredGranted = 9036,                  // Level 1, from generic
        AuditRoleLoginAuthorizationRequiredRevoked = 9037,                  // Level 1, from generic
        AuditRoleAnonymityDuringPtzSessionsGranted = 9038,                  // Level 1, from generic
        AuditRoleAnonymityDuringPtzSessionsRevoked = 9039,                  // Level 1, from generic
        AuditRoleOverallSecurityChangeAccessDenied = 9050,                  // Level 1, from generic
        AuditRoleObjectSecurityChangeAccessDenied = 9051,                   // Level 1, from generic

        AuditLoginProviderCreated = 9095,                                   // Level 1, from generic
        AuditLoginProviderUpdated = 9096,                                   // Level 1, from generic
        AuditLoginProviderDeleted = 9097,                                   // Level 1, from generic
        AuditRoleClaimAdded = 9098,                                         // Level 1, from generic
        AuditRoleClaimRemoved = 9099,                                       // Level 1, from generic
        AuditClaimCreated = 9100,                                           // Level 1, from generic
        AuditClaimUpdated = 9101,                                           // Level 1, from generic
        AuditClaimDeleted = 9102,                                           // Level 1, from generic
        AuditClientRedirectUrisSet = 9103,                                  // Level 1, from generic
        // The management server's (082) trusted issuer, matrix and recorder directory entries: this build's own values.
        AuditTrustedIssuerCreated = 9104,
        AuditTrustedIssuerUpdated = 9105,
        AuditTrustedIssuerDeleted = 9106,
        AuditMatrixCreated = 9107,
        AuditMatrixUpdated = 9108,
        AuditMatrixDeleted = 9109,
        AuditDirectoryCreatedOnRecorder = 9110,

        // VideoWall Management
        AuditVideoWallCreated = 10001,                      // Level 1, from generic
        AuditVideoWallDeleted = 10002,                      // Level 1, from generic
        AuditVideoWallRenamed = 10003,                      // Level 1, from generic
        AuditVideoWallMonitorAdded = 10101,                 // Level 1, from generic
        AuditVideoWallMonitorDeleted = 10102,               // Level 1, from generic
        AuditVideoWallMonitorEdited = 10103,                // Level 1, from generic
        AuditVideoWallMonitorRenamed = 10104,               // Level 1, from generic
        AuditVideoWallMonitorLayoutChanged = 10105,         // Level 1, from generic
        AuditVideoWallMonitorLayoutCameraChanged = 10107,   // Level 1, from generic
        AuditVideoWallMonitorLayoutPositionCleared = 10109, // Level 1, from generic
        AuditVideoWallMonitorLayoutPresetActivated = 10111, // Level 1, from generic
        AuditVideoWallMonitorLayoutCleared = 10113,         // Level 1, from generic
        AuditVideoWallMonitorLayoutMonitorApplied = 10114,  // Level 1, from generic
        AuditVideoWallMonitorLayoutViewApplied = 10115,     // Level 1, from generic
        AuditVideoWallMonitorLayoutMonitorAppliedTimeBased = 10116,     // Level 1, from generic
        VideoWallApplySmartMap = 10117,                     // The management server (082): a smart map applied to a monitor; this build's own value
        AuditVideoWallEdited = 10119,           // Level 1, from generic
        AuditVideoWallTextViewItemCreated = 10130,          // Level 1, from generic
        AuditVideoWallPresetAdded = 10201,                  // Level 1, from generic
        AuditVideoWallMonitorPresetEdited = 10202,          // Level 1, from generic
        AuditVideoWallPresetDeleted = 10203,                // Level 1, from generic
        AuditVideoWallPresetRenamed = 10204,                // Level 1, from generic
        AuditVideoWallPresetActivate = 10205,               // Level 1, from generic
        AuditVideoWallPresetActivateTimeBased = 10206,      // Level 1, from generic
        AuditVideoWallMonitorCameraRemoved = 10207,         // Level 1, from generic

        // Map Management
        AuditMapCreated = 11001,                            // Level 1, from generic
        AuditMapDeleted = 11002,                            // Level 1, from generic
        AuditMapRenamed = 11003,                            // Level 1, from generic
        AuditMapImageReplaced = 11004,                      // Level 1, from generic
        AuditMapHotZoneLinkCreated = 11005,                 // Level 1, from generic
        AuditMapHotZoneLinkRemoved = 11006,                 // Level 1, from generic
        AuditMapDeviceServerPlaced = 11007,                 // Level 1, from generic
        AuditMapDeviceServerRemoved = 11008,                // Level 1, from generic
        AuditMapDisplayed = 11101,                          // Level 1, from generic

        // Client Access
        AuditLiveCameraStarted = 12001,                     // Level 1, from generic
        AuditLiveCameraEnded = 12002,                       // Level 1, from generic
        AuditLiveCameraDenied = 12003,                      // Level 1, from generic
        AuditLiveMicrophoneStarted = 12004,                 // Level 1, from generic
        AuditLiveMicrophoneEnded = 12005,                   // Level 1, from generic
        AuditLiveMicrophoneDenied = 12006,                  // Level 1, from generic
        AuditLiveSpeakToSpeakerStarted = 12007,             // Level 1, from generic
        AuditLiveSpeakToSpeakerEnded = 12008,               // Level 1, from generic
        AuditLiveSpeakToSpeakerDenied = 12009,              // Level 1, from generic
        AuditLiveSpeakerStarted = 12010,                    // Level 1, from generic
        AuditLiveSpeakerEnded = 12011,                      // Level 1, from generic
        AuditLiveSpeakerDenied = 12012,                     // Level 1, from generic
        AuditLiveCameraDeniedTimeBased = 12013,             // Level 1, from generic
        AuditLiveMicrophoneDeniedTimeBased = 12014,         // Level 1, from generic
        AuditLiveSpeakToSpeakerDeniedTimeBased = 12015,     // Level 1, from generic
        AuditLiveSpeakerDeniedTimeBased = 12016,            // Level 1, from generic
        AuditLiveMetadataStarted = 12017,                   // Level 1, from generic
        AuditLiveMetadataEnded = 12018,                     // Level 1, from generic
        AuditLiveMetadataDenied = 12019,                    // Level 1, from generic
        AuditLiveMetadataDeniedTimeBased = 12020,           // Level 1, from generic

        AuditPtzMoveToPresetPosition = 13001,               // Level 1, from generic
        AuditPtzMoveCenterZoomAbsolutePositioned = 13002,   // Level 1, from generic
        AuditPtzMoveCenterZoomRelativePositioned = 13003,   // Level 1, from generic
        AuditPtzRectangleZoom = 13004,                      // Level 1, from generic
        AuditPtzMoveZoomButtonsActivated = 13005,           // Level 1, from generic
        AuditPtzMoveRelative = 13006,                       // Level 1, from generic
        AuditPtzMoveHome = 13007,                           // Level 1, from generic
        AuditPtzMoveStart = 13009,                          // Level 1, from generic
        AuditPtzMoveStop = 13010,                           // Level 1, from generic
        AuditPtzMoveAbsolute = 13011,                       // Level 1, from generic
        AuditPtzControlTimeBased = 13012,                   // Level 1, from generic
        AuditPtzReserveGranted = 13013,                     // Level 1, from generic
        AuditPtzReserveDenied = 13014,                      // Level 1, from generic
        AuditPtzReleaseGranted = 13015,                     // Level 1, from generic
        AuditPtzReleaseDenied = 13016,                      // Level 1, from generic
        AuditPtzActivatePatrollingProfileGranted = 13017,   // Level 1, from generic
        AuditPtzActivatePatrollingProfileDenied = 13018,    // Level 1, from generic
        AuditPtzNewSessionGranted = 13020,                  // Level 1, from generic
        AuditPtzNewSessionDenied = 13021,                   // Level 1, from generic
        AuditPtzPresetCreated = 13022,                      // Level 1, from generic
        AuditPtzPresetChanged = 13023,                      // Level 1, from generic
        AuditPtzPresetDeleted = 13024,                      // Level 1, from generic
        AuditPtzPatrollingProfileCreated = 13025,           // Level 1, from generic
        AuditPtzPatrollingProfileChanged = 13026,           // Level 1, from generic
        AuditPtzPatrollingProfileDeleted = 13027,           // Level 1, from generic

        AuditOutputActivated = 14001,                       // Level 1, from generic
        AuditOutputActivatedTimeBased = 14002,              // Level 1, from generic
        AuditUserDefinedEventActivated = 14101,             // Level 1, from generic
        AuditUserDefinedEventActivatedTimeBased = 14102,    // Level 1, from generic
        AuditAlertsRequested = 14201,                       // Level 1, from generic
        AuditRecordingSequencesRequested = 14301,           // Level 1, from generic
        AuditGenericEventsActivated = 14401,                // Level 1, from generic
        AuditGenericEventsDeactivated = 14402,              // Level 1, from generic

        AuditExportCameraToAvi = 15001,                     // Level 1, from generic
        AuditExportCameraToDBNoEncryption = 15002,          // Level 1, from generic
        AuditExportCameraToDBWithEncryption = 15003,        // Level 1, from generic
        AuditExportCameraCompleted = 15004,                 // Level 1, from generic
        AuditExportCameraCancelled = 15005,                 // Level 1, from generic
        AuditExportSpeakerToAvi = 15006,                    // Level 1, from generic
        AuditExportSpeakerToDBNoEncryption = 15007,         // Level 1, from generic
        AuditExportSpeakerToDBWithEncryption = 15008,       // Level 1, from generic
        AuditExportSpeakerCompleted = 15009,                // Level 1, from generic
        AuditExportSpeakerCancelled = 15010,                // Level 1, from generic
        AuditExportMicrophoneToAvi = 15011,                 // Level 1, from generic
        AuditExportMicrophoneToDBNoEncryption = 15012,      // Level 1, from generic
        AuditExportMicrophoneToDBWithEncryption = 15013,    // Level 1, from generic
        AuditExportMicrophoneCompleted = 15014,             // Level 1, from generic
        AuditExportMicrophoneCancelled = 15015,             // Level 1, from generic
        AuditExportMetadataToDBNoEncryption = 15016,        // Level 1, from generic
        AuditExportMetadataToDBWithEncryption = 15017,      // Level 1, from generic
        AuditExportMetadataCompleted = 15018,               // Level 1, from generic
        AuditExportMetadataCancelled = 15019,               // Level 1, from generic

        AuditPlaybackCameraRecordings = 16001,              // Level 1, from recorder
        AuditPlaybackMicrophoneRecordings = 16002,          // Level 1, from recorder
        AuditPlaybackSpeakerRecordings = 16003,             // Level 1, from recorder
        AuditPlaybackCameraRecordingsDenied = 16004,        // Level 1, from generic
        AuditPlaybackMicrophoneRecordingsDenied = 16005,    // Level 1, from generic
        AuditPlaybackSpeakerRecordingsDenied = 16006,       // Level 1, from generic
        AuditPlaybackCameraRecordingsDeniedTimeBased = 16007,// Level 1, from generic
        AuditPlaybackMicrophoneRecordingsDeniedTimeBased = 16008,// Level 1, from generic
        AuditPlaybackSpeakerRecordingsDeniedTimeBased = 16009,// Level 1, from generic
        AuditPlaybackCameraRecordingsOneLogOnly = 16010,    // Level 1, from recorder
        AuditPlaybackMicrophoneRecordingsOneLogOnly = 16011,    // Level 1, from recorder
        AuditPlaybackSpeakerRecordingsOneLogOnly = 16012,    // Level 1, from recorder

        AuditPlaybackMetadataRecordings = 16013,            // Level 1, from generic
        AuditPlaybackMetadataRecordingsOneLogOnly = 16014,  // Level 1, from generic
        AuditPlaybackMetadataRecordingsDenied = 16015,      // Level 1, from generic
        AuditPlaybackMetadataRecordingsDeniedTimeBased = 16016, // Level 1, from generic

        AuditPlaybackCameraEdgeRecordingsOneLogOnly = 16017,    // Level 1, from recorder
        AuditPlaybackMicrophoneEdgeRecordingsOneLogOnly = 16018,    // Level 1, from recorder
        AuditPlaybackSpeakerEdgeRecordingsOneLogOnly = 16019,    // Level 1, from recorder
        AuditPlaybackMetadataEdgeRecordingsOneLogOnly = 16020,  // Level 1, from generic

        AuditBookmarkCreated = 17001,                       // Level 1, from generic
        AuditBookmarkEdited = 17002,                        // Level 1, from generic
        AuditBookmarkDeleted = 17003,                       // Level 1, from generic
        AuditBookmarkViewed = 17004,                        // Level 1, from generic

        AuditClientProfileCreated = 18001,                  // Level 1, from generic
        AuditClientProfileEdited = 18002,                   // Level 1, from generic
        AuditClientProfileDeleted = 18003,                  // Level 1, from generic
        AuditClientProfileRenamed = 18004,                  // Level 1, from generic

        AuditSiteSlaveCreated = 19001,
        AuditSiteSlaveDeleted = 19002,
        AuditSiteMasterDeleted = 19003,
        AuditSiteMasterAuthorized = 19004,
        AuditSiteMasterAuthorizedDenied = 19005,
        AuditSiteRenamed = 19006,

        // Recording Storage
        AuditRecordingStorageCreated = 20001,                       // Level 1, from generic
        AuditRecordingStorageEdited = 20002,                        // Level 1, from generic
        AuditRecordingStorageDeleted = 20003,                       // Level 1, from generic
        AuditRecordingStorageMoved = 20004,                         // Level 1, from generic
        AuditRecordingStorageAddArchive = 20005,                    // Level 1, from generic
        AuditRecordingStorageEditArchive = 20006,                   // Level 1, from generic
        AuditRecordingStorageArchiveMoved = 20007,                  // Level 1, from generic
        AuditRecordingStorageDeleteArchive = 20008,                 // Level 1, from generic
        AuditDeviceRecordingStorageSelected = 20100,                // Level 1, from generic
        AuditDeviceRecordingEnabled = 20101,                        // Level 1, from generic
        AuditDeviceRecordingDisabled = 20102,                       // Level 1, from generic
        AuditDeviceRecordingPrebufferEnabled = 20103,               // Level 1, from generic
        AuditDeviceRecordingPrebufferDisabled = 20104,              // Level 1, from generic
        AuditDeviceRecordingEdgeStorageEnabled = 20105,             // Level 1, from generic
        AuditDeviceRecordingEdgeStorageDisabled = 20106,            // Level 1, from generic
        AuditDeviceRecordingEdgeStoragePlaybackEnabled = 20107,     // Level 1, from generic
        AuditDeviceRecordingEdgeStoragePlaybackDisabled = 20108,    // Level 1, from generic
        AuditDeviceRequestEdgeStorageRetrieval = 20109,             // Level 1, from generic

        AuditDevice360LensSettingsEnabled = 20120,          // Level 1, from generic
        AuditDevice360LensSettingsDisabled = 20121,         // Level 1, from generic
        AuditDevice360LensSettingsChanged = 20122,          // Level 1, from generic
        ExternalPlugIn360LensDefinitionsAdded = 20123,      // Level 1, from generic
        ExternalPlugIn360LensDefinitionsRemoved = 20124,    // Level 1, from generic
        ExternalPlugIn360LensDefinitionsChanged = 20125,    // Level 1, from generic

        TableUnrepairableAway = 20126,                      // Level 2, from recorder

        AuditConfigurationExported = 20200,                        // Level 1, from generic
        AuditConfigurationRestored = 20201,

        AuditHostingServerAdded = 20210,
        AuditHostingServerModified = 20211,
        AuditHostingServerDeleted = 20212,
        AuditHostedHardwareAdded = 20213,
        AuditHostedHardwareModified = 20214,
        AuditHostedHardwareDeleted = 20215,
        AuditHostingServerRenamed = 20216,
        AuditHostedHardwareRenamed = 20217,

        AuditConfigReportExported = 21001,

        AuditBasicUserCreated = 22001,                      // Level 1, from generic
        AuditBasicUserDeleted = 22002,                      // Level 1, from generic
        AuditBasicUserEdited = 22003,                       // Level 1, from generic
        AuditBasicUserRenamed = 22004,                      // Level 1, from generic
        AuditBasicUserPasswordChanged = 22005,              // Level 1, from generic
        AuditBasicInfoCreated = 22006,                      // Level 1, from generic
        AuditBasicInfoDeleted = 22007,                      // Level 1, from generic
        AuditBasicInfoEdited = 22008,                       // Level 1, from generic
        AuditBasicUserLockedOut = 22009,                    // Level 1, from generic
        AuditRetentionOptionRoleRelationUpdated = 22010,    // Level 1, from generic
        AuditBasicUserEnabled = 22011,                      // Level 1, from generic
        AuditBasicUserForcePasswordChange = 22012,          // Level 1, from generic
        AuditMarkedDataUpdate = 22013,                      // Level 1, from generic
        AuditMarkedDataDeleted = 22014,                     // Level 1, from generic
        AuditMarkedDataCreated = 22015,                     // Level 1, from generic
        AuditManualRecordingStarted = 22016,                // Level 1, from generic
        AuditManualRecordingStopped = 22017,                // Level 1, from generic
        AuditPerfCountStateRuleCreated = 22018,             // Level 1, from generic
        AuditPerfCountStateRuleUpdated = 22019,             // Level 1, from generic
        AuditPerfCountStateRuleDeleted = 22020,             // Level 1, from generic

        AuditSearchCreated = 22030,             // Level 1, from generic
        AuditSearchEdited = 22031,              // Level 1, from generic
        AuditSearchDeleted = 22032,             // Level 1, from generic
        AuditSearchRenamed = 22033,             // Level 1, from generic

        AuditMetadataSearchCategoryIsEnabled = 22034,   // Level 1, from generic
        AuditMetadataSearchCategoryIsDisabled = 22035, // Level 1, from generic
        AuditMetadataSearchFilterIsEnabled = 22036,  // Level 1, from generic
        AuditMetadataSearchFilterIsDisabled = 22037, // Level 1, from generic

        AuditBasicUserLoginFailedPasswordChange = 22038,        // Level 1, from generic
        AuditBasicUserLoginFailed = 22039,                      // Level 1, from generic
        AuditBasicUserSystemLockedOut = 22040,                  // Level 1, from generic

        AuditAuthorizationSucessful = 23000,                // Level 1, from generic
        AuditAuthorizationFailedSelfAuthorization = 23001,  // Level 1, from generic
        AuditAuthorizationFailedInsufficientRights = 23002, // Level 1, from generic
        AuditHardwareMoved = 23003,                         // Level 1, from generic

        AuditSystemDashboardConfigurationUpdated = 23004,   // Level 1, from generic
        AuditSystemDashboardConfigurationDeleted = 23005,
        AuditSystemDashboardConfigurationCreated = 23006,
        AuditAutomaticactivationEnabled = 23007,
        AuditAutomaticactivationDisabled = 23008,
        AuditAutomaticactivationCredentialsChanged = 23009,

        AuditAudioMessageCreated = 23016,
        AuditAudioMessageContentChanged = 23017,
        AuditAudioMessageDeleted = 23018,

        AuditIdentityProviderAdministratorLoginFailed = 24000,
        AuditUserLoggedIn = 24001,
        AuditIdentityProviderRegistrationSuccess = 24002,
        AuditIdentityProviderRegistrationChanged = 24003,
        AuditBasicUserChangeOwnPassword = 24004,

        AutoProvisionedUserCreated = 24020,
        AutoProvisionedUserUpdated = 24021,
        // The management server's first status message could not be written to the event log.
        EventLogFailedToApplyConfiguration = 1003,            // Level 0, from generic
    }
}
