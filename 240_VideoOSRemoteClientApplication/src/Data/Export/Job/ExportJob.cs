/*
 * Runs one export from start to finish. It prepares a working directory and plugin exporters,
 * builds one export task per selected format, and lets plugins contribute files, settings and
 * properties. It can then merge clips, burn the result to optical media and copy files out of a
 * temporary folder before settling on a final state. DoInitialize must run before StartJob, which
 * goes through the stages in a fixed order and checks the inherited _isCancelled flag between
 * them, raising ExportCanceledException to leave early. Every stage writes messages into the
 * result collections of _exportJobData, and UpdateState turns their message levels into the final
 * state. State and ProgressText changes both raise ExportStateChanged, and the job listens to that
 * event itself to stop its stopwatch and send completion telemetry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.Offline;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.Platform;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport;
using Recorder = VideoOS.RemoteClient.OpticalMediaRecorder.Recorder;
using IFileMappingExporter = VideoOS.RemoteClient.Application.Common.Plugin.IFileMappingExporter;

namespace VideoOS.RemoteClient.Application.Data.Export.Job
{
    /// <summary>
    /// This is the central object in the export system. The export job holds all information about an export,
    /// and is responsible for control of the export process.
    /// </summary>
    public class ExportJob : ExportJobBase, IJob
    {
        /// <summary>
        /// Logger with the "Client" category, used for all diagnostic output of the job, including
        /// the per-plugin failures that are swallowed so the export can continue.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Copies the finished export from a temporary working path to the selected path. Its
        /// Progress value is reported by GetProgress with weight 10 whenever
        /// ExportingToTemporaryLocation is set.
        /// </summary>
        private ExportCopier _exportCopier = new ExportCopier();

        /// <summary>
        /// Structured log template with three placeholders: the exporter's type name, the method
        /// that failed and the exception message. The plugin notification loops share it, so one
        /// failing plugin is logged and the remaining plugins are still called.
        /// </summary>
        private const string IDataExporterDebugMsg = "IDataExporter ('{ExportType}') failed calling {MethodAlias}. Message: {ExceptionMessage}";

        /// <summary>
        /// Set from the recorder's progress events in Recorder_WriteProgress; GetProgress
        /// multiplies it by 100 before weighting it.
        /// </summary>
        private double _opticalMediaWritingProgress = 0;
        /// <summary>
        /// Merge progress as a fraction, e.g. a reported 45 becomes 0.45; GetProgress multiplies it
        /// back by 100.
        /// </summary>
        private double _progressMediaMerger = 0;
        /// <summary>
        /// Non-null only while WriteToOpticalMedia has a recorder attached, so StopJob can cancel a
        /// write in progress; the finally block there resets it.
        /// </summary>
        private Recorder _currentOpticalMediaRecorder = null;
        /// <summary>
        /// Created in StartJob after InitializeJob, so it is still null if the job is stopped or
        /// fails earlier; StopJob and the finally block in StartJob check for that.
        /// </summary>
        private AuditExportLogging _auditLogger;
        private string _progressText = "";
        /// <summary>
        /// Changed only through AssignExportStateAndFireStateChangedEvent, so every state change
        /// raises ExportStateChanged.
        /// </summary>
        private ExportStates _exportState = ExportStates.NotStarted;
        /// <summary>
        /// Non-null only while the merge runs in StartJob, which lets OnExportJobCancelled cancel
        /// it; it is cleared right after DoWork returns.
        /// </summary>
        private MergeMediaExporter _mergeMediaTask;
        /// <summary>
        /// Set just before plugins receive ExportStarting. The cancel, fail and complete
        /// notifications check it, so plugins are told the export ended only if they were told it
        /// started.
        /// </summary>
        private bool _pluginsStarted;

        /// <summary>
        /// Started at the top of StartJob and stopped by ExportJob_ExportStateChanged when a final
        /// state is reached; its elapsed time goes into the "Export finished" telemetry.
        /// </summary>
        private Stopwatch _jobRunTime = new Stopwatch();

        /// <summary>
        /// Factory for creating the necessary export tasks used by the job.
        /// </summary>
        private ExportCreator _exporterFactory;

        /// <summary>
        /// New for each job instance. It is stored as TelemetryJobId so the start and finish
        /// telemetry events of one job carry the same id.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// The base constructor receives the export data and controller manager; the two
        /// subscriptions below connect the job to its own events.
        /// </summary>
        public ExportJob([NotNull] IExportData exportData, [NotNull] IControllerManager controllerManager)
            : base(exportData, controllerManager)
        {
            // Subscribed here, before any outside listener can attach, so this handler runs first
            // whenever the state changes.
            ExportStateChanged += ExportJob_ExportStateChanged;
            // Cancellation of the job also cancels a merge that is in progress.
            Cancelled += OnExportJobCancelled;
        }

        /// <summary>
        /// ExportStateChanged is sent when the state changes, either when the export goes from Preparing to Exporting, or
        /// when it is completed
        /// </summary>
        public event EventHandler ExportStateChanged;

        /// <summary>
        /// The name of the export job, should be a translated text during export
        /// </summary>
        public string ExportName => _exportJobData.ExportData.ExportName;

        /// <summary>
        /// The current state of the export job
        /// </summary>
        public ExportStates ExportState => _exportState;

        /// <summary>
        /// A string describing the current job state, including error messages
        /// </summary>
        public string ProgressText
        {
            get
            {
                return _progressText;
            }

            // The event fires only when the text really changes. The optical media loop assigns
            // the same prompt about once a second, and those repeats raise nothing through this
            // setter.
            private set
            {
                if (_progressText != value)
                {
                    _progressText = value;
                    FireStateChangedEvent();
                }
            }
        }

        /// <summary>
        /// Always true, whatever the job's state.
        /// </summary>
        public bool PreventsApplicationRestart => true;

        /// <summary>
        /// An object with all source data needed to describe what was exported, and where
        /// </summary>
        public ExportDetails ExportDetails
        {
            get
            {
                // A new object is built on every read, so callers get a snapshot of the state and
                // location at that moment.
                var result = new ExportDetails();

                result.ExportData = _exportJobData.ExportData;
                result.ExportState = _exportState;
                result.ExportResults = _exportJobData;

                // A folder export takes precedence, so when both targets are set the reported
                // location is the selected folder, even if the work was done in a temporary
                // directory.
                if (_exportJobData.ExportData.ExportToPath)
                {
                    result.ExportLocation = _exportJobData.ExportData.SelectedExportPath;
                }
                else if (_exportJobData.ExportData.ExportToOptics)
                {
                    // The drive letter gets the volume separator and then the directory separator
                    // appended, so on Windows "E" becomes "E:\".
                    result.ExportLocation = _exportJobData.ExportData.OpticalRecorderDriveLetter;

                    // Make the path become similar to c:\ instead of just c:
                    result.ExportLocation = result.ExportLocation + Path.VolumeSeparatorChar;
                    result.ExportLocation = result.ExportLocation + Path.DirectorySeparatorChar;
                }

                return result;
            }
        }

        /// <summary>
        /// Used to create a client message for the ClientController
        /// </summary>
        /// <returns>A client message for the ExportJob</returns>
        public ClientMessage CreateClientMessage()
        {
            // Wraps this job so the client controller can pass it on as a message.
            return new ExportClientMessage(this);
        }

        /// <summary>
        /// Changes the export state and fires a state changed event if the state has changed
        /// </summary>
        /// <param name="exportState">The new export state</param>
        private void AssignExportStateAndFireStateChangedEvent(ExportStates exportState)
        {
            // Assigns and fires on every call, even when the state does not change; repeated
            // Waiting prompts during optical writing therefore raise the event each time.
            _exportState = exportState;

            FireStateChangedEvent();
        }

        /// <summary>
        /// Fires a state changed event if some listeners are attached to the event
        /// </summary>
        private void FireStateChangedEvent()
        {
            // With no subscribers the null-conditional call does nothing. The job subscribes
            // itself in the constructor, so the invocation list is normally not empty.
            ExportStateChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Stops the run time measurement and sends telemetry when the job has ended
        /// </summary>
        private void ExportJob_ExportStateChanged(object sender, EventArgs e)
        {
            // Only the four final states stop the stopwatch and send the "Export finished" event;
            // Preparing, Exporting, Cancelling, Waiting and Merging pass through.
            switch (ExportState)
            {
                case ExportStates.Cancelled:
                case ExportStates.Completed:
                case ExportStates.CompletedWithErrors:
                case ExportStates.Failed:
                    {
                        _jobRunTime.Stop();
                        SendExportTelemetryOnComplete();
                        break;
                    }
            }
        }

        private void MergeMedia_UiProgressUpdated(int value)
        {
            // The merger reports whole percentages; dividing by 100.0 keeps the fraction, e.g. 37
            // gives 0.37 and not 0 as integer division would.
            _progressMediaMerger = value / 100.0;
        }

        private void MergeMedia_UiProgressBarState(MergeState state)
        {
        }

        /// <summary>
        /// Initialization of export job. The data part. Pick up all data selected for the export.
        /// Right now all data actually exists in the export data.. But could come from many differnt plug-ins or configuration system
        /// </summary>
        protected override void DoInitialize()
        {
            // The plugins are created only if the working directory exists. Either failure leaves
            // an error in the result collection and puts the job straight into Failed.
            var result = CreateWorkingDirectory();

            if (result)
            {
                result = CreateExporterPlugins(_exportJobData);
            }

            if (result)
            {
                // NotStarted with the queued text means the job is ready and waiting for StartJob.
                ProgressText = resources.Strings.ExportJobQueued;
                AssignExportStateAndFireStateChangedEvent(ExportStates.NotStarted);

                _logger.LogInformation("Export job created.");
            }
            else
            {
                _logger.LogInformation("Export job failed.");

                ProgressText = resources.Strings.ExportJobFailed;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Failed);
            }
        }

        /// <summary>
        /// Create working directory to export to.
        /// </summary>
        /// <returns>True if successful, false if failed</returns>
        private bool CreateWorkingDirectory()
        {
            try
            {
                // CreateWorkingPath may throw while creating or inspecting directories; any
                // exception becomes a false result plus a user-visible error message.
                _exportJobData.WorkingPath = CreateWorkingPath();
                return true;
            }
            catch (Exception x)
            {
                // The null check keeps the error path itself from throwing when the job data is
                // missing.
                if (_exportJobData != null)
                {
                    _exportJobData.DeviceIndependentExportResultCollection.Add(resources.Strings.ExportCouldNotCreateDirectory, MessageLevel.Error);
                }

                _logger.LogInformation("ExportJob: CreateWorkingPath failed. {Exception}", BuildLogMessageFromException(x));
            }

            return false;
        }

        /// <summary>
        /// After initialize (defining the export) this method does the export
        /// </summary>
        protected override void StartJob()
        {
            try
            {
                // The stopwatch starts before Preparing, so the reported duration includes
                // preparation, plugin work, merging, disc writing and copying.
                _jobRunTime.Start();
                ProgressText = resources.Strings.ExportJobPreparing;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Preparing);

                // Besides sending the start event, this stores the job id that the completion
                // telemetry sends later.
                this.SendExportTelemetryOnStart();
                InitializeJob();

                // The audit logger starts only after InitializeJob. Its "started" entry is written
                // after the switch to Exporting, which matches StopJob logging an audit
                // cancellation only from Exporting onward.
                _auditLogger = new AuditExportLogging(_controllerManager);
                _auditLogger.Initialize(_exportJobData);

                ProgressText = resources.Strings.ExportJobExporting;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Exporting);

                _auditLogger.LogExportStarted();

                // Each checkpoint throws ExportCanceledException, which the catch below turns into
                // the Cancelled state through UpdateState. Cancellation takes effect only between
                // stages, apart from the merge and the recorder, which are cancelled directly.
                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                // The tasks are created before plugins start; the player task receives the file
                // mapping exporters collected during initialization.
                CreateTasks(_exportJobData);

                // Plugins are told the export is starting before the tasks run, and their data
                // directory is created first when needed.
                StartDataExporterPlugins();

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                RunTasks();

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                WaitForPlugins();

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                // Plugin error messages are added to the results here, before the final state is
                // computed, and each plugin receives a result code derived from all messages so
                // far.
                CompleteDataExporterPlugins();

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                // The merged custom settings and export properties are needed only for the project
                // file below.
                CollectPluginData(out var pluginCustomSettingsUser, out var pluginCustomSettingsGlobal, out var pluginExportProperties);

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                if (_exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable)
                {
                    // The export manager's own properties are stored under ExportPropertiesId,
                    // overwriting any plugin entry with the same id.
                    pluginExportProperties[ExportManager.ExportPropertiesId] = ExportManager.CreatePropertiesForProjectFile(_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport);

                    ProjectFileCreator.CreateProjectFile(_exportJobData, pluginExportProperties, pluginCustomSettingsUser, pluginCustomSettingsGlobal, _controllerManager);
                }

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                if (_exportJobData.ExportData.VideoClipMergedFormatIncludedAndAvailable)
                {
                    // The merge runs after every task and plugin has finished, since it works on
                    // what they exported.
                    _mergeMediaTask = new MergeMediaExporter(_exportJobData);

                    // The handlers are attached only for the duration of DoWork, and the field is
                    // cleared afterwards, so a later cancellation no longer reaches this merger.
                    _mergeMediaTask.UiProgressBarState += MergeMedia_UiProgressBarState;
                    _mergeMediaTask.UiProgressUpdated += MergeMedia_UiProgressUpdated;

                    ProgressText = resources.Strings.ExportJobMerging;
                    AssignExportStateAndFireStateChangedEvent(ExportStates.Merging);

                    _mergeMediaTask.DoWork();

                    _mergeMediaTask.UiProgressBarState -= MergeMedia_UiProgressBarState;
                    _mergeMediaTask.UiProgressUpdated -= MergeMedia_UiProgressUpdated;
                    _mergeMediaTask = null;
                }

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                if (_exportJobData.ExportData.ExportToOptics)
                {
                    var excludePaths = new List<string>();

                    // The player client folder under the MeltaLio files directory is excluded from
                    // what is burned to the disc.
                    excludePaths.Add(Path.Combine(_exportJobData.ExportMeltaLioFilesDirectory, Managers.Offline.ViewerBuilder.ViewerConstants.ClientFolderName));

                    if (_isCancelled)
                    {
                        throw new ExportCanceledException();
                    }

                    // This blocks until the disc is written, the write gives up or the job is
                    // cancelled. It throws ExportFailedException when the disc was the only target
                    // and writing fails.
                    WriteToOpticalMedia(_exportJobData.WorkingPath, excludePaths);
                }

                if (_isCancelled)
                {
                    throw new ExportCanceledException();
                }

                // A temporary location is used only when CreateWorkingPath created one. For
                // example, a folder export to a removable drive combined with a disc export is
                // built in a temporary folder, burned, and then copied to the selected folder
                // here.
                if (ExportingToTemporaryLocation)
                {
                    try
                    {
                        var selectedPath = _exportJobData.ExportData.SelectedExportPath;

                        // The copy is skipped when the working path already is the selected path,
                        // or when there is no folder target, as in a disc-only export.
                        if (!_exportJobData.WorkingPath.Equals(selectedPath) && _exportJobData.ExportData.ExportToPath)
                        {
                            var excludePaths = new List<string>();

                            if (_exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable)
                            {
                                if (_exportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                                {
                                    if (!string.IsNullOrWhiteSpace(_exportJobData.ExportMeltaLioFilesDirectory))
                                    {
                                        // The player's destination folder is left out of the copy
                                        // when the player is included.
                                        excludePaths.Add(Path.Combine(_exportJobData.ExportMeltaLioFilesDirectory, Managers.Offline.ViewerBuilder.ViewerConstants.DestinationFolderName));
                                    }
                                }
                            }

                            _exportCopier.CopyFiles(_exportJobData.WorkingPath, selectedPath, excludePaths.ToArray());
                        }
                    }
                    catch (Exception x)
                    {
                        _exportJobData.DeviceIndependentExportResultCollection.Add(resources.Strings.ExportCopyError, MessageLevel.Error);
                        _logger.LogDebug("ExportJob - could not copy files to selected path. Message: {Exception}", x.Message);
                    }
                }

                // Normal completion: the final state comes from the collected messages, or is
                // Cancelled if a stop arrived after the last checkpoint.
                UpdateState();
            }
            catch (Exception x)
            {
                StopTimer();

                // Cancellation is not an error, so no failure message is added and plugins are not
                // told the export failed; StopJob has already notified them.
                if (x is ExportCanceledException)
                {
                    // The export has been cancelled. Just update the state
                    UpdateState();
                }
                else
                {
                    // An ExportFailedException is raised only after its cause was recorded, e.g.
                    // by WriteToOpticalMediaFailed, so only other exceptions add the generic
                    // unknown-error message.
                    if (!(x is ExportFailedException))
                    {
                        _exportJobData.DeviceIndependentExportResultCollection.Add(resources.Strings.ExportJobUnknownError, MessageLevel.Error);
                    }

                    ProgressText = resources.Strings.ExportJobFailed;
                    AssignExportStateAndFireStateChangedEvent(ExportStates.Failed);

                    _logger.LogError("{Exception}", BuildLogMessageFromException(x));
                    // Plugins hear about the failure only if they were started.
                    FailedDataExporterPlugins();
                }
                // Cleanup failures are swallowed so that they cannot replace the state already
                // reported. This call removes WorkingPath only when it is a temporary directory.
                try
                {
                    if (ExportingToTemporaryLocation)
                    {
                        SourceFilesHandler.RemoveTemporaryDirectory(_exportJobData.WorkingPath);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                try
                {
                    // Runs on every exit path, including success, so the temporary working
                    // directory is gone after its contents have been copied or burned. Removal
                    // errors are ignored so they cannot hide the outcome.
                    if (ExportingToTemporaryLocation)
                    {
                        SourceFilesHandler.RemoveTemporaryDirectory(_exportJobData.WorkingPath);
                    }
                }
                catch
                {
                }
                StopTimer();

                try
                {
                    if (_auditLogger != null)
                    {
                        // The ExportDetails snapshot taken here carries the final state, so the
                        // audit entry records how the export ended.
                        _auditLogger.LogExportComplete(ExportDetails);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError("Could not create complete audit logging. Message: {ExceptionMessage}", e.Message);
                }

                _logger.LogInformation("Export job '{ExportName}' ended.", this._exportJobData.ExportData.ExportName);

                //Dereference export factory after export only when it is correctly created
                try
                {
                    _exporterFactory?.Dispose();
                    _exporterFactory = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Make sure all resources are released when the export is cancelled
        /// </summary>
        /// <param name="sender">The pbject that sends the event</param>
        /// <param name="e">Empty EventArgs</param>
        private void OnExportJobCancelled(object sender, EventArgs e)
        {
            // Does nothing unless the merge is running at the moment of cancellation.
            _mergeMediaTask?.Cancel();
        }


        /// <summary>
        /// True when the export is written to a temporary folder, and the files are copied
        /// to the selected location afterwards
        /// </summary>
        private bool ExportingToTemporaryLocation { get; set; } = false;

        /// <summary>
        /// Logged when a later plugin reuses a settings id; CollectPluginData keeps the first
        /// plugin's value and drops the duplicate.
        /// </summary>
        private void LogCustomSettingsCollision(ICustomSettingsExporterPlugin customSettingsExporter, Guid settingId)
        {
            _logger.LogError("ExportDatabaseForm: Multiple plugins define custom settings with identical settings-id. Custom settings with id {CustomSettingsExporter} from {SettingId} has been ignored", customSettingsExporter.GetType().Name, settingId);
        }

        /// <summary>
        /// Update the state of the export job, sets the state to canceled, error or done depending on which functions have been called
        /// </summary>
        private void UpdateState()
        {
            // Cancellation takes precedence over any collected messages, including errors.
            if (_isCancelled)
            {
                ProgressText = resources.Strings.ExportJobCancelled;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Cancelled);
            }
            else
            {
                MessageLevel overallLevel;
                MessageLevel worstLevel;

                // Both levels come from the collected export results. Info and ImportantInfo give
                // Completed and Warning gives CompletedWithErrors. Error gives Failed only when
                // the worst level is also Error, otherwise CompletedWithErrors. Any other level
                // leaves the state as it was.
                GetMessageLevel(out overallLevel, out worstLevel);

                switch (overallLevel)
                {
                    case MessageLevel.Info:
                    case MessageLevel.ImportantInfo:
                        {
                            ProgressText = resources.Strings.ExportJobDone;
                            AssignExportStateAndFireStateChangedEvent(ExportStates.Completed);
                        }
                        break;

                    case MessageLevel.Warning:
                        {
                            ProgressText = resources.Strings.ExportJobDoneWithErrors;
                            AssignExportStateAndFireStateChangedEvent(ExportStates.CompletedWithErrors);
                        }
                        break;

                    case MessageLevel.Error:
                        {
                            // For example, an overall Error whose worst level is Warning ends as
                            // CompletedWithErrors, while Error for both ends as Failed.
                            if (worstLevel == MessageLevel.Error)
                            {
                                // Complete failure if no data could be exported
                                ProgressText = resources.Strings.ExportJobFailed;
                                AssignExportStateAndFireStateChangedEvent(ExportStates.Failed);
                            }
                            else
                            {
                                ProgressText = resources.Strings.ExportJobDoneWithErrors;
                                AssignExportStateAndFireStateChangedEvent(ExportStates.CompletedWithErrors);
                            }
                        }
                        break;
                }
            }
        }

        private void CollectPluginData(out Dictionary<Guid, CustomSettingData> pluginCustomSettingsUser,
            out Dictionary<Guid, CustomSettingData> pluginCustomSettingsGlobal, out Dictionary<Guid, ExportProperties> pluginExportProperties)
        {
            // Fresh dictionaries on every call; a plugin that returns null settings or properties
            // contributes nothing.
            pluginCustomSettingsUser = new Dictionary<Guid, CustomSettingData>();
            pluginCustomSettingsGlobal = new Dictionary<Guid, CustomSettingData>();
            pluginExportProperties = new Dictionary<Guid, ExportProperties>();

            foreach (var plugin in _pluginCustomSettingsExporters)
            {
                // Only custom settings exporters marked for inclusion contribute. Plugins are
                // visited in registration order, so the first plugin to define an id keeps it.
                if (plugin.IncludeInExport)
                {
                    var pluginCustomSettingsUserTemp = plugin.GetCustomSettingDataUser;

                    if (pluginCustomSettingsUserTemp != null)
                    {
                        foreach (var id in pluginCustomSettingsUserTemp.Keys)
                        {
                            if (pluginCustomSettingsUser.ContainsKey(id))
                            {
                                LogCustomSettingsCollision(plugin, id);
                            }
                            else
                            {
                                pluginCustomSettingsUser.Add(id, pluginCustomSettingsUserTemp[id]);
                            }
                        }
                    }

                    var pluginCustomSettingsGlobalTemp = plugin.GetCustomSettingDataGlobal;

                    if (pluginCustomSettingsGlobalTemp != null)
                    {
                        foreach (var id in pluginCustomSettingsGlobalTemp.Keys)
                        {
                            if (pluginCustomSettingsGlobal.ContainsKey(id))
                            {
                                LogCustomSettingsCollision(plugin, id);
                            }
                            else
                            {
                                pluginCustomSettingsGlobal.Add(id, pluginCustomSettingsGlobalTemp[id]);
                            }
                        }
                    }
                }
            }

            // Export properties come from every data exporter. When two use the same id, the later
            // property is applied onto the first entry through SetProperty instead of replacing
            // it.
            foreach (var exporter in _pluginDataExporters)
            {
                var exportProperties = exporter.ExportProperties;

                if (exportProperties != null)
                {
                    foreach (var exportProperty in exportProperties)
                    {
                        if (pluginExportProperties.ContainsKey(exportProperty.Id))
                        {
                            pluginExportProperties[exportProperty.Id].ExportProperty.SetProperty(exportProperty.ExportProperty);
                        }
                        else
                        {
                            pluginExportProperties.Add(exportProperty.Id, exportProperty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Polls the recorder until the write completes, gives up, or the job is cancelled. Each
        /// pass acts at most once per second: it reads the media state, writes again if the media
        /// looks usable, and otherwise shows a prompt and moves to Waiting.
        /// </summary>
        private void WriteToOpticalMedia(string temporaryPath, List<string> excludePaths)
        {
            // Records whether the progress handler was attached, so the finally block detaches it
            // only in that case.
            var hookUpEvents = false;
            var shouldRun = true;

            Recorder recorder = null;

            try
            {
                var manager = _controllerManager.ApplicationController.OpticalMediaRecorderManager;
                var settings = CreateOpticalMediaRecorderSettings(temporaryPath, excludePaths);
                // A missing recorder for the selected drive letter is a write failure, which ends
                // the job unless the export also goes to a folder.
                recorder = manager.FindRecorderByDriveLetter(_exportJobData.ExportData.OpticalRecorderDriveLetter);

                if (recorder != null)
                {
                    _currentOpticalMediaRecorder = recorder;

                    recorder.WriteProgressChanged += Recorder_WriteProgress;
                    hookUpEvents = true;

                    ProgressText = resources.Strings.ExportJobPreparingToWriteToOpticalMedia;

                    // Starts as the enum's default value; RetryWritingToOpticalMedia compares the
                    // previous result only with InsufficientSpaceOnMedia.
                    var result = default(WriteResult);

                    MediaInfo previousMediaINfo = null;

                    // MinValue makes the first pass run immediately; later passes wait until the
                    // timestamp set below has passed.
                    var pauseLogging = DateTime.MinValue;

                    do
                    {
                        if (DateTime.UtcNow > pauseLogging)
                        {
                            var currentMediaInfo = recorder.GetMediaInfo();

                            // After a write fails for lack of space, the write is retried only on
                            // media with more free bytes than before, so the same full disc is not
                            // written again.
                            if (RetryWritingToOpticalMedia(currentMediaInfo, previousMediaINfo, result))
                            {
                                result = recorder.Write(settings);

                                DisplayWriteResult(settings, result);

                                // The loop stops after DataIsSmallerThanMedia,
                                // DataIsSavedWithoutDirectoryStructure or UnhandledError; for
                                // every other result it keeps waiting for media or for
                                // cancellation.
                                shouldRun = ContinueWaitingForMedia(result);
                            }
                            else
                            {
                                // Media absent, unsupported or unchanged: only the prompt is
                                // updated and the loop keeps polling.
                                DisplayMediaInfoResult(currentMediaInfo);
                            }

                            // Don't write to log too often
                            pauseLogging = DateTime.UtcNow.AddSeconds(1.0);

                            // Kept for the next pass so the free space of the newly inserted media
                            // can be compared with the old one.
                            previousMediaINfo = currentMediaInfo;
                        }
                    }
                    while (shouldRun && !_isCancelled);
                }
                else
                {
                    WriteToOpticalMediaFailed(resources.Strings.ExportjobWritingToOpticalMediaFailed);
                }
            }
            finally
            {
                // Detaching the handler and clearing the field stops late progress events from
                // changing this job's text and keeps StopJob from cancelling a recorder the job no
                // longer uses.
                if (recorder != null && hookUpEvents)
                {
                    recorder.WriteProgressChanged -= Recorder_WriteProgress;
                    _currentOpticalMediaRecorder = null;
                }
            }
        }

        /// <summary>
        /// Determines how long time to wait when no media is present or not supported
        /// </summary>
        /// <param name="currentMediaInfo">The current media info is </param>
        /// <param name="previousMediaInfo">Information about the media on previous try</param>
        /// <param name="previousResult">The result of the previous try</param>
        /// <returns>True if a new try at writing should be made, false if it should still just display a message</returns>
        private static bool RetryWritingToOpticalMedia(MediaInfo currentMediaInfo, MediaInfo previousMediaInfo, WriteResult previousResult)
        {
            // Example: the last write reported InsufficientSpaceOnMedia on a disc with 700 MB
            // free; if the drive still reports 700 MB, no retry is made, and a supported disc with
            // 4.7 GB free triggers one. Without a previous space failure, present and supported
            // media is enough.
            var mediaIsPresent = currentMediaInfo.MediaIsPresent && currentMediaInfo.MediaIsSupported;

            if (previousResult == WriteResult.InsufficientSpaceOnMedia)
            {
                if (previousMediaInfo == null)
                {
                    return mediaIsPresent;
                }
                else
                {
                    return mediaIsPresent && currentMediaInfo.FreeBytes > previousMediaInfo.FreeBytes;
                }
            }
            else
            {
                return mediaIsPresent;
            }
        }

        /// <summary>
        /// Only these three results end the wait; all others, including Canceled, let the loop
        /// continue until the job's own cancellation flag stops it.
        /// </summary>
        private static bool ContinueWaitingForMedia(WriteResult writeResult)
        {
            if (writeResult == WriteResult.DataIsSmallerThanMedia)
            {
                return false;
            }
            if (writeResult == WriteResult.DataIsSavedWithoutDirectoryStructure)
            {
                return false;
            }
            if (writeResult == WriteResult.UnhandledError)
            {
                return false;
            }

            return true;
        }

        private void WriteToOpticalMediaFailed(string error)
        {
            // The error is always recorded. The exception follows only when there is no folder
            // target; with a folder target the job continues and its final state reflects the
            // error.
            _exportJobData.DeviceIndependentExportResultCollection.Add(error, MessageLevel.Error);

            if (!_exportJobData.ExportData.ExportToPath)
            {
                throw new ExportFailedException("Writing to disc failed.");
            }
        }

        private void DisplayMediaInfoResult(MediaInfo mediaInfo)
        {
            // After cancellation no Waiting prompt is shown, so the Cancelling state is not
            // replaced.
            if (_isCancelled)
            {
                return;
            }

            var message = string.Empty;

            // The blank-media check below runs last and wins. For example, media that is absent in
            // an unknown state ends with the blank-media prompt; present, blank but unsupported
            // media keeps the valid-media prompt.
            if (mediaInfo.MediaStateIsUnknown || !mediaInfo.MediaIsSupported)
            {
                message = resources.Strings.ExportJobPleaseInsertValidMedia;
            }

            if (!mediaInfo.MediaIsBlank || !mediaInfo.MediaIsPresent)
            {
                message = resources.Strings.ExportJobPleaseInsertBlankMedia;
            }

            // No prompt means the media looks usable, and the state is left unchanged.
            if (!string.IsNullOrWhiteSpace(message))
            {
                ProgressText = message;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Waiting);
            }
        }

        /// <summary>
        /// Displays or saves information about the result of trying to write to optical media
        /// </summary>
        /// <param name="writeSettings">The original write settings</param>
        /// <param name="result">The result from the write operation</param>
        /// <returns>True if the process should continue to wait for something to happen, false if the whole process should be cancelled</returns>
        private bool DisplayWriteResult(WriteSettings writeSettings, WriteResult result)
        {
            if (_isCancelled)
            {
                return false;
            }

            var shouldRun = true;

            // Space, validity and blank-media problems show a prompt and move to Waiting. Invalid
            // volume names and source paths are only logged. Prepared or size-ok results keep the
            // preparing text, and finished or cancelled results change nothing here.
            switch (result)
            {
                case WriteResult.InsufficientSpaceOnMedia:
                    {
                        ProgressText = resources.Strings.ExportJobPleaseInsertLargerMedia;
                        AssignExportStateAndFireStateChangedEvent(ExportStates.Waiting);
                        break;
                    }

                case WriteResult.InvalidMedia:
                    {
                        ProgressText = resources.Strings.ExportJobPleaseInsertValidMedia;
                        AssignExportStateAndFireStateChangedEvent(ExportStates.Waiting);
                        break;
                    }

                case WriteResult.NoMediaInRecorder:
                    {
                        ProgressText = resources.Strings.ExportJobPleaseInsertBlankMedia;
                        AssignExportStateAndFireStateChangedEvent(ExportStates.Waiting);
                        break;
                    }

                case WriteResult.MediaIsNotBlank:
                    {
                        // The settings from CreateOpticalMediaRecorderSettings always require
                        // blank media, so this branch normally shows the blank-media prompt.
                        if (writeSettings.RequireBlankMedia)
                        {
                            ProgressText = resources.Strings.ExportJobPleaseInsertBlankMedia;
                        }
                        else
                        {
                            ProgressText = resources.Strings.ExportJobPleaseInsertMedia;
                        }
                        AssignExportStateAndFireStateChangedEvent(ExportStates.Waiting);
                        break;
                    }

                case WriteResult.InvalidVolumeName:
                    {
                        _logger.LogWarning("ExportJob - writing to optical failed with InvalidVolumeName");
                        break;
                    }

                case WriteResult.InvalidSourcePath:
                    {
                        _logger.LogWarning("ExportJob - writing to optical failed with InvalidSourcePath");
                        break;
                    }

                case WriteResult.MediaSizeOk:
                case WriteResult.MediaPreparedButWritingIsSkipped:
                    {
                        ProgressText = resources.Strings.ExportJobPreparingToWriteToOpticalMedia;
                        break;
                    }

                case WriteResult.DataIsSmallerThanMedia:
                case WriteResult.DataIsSavedWithoutDirectoryStructure:
                case WriteResult.Canceled:
                    {
                        break;
                    }

                // Unhandled and unlisted results record the failure. With no folder target
                // WriteToOpticalMediaFailed throws, so the warning below is logged only when the
                // export also goes to a folder.
                case WriteResult.UnhandledError:
                default:
                    {
                        WriteToOpticalMediaFailed(resources.Strings.ExportjobWritingToOpticalMediaFailed);
                        _logger.LogWarning("ExportJob - writing to optical failed with UnhandledError");
                        break;
                    }
            }

            return shouldRun;
        }

        private void Recorder_WriteProgress(object sender, WriteProgressChangedEventArgs e)
        {
            // The text switches between writing and verifying as the recorder reports its action,
            // and the progress value feeds GetProgress.
            DisplayWriteProgressMessage(e);
            _opticalMediaWritingProgress = e.Progress;
        }

        private void DisplayWriteProgressMessage(WriteProgressChangedEventArgs e)
        {
            // Other actions leave the current text as it is.
            switch (e.Action)
            {
                case WriteAction.Verifying:
                    {
                        ProgressText = resources.Strings.ExportJobVerifyingOpticalMedia;
                        break;
                    }

                case WriteAction.WritingData:
                    {
                        ProgressText = resources.Strings.ExportJobWritingToOpticalMedia;
                        break;
                    }
            }
        }

        private WriteSettings CreateOpticalMediaRecorderSettings(string sourceFolderPath, List<string> excludePaths)
        {
            var result = new WriteSettings();

            // The contents of the working folder are written to the disc root, not the folder
            // itself.
            result.IncludeBaseDirectory = false;
            result.SourceFolderPath = sourceFolderPath;

            foreach (var path in excludePaths)
            {
                // Copied one by one into the settings' own ExcludePaths collection.
                result.ExcludePaths.Add(path);
            }

            // Writes are read back for verification, and the disc gets the export name as its
            // volume label.
            result.Verification = VerificationLevel.ReadVerification;
            result.VolumeName = _exportJobData.ExportData.ExportName;

            // The disc must be blank and is closed after writing, so nothing can be appended
            // later; it stays in the drive.
            result.RequireBlankMedia = true;
            result.CloseMedia = true;
            result.EjectAfterCompletion = false;
            // With this configuration switch the recorder prepares the media without writing,
            // which gives MediaPreparedButWritingIsSkipped.
            result.PrepareOnly = ClientApplicationConfiguration.OpticalMediaRecorder_PrepareMediaButSkipWriting;

            return result;
        }

        private string CreateWorkingPath()
        {
            string workingPath;
            var exportData = this._exportJobData.ExportData;

            // A folder export works directly in the selected folder; otherwise a temporary folder
            // is created and marked so it is copied and removed later.
            if (exportData.ExportToPath)
            {
                workingPath = exportData.SelectedExportPath;
            }
            else
            {
                workingPath = SourceFilesHandler.CreateTemporaryDirectory();
                ExportingToTemporaryLocation = true;
            }

            // Created even if the disc check below then switches to another temporary folder.
            // Exceptions here propagate to CreateWorkingDirectory, which turns them into a failed
            // initialization.
            _ = Directory.CreateDirectory(workingPath);

            if (exportData.ExportToOptics)
            {
                var info = new DriveInfo(workingPath);

                if (info != null)
                {
                    // When writing to optical media, work in a temporary directory
                    // unless the working path is on a fixed drive.

                    if (info.DriveType != DriveType.Fixed)
                    {
                        // For example, a folder export to a removable or network drive together
                        // with a disc export works in a temporary folder on the local machine
                        // instead.
                        workingPath = SourceFilesHandler.CreateTemporaryDirectory();
                        ExportingToTemporaryLocation = true;
                    }
                }
            }

            return workingPath;
        }

        private void StartDataExporterPlugins()
        {
            // The data directory is created only when there are data exporters and the player
            // format is part of the export.
            if (_pluginDataExporters.Any() && this._exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable)
            {
                Directory.CreateDirectory(this._exportJobData.ExportDataDirectory);
            }

            // Set before the loop, so a plugin that throws in ExportStarting is still sent the
            // later cancel, fail or complete notification.
            _pluginsStarted = true;

            foreach (var dataExporter in _pluginDataExporters)
            {
                var alias = "";

                try
                {
                    // The type name is read first so the debug log can name the plugin that threw.
                    alias = dataExporter.GetType().FullName;
                    dataExporter.ExportStarting();
                }
                catch (Exception e)
                {
                    _logger.LogDebug(IDataExporterDebugMsg, alias, "ExportStarting()", e.Message);
                }
            }
        }

        /// <summary>
        /// Notifies plugins that the export has been cancelled
        /// </summary>
        private void CancelDataExporterPlugins()
        {
            // Called from StopJob; plugins that were never started are not notified.
            if (_pluginsStarted)
            {
                foreach (var dataExporter in _pluginDataExporters)
                {
                    var alias = "";
                    try
                    {
                        alias = dataExporter.GetType().FullName;
                        dataExporter.ExportCancelled();
                    }
                    catch (Exception e)
                    {
                        _logger.LogDebug(IDataExporterDebugMsg, alias, "ExportCancelled", e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Notifies plugins that the export has failed
        /// </summary>
        private void FailedDataExporterPlugins()
        {
            if (_pluginsStarted)
            {
                foreach (var dataExporter in _pluginDataExporters)
                {
                    var alias = "";

                    try
                    {
                        alias = dataExporter.GetType().FullName;
                        dataExporter.ExportFailed();
                    }
                    catch (Exception e)
                    {
                        _logger.LogDebug(IDataExporterDebugMsg, alias, "ExportFailed()", e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the messages of the plugins in the export result collection, and notifies
        /// the plugins that the export has completed
        /// </summary>
        private void CompleteDataExporterPlugins()
        {
            if (_pluginsStarted)
            {
                foreach (var dataExporter in _pluginDataExporters)
                {
                    var alias = "";

                    try
                    {
                        // A non-empty LastErrorMessage becomes an Error result. A platform
                        // database exporter that ran and is not excluded from the about box adds
                        // an informational success line instead.
                        alias = dataExporter.GetType().FullName;

                        var result = dataExporter.LastErrorMessage;

                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            _exportJobData.DeviceIndependentExportResultCollection.Add(result, MessageLevel.Error);
                        }
                        else if (dataExporter is PlatformDatabaseExporter { ExportPerformed: true, ExcludeFromAboutBox: false } platformDataExporter)
                        {
                            _exportJobData.DeviceIndependentExportResultCollection.Add(string.Format(CultureInfo.CurrentCulture, resources.Strings.PlatformPluginExportCompletedSuccesfully, platformDataExporter.PluginName), MessageLevel.Info);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogDebug("IDataExporter ('{ExportType}') failed evaluating LastErrorMessage. Message: {ExceptionMessage}", alias, e.Message);
                    }
                }

                // The levels include the plugin errors just added, so a plugin's own failure
                // affects the code it receives.
                GetMessageLevel(out var overallLevel, out var worstLevel);

                // Codes sent to plugins: 2 when the overall level is Error but the worst is not, 1
                // for ImportantInfo, -1 when both are Error, and 0 otherwise, which includes Info
                // and Warning.
                var jobResult = 0;

                if (overallLevel == MessageLevel.Error && worstLevel != MessageLevel.Error)
                {
                    jobResult = 2;
                }
                else if (overallLevel == MessageLevel.ImportantInfo)
                {
                    jobResult = 1;
                }
                else if (overallLevel == MessageLevel.Error)
                {
                    jobResult = -1;
                }

                foreach (var dataExporter in _pluginDataExporters)
                {
                    var alias = "";

                    try
                    {
                        alias = dataExporter.GetType().FullName;
                        dataExporter.ExportComplete(jobResult);
                    }
                    catch (Exception e)
                    {
                        _logger.LogDebug(IDataExporterDebugMsg, alias, "ExportComplete(result)", e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The actual tasks to perform are created in this method.
        /// There is one export task per item/format:
        ///
        /// For individual export:
        ///
        /// VideoClip: Handled by <see cref="VideoClipExportTask"/>
        ///     Actual implementation handled by audoexport but also as a stream copy through <see cref="ToolkitVideoClipExportTask"/>
        ///     By default, continue to use audioexport as there are more validations implemented than through ToolKitAudioExport.
        /// VideoClipMerged: Handled by <see cref="VideoClipMergedExportTask"/>
        /// StillImage: Handled by <see cref="StillImageExportTask"/>
        /// SmartClient: Handled by <see cref="SmartClientPlayerExportTask"/>
        ///
        /// For combined export:
        /// VideoClipMerged: Handled by <see cref="VideoClipMergedExportTask"/>
        /// </summary>
        /// <param name="exportJobData"></param>
        private void CreateTasks(ExportJobData exportJobData)
        {
            var exportDeviceInformations = exportJobData.ExportDeviceInformations;
            // Filled earlier by CreateExportDeviceInformation; with no devices, only tasks that
            // report SupportNoVideoData are added.
            var hasExportDevices = exportDeviceInformations.Count > 0;

            // One factory is shared by all tasks of this job and disposed when StartJob ends.
            _exporterFactory = new ExportCreator();

            if (exportJobData.ExportData.VideoClipFormatIncludedAndAvailable)
            {
                ExportTaskBase task;

                // AVI output or audio-only content uses VideoClipExportTask; any other output type
                // with a non-audio-only format uses the toolkit task.
                if (exportJobData.ExportData.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputTypes.AVI
                    || exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
                {
                    //Currently the export supports AUDIO only as AVI format.
                    task = new VideoClipExportTask(exportJobData, _controllerManager, _exporterFactory);
                }
                else
                {
                    task = new ToolkitVideoClipExportTask(exportJobData, _controllerManager, _exporterFactory);
                }

                // Without devices to export, only create this task if it can handle it
                if (hasExportDevices || task.SupportNoVideoData)
                {
                    _runningTasks.Add(task);
                }
            }

            if (exportJobData.ExportData.VideoClipMergedFormatIncludedAndAvailable)
            {
                var task = new VideoClipMergedExportTask(exportJobData, _controllerManager, _exporterFactory);

                // Without devices to export, only create this task if it can handle it
                if (hasExportDevices || task.SupportNoVideoData)
                {
                    _runningTasks.Add(task);
                }
            }

            if (exportJobData.ExportData.StillImageFormatIncludedAndAvailable)
            {
                var task = new StillImageExportTask(exportJobData, _controllerManager, _exporterFactory);

                // Without devices to export, only create this task if it can handle it
                if (hasExportDevices || task.SupportNoVideoData)
                {
                    _runningTasks.Add(task);
                }
            }

            if (exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable)
            {
                // Only the player task receives the plugin file mapping exporters gathered in
                // CreateExporterPlugins.
                var task = new SmartClientPlayerExportTask(exportJobData, _controllerManager, _exporterFactory, _pluginFileMappingExporters);

                // Without devices to export, only create this task if it can handle it
                if (hasExportDevices || task.SupportNoVideoData)
                {
                    _runningTasks.Add(task);
                }
            }
        }

        protected override void StopJob()
        {
            // An audit cancellation entry is written only once the export has reached Exporting or
            // later, which matches when the audit "started" entry is written in StartJob.
            if (_exportState != ExportStates.NotStarted
                && _exportState != ExportStates.Preparing
                && _auditLogger != null)
            {
                _auditLogger.LogExportCancelled();
            }
            // A job that never started ends at once as Cancelled. A running job goes to
            // Cancelling, and StartJob sets Cancelled through UpdateState when it reaches a
            // checkpoint.
            if (_exportState == ExportStates.NotStarted)
            {
                ProgressText = resources.Strings.ExportJobCancelled;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Cancelled);
            }
            else
            {
                ProgressText = resources.Strings.ExportJobCancelling;
                AssignExportStateAndFireStateChangedEvent(ExportStates.Cancelling);
            }

            _logger.LogInformation("Export job '{ExportName}' has been cancelled.", this._exportJobData.ExportData.ExportName);

            // Ends a disc write in progress so the polling loop can see the cancellation.
            _currentOpticalMediaRecorder?.Cancel();

            CancelDataExporterPlugins();
        }

        protected override void CreateExportDeviceInformation()
        {
            var data = _exportJobData.ExportData;

            // As in the estimate job, the included settings are the export data's ExportSettings.
            foreach (ExportSettings exportDeviceSetting in data.IncludedViewItemsSettings)
            {
                // Settings without a device setting or with an empty device id are skipped.
                if (exportDeviceSetting.ExportDeviceSetting != null && exportDeviceSetting.ExportDeviceSetting.DeviceId != Guid.Empty)
                {
                    var intDevices = GetExportDeviceInformation(exportDeviceSetting);

                    if (intDevices != null)
                    {
                        foreach (var exportDevice in intDevices)
                        {
                            // Every device returned for one setting is linked back to that setting
                            // before it is added to the job data.
                            exportDevice.ExportSettings = exportDeviceSetting;

                            _exportJobData.ExportDeviceInformations.Add(exportDevice);

                            // A device without data adds an Error for that device; these errors
                            // feed the message levels that UpdateState and the plugin result code
                            // use.
                            if (!exportDevice.ContainsData)
                            {
                                _exportJobData.GeneralExportResultCollection.Add(exportDevice, resources.Strings.ExportJobNoDataAvailable, MessageLevel.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates exporter and renderer plugins from assemblies that are being loaded as part of the CommonUtility plugin load
        /// </summary>
        /// <param name="exportJobData">Informationa about what is being exported</param>
        /// <returns>True if the plugins were created. If False the export needs to be stopped as it cannot continue</returns>
        private bool CreateExporterPlugins(ExportJobData exportJobData)
        {
            try
            {
                // A null plugin collection is not an error: the method returns true and the export
                // runs without plugin exporters.
                PluginCollection exportPlugins = PluginManager.GetPluginsOfType(typeof(IExportPlugin), false);

                if (exportPlugins != null)
                {
                    // Plugins get the full time span of the export, the included view item
                    // settings and the data directory, plus which formats are selected.
                    var es = new ExporterSettings(exportJobData.ExportData.GetEntireTimeInterval().StartTime, exportJobData.ExportData.GetEntireTimeInterval().EndTime, exportJobData.ExportData.IncludedViewItemsSettings, exportJobData.ExportDataDirectory);

                    // Communicate the export formats selected.
                    es.ExportingSmartClientPlayerFormat = exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable;
                    es.ExportingStillImages = exportJobData.ExportData.StillImageFormatIncludedAndAvailable;
                    es.ExportingVideoClip = exportJobData.ExportData.VideoClipFormatIncludedAndAvailable;

                    foreach (var plugin in exportPlugins)
                    {
                        var exportPlugin = (IExportPlugin)plugin;
                        var exporters = exportPlugin.CreateExporters(es);

                        if (exporters != null)
                        {
                            foreach (var exporter in exporters)
                            {
                                // Exporters not marked for inclusion are dropped. One exporter can
                                // implement several interfaces and then appears in several lists.
                                if (exporter.IncludeInExport)
                                {
                                    if (exporter is IDataExporter dataExporter)
                                    {
                                        _pluginDataExporters.Add(dataExporter);
                                    }

                                    if (exporter is IFileMappingExporter fileMappingExporter)
                                    {
                                        _pluginFileMappingExporters.Add(fileMappingExporter);
                                    }

                                    if (exporter is ICustomSettingsExporterPlugin customSettingExporter)
                                    {
                                        _pluginCustomSettingsExporters.Add(customSettingExporter);
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception x)
            {
                if (_exportJobData != null)
                {
                    _exportJobData.DeviceIndependentExportResultCollection.Add(resources.Strings.ExportCouldNotCreatePluginExporters, MessageLevel.Error);
                }

                _logger.LogInformation("ExportJob: CreateExporterPlugins failed. {Exception}", BuildLogMessageFromException(x));
            }

            return false;
        }

        /// <summary>
        /// Progress counts how much is done with the export, compared to how much work is left to export
        /// </summary>
        /// <returns>The weighted progress parts handled by the job itself</returns>
        protected override List<ProgressWeight> GetProgress()
        {
            // Only the job's own stages are weighted here: disc writing 70, merging 70 and copying
            // 10. For example, a disc write at 0.5 gives an entry of weight 70 with value 50.
            var result = new List<ProgressWeight>();

            if (_exportJobData.ExportData.ExportToOptics)
            {
                result.Add(new ProgressWeight(70.0, _opticalMediaWritingProgress * 100.0));
            }

            // This checks the merged format's IncludeFormat flag, while StartJob runs the merge
            // based on VideoClipMergedFormatIncludedAndAvailable.
            if (_exportJobData.ExportData.VideoClipMergedFormatData.IncludeFormat)
            {
                result.Add(new ProgressWeight(70.0, _progressMediaMerger * 100));
            }

            if (ExportingToTemporaryLocation)
            {
                result.Add(new ProgressWeight(10.0, _exportCopier.Progress));
            }

            return result;
        }

        private void SendExportTelemetryOnStart()
        {
            // The id is stored before the type check, so the finish event can use it even when the
            // export data is not an ExportData instance.
            var e = this._exportJobData.ExportData as ExportData;

            //Save the id in the ExportData to use later in the completed event
            this._exportJobData.ExportData.TelemetryJobId = this.Id.ToString();

            if (e == null)
            {
                return;
            }

            var properties = new Dictionary<string, string>();
            properties["Export job id"] = this._exportJobData.ExportData.TelemetryJobId;
            // Counts use the invariant culture. A null collection leaves a null value in the
            // dictionary instead of a count.
            properties["Number of items"] = e.IncludedViewItemsSettings?.Count().ToString(CultureInfo.InvariantCulture);
            properties["Export to optics"] = e.ExportToOptics.ToString();
            properties["Export to path"] = e.ExportToPath.ToString();
            // Counts included items whose device setting has a privacy mask with HasMask set;
            // missing settings or masks count as no mask.
            properties["Number of items with privacy mask"] = e.IncludedViewItemsSettings?.Select(es => es.ExportDeviceSetting?.PrivacyMask).Count(pm => pm?.HasMask == true).ToString(CultureInfo.InvariantCulture);
            properties["Number of sequences"] = e.IncludedViewItemsSettings?.SelectMany(es => es.TimeIntervals).Count().ToString(CultureInfo.InvariantCulture);
            properties["Export list reorder number of items moves"] = e.TelemetryReorderNumberOfItemsMoved.ToString(CultureInfo.InvariantCulture);
            properties["Export list reorder total moves"] = e.TelemetryReorderTotalMoves.ToString(CultureInfo.InvariantCulture);

            if (e.SmartClientPlayerFormatData?.IncludeFormat == true)
            {
                properties["MeltaLio format"] = e.SmartClientPlayerFormatData.IncludeFormat.ToString();

                // Empty comment texts are subtracted, e.g. three comments with one empty text give
                // a count of 2; the count never drops below 0.
                var commentCount = e.SmartClientPlayerFormatData.Comments?.Count() ?? 0;
                foreach (var comment in e.SmartClientPlayerFormatData.Comments)
                {
                    if (string.IsNullOrEmpty(comment.Text) && commentCount > 0)
                    {
                        commentCount--;
                    }
                }
                properties["Comments count"] = commentCount.ToString(CultureInfo.InvariantCulture);
                properties["Encrypt data"] = e.SmartClientPlayerFormatData.EncryptData.ToString();
                properties["Encryption strength"] = e.SmartClientPlayerFormatData.EncryptionStrength.ToString();
                properties["Has comment"] = e.SmartClientPlayerFormatData.HasComment.ToString();
                properties["Include player"] = e.SmartClientPlayerFormatData.IncludePlayer.ToString();
                properties["Lock for re-export"] = e.SmartClientPlayerFormatData.LockForReExport.ToString();
                properties["Sign data"] = e.SmartClientPlayerFormatData.SignData.ToString();
            }

            if (e.VideoClipFormatData?.IncludeFormat == true)
            {
                properties["Media player format"] = e.VideoClipFormatData.IncludeFormat.ToString();
                properties["Selected format"] = e.VideoClipFormatData.SelectedFormat.ToString();
                properties["Selected output type"] = e.VideoClipFormatData.SelectedOutputType.ToString();
                // Slide counts, frame rate reduction, codec and timestamp settings are reported
                // only for AVI output.
                if (e.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputTypes.AVI)
                {
                    properties["Pre slides count"] = e.VideoClipFormatData.PreSlides?.Count().ToString(CultureInfo.InvariantCulture);
                    properties["Post slides count"] = e.VideoClipFormatData.PostSlides?.Count().ToString(CultureInfo.InvariantCulture);
                    properties["Reduce media player format frame rate"] = e.VideoClipFormatData.ReducedFrameRate.ToString();
                    properties["Selected codec"] = e.VideoClipFormatData?.SelectedCodec?.Name;
                    properties["Include timestamps"] = e.VideoClipFormatData.AddTimeStamp.ToString();
                }
            }

            // Always recorded as True or False, while the merge details below appear only when
            // merging is included.
            properties["Merged files"] = (e.VideoClipMergedFormatData?.IncludeFormat == true).ToString();
            if (e.VideoClipMergedFormatData?.IncludeFormat == true)
            {
                properties["Merge quality"] = e.VideoClipMergedFormatData?.SelectedCRFPreset.ToString();
                properties["Merge frames per second"] = e.VideoClipMergedFormatData?.SelectedFps.ToString();
                properties["Merge resolution"] = e.VideoClipMergedFormatData?.SelectedResolution.ToString();
                properties["Merge format"] = e.VideoClipMergedFormatData?.SelectedOutputType.ToString();
                properties["Merge prevent upscaling"] = (e.VideoClipMergedFormatData?.PreventUpscaling == true).ToString();
                properties["Merge add padding"] = (e.VideoClipMergedFormatData?.AddPadding == true).ToString();
                properties["Merge include timestamps"] = (e.VideoClipMergedFormatData?.IncludeTimestamps == true).ToString();
                properties["Merge include camera names"] = (e.VideoClipMergedFormatData?.IncludeCameraNames == true).ToString();
                properties["Merge sequence type"] = e.VideoClipMergedFormatData?.SelectedSequenceType.ToString();
            }

            if (e.StillImageFormatData?.IncludeFormat == true)
            {
                properties["Still images format"] = e.StillImageFormatData.IncludeFormat.ToString();
                properties["Include timestamps"] = e.StillImageFormatData.AddTimeStamp.ToString();
            }

            ClientControl.Instance.TelemetryClient.TrackEvent(
                "Export started",
                properties,
                null);
        }

        private void ResetTelemtryCounters()
        {
            _exportJobData.ExportData.TelemetryReorderTotalMoves = 0;
            _exportJobData.ExportData.TelemetryReorderNumberOfItemsMoved = 0;
        }

        private void SendExportTelemetryOnComplete()
        {
            // The completion event runs from the state change handler after the stopwatch has
            // stopped, so the duration covers the whole run.
            var e = this._exportJobData.ExportData;

            this._exportJobData.ExportData.TelemetryJobId = this.Id.ToString();

            if (e == null)
            {
                return;
            }

            var properties = new Dictionary<string, string>();
            properties["Export job id"] = this._exportJobData.ExportData.TelemetryJobId;

            // The final state is recorded as the reason the job ended.
            properties["Reason"] = this.ExportState.ToString();
            properties["Export job duration in seconds"] = this._jobRunTime.Elapsed.TotalSeconds.ToString(CultureInfo.InvariantCulture);
            properties["Export camera duration in seconds"] = e.GetTotalDuration().TotalSeconds.ToString(CultureInfo.InvariantCulture);
            properties["Export list order"] = this.IdentifyExportListOrder().ToString(CultureInfo.InvariantCulture);

            var exportSize = e.GetTotalExportSize();

            // A negative size from GetTotalExportSize adds a failure flag; the negative value is
            // still sent as the size.
            if (exportSize < 0)
            {
                properties["Export size failure"] = bool.TrueString;
            }

            properties["Export size in bytes"] = exportSize.ToString(CultureInfo.InvariantCulture);

            ClientControl.Instance.TelemetryClient.TrackEvent(
                "Export finished",
                properties,
                null);
        }

        private string IdentifyExportListOrder()
        {
            // The result is "None" for a missing or empty order, or when the order is neither
            // ascending nor descending by start time.
            var exportDeviceOrder = _exportJobData.ExportData.ExportDeviceOrder;
            string exportDeviceOrderTelemetry = "None";

            if (exportDeviceOrder != null
                && exportDeviceOrder.Any())
            {
                var ascending = exportDeviceOrder.OrderBy(x => x.StartTime);
                var descending = exportDeviceOrder.OrderByDescending(x => x.StartTime);

                // Both orderings are stable, so items with equal start times keep their order in
                // both. A single item matches both checks, and the descending check runs last, so
                // it reports "Descending". Start times 10:00, 11:00 give "Ascending"; 10:00,
                // 12:00, 11:00 give "None".
                if (exportDeviceOrder.SequenceEqual(ascending))
                {
                    exportDeviceOrderTelemetry = "Ascending";
                }
                if (exportDeviceOrder.SequenceEqual(descending))
                {
                    exportDeviceOrderTelemetry = "Descending";
                }
            }

            return exportDeviceOrderTelemetry;
        }

        /// <summary>
        /// State of the export job
        /// </summary>
        public enum ExportStates
        {
            /// <summary>The export is initialized</summary>
            NotStarted,

            /// <summary>The export is being prepared, but not actually running yet (playing)</summary>
            Preparing,

            /// <summary>The export is currently running</summary>
            Exporting,

            /// <summary>The export is being cancelled - waiting for a current job to stop running</summary>
            Cancelling,

            /// <summary>The export has been cancelled</summary>
            Cancelled,

            /// <summary>The export has completed without errors</summary>
            Completed,

            /// <summary>The export has completed with one or more errors</summary>
            CompletedWithErrors,

            /// <summary>The export job failed</summary>
            Failed,

            /// <summary>The export is paused and waiting for user interaction</summary>
            Waiting,

            /// <summary>The export is merging the exported videos</summary>
            Merging
        }
    }
}
