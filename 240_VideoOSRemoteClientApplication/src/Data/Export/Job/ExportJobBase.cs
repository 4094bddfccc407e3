/*
 * Runs one export job: the caller calls Initialize to clear results from an earlier run, then
 * Execute, which starts a 100 ms progress timer and hands control to the subclass's StartJob.
 * Cancel may be called from another thread at any time. Subclasses use InitializeJob to check the
 * requested time ranges and gather per-device data information, RunTasks to run every entry of
 * _runningTasks on its own thread, and WaitForPlugins to poll plugin exporters until they finish.
 * On each tick the timer merges task, plugin and subclass progress into one weighted percentage
 * and raises ProgressChanged. Results collect in the shared ExportJobData, which GetMessageLevel
 * scans for the lowest and highest message severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.DRARIVEL;

namespace VideoOS.RemoteClient.Application.Data.Export.Job
{
    public abstract class ExportJobBase
    {
        /// <summary>
        /// Shared state of the job: the input export data plus the device informations and result
        /// collections that GetMessageLevel reads.
        /// </summary>
        protected ExportJobData _exportJobData;
        /// <summary>
        /// The base class only reads this list: RunTasks starts its tasks, Cancel cancels them, and
        /// the progress timer locks on the list while reading their progress.
        /// </summary>
        protected List<ExportTaskBase> _runningTasks = new List<ExportTaskBase>();
        /// <summary>
        /// Volatile because Cancel sets it from the caller's thread while Execute, InitializeJob
        /// and GetExportDeviceInformation read it on the job thread.
        /// </summary>
        protected volatile bool _isCancelled;

        /// <summary>
        /// Null when no job is running; Cancel and StopTimer set it to null so a late callback sees
        /// null and exits.
        /// </summary>
        private Timer _progressTimer;
        /// <summary>
        /// Progress timer period and first due time, in milliseconds.
        /// </summary>
        private int _timerInterval = 100;

        // Process-level logger
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Resolves device ids through the server configuration and is passed to the media data
        /// inspection.
        /// </summary>
        [NotNull] protected readonly IControllerManager _controllerManager;

        /// <summary>
        /// Plugin exporters whose Progress values WaitForPlugins polls and the timer averages into
        /// one progress item of weight 10.
        /// </summary>
        protected List<IDataExporter> _pluginDataExporters = new List<IDataExporter>();
        protected List<ICustomSettingsExporterPlugin> _pluginCustomSettingsExporters = new List<ICustomSettingsExporterPlugin>();
        protected List<IFileMappingExporter> _pluginFileMappingExporters = new List<IFileMappingExporter>();

        /// <summary>
        /// Raised from the timer's thread-pool thread while the job runs, and once with 100 from
        /// Execute's finally block.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        /// <summary>
        /// Raised by Cancel on the caller's thread, after every running task has been asked to
        /// cancel.
        /// </summary>
        public event EventHandler Cancelled;

        /// <summary>
        /// Validates both arguments and wraps exportData in a new ExportJobData, whose result
        /// collections start empty.
        /// </summary>
        protected ExportJobBase([NotNull] IExportData exportData, [NotNull] IControllerManager controllerManager)
        {
            exportData.NullCheck(nameof(exportData));
            controllerManager.NullCheck(nameof(controllerManager));

            // Get process-level logger factory and create logger
            _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

            _controllerManager = controllerManager;
            _exportJobData = new ExportJobData(exportData);
        }

        /// <summary>
        /// Empties every result collection, the data path map and the device information list left
        /// by a previous run, then lets the subclass prepare. Calling it before Execute keeps
        /// results of a reused job from mixing with new ones.
        /// </summary>
        public void Initialize()
        {
            // Clear old results
            _exportJobData.DeviceIndependentExportResultCollection.Clear();
            _exportJobData.GeneralExportResultCollection.Clear();

            _exportJobData.SmartClientPlayerDataPaths.Clear();

            _exportJobData.SmartClientPlayerExportResultCollection.Clear();
            _exportJobData.StillImageExportResultCollection.Clear();
            _exportJobData.VideoClipExportResultCollection.Clear();
            _exportJobData.VideoClipMergedExportResultCollection.Clear();

            _exportJobData.ExportDeviceInformations.Clear();

            DoInitialize();
        }

        protected abstract void DoInitialize();

        /// <summary>
        /// Returns at once if Cancel ran first. Exceptions from StartJob are not caught here; they
        /// propagate only after the finally block has reported 100 percent, stopped the timer and
        /// logged the end.
        /// </summary>
        public void Execute()
        {
            if (_isCancelled)
                return;

            // The first tick comes after 100 ms, then every 100 ms; each callback pauses the timer
            // and restarts it itself.
            _progressTimer = new Timer(TimerCallback_UpdateProgress);
            _progressTimer.Change(_timerInterval, _timerInterval);

            var jobType = this.GetType().Name;
            try
            {
                _logger.LogInformation("{JobType} named '{ExportName}' is started.", jobType, _exportJobData.ExportData.ExportName);
                StartJob();
            }
            finally
            {
                // finish totally
                ProgressChanged?.Invoke(this, new ProgressEventArgs(100));
                StopTimer();

                _logger.LogInformation("{JobType} named '{ExportName}' has ended.", jobType, _exportJobData.ExportData.ExportName);
            }
        }

        /// <summary>
        /// Asks the subclass to stop, detaches and disposes the timer, marks the job cancelled,
        /// cancels every running task and raises Cancelled. It may run on another thread while
        /// Execute is in progress.
        /// </summary>
        public void Cancel()
        {
            StopJob();
            if (_progressTimer != null)
            {
                // The field is cleared before disposing, so TimerCallback_UpdateProgress, which
                // reads the field first, returns instead of using a disposed timer.
                Timer tmp = _progressTimer;
                _progressTimer = null;
                tmp.Change(-1, 0);
                tmp.Dispose();
            }

            _isCancelled = true;
            foreach (ExportTaskBase task in _runningTasks)
                task.Cancel();

            if (Cancelled != null)
            {
                Cancelled.Invoke(this, new EventArgs());
            }
        }

        protected abstract void StartJob();
        protected abstract void StopJob();

        /// <summary>
        /// The order matters. Time ranges are checked before any device is inspected. The cancel
        /// check follows CreateExportDeviceInformation, so a cancel during device inspection is
        /// caught before the data check runs on a partial list. Failures are reported by throwing
        /// ExportFailedException or ExportCanceledException, not by a return value.
        /// </summary>
        protected void InitializeJob()
        {
            VerifyTimeInterval();

            CreateExportDeviceInformation();

            if (_isCancelled)
            {
                throw new ExportCanceledException();
            }

            if (!HasAnythingToExport())
            {
                throw new ExportFailedException("None of the selected devices contains any data in the selected time range");
            }
        }

        /// <summary>
        /// Starts one background STA thread per task, named after the task's type, then blocks
        /// until every thread has finished. Background threads do not keep the process alive on
        /// exit. With an empty list it returns at once.
        /// </summary>
        protected void RunTasks()
        {
            // item tasks
            List<Thread> workerThreads = new List<Thread>();
            foreach (ExportTaskBase task in _runningTasks)
            {
                Thread worker = new Thread(task.Execute);
                worker.Name = task.GetType().Name;
                worker.IsBackground = true;
                worker.SetApartmentState(ApartmentState.STA);
                worker.Start();
                workerThreads.Add(worker);
            }

            foreach (Thread worker in workerThreads)
            {
                worker.Join();
            }
        }

        /// <summary>
        /// Polls every 10 * 10 = 100 ms until each plugin exporter reports 100, and returns
        /// immediately when there are no plugin exporters. The loop does not check _isCancelled.
        /// </summary>
        protected void WaitForPlugins()
        {
            if (_pluginDataExporters.Count > 0)
            {
                // Waiting for plugins
                bool allExportered = false;
                while (!allExportered)
                {
                    Thread.Sleep(10 * 10);
                    allExportered = true;
                    foreach (var exporter in _pluginDataExporters)
                    {
                        var progress = exporter.Progress;
                        if (progress < 0 || progress > 100)
                            progress = 100; // Don't delay forever for exporter error state, treat as finished at this point
                        if (progress < 100)
                        {
                            allExportered = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a header with the job's type name, then a tab-indented message line and stack
        /// trace line for the exception and each inner exception in turn. ex must not be null,
        /// because its Message is read without a check.
        /// </summary>
        protected string BuildLogMessageFromException(Exception ex)
        {
            StringBuilder logMessageBuilder = new StringBuilder();
            Exception tempException = ex;

            string innerExceptionIndent = "";
            var exportJobType = GetType().Name;
            logMessageBuilder.AppendLine("Exception in " + exportJobType + ": ");
            do
            {
                logMessageBuilder.AppendLine("\t" + innerExceptionIndent + tempException.Message);
                logMessageBuilder.AppendLine("\t" + tempException.StackTrace);

                // Only the outermost exception is printed without the prefix; from then on every
                // inner message is prefixed with "Inner exception: ".
                if (string.IsNullOrEmpty(innerExceptionIndent))
                {
                    innerExceptionIndent = "Inner exception: ";
                }

                tempException = tempException.InnerException;
            } while (tempException != null);

            return logMessageBuilder.ToString();
        }

        /// <summary>
        /// Builds one entry per requested time interval of the single device in exportSettings.
        /// StartTime and EndTime hold the bounds of the recorded data that MediaDataInspector
        /// found, while TimeInterval keeps the requested range.
        /// </summary>
        protected List<ExportDeviceInformation> GetExportDeviceInformation(IExportSettings exportSettings)
        {
            List<ExportDeviceInformation> exportDeviceInformations = new List<ExportDeviceInformation>();

            var exportDeviceSetting = exportSettings.ExportDeviceSetting;
            foreach (var exportIntervals in exportSettings.TimeIntervals)
            {
                ExportDeviceInformation exportDeviceInformation = new ExportDeviceInformation
                {
                    Device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(exportDeviceSetting.DeviceId)
                };
                
                var dataInformation = MediaDataInspector.GetDataInformation(_controllerManager, exportDeviceInformation.Device, exportIntervals.StartTime, exportIntervals.EndTime, true);
                exportDeviceInformation.ContainsData = dataInformation.ContainsData;
                exportDeviceInformation.StartTime = dataInformation.BeginTime;
                exportDeviceInformation.EndTime = dataInformation.EndTime;
                exportDeviceInformation.TimeInterval = exportIntervals;
                exportDeviceInformations.Add(exportDeviceInformation);

                // On cancel, returns the entries built so far, including the one just added.
                if (_isCancelled)
                    return exportDeviceInformations;
            }

            return exportDeviceInformations;
        }

        /// <summary>
        /// Returns true as soon as any entry contains data. When none do, it returns false only
        /// when the number of entries equals the number of included view item settings. For
        /// example, 2 entries for 2 settings gives false, while 3 entries for 2 settings gives
        /// true.
        /// </summary>
        protected bool HasAnythingToExport()
        {
            foreach(ExportDeviceInformation exportDeviceInformation in _exportJobData.ExportDeviceInformations)
            {
                if (exportDeviceInformation.ContainsData)
                    return true;
            }

            if (_exportJobData.ExportDeviceInformations.Count == _exportJobData.ExportData.IncludedViewItemsSettings.Count())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails the whole export on the first interval whose start lies after its end, after
        /// recording a localized error in the device-independent results. An interval whose start
        /// equals its end passes.
        /// </summary>
        protected void VerifyTimeInterval()
        {
            foreach(var exportSetting in _exportJobData.ExportData.IncludedViewItemsSettings)
            {
                foreach (var exportIntervals in exportSetting.TimeIntervals)
                {
                    if (exportIntervals.StartTime > exportIntervals.EndTime)
                    {
                        _exportJobData.DeviceIndependentExportResultCollection.Add(resources.Strings.ExportStartAfterEndErrorMessage, MessageLevel.Error);
                        throw new ExportFailedException("The start time of the export cannot be after the end time.");
                    }
                }
            }
        }

        /// <summary>
        /// A second call finds the field null and does nothing, so Execute's finally block and
        /// Cancel can both stop the timer.
        /// </summary>
        protected void StopTimer()
        {
            if (_progressTimer != null)
            {
                _progressTimer.Change(-1, 0);
                _progressTimer.Dispose();
                _progressTimer = null;
            }
        }

        /// <summary>
        /// Reports the range of message severities over all results, including related-device
        /// results. Highest starts at Info and lowest at Error, and each result can widen them.
        /// Device-independent results are scanned here, and each device-specific collection is
        /// scanned per device information by the overload. With no results at all, both come back
        /// as Info.
        /// </summary>
        protected void GetMessageLevel(out MessageLevel highestMessageLevel, out MessageLevel lowestMessageLevel)
        {
            highestMessageLevel = MessageLevel.Info;
            lowestMessageLevel = MessageLevel.Error;
            bool foundAny = false;
            List<ExportResult> allResults = new List<ExportResult>();

            allResults.AddRange(_exportJobData.DeviceIndependentExportResultCollection.ExportResults);

            // Include the export results of related devices as well
            foreach (ExportResult result in _exportJobData.DeviceIndependentExportResultCollection.ExportResults)
            {
                if (result.RelatedDevicesExportResult != null)
                {
                    allResults.AddRange(result.RelatedDevicesExportResult);
                }
            }


            foreach (ExportResult result in allResults)
            {
                foundAny = true;
                if (result.MessageLevel > highestMessageLevel)
                {
                    highestMessageLevel = result.MessageLevel;
                }

                if (result.MessageLevel < lowestMessageLevel)
                {
                    lowestMessageLevel = result.MessageLevel;
                }

                // Stops scanning once the range spans Error down to Info. The collections that
                // follow are still visited by the overload, which stops the same way.
                if (highestMessageLevel == MessageLevel.Error && lowestMessageLevel == MessageLevel.Info)
                    break;
            }

            // Each call widens the same range with one device-specific collection and sets
            // foundAny if that collection has any result.
            GetMessageLevel(ref highestMessageLevel, ref lowestMessageLevel, ref foundAny, _exportJobData.GeneralExportResultCollection);
            GetMessageLevel(ref highestMessageLevel, ref lowestMessageLevel, ref foundAny, _exportJobData.SmartClientPlayerExportResultCollection);
            GetMessageLevel(ref highestMessageLevel, ref lowestMessageLevel, ref foundAny, _exportJobData.VideoClipExportResultCollection);
            GetMessageLevel(ref highestMessageLevel, ref lowestMessageLevel, ref foundAny, _exportJobData.VideoClipMergedExportResultCollection);
            GetMessageLevel(ref highestMessageLevel, ref lowestMessageLevel, ref foundAny, _exportJobData.StillImageExportResultCollection);

            if(!foundAny)
            {
                highestMessageLevel = MessageLevel.Info;
                lowestMessageLevel = MessageLevel.Info;
            }
        }

        /// <summary>
        /// Looks up resultCollection's entry for each device information, adds the related-device
        /// results, and widens the range the same way as above. It returns early once the range
        /// spans Error to Info. A null collection or a null device list leaves every argument
        /// unchanged.
        /// </summary>
        private bool GetMessageLevel(ref MessageLevel highestMessageLevel, ref MessageLevel lowestMessageLevel, ref bool foundAny, IExportResultCollection resultCollection)
        {
            if (resultCollection != null && _exportJobData.ExportDeviceInformations != null)
            {
                foreach (var exportDeviceInformation in _exportJobData.ExportDeviceInformations)
                {
                    var exportResults = resultCollection[exportDeviceInformation];
                    if (exportResults != null)
                    {
                        List<ExportResult> allResults = new List<ExportResult>();
                        allResults.AddRange(exportResults);

                        // Include the export results of related devices as well
                        foreach (var result in exportResults)
                        {
                            if (result.RelatedDevicesExportResult != null)
                            {
                                allResults.AddRange(result.RelatedDevicesExportResult);
                            }
                        }


                        foreach (var exportResult in allResults)
                        {
                            foundAny = true;
                            if (exportResult.MessageLevel > highestMessageLevel)
                            {
                                highestMessageLevel = exportResult.MessageLevel;
                            }

                            if (exportResult.MessageLevel < lowestMessageLevel)
                            {
                                lowestMessageLevel = exportResult.MessageLevel;
                            }

                            if (highestMessageLevel == MessageLevel.Error && lowestMessageLevel == MessageLevel.Info)
                                return foundAny;
                        }
                    }
                }
            }

            return foundAny;
        }

        protected abstract void CreateExportDeviceInformation();

        /// <summary>
        /// One input to the weighted progress average. Progress is clamped to 0–100, so 130 becomes
        /// 100 and -5 becomes 0, while Weight is kept as given.
        /// </summary>
        protected class ProgressWeight
        {
            public double Weight { get; private set; }
            public double Progress { get; private set; }

            public ProgressWeight(double weight, double progress)
            {
                Weight = weight;
                Progress = Math.Max(Math.Min(progress, 100), 0);
            }
        }

        /// <summary>
        /// Extra weighted items from the subclass, merged into the timer's average; null or an
        /// empty list adds nothing.
        /// </summary>
        protected abstract List<ProgressWeight> GetProgress();

        /// <summary>
        /// Runs on a thread-pool thread. Pausing the timer first keeps ticks from overlapping while
        /// progress is computed. The timer restarts only after ProgressChanged has been raised, so
        /// with no subscriber it stays paused after this tick. A null or disposed timer means the
        /// job has stopped, and the tick is dropped.
        /// </summary>
        private void TimerCallback_UpdateProgress(object state)
        {
            Timer timer = _progressTimer;
            if (timer == null)
                return;

            try
            {
                timer.Change(-1, 0);
            }
            catch (ObjectDisposedException)
            {
                return;
            }

            // Sets this pool thread's UI culture to the selected language, so resource lookups
            // made by the handlers use that language.
            if (Thread.CurrentThread.CurrentUICulture != Common.LanguageControl.SelectedLanguage)
            {
                Thread.CurrentThread.CurrentUICulture = Common.LanguageControl.SelectedLanguage;
            }

            EventHandler<ProgressEventArgs> eventHandler = ProgressChanged;
            if (eventHandler != null)
            {
                // Total progress is shown in one value.
                // So each exportTask gives a value 0-100 of its own progress.
                // Here we collect all the exportTasks and weight
                // them accordingly to how big portion of the work they are expected to do.

                List<ProgressWeight> progressWeights = new List<ProgressWeight>();
                // We assume that tasks altogether take this much of the total work
                lock (_runningTasks)
                {
                    foreach (ExportTaskBase task in _runningTasks)
                    {
                        // Every task gets the same weight of 70, whatever its share of the work.
                        progressWeights.Add(new ProgressWeight(70, task.Progress));
                    }
                }
                // Plugin values are averaged without clamping; only the average is clamped by
                // ProgressWeight.
                if (_pluginDataExporters.Count > 0)
                {
                    double pluginProgress = 0;
                    foreach (var exporter in _pluginDataExporters)
                    {
                        pluginProgress += exporter.Progress;
                    }

                    pluginProgress /= _pluginDataExporters.Count;
                    progressWeights.Add(new ProgressWeight(10, pluginProgress));
                }

                List<ProgressWeight> otherProgress = GetProgress();
                if (otherProgress != null && otherProgress.Count > 0)
                {
                    progressWeights.AddRange(otherProgress);
                }

                // Weighted mean, for example: two tasks at 50 and 100 and a plugin average of 40
                // give (70*50 + 70*100 + 10*40) / 150 = 72.67, which the int cast reports as 72.
                // With no items, progress is 0.
                double sumOfWeights = 0;
                double sumOfWeightTimesProgress = 0;
                foreach (ProgressWeight item in progressWeights)
                {
                    sumOfWeights += item.Weight;
                    sumOfWeightTimesProgress += item.Weight * item.Progress;
                }

                double totalProgress = 0;
                if (sumOfWeights > 0)
                {
                    totalProgress = Math.Max(0, sumOfWeightTimesProgress / sumOfWeights);
                }
                eventHandler.Invoke(this, new ProgressEventArgs((int)totalProgress));
                try
                {
                    // ObjectDisposedException here means Cancel or StopTimer disposed the timer
                    // during this tick, and the tick simply ends.
                    timer.Change(_timerInterval, _timerInterval);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
