/*
 * Declares an asynchronous visitor over the response classes: one Visit overload for each concrete
 * response type, each returning a Task, plus NotSupported for a response typed only as
 * ResponseBase. C# picks among overloads by the argument's compile-time type, so a specific Visit
 * is reached only where the concrete response type is known at the call. A ResponseBase variable
 * binds to NotSupported alone among these members. An implementer must supply every overload
 * listed here.
 */
#pragma warning disable 1591

namespace VideoOS.Common.Integration.Command
{
    using System.Threading.Tasks;

    public interface ICommonResponseVisitorAsync
    {
        /// <summary>
        /// The only member taking the base type, so any response can be passed to it, including
        /// types with no overload here.
        /// </summary>
        Task NotSupported(ResponseBase response);
        Task Visit(RecorderNotFoundResponse response);
        Task Visit(RecorderUnavailableResponse response);
        Task Visit(RecorderNotSupportedResponse response);
        Task Visit(RecorderNotLicensedResponse response);
        Task Visit(UpdateSecurityManagerResponse response);
        Task Visit(SuccessResponse response);
        Task Visit(FailResponse response);
        Task Visit(BoolResponse response);
        Task Visit(ErrorResponse response);
        Task Visit(WarningResponse response);
        /// <summary>
        /// ExceptionResponse and ExceptionResponseDataContract, near the end, are separate
        /// overloads; handling one does not cover the other.
        /// </summary>
        Task Visit(ExceptionResponse response);
        /// <summary>
        /// Timeout and heartbeat responses are visited like any result, so an implementation must
        /// return a Task for them too, even when it has nothing to do.
        /// </summary>
        Task Visit(TimeoutResponse response);
        Task Visit(HeartBeatResponse response);
        Task Visit(ProgressResponse response);
        Task Visit(SynchronizeDevicePresetsResponse response);
        Task Visit(HardwareSetupInformationResponse response);
        Task Visit(HardwareAlreadyAddedResponse response);
        Task Visit(BackupConfigStatusResponse response);
        Task Visit(BackupConfigCompletedResponse response);
        Task Visit(BackupConfigAbortedResponse response);
        Task Visit(BackupConfigFailedResponse response);
        Task Visit(UpdateConfigurationManagerResponse response);
        Task Visit(EvidenceLockFailedRemoveResponse response);
        Task Visit(RecorderStatusResponse response);
        Task Visit(FailoverStatusResponse response);
        Task Visit(ReplaceHardwareResponse response);
        Task Visit(ServerFileSystemResponseQueryDrives response);
        Task Visit(ServerFileSystemResponseQueryDirectories response);
        Task Visit(ServerFileSystemResponseCreateDirectory response);
        /// <summary>
        /// DatabaseResponseDiskUsages here and DatabaseResponseDiskUsage further down are distinct
        /// types, each with its own overload.
        /// </summary>
        Task Visit(DatabaseResponseDiskUsages response);
        Task Visit(DatabaseResponseArchiveInformation response);
        Task Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response);
        Task Visit(HardwareScanProgressResponse response);
        Task Visit(GetAbsolutePtzPositionResponse response);
        Task Visit(PtzReserveSessionResponse response);
        Task Visit(ReleasePtzSessionResponse response);
        Task Visit(InitializeDiscoveryComponentFailedResponse response);
        Task Visit(RegisterSessionFailedResponse response);
        Task Visit(StartSessionFailedResponse response);
        Task Visit(DiscoveryComponentFailedResponse response);
        Task Visit(DatabaseResponseDiskUsage response);
        Task Visit(HardwareUnsupportedResponse response);
        Task Visit(HardwareSetupErrorResponse response);
        Task Visit(PrepareMoveHardwareResponse response);
        Task Visit(GetHardwareNetworkSettingsResponse response);
        Task Visit(GetHardwareUsersResponse response);
        Task Visit(DiscoveryComponentSecureScanUnsupportedResponse response);
        Task Visit(QueryDeviceEvidenceLockSizesResponse response);
        Task Visit(FileUploadResponse response);
        Task Visit(FirmwareUpgradeSuccessResponse response);
        Task Visit(MsFailoverStatusResponse response);
        Task Visit(AnalyzeUpdateSecurityManagerResponse response);
        Task Visit(ExceptionResponseDataContract response);
    }

}
