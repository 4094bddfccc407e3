/*
 * Defines the integer error codes that task operations report, with one static class for each task
 * kind: general, add, scan, delete, move and update hardware, hardware password change, and
 * license activation. Each class holds only public const int fields, so callers compare a reported
 * code against these names. Codes are not unique across classes, and the same name can carry
 * different values in different classes, so read a code together with the task kind that produced
 * it.
 */
namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// Holds a single code outside the task-specific classes. Its value, 0xeb5e, is lower than
    /// every add or move hardware code, so it matches none of them.
    /// </summary>
    public static class GeneralTaskError
    {
        /// <summary>
        /// Because it is a const, this value is copied into each assembly that uses it when that
        /// assembly is compiled. A change here reaches those callers only after they are rebuilt,
        /// and the same holds for every constant in this file.
        /// </summary>
        public const int InternalServerError = 0xeb5e;
    }

    /// <summary>
    /// Add hardware codes run without a gap from 0xeb72 to 0xeb88, then jump to 0xeb8d for the last
    /// entry, so the next free value cannot be inferred from the last one.
    /// </summary>
    public static class AddHardwareTaskError
    {
        public const int RecordingServerNoDefaultStorage = 0xeb72;
        public const int RecordingServerCommunicationNoResponse = 0xeb73;
        public const int HardwareAlreadyAdded = 0xeb74;
        public const int RecordingServerUnavailable = 0xeb75;
        public const int RecordingServerNotSupported = 0xeb76;
        public const int RecordingServerCommunicationTimeout = 0xeb77;
        public const int RecordingServerUnknownError = 0xeb78;
        public const int RecordingServerException = 0xeb79;
        public const int HardwareSetupErrorPermissionDenied = 0xeb7a;
        public const int HardwareSetupErrorLogOnFailed = 0xeb7b;
        public const int HardwareSetupErrorUnknownError = 0xeb7c;
        /// <summary>
        /// Each NotSupported reason comes as a plain and a Detailed pair, and the Detailed code is
        /// always the plain code plus one; for example, 0xeb7d is followed by 0xeb7e.
        /// </summary>
        public const int HardwareNotSupportedUnknownServerType = 0xeb7d;
        public const int HardwareNotSupportedUnknownServerTypeDetailed = 0xeb7e;
        public const int HardwareNotSupportedUnknownProductVersion = 0xeb7f;
        public const int HardwareNotSupportedUnknownProductVersionDetailed = 0xeb80;
        public const int HardwareNotSupportedVersionNotSupported = 0xeb81;
        public const int HardwareNotSupportedVersionNotSupportedDetailed = 0xeb82;
        public const int HardwareNotSupportedServerNotSupported = 0xeb83;
        public const int HardwareNotSupportedServerNotSupportedDetailed = 0xeb84;
        public const int ConfigurationDatabaseWriteError = 0xeb85;
        public const int ConfigurationDatabaseReadError = 0xeb86;
        public const int InvalidHardwareDefinition = 0xeb87;
        public const int HardwareSetupErrorNoRecorders = 0xeb88;
        /// <summary>
        /// Shares its name with HardwareScanTaskError.RecordingServerMustBeOffline but not its
        /// value: 0xeb8d here, 0xecd9 there.
        /// </summary>
        public const int RecordingServerMustBeOffline = 0xeb8d;
    }

    /// <summary>
    /// Scan codes form one contiguous run from 0xecd6 to 0xecde.
    /// </summary>
    public static class HardwareScanTaskError
    {
        public const int StartScanSessionFailed = 0xecd6;
        public const int ScanSessionAlreadyRunning = 0xecd7;
        public const int DiscoveryComponentFailed = 0xecd8;
        public const int RecordingServerMustBeOffline = 0xecd9;
        public const int RecordingServerCommunicationNoResponse = 0xecda;
        public const int RecordingServerUnavailable = 0xecdb;
        public const int RecordingServerNotSupported = 0xecdc;
        public const int RecordingServerUnknownError = 0xecdd;
        public const int ScanSessionNoResult = 0xecde;
    }

    /// <summary>
    /// Both delete codes reuse scan values. 0xecd6 equals
    /// HardwareScanTaskError.StartScanSessionFailed, and 0xecda equals
    /// HardwareScanTaskError.RecordingServerCommunicationNoResponse, so a bare 0xecd6 or 0xecda
    /// only tells delete from scan once the reporting task is known.
    /// </summary>
    public static class DeleteHardwareTaskError
    {
        public const int DeleteHardwareUnknownError = 0xecd6;
        public const int DeleteHardwareTimeout = 0xecda;
    }

    /// <summary>
    /// Move codes are not declared in ascending order: 0xeb98, 0xeb94 and the pair 0xeba7 and
    /// 0xeba8 sit among the run from 0xeb65 to 0xeb71, and 0xeb6e is unassigned. Look codes up by
    /// name rather than by position.
    /// </summary>
    public static class MoveHardwareTaskError
    {
        public const int DestinationRecordingServerNotConnected = 0xeb65;
        public const int DestinationRecordingServerNotCompatible = 0xeb66;
        public const int DestinationRecordingServerNotFound = 0xeb67;
        public const int SourceRecordingServerNotConnected = 0xeb68;
        public const int SourceRecordingServerNotCompatible = 0xeb69;
        public const int HardwareAlreadyConfiguredOnDestinationRecordingServer = 0xeb98;
        public const int SourceRecordingServerNotFound = 0xeb6a;
        public const int HardwareNotFound = 0xeb6b;
        public const int DatabaseCommunicationError = 0xeb6c;
        public const int StopHardwareFailed = 0xeb6d;
        public const int StopHardwareTimeout = 0xeb6f;
        public const int UpdateConfigurationFailed = 0xeb70;
        public const int UpdateConfigurationConcurrencyError = 0xeb94;
        public const int IgnoredSourceRecordingServerIsAvailable = 0xeb71;
        public const int SourceRecordingStorageUnavailable = 0xeba7;
        public const int AllRecordingStoragesOnTargetRecorderNotAvailable = 0xeba8;
    }

    /// <summary>
    /// Update codes form one contiguous run from 0x105b9 to 0x105c9, above every other hardware
    /// task class in this file.
    /// </summary>
    public static class UpdateHardwareTaskError
    {
        public const int HardwareNotDRARIVEL = 0x105b9;
        public const int SessionDataTimedOut = 0x105ba;
        public const int SessionDataIdInvalid = 0x105bb;
        public const int HardwareUpdateException = 0x105bc;
        public const int UpdateHardwareFailed = 0x105bd;
        public const int RecordingServerCommunicationNoResponse = 0x105be;
        public const int HardwareSetupErrorPermissionDenied = 0x105bf;
        public const int HardwareSetupErrorLogOnFailed = 0x105c0;
        public const int HardwareSetupErrorNoRecorders = 0x105c1;
        public const int HardwareSetupErrorUnknownError = 0x105c2;
        public const int RecordingServerUnavailable = 0x105c3;
        public const int RecordingServerNotSupported = 0x105c4;
        public const int RecordingServerCommunicationTimeout = 0x105c5;
        public const int RecordingServerException = 0x105c6;
        public const int RecordingServerUnknownError = 0x105c7;
        public const int HardwareNotFound = 0x105c8;
        public const int HardwareHasNotMacAddress = 0x105c9;
    }

    /// <summary>
    /// Password change codes run from 0x101d0 to 0x101de and resume at 0x101e0, leaving 0x101df
    /// unassigned.
    /// </summary>
    public static class ChangeHardwarePasswordTaskError
    {
        public const int PasswordLengthTooBigError = 0x101d0;
        public const int PasswordLengthTooSmallError = 0x101d1;
        public const int PasswordContainsInvalidCharacter = 0x101d2;
        public const int PasswordChangeUnsupported = 0x101d3;
        public const int PasswordChangeGenericHardwareError = 0x101d4;
        public const int PasswordChangeHardwareNotStarted = 0x101d5;
        public const int PasswordChangeHardwareNotEnabled = 0x101d6;
        public const int PasswordChangeHardwareBlocked = 0x101d7;
        public const int PasswordChangeHardwareReadOnly = 0x101d8;
        public const int CredentialsUpdateError = 0x101d9;
        public const int PasswordChangeRecorderUnavailable = 0x101da;
        public const int PasswordChangeRecorderIncompatible = 0x101db;
        public const int PasswordChangeOperationTimedOut = 0x101dc;
        public const int PasswordChangeOtherError = 0x101dd;
        public const int PasswordChangeNetworkIssue = 0x101de;
        public const int PasswordChangeNoHardwareAccess = 0x101e0;
        public const int PasswordChangeUserLevelAnonymousNotAllowed = 0x101e1;
        public const int PasswordChangeUserNameNotRecognized = 0x101e2;
        public const int PasswordChangePasswordOrUserLevelMayNotBeChanged = 0x101e3;
        public const int PasswordChangeUserAccessDenied = 0x101e4;
    }

    /// <summary>
    /// License activation codes fall in two runs. The first goes from 0xfa00 to 0xfa09, with
    /// 0xfa01, 0xfa02 and 0xfa05 unassigned; the second goes from 0xfa32 to 0xfa3a.
    /// </summary>
    public static class ActivateLicenseTaskError
    {
        public const int GeneralLicenseError = 0xfa00;
        public const int LicenseExpired = 0xfa03;
        public const int LicenseFileInvalid = 0xfa04;
        public const int UserNameAndPasswordNotFound = 0xfa06;
        public const int SlcNotFound = 0xfa07;
        public const int SlcRegisteredOnOtherLogOn = 0xfa08;
        public const int MismatchOnComputerSid = 0xfa09;
        public const int AccessDenied = 0xfa32;
        public const int TooManyCamerasRequested = 0xfa33;
        public const int TooManyHardwareDevicesRequested = 0xfa34;
        public const int TooManyInterconnectedCamerasRequested = 0xfa35;
        public const int TooManyRecordersRequested = 0xfa36;
        public const int SlcNotRegistered = 0xfa37;
        public const int SlcAlreadyInUse = 0xfa38;
        public const int ActivationLimitExceeded = 0xfa39;
        public const int CommunicationError = 0xFA3A;
    }
}
