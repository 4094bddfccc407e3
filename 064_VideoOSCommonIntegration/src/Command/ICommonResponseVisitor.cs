/*
 * Declares a visitor over the response types: NotSupported takes any ResponseBase, and each Visit
 * overload takes one concrete response type. NotSupported has a different name, so overload
 * resolution never picks it. It runs only when called by name, which leaves one place for
 * responses that have no overload. As with the command visitors, the overload is chosen from the
 * argument's static type at compile time.
 */
namespace VideoOS.Common.Integration.Command
{ // Namespace for generated interface: VideoOS.Common.Integration.Command.ICommonResponseVisitor

    /// <summary>
    /// Visitor for all responses in namespace VideoOS.Common.Integration.Command
    /// </summary>
    public interface ICommonResponseVisitor
    {
        ///<summary>
        ///Not supported by the visitor
        ///</summary>
        void NotSupported(ResponseBase response);
        /// <summary>
        /// The four Recorder responses are separate types, so handling RecorderNotFoundResponse
        /// does not cover the unavailable, not supported or not licensed cases.
        /// </summary>
        void Visit(RecorderNotFoundResponse response);
        void Visit(RecorderUnavailableResponse response);
        void Visit(RecorderNotSupportedResponse response);
        void Visit(RecorderNotLicensedResponse response);
        void Visit(UpdateSecurityManagerResponse response);
        void Visit(SuccessResponse response);
        void Visit(FailResponse response);
        void Visit(BoolResponse response);
        void Visit(ErrorResponse response);
        void Visit(WarningResponse response);
        /// <summary>
        /// ExceptionResponse and ExceptionResponseDataContract are separate overloads; handling one
        /// does not cover the other.
        /// </summary>
        void Visit(ExceptionResponse response);
        void Visit(TimeoutResponse response);
        void Visit(HeartBeatResponse response);
        void Visit(ProgressResponse response);
        void Visit(SynchronizeDevicePresetsResponse response);
        void Visit(HardwareSetupInformationResponse response);
        void Visit(HardwareAlreadyAddedResponse response);
        /// <summary>
        /// Backup status, completed, aborted and failed each have their own overload, so a visitor
        /// following a backup needs all four.
        /// </summary>
        void Visit(BackupConfigStatusResponse response);
        void Visit(BackupConfigCompletedResponse response);
        void Visit(BackupConfigAbortedResponse response);
        void Visit(BackupConfigFailedResponse response);
        void Visit(UpdateConfigurationManagerResponse response);
        void Visit(EvidenceLockFailedRemoveResponse response);
        void Visit(RecorderStatusResponse response);
        void Visit(FailoverStatusResponse response);
        void Visit(ReplaceHardwareResponse response);
        void Visit(ServerFileSystemResponseQueryDrives response);
        void Visit(ServerFileSystemResponseQueryDirectories response);
        void Visit(ServerFileSystemResponseCreateDirectory response);
        /// <summary>
        /// DatabaseResponseDiskUsages here and DatabaseResponseDiskUsage further down differ by one
        /// letter and are separate overloads.
        /// </summary>
        void Visit(DatabaseResponseDiskUsages response);
        void Visit(DatabaseResponseArchiveInformation response);
        void Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response);
        void Visit(HardwareScanProgressResponse response);
        void Visit(GetAbsolutePtzPositionResponse response);
        void Visit(PtzReserveSessionResponse response);
        void Visit(ReleasePtzSessionResponse response);
        void Visit(InitializeDiscoveryComponentFailedResponse response);
        void Visit(RegisterSessionFailedResponse response);
        void Visit(StartSessionFailedResponse response);
        void Visit(DiscoveryComponentFailedResponse response);
        void Visit(DatabaseResponseDiskUsage response);
        void Visit(HardwareUnsupportedResponse response);
        void Visit(HardwareSetupErrorResponse response);
        void Visit(PrepareMoveHardwareResponse response);
        void Visit(GetHardwareNetworkSettingsResponse response);
        void Visit(GetHardwareUsersResponse response);
        void Visit(DiscoveryComponentSecureScanUnsupportedResponse response);
        void Visit(QueryDeviceEvidenceLockSizesResponse response);
        void Visit(FileUploadResponse response);
        void Visit(FirmwareUpgradeSuccessResponse response);
        void Visit(MsFailoverStatusResponse response);
        void Visit(AnalyzeUpdateSecurityManagerResponse response);
        void Visit(AutomaticDiscoveryResponse response);
        void Visit(DatabaseResponseCreateArchive response);
        void Visit(DatabaseResponseCreateStorage response);
        void Visit(DatabaseResponseDeviceIdsWithoutMediaOnRecorder response);
        void Visit(DatabaseResponseVerifyNewArchivePath response);
        void Visit(DatabaseResponseVerifyStoragePath response);
        void Visit(ExceptionResponseDataContract response);
        /// <summary>
        /// ResponseEvidenceLock and ResponseEvidenceLock2 are distinct types, so each needs its own
        /// handler.
        /// </summary>
        void Visit(ResponseEvidenceLock response);
        void Visit(ResponseEvidenceLock2 response);
        void Visit(ResponseRestoreEvidenceLock response);
    } // ICommonResponseVisitor
} // Namespace
