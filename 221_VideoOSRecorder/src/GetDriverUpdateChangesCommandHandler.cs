/*
 * Answers a request for the configuration changes a driver update needs for one hardware item. It
 * reads that hardware's definition XML from the recorder's configuration dataset, computes the
 * required changes and sends them back as a GetDriverUpdateChangesResponse. Each recognised
 * failure type is recorded under its own log entry id and returned as an ExceptionResponse. An
 * OutOfMemoryException is rethrown. Any other exception reschedules the same command object
 * through the recorder's scheduler after five minutes, with its retry count raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Packaging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Management.Common.Logging;
using VideoOS.Recorder.Log;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    #region Command handler

    /// <summary>
    /// Command handler for GetDriverUpdateChangesCommand commands
    /// </summary>
    internal sealed class GetDriverUpdateChangesCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The recorder whose ConfigurationDatasetHolder, AuditAndSystemLogger, log id/name and
        /// Scheduler are used. Plain logging goes through the static Recorder.Instance instead.
        /// </summary>
        private readonly Recorder recorder;

        public GetDriverUpdateChangesCommandHandler(Recorder recorder)
        {
            this.recorder = recorder;
        }

        /// <summary>
        /// Returns this instance rather than a copy; the only state is the readonly recorder
        /// reference set in the constructor.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// On success or a recognised failure, exactly one response is added to responseSink. On a
        /// retryable failure nothing is added now; the rescheduled run gets the same sink and
        /// answers later. OutOfMemoryException leaves without a response.
        /// </summary>
        public void Execute(CommandBase command, Object state, IResponseSink responseSink)
        {
            var getUpdateChangesCommand = command as GetDriverUpdateChangesCommand;
            // The command type is checked before responseSink, so a wrong command type with a null
            // sink gives ArgumentException, not ArgumentNullException.
            if (getUpdateChangesCommand == null) throw new ArgumentException("Command/Command handler type mismatch", "command");
            if (responseSink == null) throw new ArgumentNullException("responseSink");

            Recorder.Instance.Logger.LogInformation("Processing GetDriverUpdateChangesCommand. HardwareId: {0}", getUpdateChangesCommand.HardwareId);
            // Every catch below returns, so the final AddResponse is reached only after both
            // lookups complete without throwing.
            ConfigurationDatasetHolder.DriverUpdateChanges updateChanges = null;

            try
            {
                string hardwareDefinitionXml;
                {
                    // Either this call or the next may throw. The first matching catch clause
                    // decides which log entry id is used and whether the command is retried.
                    hardwareDefinitionXml = recorder.ConfigurationDatasetHolder.FindHardwareDefinitionFromHardwareId(getUpdateChangesCommand.HardwareId);
                }

                updateChanges = recorder.ConfigurationDatasetHolder.GetRequiredDriverUpdateChanges(getUpdateChangesCommand.HardwareId, hardwareDefinitionXml);
            }
            catch (KeyNotFoundException exception)
            {
                // Recognised failures follow one pattern: the same entry id goes to the recorder
                // log manager and the system log, a detailed message goes to the logger, and the
                // exception is returned to the caller. There is no retry.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.HardwareErrorHardwareNotConfigured, getUpdateChangesCommand.HardwareName);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.HardwareErrorHardwareNotConfigured, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Hardware, () => LogDefinitions.HardwareErrorHardwareNotConfigured, getUpdateChangesCommand.HardwareName);
                Recorder.Instance.Logger.LogError("A hardware row is not found in the configuration for hardware that is being updated. Hardware id {0}", getUpdateChangesCommand.HardwareId);
                responseSink.AddResponse(new ExceptionResponse(exception));
                return;
            }
            catch (IncompatibleDefinitionException exception)
            {
                // Unlike the not-configured case, this entry also carries the ProductId, so the
                // model with the incompatible driver can be identified.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.HardwareIncompatibleDriverFound, getUpdateChangesCommand.HardwareName, getUpdateChangesCommand.ProductId);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.HardwareIncompatibleDriverFound, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Hardware, () => LogDefinitions.HardwareIncompatibleDriverFound, getUpdateChangesCommand.HardwareName, getUpdateChangesCommand.ProductId);
                Recorder.Instance.Logger.LogError("An updated driver is not compatible with already configured hardware. Hardware Id: {0}; Error: {1}", getUpdateChangesCommand.HardwareId, exception.Message);
                responseSink.AddResponse(new ExceptionResponse(exception));
                return;
            }
            catch (NoDefinitionChangesException exception)
            {
                // An update that changes nothing in the definition is logged at error level and
                // reported as an exception, not returned as an empty change set.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.HardwareUpdateNoDefinitionChanges, getUpdateChangesCommand.HardwareName);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.HardwareUpdateNoDefinitionChanges, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Hardware, () => LogDefinitions.HardwareUpdateNoDefinitionChanges, getUpdateChangesCommand.HardwareName);
                Recorder.Instance.Logger.LogError("The definition for the new driver was not different from the existing definition during a driver update. Hardware Id: {0}; Error: {1}", getUpdateChangesCommand.HardwareId, exception.Message);
                responseSink.AddResponse(new ExceptionResponse(exception));
                return;
            }
            catch (ConfigurationDatasetHolder.DriverNotFoundException exception)
            {
                // Logs the hardware name and ProductId so the missing driver's model appears in
                // the log entry.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.HardwareDriverNotFound, getUpdateChangesCommand.HardwareName, getUpdateChangesCommand.ProductId);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.HardwareDriverNotFound, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Hardware, () => LogDefinitions.HardwareDriverNotFound, getUpdateChangesCommand.HardwareName, getUpdateChangesCommand.ProductId);
                Recorder.Instance.Logger.LogError("Unable to find driver for configured hardware. Hardware Id: {0}; Hardware model: {1}", getUpdateChangesCommand.HardwareId, getUpdateChangesCommand.ProductId);
                responseSink.AddResponse(new ExceptionResponse(exception));
                return;
            }
            catch (ConfigurationDatasetHolder.InconsistentConfigurationException exception)
            {
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.InconsistentHardwareConfiguration, getUpdateChangesCommand.HardwareName, getUpdateChangesCommand.ProductId);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InconsistentHardwareConfiguration, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Hardware, () => LogDefinitions.InconsistentHardwareConfiguration, getUpdateChangesCommand.HardwareName, getUpdateChangesCommand.ProductId);
                Recorder.Instance.Logger.LogError("Inconsistencies were found in the configuration for hardware. Hardware Id: {0}; Hardware model: {1}", getUpdateChangesCommand.HardwareId, getUpdateChangesCommand.ProductId);
                responseSink.AddResponse(new ExceptionResponse(exception));
                return;
            }
            catch (InvalidConfigurationException exception)
            {
                // InvalidConfigurationException is always reported under the no-default-database
                // entry id.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.HardwareUpdateNoDefaultDatabase, getUpdateChangesCommand.HardwareName);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.HardwareUpdateNoDefaultDatabase, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Hardware, () => LogDefinitions.HardwareUpdateNoDefaultDatabase, getUpdateChangesCommand.HardwareName);
                Recorder.Instance.Logger.LogError("Unable to find default database for the recording server. Hardware Id: {0}", getUpdateChangesCommand.HardwareId);
                responseSink.AddResponse(new ExceptionResponse(exception));
                return;
            }
            // Unrecoverable exceptions
            catch (OutOfMemoryException)
            {
                // Rethrown with its original stack. It is excluded from the general handler below
                // so it is never retried or turned into a response.
                throw;
            }
            // Exceptions that can be recovered because of transient problems during network communication
            catch (Exception exception)
            {
                TimeSpan retryInterval = TimeSpan.FromMinutes(5); // interval to retry the operation.
                TimeSpan totalExpectedErrorTime = TimeSpan.FromHours(6); // Number of hours before error is persistent
                // 360 minutes / 5 minutes = 72 retries, the number of five-minute attempts
                // spanning the six-hour window.
                int retriesBeforeReportError = (int)(totalExpectedErrorTime.TotalMinutes / retryInterval.TotalMinutes);

                // Retries counts earlier failed runs of this command object. On the first failure
                // (0) the full exception is always logged.
                if (getUpdateChangesCommand.Retries > 0)
                {
                    // The full exception is logged only at each multiple of 72 retries (72, 144,
                    // …), about every six hours. For example, Retries 71 logs only the message and
                    // puts the details at debug level, while Retries 72 logs everything.
                    if (getUpdateChangesCommand.Retries % retriesBeforeReportError == 0)
                        Recorder.Instance.Logger.LogError("Unable to get driver update changes (Retries: {2}). Hardware Id: {0}; Hardware model: {1};\nException: {3}", getUpdateChangesCommand.HardwareId, getUpdateChangesCommand.ProductId, getUpdateChangesCommand.Retries, exception);
                    else
                    {
                        Recorder.Instance.Logger.LogError("Unable to get driver update changes (Retries: {2}). Hardware Id: {0}; Hardware model: {1};\nExceptionMessage: {3}", getUpdateChangesCommand.HardwareId, getUpdateChangesCommand.ProductId, getUpdateChangesCommand.Retries, exception.Message);
                        Recorder.Instance.Logger.LogDebug("Exception details: {0}", exception);
                    }
                }
                else
                {
                    Recorder.Instance.Logger.LogError("Unable to get driver update changes. Hardware Id: {0}; Hardware model: {1}\nException: {2}", getUpdateChangesCommand.HardwareId, getUpdateChangesCommand.ProductId, exception);
                }
                // Use the scheduler to retry the command with a delay
                ++getUpdateChangesCommand.Retries;
                // The same command instance is wrapped, so the incremented Retries carries into
                // the next run. Passing the original responseSink lets the eventual response reach
                // the first caller. The retry runs asynchronously after retryInterval.
                recorder.Scheduler.ScheduleTask(new ScheduledCommand(getUpdateChangesCommand) { ResponseSink = responseSink, ExecuteAsync = true }, retryInterval);
                // No response is added on this path; the scheduled retry is responsible for
                // answering.
                return;
            }

            // Reached only on success; wraps the changes computed by
            // GetRequiredDriverUpdateChanges.
            responseSink.AddResponse(new GetDriverUpdateChangesResponse(updateChanges));
        }
    }

    #endregion Command handler
}
