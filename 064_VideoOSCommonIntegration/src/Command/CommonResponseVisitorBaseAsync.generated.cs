/*
 * Provides a default asynchronous response visitor. Each typed Visit overload, plus the public
 * NotSupported entry point, hands the response to OnResponseNotSupported, which awaits a fallback
 * delegate fixed at construction. Subclasses override the overloads for the response classes they
 * care about and let the rest fall through. The default fallback finishes at once, so unhandled
 * responses are dropped silently unless the constructor receives another delegate. The fallback is
 * typed on ResponseBase, so it sees each response through that common base class.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public abstract class CommonResponseVisitorBaseAsync : ICommonResponseVisitorAsync
    {
        /// <summary>
        /// This completed no-op is the default. With the parameterless constructor, every response
        /// whose overload is not overridden disappears without error or log.
        /// </summary>
        private Func<ResponseBase, Task> _onResponseNotSupported = async r => { await Task.CompletedTask; };

        protected CommonResponseVisitorBaseAsync()
        {
        }

        /// <summary>
        /// Runs the parameterless constructor first, then replaces the default. Null is refused, so
        /// the field never holds null.
        /// </summary>
        protected CommonResponseVisitorBaseAsync(Func<ResponseBase, Task> onResponseNotSupported) : this()
        {
            if (onResponseNotSupported == null)
            {
                throw new ArgumentNullException("onResponseNotSupported");
            }
            _onResponseNotSupported = onResponseNotSupported;
        }

        /// <summary>
        /// The four recorder-problem responses (not found, unavailable, not supported, not
        /// licensed) each get their own overload. A subclass must override each one it wants to
        /// tell apart.
        /// </summary>
        public virtual async Task Visit(RecorderNotFoundResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(RecorderUnavailableResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(RecorderNotSupportedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(RecorderNotLicensedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(UpdateSecurityManagerResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// Success gets no special treatment. If a subclass does not override this overload, a
        /// SuccessResponse is handled exactly like any other unhandled response.
        /// </summary>
        public virtual async Task Visit(SuccessResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// FailResponse, ErrorResponse, WarningResponse, ExceptionResponse and TimeoutResponse each
        /// have separate overloads. A subclass must override every failure class it wants to react
        /// to; the rest go to the fallback.
        /// </summary>
        public virtual async Task Visit(FailResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(BoolResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ErrorResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(WarningResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ExceptionResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(TimeoutResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// Heartbeat and progress responses are routed the same way, so with the default fallback
        /// they are ignored unless overridden.
        /// </summary>
        public virtual async Task Visit(HeartBeatResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ProgressResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(SynchronizeDevicePresetsResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(HardwareSetupInformationResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(HardwareAlreadyAddedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(HardwareUnsupportedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(HardwareSetupErrorResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// The four backup-config overloads (status, completed, aborted, failed) are independent.
        /// Overriding only the completed one leaves aborted and failed results at the fallback.
        /// </summary>
        public virtual async Task Visit(BackupConfigStatusResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(BackupConfigCompletedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(BackupConfigAbortedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(BackupConfigFailedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(UpdateConfigurationManagerResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(EvidenceLockFailedRemoveResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(RecorderStatusResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(FailoverStatusResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ReplaceHardwareResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ServerFileSystemResponseQueryDrives response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ServerFileSystemResponseQueryDirectories response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ServerFileSystemResponseCreateDirectory response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(DatabaseResponseDiskUsages response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(DatabaseResponseArchiveInformation response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// When an argument's static type is HardwareScanProgressResponse, overload resolution
        /// picks this method rather than Visit(ProgressResponse), so a handler for the generic
        /// overload does not see it.
        /// </summary>
        public virtual async Task Visit(HardwareScanProgressResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(GetAbsolutePtzPositionResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// The reserve and release PTZ session responses have separate overloads, so each needs its
        /// own override.
        /// </summary>
        public virtual async Task Visit(PtzReserveSessionResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(ReleasePtzSessionResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(InitializeDiscoveryComponentFailedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(RegisterSessionFailedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(StartSessionFailedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(DiscoveryComponentFailedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// This overload is separate from the DatabaseResponseDiskUsages one above, so the two
        /// classes are handled independently.
        /// </summary>
        public virtual async Task Visit(DatabaseResponseDiskUsage response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(PrepareMoveHardwareResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(GetHardwareNetworkSettingsResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(GetHardwareUsersResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(DiscoveryComponentSecureScanUnsupportedResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(FileUploadResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(MsFailoverStatusResponse response)
        {
            await OnResponseNotSupported(response);
        }

        public virtual async Task Visit(AnalyzeUpdateSecurityManagerResponse response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// ExceptionResponseDataContract has its own overload, distinct from ExceptionResponse.
        /// Overriding one leaves the other at the fallback.
        /// </summary>
        public virtual async Task Visit(ExceptionResponseDataContract response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// This is a public entry point for a response that has no typed overload, and it accepts
        /// any ResponseBase. It cannot itself be overridden, but it goes through the virtual
        /// OnResponseNotSupported, so overriding that hook still changes what happens here.
        /// </summary>
        public async Task NotSupported(ResponseBase response)
        {
            await OnResponseNotSupported(response);
        }

        /// <summary>
        /// This is the common hook for every unhandled response and for NotSupported. Overriding it
        /// replaces the constructor delegate's role for all of them, and skipping the base call
        /// means the delegate is never invoked.
        /// </summary>
        protected virtual async Task OnResponseNotSupported(ResponseBase response)
        {
            await _onResponseNotSupported.Invoke(response);
        }
    }
}
