#pragma warning disable 1574,1584,1587,1591

using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Threading;
using VideoOS.Recorder;
using VideoOS.Recorder.ObjectModel;
using VideoOS.IO.Drivers;
using FirmwareUpgradeCommand = VideoOS.Common.Integration.Command.FirmwareUpgradeCommand;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Processes firmware upgrade commands.
    /// </summary>
    internal sealed class FirmwareUpgradeCommandHandler : CommandHandlerBase, IAdvancedThreadPoolCommandHandler
    {
        /// <summary>
        /// Prevents multiple Firmware Upgrade operations to run on the same hardware simultaneously.<br />
        /// <see cref="DoFirmwareUpgrade"/>
        /// </summary>
        public ConcurrentDictionary<Guid, object> HardwareLocks = new ConcurrentDictionary<Guid, object>();

        /// <summary>
        /// Held for the handler's lifetime; the private properties below read through it on every
        /// access, so they follow whatever the environment exposes at the time.
        /// </summary>
        private readonly IRecorderEnvironment _recorderEnvironment;

        private ILogManager LogManager => _recorderEnvironment.LogManager;
        private ILogger RecorderLog => _recorderEnvironment.EngineLogger;
        private IDeviceProvider DeviceProvider => _recorderEnvironment.DeviceProvider;

        /// <inheritdoc />
        public SmartThreadPool ThreadPool { get; }

        /// <summary>
        /// The Firmware Upgrade operation duration is 10 minutes, after that it will fail.
        /// </summary>
        private const int OperationTimeoutDuration = 10; // in minutes

        public FirmwareUpgradeCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            _recorderEnvironment = recorderEnvironment ?? throw new ArgumentNullException(nameof(recorderEnvironment));

            // The pool's worker count is capped by MaximumSimultaneousFirmwareUpdates from the
            // recorder configuration, which bounds how many upgrades on different hardware run at
            // once; the per-hardware lock then serialises upgrades on the same hardware.
            ThreadPool = new SmartThreadPool(60000, recorderEnvironment.RecorderConfig.FirmwareUpdateConfig.MaximumSimultaneousFirmwareUpdates, 0, 0);
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The pattern match both checks the type and binds cmd, so a command of any other type
            // fails before the sink is touched.
            if (!(command is FirmwareUpgradeCommand cmd))
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));

            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink));

            try
            {
                // Every failure inside the upgrade that escapes its own catch blocks ends here as
                // an Unknown error response, so the client always gets a final answer.
                DoFirmwareUpgrade(cmd, responseSink);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than turned into a response, since the process
                // state can no longer be relied on.
                throw;
            }
            catch (Exception exception)
            {
                RecorderLog.LogError("(FirmwareUpgradeCommand) Firmware upgrade encountered an unknown exception: {0}. HardwareId: {1}", exception.Message, cmd.HardwareId);
                responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.Unknown, "Exception generated: " + exception.Message));
            }
        }

        /// <summary>
        /// Get the file path for the firmware file.<br />
        /// The firmware file ID is provided with the request but the file is stored securely internally in the recorder,
        /// the method has to convert the ID to a path where the driver can read the file.
        /// </summary>
        /// <param name="fileId">File ID of the firmware.</param>
        /// <returns>Path to the firmware file.</returns>
        private string GetPathFromId(string fileId)
        {
            return _recorderEnvironment.RecorderFileStorage.GetStorage(fileId).FilePath;
        }

        #region Firmware Upgrade operations

        /// <summary>
        /// Start Firmware Upgrade and get its status.<br />
        /// This is the main method for firmware upgrade.<br />
        /// Entire method is surrounded with a Lock for HardwareId.
        /// </summary>
        /// <param name="cmd">Source command.</param>
        /// <param name="responseSink">Object used to return responses to client.</param>
        private void DoFirmwareUpgrade(FirmwareUpgradeCommand cmd, IResponseSink responseSink)
        {
            // This Lock allows at most one firmware upgrade operation per hardware at a time.
            lock (HardwareLocks.GetOrAdd(cmd.HardwareId, new object()))
            {
                // The lookup runs inside the lock, so a second request for the same hardware waits
                // and then sees the state left behind by the first.
                var hardware = DeviceProvider.GetHardware(cmd.HardwareId);
                if (hardware == null)
                {
                    RecorderLog.LogError("(FirmwareUpgradeCommand) Hardware is null. HardwareId: {0}", cmd.HardwareId);
                    responseSink.AddResponse(new FailResponse());
                    return;
                }

                #region Recorder validation
                // Some of the hardware validation was already on the client side, but the recorder does all the validation again
                // in case the client doesn't send the request via management client.
                if (!hardware.Enabled)
                {
                    RecorderLog.LogError("(FirmwareUpgradeCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
                    // Each rejected check writes the same failure three ways: engine log, log
                    // manager entry and system log, then one error response and return.
                    LogManager.AddLogEntry(LogEntryId.ErrorHardwareNotEnabled, hardware.Name);
                    _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error,
                        LogEntryId.ErrorHardwareNotEnabled,
                        _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder,
                        () => LogDefinitions.ErrorHardwareNotEnabled, hardware.Name);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.AddHardwareErrorCodes.NotEnabled, "Hardware is not enabled"));
                    return;
                }

                if (hardware.Blocked)
                {
                    RecorderLog.LogError("(FirmwareUpgradeCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
                    LogManager.AddLogEntry(LogEntryId.ErrorHardwareBlocked, hardware.Name);
                    _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error,
                        LogEntryId.ErrorHardwareBlocked,
                        _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder,
                        () => LogDefinitions.ErrorHardwareBlocked, hardware.Name);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.ReconnectHardwareErrorCodes.Blocked, "Hardware is blocked"));
                    return;
                }

                if (hardware.IsReadOnly)
                {
                    RecorderLog.LogError("(FirmwareUpgradeCommand) Hardware is read only. HardwareId: {0}", cmd.HardwareId);
                    LogManager.AddLogEntry(LogEntryId.ErrorHardwareReadOnly, hardware.Name);
                    _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error,
                        LogEntryId.ErrorHardwareReadOnly,
                        _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder,
                        () => LogDefinitions.ErrorHardwareReadOnly, hardware.Name);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.ReconnectHardwareErrorCodes.ReadOnly, "The hardware is read only"));
                    return;
                }

                if (!hardware.IsStarted)
                {
                    RecorderLog.LogError("(FirmwareUpgradeCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
                    LogManager.AddLogEntry(LogEntryId.ErrorHardwareNotStarted, hardware.Name);
                    _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error,
                        LogEntryId.ErrorHardwareNotStarted,
                        _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder,
                        () => LogDefinitions.ErrorHardwareNotStarted, hardware.Name);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.ReconnectHardwareErrorCodes.NotStarted, "The hardware is not started"));
                    return;
                }
                #endregion

                // Call Driver to start firmware upgrade.
                try
                {
                    #region Firmware Driver Interface call

                    // The file ID is turned into a storage path before the driver call; a null or
                    // empty session ID from the driver is handled like a session-not-found error
                    // by the catch below.
                    var upgradeSessionId = hardware.StartFirmwareUpgrade(GetPathFromId(cmd.FileId));
                    if (string.IsNullOrEmpty(upgradeSessionId))
                    {
                        throw new FirmwareUpgradeSessionNotFoundException("Session not found");
                    }

                    // The status comes back through the out parameter; Executing here only means
                    // the loop ended because progress stopped changing for the full timeout.
                    var firmwareVersion = RunFirmwareUpgrade(responseSink, hardware, upgradeSessionId, out FirmwareUpgradeOperationStatusResult firmwareUpgradeStatus);
                    switch (firmwareUpgradeStatus)
                    {
                        case FirmwareUpgradeOperationStatusResult.InProgress:
                            LogRecorderError(hardware, "The firmware upgrade operation duration timed out.");
                            responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeTimeout, "The firmware upgrade operation duration timed out."));
                            return;
                        case FirmwareUpgradeOperationStatusResult.WarningNotChanged:
                            responseSink.AddResponse(new WarningResponse(firmwareVersion));
                            LogNewFirmwareVersion(hardware.Id, hardware.Name, firmwareVersion);
                            return;
                        case FirmwareUpgradeOperationStatusResult.Completed:
                            responseSink.AddResponse(new FirmwareUpgradeSuccessResponse(firmwareVersion));
                            LogNewFirmwareVersion(hardware.Id, hardware.Name, firmwareVersion);
                            return;
                        default:
                            // Any other status, including failure values the driver returns, is
                            // thrown and reported by the
                            // FirmwareUpgradeStatusUnknownErrorException catch below.
                            throw new FirmwareUpgradeStatusUnknownErrorException(string.Format(CultureInfo.InvariantCulture, "Unknown status or timeout returned: {0}", firmwareUpgradeStatus));
                    }
                    #endregion
                }
                #region Firmware Driver Interface exceptions (DriverFirmwareUpgradeException)
                catch (FirmwareUpgradeSessionAlreadyExistsException e)
                {
                    // Each driver exception maps to its own error code; all of them also write the
                    // firmware update failed system entry through LogRecorderError.
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeSessionAlreadyExists, "Session already exists."));
                }
                catch (FirmwareUpgradeSessionNotFoundException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeSessionNotFound, "Session not found."));
                }
                catch (FirmwareUpgradeUnknownErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeUnknown, "Unknown error."));
                }
                catch (FirmwareUpgradeStatusCannotOpenFileErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusCannotOpenFileError, "Cannot open firmware file."));
                }
                catch (FirmwareUpgradeStatusNetworkErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusNetworkError, "Network error occured."));
                }
                catch (FirmwareUpgradeStatusReconnectingErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusReconnectingError, "Error while reconnecting."));
                }
                catch (FirmwareUpgradeStatusFirmwareRejectedErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusFirmwareRejectedError, "Firmware rejected."));
                }
                catch (FirmwareUpgradeStatusAlreadyRunningErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusAlreadyRunningError, "Operation already in progress."));
                }
                catch (FirmwareUpgradeStatusUnsupportedErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusUnsupportedError, "Operation is not supported."));
                }
                catch (FirmwareUpgradeStatusUnknownErrorException e)
                {
                    LogRecorderError(hardware, e.Message);
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.CommandFailedErrorCodes.FirmwareUpgradeStatusUnknownError, "Unknown status error."));
                }
                #endregion
            }
        }

        /// <summary>
        /// Checks the Firmware Upgrade progress and status, each time sends progress info to the client.
        /// Sleeps for a period of time before requesting a new progress status response (used for network traffic optimization).
        /// </summary>
        /// <param name="responseSink">Object used to return responses to client.</param>
        /// <param name="hardware">Hardware where the firmware will be upgraded. (Hardware = Driver)</param>
        /// <param name="upgradeSessionId">Hardware upgrade session ID.</param>
        /// <param name="operationStatus">Result from the firmware upgrade operation. (Returns the last hardware status, which might be the last state of <see cref="FirmwareUpgradeOperationStatusResult.InProgress"/>.</param>
        /// <returns>Last known firmware version.</returns>
        private static string RunFirmwareUpgrade(IResponseSink responseSink, IHardware hardware, string upgradeSessionId, out FirmwareUpgradeOperationStatusResult operationStatus)
        {
            // Firmware upgrade OperationTimeout - If progress is not changing for some time, operation timeout is triggered.
            var operationTimeout = DateTime.UtcNow.AddMinutes(OperationTimeoutDuration);
            // int.MinValue ensures the first poll always differs from the stored value, so the
            // timeout is reset and progress tracking starts from the driver's first report.
            int operationProgress = int.MinValue;

            // Runs while there is no timeout or while the response from driver is not final.
            operationStatus = FirmwareUpgradeOperationStatusResult.InProgress;
            // The deadline is idle time, not total time: with progress moving every few minutes
            // the loop can run far past ten minutes.
            while (operationStatus == FirmwareUpgradeOperationStatusResult.InProgress && DateTime.UtcNow < operationTimeout)
            {
                #region Driver execution

                // Driver exceptions from this call leave the loop and are caught by the firmware
                // upgrade catch blocks in the caller.
                var upgradeStatus = hardware.GetFirmwareUpgradeStatus(upgradeSessionId);

                // Resets the Timeout if the firmware upgrade progress value changes.
                if (upgradeStatus.CompletionPercentage != operationProgress)
                {
                    // Any change counts, even a drop in percentage, so a driver that keeps
                    // reporting different values never times out.
                    operationTimeout = DateTime.UtcNow.AddMinutes(OperationTimeoutDuration);
                    operationProgress = upgradeStatus.CompletionPercentage;
                }

                // The raw driver status is cast directly, so the numeric values of both enums have
                // to stay aligned.
                operationStatus = (FirmwareUpgradeOperationStatusResult)upgradeStatus.RawStatus;
                if (operationStatus != FirmwareUpgradeOperationStatusResult.InProgress)
                {
                    // A final status returns before any progress response, so the client never
                    // gets a progress message for the last poll.
                    return upgradeStatus.NewFirmwareVersion;
                }

                // Else, firmware upgrade is progressing and the progress value from driver is sent in response to the client, and will request a new status update in 4 seconds.
                responseSink.AddResponse(new ProgressResponse(ClampProgressValue(upgradeStatus.CompletionPercentage)));
                // A four-second poll interval with a ten-minute idle limit gives about 150 polls
                // with unchanged progress before timeout.
                Thread.Sleep(4000);
                #endregion
            }

            // firmware version was left empty on purpose as only the last status response has the actual version info.
            return string.Empty;
        }

        /// <summary>
        /// Limit the progress value (inclusive) between 0 and 100.
        /// </summary>
        /// <param name="completionPercentage">Current progress value.</param>
        /// <returns>Limited progress value.</returns>
        private static int ClampProgressValue(int completionPercentage)
        {
            // Driver percentages are clamped only for the client; the raw value is still used for
            // timeout tracking. For example, 130 is sent as 100 and -5 as 0.
            if (completionPercentage < 0)
                return 0;

            if (completionPercentage > 100)
                return 100;

            return completionPercentage;
        }

        private void LogRecorderError(IHardware hardware, string errorMessage)
        {
            LogFirmwareUpdateFailed(hardware.Id, hardware.Name);
            // The failure is logged by hardware URI in addition to the system entry, which only
            // carries ID and name.
            RecorderLog.LogError("(FirmwareUpgradeCommand) Hardware address: {0}; Error: {1}", hardware.Uri.AbsoluteUri, errorMessage);
        }

        private void LogNewFirmwareVersion(Guid hardwareId, string hardwareName, string firmwareVersion)
        {
            // The hardware name is passed twice, once as source name and once as the message
            // argument, matching the system log call below.
            var entry = new LogEntrySystem(LogEntryId.DeviceFirmwareVersionUpdated, hardwareId, SourceType.Device, hardwareName, hardwareName, firmwareVersion);
            LogManager.AddLogEntry(entry);
            _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Information,
                LogEntryId.DeviceFirmwareVersionUpdated,
                hardwareId, hardwareName, SourceType.Device,
                () => LogDefinitions.DeviceFirmwareVersionUpdated, hardwareName, firmwareVersion);
        }

        private void LogFirmwareUpdateFailed(Guid hardwareId, string hardwareName)
        {
            var entry = new LogEntrySystem(LogEntryId.DeviceFirmwareUpdateFailed, hardwareId, SourceType.Device, hardwareName, hardwareName);
            LogManager.AddLogEntry(entry);
            _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error,
                LogEntryId.DeviceFirmwareUpdateFailed,
                hardwareId, hardwareName, SourceType.Device,
                () => LogDefinitions.DeviceFirmwareUpdateFailed, hardwareName);
        }

        #endregion
    }
}
