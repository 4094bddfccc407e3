/*
 * Runs a driver update for one hardware item as a loop of commands. A
 * GetDriverUpdateChangesCommand is dispatched first, and its response, received through
 * IResponseHandler, supplies the required configuration changes. Those changes are wrapped in an
 * UpdateHardwareDriverCommand and sent through the message manager, which reports back through
 * IMessageManagerCallback. A SuccessResponse applies the changes to the local dataset, while any
 * other response or a timeout logs the failure and restarts the loop after a delay. The
 * cancellation token source is the only shared state; Dispose cancels and clears it so pending and
 * future retries stop.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    internal sealed class DriverUpdateHelper : IMessageManagerCallback, IResponseHandler, IDisposable
    {
        /// <summary>
        /// The service properties below read through this object on every access instead of caching
        /// the services.
        /// </summary>
        private IRecorderEnvironment environment;

        #region Injected services

        private ICallContextInfo RecorderCallContextInfo => environment.RecorderCallContextInfo;
        private IRecorderInfo RecorderInfo => environment.RecorderInfo;
        private IRecorderConfig RecorderConfig => environment.RecorderConfig;
        private ICommManager CommunicationManager => environment.CommManager;
        private IMessageManager MessageManager => environment.MessageManager;
        private IConfigurationLookupProvider ConfigurationLookupProvider => environment.ConfigurationLookupProvider;
        private ILogManager RecorderLogManager => environment.LogManager;
        private ILogger EngineLogger => environment.EngineLogger;

        #endregion

        /// <summary>
        /// Guards reading and clearing cancellationTokenSource, so a retry never takes a token from
        /// a source that Dispose has already disposed and set to null.
        /// </summary>
        private object cancellationTokenSourceSync = new object();
        /// <summary>
        /// Shared by every scheduled retry. After Dispose it is null, which tells RetryUpdateAsync
        /// not to schedule any more retries.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Passed to MessageManager.SendCommand. If no response arrives within this time,
        /// HandleTimeout runs and a retry is scheduled.
        /// </summary>
        private readonly TimeSpan sendCommandTimeout = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Delay before a failed or timed-out update starts again from the changes request. The
        /// internal constructor can replace it.
        /// </summary>
        private readonly TimeSpan retryUpdateAfter = TimeSpan.FromMinutes(2);


        public DriverUpdateHelper(IRecorderEnvironment environment)
        {
            this.environment = environment ?? throw new ArgumentNullException(nameof(environment));

            // Hands the command to CommandProcessor with this instance as the response handler, so
            // the answer arrives in IResponseHandler.HandleResponse.
            commandDispatcher = command => CommandProcessor.ProcessAsync(command, RecorderCallContextInfo, this);
        }

        /// <summary>
        /// Lets the caller pick the retry delay and the dispatcher, so the loop can run without
        /// CommandProcessor. A null dispatcher throws here rather than at first use.
        /// </summary>
        internal DriverUpdateHelper(IRecorderEnvironment environment, TimeSpan retryUpdateAfter, Action<GetDriverUpdateChangesCommand> commandDispatcher)
        {
            this.environment = environment ?? throw new ArgumentNullException(nameof(environment));

            this.retryUpdateAfter = retryUpdateAfter;
            this.commandDispatcher = commandDispatcher ?? throw new ArgumentNullException(nameof(commandDispatcher));
        }

        /// <summary>
        /// Initiates a driver update if needed
        /// </summary>
        /// <param name="hardwareId">Hardware id for the hardware to update driver for</param>
        /// <param name="hardwareName">The name of the hardware</param>
        /// <param name="productId">The Hardware Product Id</param>
        public void GetChangesAndSendUpdateHardwareDriverCommandAsync(Guid hardwareId, string hardwareName, string productId)
        {
            var cmd = new GetDriverUpdateChangesCommand(hardwareId, hardwareName, productId);
            commandDispatcher(cmd);
        }

        private readonly Action<GetDriverUpdateChangesCommand> commandDispatcher;

        /// <summary>
        /// Second step of the loop: turns the required changes into a command, then either applies
        /// it locally or sends it to the server.
        /// </summary>
        private void SendUpdateHardwareDriverCommand(ConfigurationDatasetHolder.DriverUpdateChanges driverUpdateChanges)
        {
            var dto = new SystemConfigurationDto(driverUpdateChanges.RequiredChanges);
            var cmd = new UpdateHardwareDriverCommand(dto);

            // On a failover server the changes are applied only locally and treated as a success,
            // so there is no server round trip and no retry.
            if (RecorderConfig.FailoverServer.InstalledAsFailoverServer)
            {
                HandleUpdateHardwareSuccess(cmd, true);
            }
            else
            {
                // Incompatibility is detected either by this check or by the send throwing
                // ConfigurationIncompatibleException. Both cases lead to the same logging below.
                var compatible = CommunicationManager.IsConfigurationCompatible();
                if (compatible)
                {
                    try
                    {
                        // The outcome is reported later on this helper through
                        // IMessageManagerCallback.HandleResponse or HandleTimeout.
                        MessageManager.SendCommand(cmd, this, sendCommandTimeout);
                    }
                    catch (ConfigurationIncompatibleException)
                    {
                        compatible = false;
                    }
                }

                // Incompatibility is written to the recorder, system and engine logs, but
                // RetryUpdateAsync is not called, so this helper makes no further attempt for this
                // hardware.
                if (!compatible)
                {
                    var hwName = ConfigurationLookupProvider.FindHardwareDisplayName(driverUpdateChanges.HardwareId);
                    RecorderLogManager.AddLogEntry(LogEntryId.HardwareUpdateDriverNotPossible, hwName);
                    environment.AuditAndSystemLogger
                        .SystemLog(LogLevel.Error, LogEntryId.HardwareUpdateDriverNotPossible, environment.RecorderInfo.RecorderId, environment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.HardwareUpdateDriverNotPossible, hwName);
                    EngineLogger.LogWarning("Failed to send driver update changes to server because of incompatible communication protocols. HardwareId: {0}", driverUpdateChanges.HardwareId);
                }
            }
        }

        private void HandleUpdateHardwareSuccess(UpdateHardwareDriverCommand cmd, bool localOnly)
        {
            // LocalUpdateHardware is used for the failover case, where nothing reached the server.
            // None is used after the server has confirmed the change.
            var options = localOnly ? UpdateConfigurationDataSetOptions.LocalUpdateHardware : UpdateConfigurationDataSetOptions.None;

            // This cancels out our original change at the server, as the original change anyways will be sent back to us through the normal
            // config changed mechanism.  This also takes care of updating the actual driver software running in the recording server process,
            // as it will result in us deleting the existing driver configuration, and then starting it again.
            RecorderInfo.UpdateConfigurationDataSetFromDiffGram(cmd.SystemConfigurationDto.DataSet, options, new NullResponseSink(), RecorderCallContextInfo);

            // The name and id used for logging come from the first Hardware row. First throws if
            // that table is empty.
            var driverHw = (ConfigurationDataSet.HardwareRow)cmd.SystemConfigurationDto.DataSet.Hardware.First();

            RecorderLogManager.AddLogEntry(LogEntryId.HardwareUpdateDriverSuccess, driverHw.Name);
            environment.AuditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.HardwareUpdateDriverSuccess, environment.RecorderInfo.RecorderId, environment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.HardwareUpdateDriverSuccess, driverHw.Name);

            EngineLogger.LogInformation("The driver was successfully updated for hardware. Hardware id: {0}", driverHw.IDHardware);
        }

        #region Implementation of IResponseHandler

        /// <summary>
        /// Handles the answer to the first step. A response of any other type, or one whose Changes
        /// is null, ends the loop without logging or retry.
        /// </summary>
        void IResponseHandler.HandleResponse(CommandBase command, ResponseBase response)
        {
            if (response is GetDriverUpdateChangesResponse driverChangesResponse && driverChangesResponse.Changes != null)
            {
                // The name and product id for logging come from the original command, because the
                // response carries only the changes.
                var getDriverUpdateChangesCommand = command as GetDriverUpdateChangesCommand;

                RecorderLogManager.AddLogEntry(LogEntryId.HardwareUpdatingDriver, getDriverUpdateChangesCommand.HardwareName, getDriverUpdateChangesCommand.ProductId);
                environment.AuditAndSystemLogger
                    .SystemLog(LogLevel.Information, LogEntryId.HardwareUpdatingDriver, environment.RecorderInfo.RecorderId, environment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.HardwareUpdatingDriver, getDriverUpdateChangesCommand.HardwareName, getDriverUpdateChangesCommand.ProductId);
                EngineLogger.LogInformation("A new driver is installed for configured hardware, updating driver. Hardware: {0}; Hardware model: {1}", getDriverUpdateChangesCommand.HardwareId, getDriverUpdateChangesCommand.ProductId);

                SendUpdateHardwareDriverCommand(driverChangesResponse.Changes);
            }
        }

        #endregion

        #region IMessageManagerCallback

        /// <summary>
        /// Runs when sendCommandTimeout passes with no response. Only UpdateHardwareDriverCommand
        /// is sent with this callback, which is what the cast below relies on.
        /// </summary>
        void IMessageManagerCallback.HandleTimeout(CommandBase command)
        {
            var cmd = (UpdateHardwareDriverCommand)command;
            var driverHw = (ConfigurationDataSet.HardwareRow)cmd.SystemConfigurationDto.DataSet.Hardware.First();

            // The whole diffgram goes into the engine log so the failed change can be inspected
            // afterwards.
            var diffGram = cmd.SystemConfigurationDto.DataSet.ToDiffGramXml();

            RecorderLogManager.AddLogEntry(LogEntryId.HardwareUpdateDriverFailed, driverHw.Name);
            environment.AuditAndSystemLogger
                .SystemLog(LogLevel.Error, LogEntryId.HardwareUpdateDriverFailed, environment.RecorderInfo.RecorderId, environment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.HardwareUpdateDriverFailed, driverHw.Name);
            EngineLogger.LogError("Driver update failed. No response received within the specified timeout period. Hardware Id {0}; DiffGram:\r\n{1}", driverHw.IDHardware, diffGram);

            // Starts again from the changes request rather than resending this command, so the
            // retry uses whatever changes are current at that point.
            RetryUpdateAsync(new Guid(driverHw.IDHardware), driverHw.Name, driverHw.VendorProductID);
        }

        void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
        {
            var cmd = (UpdateHardwareDriverCommand)command;

            // Any response other than SuccessResponse counts as a failure and gets the same
            // logging and retry as a timeout.
            if (response is SuccessResponse)
            {
                HandleUpdateHardwareSuccess(cmd, false);
            }
            else
            {
                var driverHw = (ConfigurationDataSet.HardwareRow)cmd.SystemConfigurationDto.DataSet.Hardware.First();
                var diffGram = cmd.SystemConfigurationDto.DataSet.ToDiffGramXml();

                RecorderLogManager.AddLogEntry(LogEntryId.HardwareUpdateDriverFailed, driverHw.Name);
                environment.AuditAndSystemLogger
                    .SystemLog(LogLevel.Error, LogEntryId.HardwareUpdateDriverFailed, environment.RecorderInfo.RecorderId, environment.RecorderInfo.DisplayName, SourceType.Hardware, () => LogDefinitions.HardwareUpdateDriverFailed, driverHw.Name);
                EngineLogger.LogError("Driver update failed. Hardware Id {0}; Response: {1}; DiffGram:\r\n{2}", driverHw.IDHardware, response, diffGram);

                RetryUpdateAsync(new Guid(driverHw.IDHardware), driverHw.Name, driverHw.VendorProductID);
            }
        }

        /// <summary>
        /// Answers true for every command and response.
        /// </summary>
        bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Waits retryUpdateAfter (two minutes unless the internal constructor set another value),
        /// then calls GetChangesAndSendUpdateHardwareDriverCommandAsync again. Every failure
        /// schedules a new attempt, so a hardware item that keeps failing is retried until Dispose
        /// runs.
        /// </summary>
        private void RetryUpdateAsync(Guid hardwareId, string hardwareName, string productId)
        {
            // Wait some time and then retry the config change.  To handle the shutdown scenario, we don't start
            // sleeping if we are already deactivating.

            EngineLogger.LogWarning("Retrying update of hardware in {0} seconds. Hardware Id {1}", retryUpdateAfter.TotalSeconds, hardwareId);

            // The token is copied while the lock is held, so the background task never reads the
            // field that Dispose may set to null.
            CancellationToken cancellationToken;
            lock (cancellationTokenSourceSync)
            {
                // Null means Dispose has already run. The warning above is still logged, but
                // nothing is scheduled.
                if (cancellationTokenSource == null)
                {
                    return;
                }

                cancellationToken = cancellationTokenSource.Token;
            }

            Task.Run(async () =>
            {
                try
                {
                    // Cancelling the source makes this delay throw TaskCanceledException, which
                    // ends the retry before anything is dispatched.
                    await Task.Delay(retryUpdateAfter, cancellationToken);
                }
                catch (TaskCanceledException)
                {
                    return;
                }

                // This runs on a thread-pool thread, so the dispatch and the handlers that follow
                // may run at the same time as other updates.
                GetChangesAndSendUpdateHardwareDriverCommandAsync(hardwareId, hardwareName, productId);
            });
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancel runs first, outside the lock, so any retry waiting in Task.Delay wakes up
                // and returns. The source is then disposed and cleared under the lock, so
                // RetryUpdateAsync schedules nothing new.
                cancellationTokenSource.Cancel();
                lock (cancellationTokenSourceSync)
                {
                    cancellationTokenSource.Dispose();
                    cancellationTokenSource = null;
                }
            }
        }

        #endregion
    }
}
