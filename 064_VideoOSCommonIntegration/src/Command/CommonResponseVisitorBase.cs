using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// It is a base class for handling
    /// operations on Common layer responses.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is a base class to be inherited when implementing
    /// <see cref="ICommonResponseVisitor"/> interface.
    /// </para>
    /// <para>
    /// It handles non supported responses in the <see cref="OnResponseNotSupported"/>
    /// method.
    /// </para>
    /// <para>
    /// It implements Visitor Pattern used to obtain
    /// proper implementation for the received response.
    /// </para>
    /// </remarks>
    public abstract class CommonResponseVisitorBase : ICommonResponseVisitor
    {
        /// <summary>
        /// Defaults to a no-op, so a visitor built with the parameterless constructor silently
        /// ignores every response it does not override.
        /// </summary>
        private Action<ResponseBase> _onResponseNotSupported = r => { };

        /// <summary>
        /// Constructs the visitor of the common layer responses.
        /// </summary>
        protected CommonResponseVisitorBase()
        {
        }

        /// <summary>
        /// Constructs the visitor of the common layer responses.
        /// </summary>
        /// <param name="onResponseNotSupported">
        /// The call back it will be invoked on Non-supported responses.
        /// This method will be invoked as a response to the calls 
        /// performed to this visitor with non-supported responses 
        /// (i.e. unrecognized response - not handled by visitor).
        /// </param>
        protected CommonResponseVisitorBase(Action<ResponseBase> onResponseNotSupported)
            : this()
        {
            // Null is rejected here so that OnResponseNotSupported can invoke the action without a
            // null check.
            if (onResponseNotSupported == null)
            {
                throw new ArgumentNullException("onResponseNotSupported");
            }

            // Replaces the no-op default; the action then receives every response type the derived
            // visitor leaves unhandled.
            _onResponseNotSupported = onResponseNotSupported;
        }

        #region ICommonResponseVisitor

        /// <summary>
        /// Visits the AutomaticDiscoveryResponse object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(AutomaticDiscoveryResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseCreateArchive object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(DatabaseResponseCreateArchive response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseCreateStorage object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(DatabaseResponseCreateStorage response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseDeviceIdsWithoutMediaOnRecorder object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(DatabaseResponseDeviceIdsWithoutMediaOnRecorder response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseVerifyNewArchivePath object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(DatabaseResponseVerifyNewArchivePath response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseVerifyStoragePath object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(DatabaseResponseVerifyStoragePath response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ExceptionResponseDataContract object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(ExceptionResponseDataContract response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ResponseEvidenceLock object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(ResponseEvidenceLock response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ResponseEvidenceLock2 object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(ResponseEvidenceLock2 response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ResponseRestoreEvidenceLock object instance: calls the <see cref="OnResponseNotSupported"/> method.
        /// </summary>
        public virtual void Visit(ResponseRestoreEvidenceLock response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the RecorderNotFoundResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(RecorderNotFoundResponse response)
        {
            // Each Visit overload below falls through to OnResponseNotSupported, so a derived
            // visitor only overrides the response types it handles and all others reach one
            // fallback.
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the RecorderUnavailableResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(RecorderUnavailableResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the RecorderNotSupportedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(RecorderNotSupportedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the RecorderNotLicensedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(RecorderNotLicensedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the UpdateSecurityManagerResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(UpdateSecurityManagerResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the SuccessResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(SuccessResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the FailResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(FailResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the BoolResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(BoolResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ErrorResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ErrorResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the WarningResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(WarningResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ExceptionResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ExceptionResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the TimeoutResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(TimeoutResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the HeartBeatResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(HeartBeatResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ProgressResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ProgressResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the SynchronizeDevicePresetsResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(SynchronizeDevicePresetsResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the HardwareSetupInformationResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(HardwareSetupInformationResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the HardwareAlreadyAddedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(HardwareAlreadyAddedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the HardwareUnsupportedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(HardwareUnsupportedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the HardwareSetupErrorResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(HardwareSetupErrorResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the BackupConfigStatusResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(BackupConfigStatusResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the BackupConfigCompletedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(BackupConfigCompletedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the BackupConfigAbortedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(BackupConfigAbortedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the BackupConfigFailedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(BackupConfigFailedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the UpdateConfigurationManagerResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(UpdateConfigurationManagerResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the EvidenceLockFailedRemoveResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(EvidenceLockFailedRemoveResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the RecorderStatusResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(RecorderStatusResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the FailoverStatusResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(FailoverStatusResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ReplaceHardwareResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ReplaceHardwareResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ServerFileSystemResponseQueryDrives object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ServerFileSystemResponseQueryDrives response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ServerFileSystemResponseQueryDirectories object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ServerFileSystemResponseQueryDirectories response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ServerFileSystemResponseCreateDirectory object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ServerFileSystemResponseCreateDirectory response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseDiskUsages object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(DatabaseResponseDiskUsages response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseArchiveInformation object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(DatabaseResponseArchiveInformation response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseTrackIdsWithoutMediaOnRecorder object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the HardwareScanProgressResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(HardwareScanProgressResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the GetAbsolutePtzPositionResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(GetAbsolutePtzPositionResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the PtzReserveSessionResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(PtzReserveSessionResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the ReleasePtzSessionResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(ReleasePtzSessionResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the InitializeDiscoveryComponentFailedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(InitializeDiscoveryComponentFailedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the RegisterSessionFailedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(RegisterSessionFailedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the StartSessionFailedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(StartSessionFailedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DiscoveryComponentFailedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(DiscoveryComponentFailedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DatabaseResponseDiskUsage object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(DatabaseResponseDiskUsage response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the PrepareMoveHardwareResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(PrepareMoveHardwareResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the GetHardwareNetworkSettingsResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(GetHardwareNetworkSettingsResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the GetHardwareUsersResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(GetHardwareUsersResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the QueryDeviceEvidenceLockSizesResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the DiscoveryComponentSecureScanUnsupportedResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(DiscoveryComponentSecureScanUnsupportedResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the FileUploadResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(FileUploadResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the FirmwareUpgradeSuccessResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(FirmwareUpgradeSuccessResponse response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Visits the MsFailoverStatusResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(MsFailoverStatusResponse response)
        {
            OnResponseNotSupported(response);
        }
        /// <summary>
        /// Visits the AnalyzeUpdateSecurityManagerResponse object instance.
        /// </summary>
        /// <remarks>
        /// Calls the <see cref="OnResponseNotSupported"/> method.
        /// </remarks>
        /// <param name="response">
        /// The response that is been visited.
        /// </param>
        public virtual void Visit(AnalyzeUpdateSecurityManagerResponse response)
        {
            OnResponseNotSupported(response);
        }
        #endregion

        /// <summary>
        /// Public entry that lets callers route a response with no matching Visit overload into the
        /// same fallback path used by the Visit methods.
        /// </summary>
        public void NotSupported(ResponseBase response)
        {
            OnResponseNotSupported(response);
        }

        /// <summary>
        /// Called from all <see cref="Visit"/> methods.
        /// </summary>
        /// <remarks>
        /// If not overridden, calls <see cref="_onResponseNotSupported"/> action.
        /// </remarks>
        protected virtual void OnResponseNotSupported(ResponseBase response)
        {
            // A derived class that overrides OnResponseNotSupported without calling the base
            // bypasses this action, including one passed to the constructor.
            _onResponseNotSupported(response);
        }
    }
}
