/*
 * Runs an export job one device entry at a time. Execute calls DoExecute, which creates an
 * exporter per entry through the abstract CreateExporter, runs it synchronously, and then disposes
 * it. Cancel may arrive while the loop is running. It sets a flag that is checked before each
 * entry, and it cancels the current exporter under the same lock that guards disposal. Progress
 * combines the count of finished entries with the running exporter's percentage, which arrives
 * through its ProgressChanged event. Exceptions from the run are logged, not passed on.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using Controllers;
    using Controllers.ControllerManager;

    using Microsoft.Extensions.Logging;

    using VideoOS.UI.Common.WPF.Annotations;

    using VideoOS.Common.Telemetry;
    using VideoOS.RemoteClient.Application.Common;
    using VideoOS.Utilities.Validation;
    using VideoOS.UI.Common.WPF.Annotations;

    public abstract class ExportTaskBase {
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        private readonly object _lockObject = new object();

        /// <summary>
        /// The running exporter's progress, treated as a percentage. It is reset to 0 before each
        /// entry.
        /// </summary>
        private int _currentProgress;

        /// <summary>
        /// One-based position of the entry being handled. It is incremented even for entries that
        /// are skipped.
        /// </summary>
        protected int _currentExportIndex;

        protected IFormatExporter _currentExporter;

        [NotNull] protected readonly ExportJobData _exportJobData;

        [NotNull] protected readonly IControllerManager _controllerManager;

        protected bool _isCancelled;

        [NotNull] protected readonly ExportCreator _exporterFactory;

        public abstract bool SupportNoVideoData { get; }

        public virtual double Progress {
            get {
                double progress = 0;

                // With 4 entries, the third at 50% gives (2*100 + 50) / 4 = 62.5. The guard keeps
                // index 0 from counting as -100.
                if (_currentExportIndex > 1) {
                    progress = (_currentExportIndex - 1) * 100;
                }

                progress += _currentProgress;
                // Because this is double division, an empty entry list gives NaN rather than
                // throwing.
                progress /= ExportJobData.ExportDeviceInformations.Count;

                return progress;
            }
        }

        protected ExportJobData ExportJobData => _exportJobData;

        protected ExportTaskBase([NotNull] ExportJobData exportJobData,
                                 [NotNull] IControllerManager controllerManager,
                                 [NotNull] ExportCreator exporterFactory) {
            exportJobData.NullCheck(nameof(exportJobData));
            controllerManager.NullCheck(nameof(controllerManager));
            exporterFactory.NullCheck(nameof(exporterFactory));

            _exportJobData = exportJobData;
            _controllerManager = controllerManager;
            _exporterFactory = exporterFactory;
        }

        public void Execute() {
            try {
                DoExecute();
            } catch (Exception exception) {
                // To make sure that the plugin does not crash the app no matter what. And maybe if a plugin is causing the crash, we will be able to see it in the log.
                var errorMessage = exception.Message;
                // Joins each inner message with " --> " so the whole chain ends up on one log
                // line, for example "Export failed --> Access denied".
                for (var innerException = exception.InnerException; innerException != null; innerException = innerException.InnerException) {
                    errorMessage = errorMessage + " --> " + innerException.Message;
                }

                _logger?.LogError(exception, "{TypeName}:Execute() throws an exception with message: {ErrorMessage}", GetType().Name, errorMessage);
            }
        }

        public void Cancel() {
            DoCancel();
        }

        protected abstract IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation);

        protected virtual void DoExecute() {
            // Sets this thread's UI culture to the selected language, so that text localized
            // during the export matches the UI.
            if (Thread.CurrentThread.CurrentUICulture != LanguageControl.SelectedLanguage) {
                Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;
            }

            if (ExportJobData.ExportDeviceInformations != null) {
                var processedEciList = new List<ExportDeviceInformation>();
                foreach (var eci in ExportJobData.ExportDeviceInformations) {
                    _currentProgress = 0;
                    _currentExportIndex++;
                    // Checked before each entry, so a cancel stops the loop between devices. The
                    // exporter that is already running is stopped through DoCancel.
                    if (_isCancelled) {
                        return;
                    }

                    if (eci.ContainsData) {
                        var canProcess = true;
                        // Skips an entry whose device settings match, according to IsEqual(...,
                        // false), and whose start and end times equal those of an entry already
                        // processed. Such duplicates are exported only once.
                        foreach (var processedEci in processedEciList) {
                            if (processedEci.ExportSettings.ExportDeviceSetting.IsEqual(eci.ExportSettings.ExportDeviceSetting, false)) {
                                if (processedEci.StartTime.Equals(eci.StartTime)) {
                                    if (processedEci.EndTime.Equals(eci.EndTime)) {
                                        canProcess = false;
                                        break;
                                    }
                                }
                            }
                        }

                        if (canProcess) {
                            processedEciList.Add(eci);
                            _currentExporter = CreateExporter(eci);
                            // An exporter that reports CanExport false is not run, but it is still
                            // disposed below.
                            if (_currentExporter.CanExport) {
                                _currentExporter.ProgressChanged += _currentExporter_ProgressChanged;
                                _currentExporter.DoWork();
                                // Detached after DoWork returns, so the exporter stops updating
                                // this task's progress.
                                _currentExporter.ProgressChanged -= _currentExporter_ProgressChanged;
                            }

                            // Disposing and clearing the field together under the lock means
                            // DoCancel either sees the live exporter or null, and never calls an
                            // exporter that has already been disposed.
                            lock (_lockObject) {
                                _currentExporter.Dispose();
                                _currentExporter = null;
                            }
                        }
                    }
                }
            }
        }

        protected virtual void DoCancel() {
            // The flag is set before the lock is taken, so the loop stops at its next entry even
            // when no exporter is running.
            _isCancelled = true;
            lock (_lockObject) {
                _currentExporter?.Cancel();
            }
        }

        private void _currentExporter_ProgressChanged(object sender, ProgressEventArgs e) {
            // Runs on whichever thread the exporter raises the event. Progress reads this value
            // without a lock.
            _currentProgress = e.Progress;
        }
    }
}
