/*
 * Estimates the size of the current export on a dedicated background thread. Recalculate, called
 * directly or through the enabler's RecalculateCalled event, cancels any running job, resets the
 * label and signals an AutoResetEvent. The worker thread wakes on that signal and runs an
 * EstimateExportJob synchronously, relaying progress into CalculationLabelText. It then writes the
 * resulting size or a failure text. The state, the job reference and the keep-running flag are
 * shared between the caller's thread and the worker. Close unhooks the event, cancels the job,
 * stops the loop and disposes the event.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    public class SizeEstimatorViewModel : ViewModelBase
    {
        private enum State
        {
            Initial,
            Started,
            Finished,
            Failed
        }

        private readonly IExportData _exportData;
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Auto-reset means each Set releases one wait, so several Recalculate calls made before
        /// the worker wakes collapse into a single job run.
        /// </summary>
        private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Volatile so the worker loop sees the flag cleared by Close without locking.
        /// </summary>
        private volatile bool _keepRunning = true;
        private readonly SizeCalculationEnabler _sizeCalculationEnabler;
        private State _state;
        private string _calculationLabelText = "";
        private EstimateExportJob _estimateJob;
        private SizeEstimatorTaskResult _currentEstimatedSize;

        public string CalculationLabelText
        {
            get { return _calculationLabelText; }
            set { SetProperty(ref _calculationLabelText, value); }
        }

        private State CurrentState
        {
            get { return _state; }
            set { _state = value; }
        }

        internal SizeEstimatorTaskResult CurrentEstimatedSize
        {
            get { return _currentEstimatedSize; }
            set { SetProperty(ref _currentEstimatedSize, value); }
        }

        internal SizeEstimatorViewModel(IExportData exportData, IControllerManager controllerManager, bool initialCalculate, SizeCalculationEnabler sizeCalculationEnabler)
        {
            _exportData = exportData;
            _controllerManager = controllerManager;
            _sizeCalculationEnabler = sizeCalculationEnabler;
            _sizeCalculationEnabler.RecalculateCalled += DoRecalculate;

            if (initialCalculate || CurrentEstimatedSize == null)
            {
                // This signals the event before the worker thread exists; the event stays set
                // until a wait consumes it, so the worker picks up the request on its first wait.
                Recalculate();
            }
            else
            {
                CalculationLabelText = CurrentEstimatedSize.SizeInHumanReadable;
            }
            
            var backgroundThread = new Thread(CalculatingThread) { Name = "EstimateSize calculation thread" };
            // Resource strings read on the worker thread, such as the failure text, follow the
            // selected language.
            backgroundThread.CurrentUICulture = LanguageControl.SelectedLanguage;
            // A background thread does not keep the process alive if Close is never called.
            backgroundThread.IsBackground = true;
            backgroundThread.Start();
        }

        public void Close()
        {
            _sizeCalculationEnabler.RecalculateCalled -= DoRecalculate;
            // Unhooking first stops new recalculations from being queued; after the event is
            // disposed, a later WaitOne on the worker throws ObjectDisposedException, which ends
            // the loop.
            Cancel();
            _keepRunning = false;
            _resetEvent.Close();
            _resetEvent.Dispose();
        }

        private bool ItemListHaveContent
        {
            get
            {
                // For example, with the still-image format included but no view items, or with a
                // zero time interval, this is false and the label becomes a dash.
                var result = _exportData != null &&
                       (_exportData.SmartClientPlayerFormatIncludedAndAvailable || _exportData.StillImageFormatIncludedAndAvailable ||
                        _exportData.VideoClipFormatIncludedAndAvailable || _exportData.VideoClipMergedFormatData.IncludeFormat) &&
                       _exportData.IncludedViewItemsSettings.Any() &&
                       _exportData.GetEntireTimeInterval() != VideoOS.Platform.Util.TimeInterval.Zero;
                
                return result;
            }
        }

        internal void Recalculate()
        {
            if (_exportData == null || _controllerManager == null)
                return;

            // While calculations are disabled, the label and the previous estimate are left as
            // they are.
            if (!_sizeCalculationEnabler.EnableSizeCalculations)
                return;

            // A running job is stopped before the label is reset; its Execute returns on the
            // worker, which then waits for the new signal.
            Cancel();

            if (ItemListHaveContent)
            {
                CurrentState = State.Initial;
                CalculationLabelText = Strings.EstimateSizeCalculate;
                CurrentEstimatedSize = null;
                StartCalculatinThread();
            }
            else
            {
                CalculationLabelText = "-";
            }
        }

        internal void Cancel()
        {
            // Does nothing in the Initial state or before any job has been created.
            if (CurrentState == State.Started && _estimateJob != null)
                _estimateJob.Cancel();
        }

        private void StartCalculatinThread()
        {
            CurrentState = State.Started;
            // Progress 0 shows the calculating text before the worker's first progress event.
            UpdateProgress(0);
            _resetEvent.Set();
        }

        private void CalculatingThread()
        {
            while (_keepRunning)
            {
                bool signaled;
                try
                {
                    // The 500 ms timeout lets the loop recheck _keepRunning even when no signal
                    // arrives.
                    signaled = _resetEvent.WaitOne(500);
                }
                catch (ObjectDisposedException)
                {
                    break;
                }

                if (signaled)
                {
                    if (!_keepRunning)
                        return;
                    // Checked again because calculations may have been disabled between the signal
                    // and the wake-up.
                    if (_sizeCalculationEnabler.EnableSizeCalculations)
                    {
                        _estimateJob = new EstimateExportJob(_exportData, _controllerManager);
                        _estimateJob.ProgressChanged += EstimateJob_ProgressChanged;
                        _estimateJob.Initialize();
                        // Execute blocks this thread; progress arrives through the ProgressChanged
                        // handler and is formatted into the label.
                        _estimateJob.Execute();
                        _estimateJob.ProgressChanged -= EstimateJob_ProgressChanged;

                        if (_estimateJob.HasErrors)
                            CalculationLabelText = Strings.EstimateSizeFailed;
                        else
                        {
                            // A zero-byte estimate shows a dash, but it is still stored as
                            // CurrentEstimatedSize.
                            CalculationLabelText = _estimateJob.EstimatedSize.SizeInBytes > 0
                                ? _estimateJob.EstimatedSize.SizeInHumanReadable
                                : "-";
                            CurrentEstimatedSize = _estimateJob.EstimatedSize;
                        }
                    }
                }
            }
        }

        private void UpdateProgress(int progress)
        {
            CalculationLabelText = string.Format(CultureInfo.CurrentCulture, Strings.EstimateSizeCalculating, progress);
        }

        private void EstimateJob_ProgressChanged(object sender, ProgressEventArgs e)
        {
            UpdateProgress(e.Progress);
        }

        /// <summary>
        /// Runs on whichever thread raises RecalculateCalled.
        /// </summary>
        private void DoRecalculate(object sender, EventArgs e)
        {
            Recalculate();
        }
    }
}
