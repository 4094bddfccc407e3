/*
 * Handles a command that changes a hardware unit's IP address, subnet mask and default gateway,
 * answering through the response sink with a success, fail or error response. Execute checks the
 * command type and sink, then delegates to SetNetworkSettings. That method validates the two
 * addresses, looks the hardware up through the environment's device provider, rejects it if
 * disabled, blocked, not started or read-only, and finally calls the device's
 * SetNetworkConfiguration. Each rejection and each known driver exception is written to the engine
 * logger, the log manager and the audit/system log, then mapped to a numeric error code.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    internal sealed class SetHardwareNetworkSettingsCommandHandler : Common.Integration.Command.ICommandHandler
    {
        /// <summary>
        /// Numeric codes returned in ErrorResponse, by which the client tells failures apart.
        /// GenericErrorCode is shared by the unknown-result, device-error, unknown-error and
        /// fallback driver exceptions.
        /// </summary>
        private const int UnsupportedErrorCode = 0;
        private const int GenericErrorCode = 1;
        private const int NotStartedErrorCode = 2;
        private const int ReadOnlyErrorCode = 3;
        private const int BlockedErrorCode = 4;
        private const int NotEnabledErrorCode = 5;
        private const int NoAccessErrorCode = 6;
        private const int UnknownExceptionErrorCode = 10;

        /// <summary>
        /// The only state held. Every logger and the device provider are read through it on each
        /// access, and because Clone returns this, one instance serves every command.
        /// </summary>
        private readonly IRecorderEnvironment _recorderEnvironment;

        private ILogManager LogManager { get { return _recorderEnvironment.LogManager; } }

        private ILogger RecorderLog { get { return _recorderEnvironment.EngineLogger; } }

        private IDeviceProvider DeviceProvider { get { return _recorderEnvironment.DeviceProvider; } }

        public SetHardwareNetworkSettingsCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException("recorderEnvironment");
            }

            _recorderEnvironment = recorderEnvironment;
        }

        public Common.Integration.Command.ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Throws instead of responding when the command is of another type or the sink is null.
        /// After those checks one response is added, whether SetNetworkSettings returns or throws,
        /// unless the exception is an OutOfMemoryException, which is rethrown.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SetHardwareNetworkSettingsCommand localCommand = command as SetHardwareNetworkSettingsCommand;
            if (localCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            ResponseBase response;
            try
            {
                response = SetNetworkSettings(localCommand);
            }
            catch (OutOfMemoryException)
            {
                // No point in continuing to try to send exception messages; abort
                throw;
            }
            catch (Exception e)
            {
                // Any other exception escaping SetNetworkSettings ends here as
                // UnknownExceptionErrorCode 10. The full exception text goes to the log, but only
                // its message reaches the client.
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) SetHardwareNetworkSettings encountered an unknown exception: {0}. HardwareId: {1}",
                    e.ToString(), localCommand.HardwareId);
                responseSink.AddResponse(new ErrorResponse(UnknownExceptionErrorCode, "Exception generated: " + e.Message));
                return;
            }

            responseSink.AddResponse(response);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure decides the response: address parsing,
        /// hardware lookup, then enabled, blocked, started and read-only. For example, hardware
        /// that is both disabled and blocked gets NotEnabledErrorCode 5, and only the not-enabled
        /// entries are logged.
        /// </summary>
        private ResponseBase SetNetworkSettings(SetHardwareNetworkSettingsCommand cmd)
        {
            System.Net.IPAddress hardwareAddress;
            // Unparsable addresses, and an unknown hardware id below, give a plain FailResponse
            // with nothing logged. The parsed values are used only to learn the address family;
            // the command's text is what reaches the driver.
            if (!IPAddress.TryParse(cmd.HardwareAddress, out hardwareAddress))
            {
                return new FailResponse();
            }

            System.Net.IPAddress defaultGateway;
            if (!IPAddress.TryParse(cmd.DefaultGateway, out defaultGateway))
            {
                return new FailResponse();
            }

            IHardware device = DeviceProvider.GetHardware(cmd.HardwareId);
            if (device == null)
            {
                return new FailResponse();
            }

            if (!device.Enabled)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware is not enabled. HardwareId: {0}",
                    cmd.HardwareId);
                // Each rejection writes to three places. The engine log gets the hardware id. The
                // log manager entry and the system log, which also carries the recorder's id and
                // display name, are both keyed by the hardware's name. The definition text is
                // passed as a lambda rather than as a value.
                LogManager.AddLogEntry(LogEntryId.ErrorHardwareNotEnabled, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotEnabled, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.ErrorHardwareNotEnabled, device.Name);
                return new ErrorResponse(NotEnabledErrorCode, "Hardware is not enabled");
            }

            if (device.Blocked)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware is blocked. HardwareId: {0}",
                    cmd.HardwareId);
                LogManager.AddLogEntry(LogEntryId.ErrorHardwareBlocked, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareBlocked, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.ErrorHardwareBlocked, device.Name);
                return new ErrorResponse(BlockedErrorCode, "Hardware is blocked");
            }
            
            if (!device.IsStarted)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware is not started. HardwareId: {0}",
                    cmd.HardwareId);
                LogManager.AddLogEntry(LogEntryId.ErrorHardwareNotStarted, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareNotStarted, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.ErrorHardwareNotStarted, device.Name);
                return new ErrorResponse(NotStartedErrorCode, "The hardware is not started");
            }
            
            if (device.IsReadOnly)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware is read-only. HardwareId: {0}",
                    cmd.HardwareId);
                LogManager.AddLogEntry(LogEntryId.ErrorHardwareReadOnly, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorHardwareReadOnly, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.ErrorHardwareReadOnly, device.Name);
                return new ErrorResponse(ReadOnlyErrorCode, "The hardware is read-only");
            }

            try
            {
                // Start from the command's own strings. Only IPv6 addresses are rewritten; IPv4
                // text is passed on exactly as received, and the subnet mask is neither parsed nor
                // checked here.
                string hardwareAddressString = cmd.HardwareAddress;
                string defaultGatewayString = cmd.DefaultGateway;

                if (hardwareAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // Uses the original string rather than the parsed address, so the driver gets
                    // the text as the client sent it, only trimmed and bracketed.
                    hardwareAddressString = MakeDriverFriendlyIPv6(cmd.HardwareAddress);
                }
                
                if (defaultGateway.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    defaultGatewayString = MakeDriverFriendlyIPv6(cmd.DefaultGateway);
                }
                
                // Driver failures surface as the exceptions caught below, so SuccessResponse is
                // returned only if this call completes without throwing.
                device.SetNetworkConfiguration(
                    hardwareAddressString,
                    cmd.SubnetMask,
                    defaultGatewayString);
                
                return new SuccessResponse();
            }
            catch (HardwareNetworkSettingsManagementUnsupportedException e1)
            {
                // Catch clauses are tried top to bottom, so each exception lands in the first
                // clause whose type matches it. Unsupported devices get code 0 and their own log
                // entry id.
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware would not apply network settings. Hardware network settings handling is not supported on this device. Id: {0}; Error: {1}",
                    device.Id, e1.Message);
                LogManager.AddLogEntry(LogEntryId.NetworkSettingsManagementErrorUnsupported, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.NetworkSettingsManagementErrorUnsupported, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.NetworkSettingsManagementErrorUnsupported, device.Name);
                return new ErrorResponse(UnsupportedErrorCode, "The hardware does not support network settings handling");
            }
            catch (HardwareNetworkSettingsManagementUnknownResultException e2)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware would not apply network settings. The hardware returned an unknown result code. Id: {0}; Error: {1}",
                    device.Id, e2.Message);
                // Unknown-result, device-error and unknown-error failures all produce code 1 and
                // the same NetworkSettingsManagementErrorUnknown log entry. Only the logged text
                // and the client message tell them apart.
                LogManager.AddLogEntry(LogEntryId.NetworkSettingsManagementErrorUnknown, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.NetworkSettingsManagementErrorUnknown, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.NetworkSettingsManagementErrorUnknown, device.Name);
                return new ErrorResponse(GenericErrorCode, "The hardware returned an unknown result code");
            }
            catch (HardwareNetworkSettingsManagementDeviceErrorException e3)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware encountered an error. Id: {0}; Error: {1}",
                    device.Id, e3.Message);
                LogManager.AddLogEntry(LogEntryId.NetworkSettingsManagementErrorUnknown, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.NetworkSettingsManagementErrorUnknown, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.NetworkSettingsManagementErrorUnknown, device.Name);
                return new ErrorResponse(GenericErrorCode, "The hardware encountered an error");
            }
            catch (HardwareNetworkSettingsManagementUnknownErrorException e4)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware encountered an unknown error. Id: {0}; Error: {1}",
                    device.Id, e4.Message);
                LogManager.AddLogEntry(LogEntryId.NetworkSettingsManagementErrorUnknown, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.NetworkSettingsManagementErrorUnknown, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.NetworkSettingsManagementErrorUnknown, device.Name);
                return new ErrorResponse(GenericErrorCode, "The hardware encountered an unknown error");
            }
            catch (HardwareNetworkSettingsManagementNoAccessException e5)
            {
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) There is no access to the hardware. Id: {0}; Error: {1}",
                    device.Id, e5.Message);
                // No access gets NoAccessErrorCode 6 and is logged with the ErrorNoHardwareAccess
                // entry rather than a network-settings one.
                LogManager.AddLogEntry(LogEntryId.ErrorNoHardwareAccess, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ErrorNoHardwareAccess, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.ErrorNoHardwareAccess, device.Name);
                return new ErrorResponse(NoAccessErrorCode, "There is no access to the hardware.");
            }
            catch (HardwareNetworkSettingsManagementException e6)
            {
                // Reached only by a HardwareNetworkSettingsManagementException that no earlier
                // clause took, and it returns code 1. Exceptions of other types leave this method
                // and are answered by Execute with code 10.
                RecorderLog.LogError(
                    "(SetHardwareNetworkSettingsCommand) Hardware would not apply network settings. The reason is unknown. Id: {0}; Error: {1}",
                    device.Id, e6.Message);
                LogManager.AddLogEntry(LogEntryId.NetworkSettingsManagementErrorUnknown, device.Name);
                _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.NetworkSettingsManagementErrorUnknown, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.NetworkSettingsManagementErrorUnknown, device.Name);
                return new ErrorResponse(GenericErrorCode, "The hardware returned a generic error");
            }
        }

        /// <summary>
        /// Wraps an IPv6 address in square brackets for the driver. The text is trimmed first. If
        /// it already starts with '[' and ends with ']' it is returned unchanged; otherwise
        /// "fe80::1" becomes "[fe80::1]". The trimmed text is not empty here, because it has
        /// already parsed as an IPv6 address.
        /// </summary>
        private static string MakeDriverFriendlyIPv6(string hardwareAddress)
        {
            string formattedAddress = hardwareAddress.Trim();
            if (formattedAddress.First() == '[' && formattedAddress.Last() == ']')
                return formattedAddress;
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", formattedAddress);
        }
    }
}
