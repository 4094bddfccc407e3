/*
 * Runs one export job device by device. DoExecute walks the job's device list and skips devices
 * without data or that repeat an already handled device setting and time range. For each remaining
 * device it asks the subclass's CreateExporter for a format exporter, runs it and disposes it.
 * Progress combines the number of finished devices with the running exporter's last reported
 * percentage. Cancel may come from another thread: it sets a flag read between devices and, under
 * _lockObject, cancels whichever exporter is current.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    internal abstract class ExportTaskBase
    {
        protected abstract IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation);

        public abstract bool SupportNoVideoData { get; }

        /// <summary>
        /// Guards _currentExporter between the export loop, which disposes and clears it, and
        /// DoCancel, which cancels it, so a cancel never reaches an exporter that is being or has
        /// been disposed.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Percentage of the device now being exported; it is reset to 0 for each device and set
        /// from the exporter's ProgressChanged events.
        /// </summary>
        private int _currentProgress;
        /// <summary>
        /// 1-based position of the device being processed; it counts every device in the list,
        /// including those skipped for having no data or being duplicates.
        /// </summary>
        protected int _currentExportIndex;
        protected IFormatExporter _currentExporter;

        protected ExportJobData _exportJobData;
        protected ControllerManager _controllerManager;
        protected bool _isCancelled;
        protected ExportCreator _exporterFactory;

        /// <summary>
        /// Overall percentage: each finished device counts as 100, the current device adds its own
        /// share, and the sum is divided by the device count. Example: with 4 devices and the third
        /// at 50%, the result is ((3 - 1) * 100 + 50) / 4 = 62.5.
        /// </summary>
        public virtual double Progress
        {
            get
            {
                double currentProgress = 0.0;
                // For the first device nothing is finished yet, so only _currentProgress counts;
                // before the loop starts the index is 0 and the result is 0.
                if (_currentExportIndex > 1)
                {
                    currentProgress = (_currentExportIndex - 1) * 100;
                }

                currentProgress += _currentProgress;
                currentProgress /= ExportJobData.ExportDeviceInformations.Count;

                return currentProgress;
            }
        }
        protected ExportJobData ExportJobData
        {
            get
            {
                return _exportJobData;
            }
        }

        public ExportTaskBase(ExportJobData exportJobData, ControllerManager controllerManager, ExportCreator exporterFactory)
        {
            _exportJobData = exportJobData;
            _controllerManager = controllerManager;
            _exporterFactory = exporterFactory;
        }

        /// <summary>
        /// Entry point for running the task. Any exception is caught and logged with its whole
        /// inner-exception chain joined by ' --&gt; ', for example 'outer --&gt; inner', and is not
        /// rethrown, so callers see no failure from this method.
        /// </summary>
        public void Execute()
        {
            try
            {
                DoExecute();
            }
            catch(Exception exception)
            {
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null)
                {
                    String message = exception.Message;
                    Exception innerException = exception.InnerException;
                    while (innerException != null)
                    {
                        message = message + " --> " + innerException.Message;
                        innerException = innerException.InnerException;
                    }
                    logger.LogError(this.GetType().Name + ":Execute() throws an exception with message: " + message);
                }
            }
        }

        public void Cancel()
        {
            DoCancel();
        }

        protected virtual void DoExecute()
        {
            // Setting the thread's UI culture first makes localized strings looked up during the
            // export, such as result messages, follow the selected language.
            if (Thread.CurrentThread.CurrentUICulture != LanguageControl.SelectedLanguage)
            {
                Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;
            }

            if (ExportJobData.ExportDeviceInformations != null)
            {
                List<ExportDeviceInformation> processedDeviceInformations = new List<ExportDeviceInformation>();
                foreach (ExportDeviceInformation deviceInformation in ExportJobData.ExportDeviceInformations)
                {
                    _currentProgress = 0;
                    _currentExportIndex++;

                    // Checked once per device, so a cancel takes effect before the next device
                    // starts; the exporter that is already running is stopped through DoCancel
                    // instead.
                    if (_isCancelled)
                    {
                        return;
                    }

                    if (deviceInformation.ContainsData)
                    {
                        // A device counts as a duplicate when its device setting matches an
                        // already processed one (IsEqual with false) and both its start and end
                        // times are equal; duplicates are skipped so the same clip is not exported
                        // twice.
                        bool toProcess = true;
                        foreach (ExportDeviceInformation processed in processedDeviceInformations)
                        {
                            if (processed.ExportSettings.ExportDeviceSetting.IsEqual(deviceInformation.ExportSettings.ExportDeviceSetting, false))
                            {
                                DateTime startTime = processed.StartTime;
                                if (startTime.Equals(deviceInformation.StartTime))
                                {
                                    if (processed.EndTime.Equals(deviceInformation.EndTime))
                                    {
                                        toProcess = false;
                                        break;
                                    }
                                }
                            }
                        }

                        if (toProcess)
                        {
                            processedDeviceInformations.Add(deviceInformation);
                            _currentExporter = CreateExporter(deviceInformation);
                            if (_currentExporter.CanExport)
                            {
                                // The handler is attached only while DoWork runs, so only this
                                // exporter's progress feeds _currentProgress.
                                _currentExporter.ProgressChanged += _currentExporter_ProgressChanged;
                                _currentExporter.DoWork();
                                _currentExporter.ProgressChanged -= _currentExporter_ProgressChanged;
                            }

                            // Disposing inside the lock keeps DoCancel from reaching an exporter
                            // during or after disposal; the exporter is disposed even when
                            // CanExport was false.
                            lock (_lockObject)
                            {
                                _currentExporter.Dispose();
                                _currentExporter = null;
                            }
                        }
                    }
                }
            }
        }

        protected virtual void DoCancel()
        {
            // The flag is set first so the loop stops at the next device even when no exporter is
            // running at this moment.
            _isCancelled = true;
            lock (_lockObject)
            {
                if (_currentExporter != null)
                {
                    _currentExporter.Cancel();
                }
            }
        }

        private void _currentExporter_ProgressChanged(object sender, ProgressEventArgs e)
        {
            _currentProgress = e.Progress;
        }
    }
}
