/*
 * Estimates the size of an export on a dedicated background thread and shows progress and the
 * result as a label. Recalculate, triggered directly or through the SizeCalculationEnabler event,
 * cancels any running job, resets the label and result, and signals an AutoResetEvent. The thread
 * waits on that event, runs an EstimateExportJob to completion, and writes the label and estimated
 * size from that thread. Dispose stops the loop and closes the event, which the thread treats as a
 * signal to exit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class SizeEstimatorViewModel : ViewModelBase, IDisposable
    {
        internal SizeEstimatorViewModel(ExportViewModel exportData, IControllerManager controllerManager, bool initialCalculate, SizeCalculationEnabler sizeCalculationEnabler)
        {
            _exportData = exportData;
            _controllerManager = controllerManager;
            _sizeCalculationEnabler = sizeCalculationEnabler;
            // This subscription is removed in Dispose. Without that, the enabler would keep this
            // instance reachable and keep triggering recalculations.
            _sizeCalculationEnabler.RecalculateCalled += DoRecalculate;

            if (initialCalculate || CurrentEstimatedSize == null)
            {
                Recalculate();
            }
            else
            {
                CalculationLabelText = CurrentEstimatedSize.SizeInHumanReadable;
            }

            var thread = new Thread(this.CalculatingThread) { Name = "EstimateSize calculation thread" };
            // Gives the worker thread the selected UI language, so the resource strings it formats
            // use that language.
            thread.CurrentUICulture = LanguageControl.SelectedLanguage;
            // A background thread does not keep the process alive if Dispose is never called.
            thread.IsBackground = true;
            thread.Start();
        }

        #region Public interface
        public string CalculationLabelText
        {
            get { return _calculationLabelText; }
            set { SetProperty(ref _calculationLabelText, value); }
        }
        #endregion Public interface

        #region Private properties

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
        #endregion

        #region Private methods
        internal void Recalculate()
        {
            if (_exportData == null || _controllerManager == null)
            {
                return;
            }

            // When calculations are disabled, this returns before cancelling, so the current label
            // and estimate stay as they are.
            if (!_sizeCalculationEnabler.EnableSizeCalculations)
            {
                return;
            }

            // Cancels any job still running before the state is reset and a new run is signalled.
            Cancel();

            CurrentState = State.Initial;

            CalculationLabelText = Strings.EstimateSizeCalculate;
            CurrentEstimatedSize = null;
            StartCalculatinThread();
        }

        internal void Cancel()
        {
            if (CurrentState == State.Started && _estimateJob != null)
            {
                _estimateJob.Cancel();
            }
        }

        private void StartCalculatinThread()
        {
            CurrentState = State.Started;
            UpdateProgress(0);

            // An AutoResetEvent wakes the worker once. Several Set calls before the worker waits
            // collapse into a single run.
            _resetEvent.Set();  // Start the calculation
        }

        private void CalculatingThread()
        {
            while (_keepRunning)
            {
                bool signaled;
                try
                {
                    // The 500 ms timeout lets the loop notice _keepRunning turning false even when
                    // no signal arrives.
                    signaled = _resetEvent.WaitOne(500);
                }
                catch (ObjectDisposedException)
                {
                    // Dispose closes the event, and waiting on a closed handle throws this
                    // exception, so the thread ends here.
                    break;
                }

                if (signaled)
                {
                    if (!_keepRunning)
                    {
                        break;
                    }

                    if (_sizeCalculationEnabler.EnableSizeCalculations)
                    {
                        // A new job is created for every run and works on the current export data.
                        // Progress events update the label while Execute runs, and the handler is
                        // detached afterwards.
                        _estimateJob = new EstimateExportJob(_exportData, _controllerManager);
                        _estimateJob.ProgressChanged += EstimateJob_ProgressChanged;
                        _estimateJob.Initialize();
                        _estimateJob.Execute();
                        _estimateJob.ProgressChanged -= EstimateJob_ProgressChanged;

                        // On failure only the label changes. CurrentEstimatedSize stays null, as
                        // Recalculate left it.
                        if (_estimateJob.HasErrors)
                        {
                            CalculationLabelText = Strings.EstimateSizeFailed;
                        }
                        else
                        {
                            CalculationLabelText = _estimateJob.EstimatedSize.SizeInHumanReadable;
                            CurrentEstimatedSize = _estimateJob.EstimatedSize;
                        }
                    }
                }
            }
        }

        private void UpdateProgress(int progress)
        {
            // Fills the progress value into the localized calculating text. Starting a run shows
            // 0.
            CalculationLabelText = string.Format(CultureInfo.CurrentCulture, Strings.EstimateSizeCalculating, progress);
        }

        private void EstimateJob_ProgressChanged(object sender, ProgressEventArgs e)
        {
            UpdateProgress(e.Progress);
        }

        private void DoRecalculate(object sender, EventArgs e)
        {
            Recalculate();
        }

        #endregion Private methods

        #region Private fields
        private readonly ExportViewModel _exportData;
        private readonly IControllerManager _controllerManager;
        private readonly SizeCalculationEnabler _sizeCalculationEnabler;

        private State _state;
        private VideoOS.RemoteClient.Application.Data.Export.Job.EstimateExportJob _estimateJob;

        private bool _isDisposed;
        private SizeEstimatorTaskResult _currentEstimatedSize;

        private string _calculationLabelText = "";
        private AutoResetEvent _resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Marked volatile because the UI thread clears it in Dispose while the worker thread reads
        /// it.
        /// </summary>
        private volatile bool _keepRunning = true;

        private enum State
        {
            Initial,

            Started,

            Finished,

            Failed
        }
        #endregion
        #region Dispose
        ~SizeEstimatorViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnsuedParameters", Justification = "This is the correct implementation of IDisposable pattern")]
        private void Dispose(bool disposing)
        {
            // Unsubscribing first stops new triggers. Clearing _keepRunning before closing the
            // event makes the worker exit whether it wakes on the closed handle or on its timeout.
            if (!_isDisposed)
            {
                _sizeCalculationEnabler.RecalculateCalled -= DoRecalculate;
                Cancel();
                _keepRunning = false;
                _resetEvent.Close();
                _resetEvent.Dispose();
                _isDisposed = true;
            }
        }
        #endregion Dispose
    }
}
