using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// View model for when the firmware update operation is in progress.
    /// </summary>
    public sealed class PageViewModelFirmwareUpdateProgress : WizardPageBaseViewModel,
        IProgress<FirmwareUpdateOperationProgressInfo>, IResult<FirmwareUpdateOperationResult>
    {
        /// <summary>
        /// Gets the <see cref="PropertyChangedEventArgs.PropertyName" /> for the <see cref="OperationsStatus" /> property.
        /// </summary>
        public const string PropertyOperationsStatus = nameof(OperationsStatus);

        /// <summary>
        /// Gets the <see cref="PropertyChangedEventArgs.PropertyName" /> for the <see cref="Operations" /> property.
        /// </summary>
        public const string PropertyOperations = nameof(Operations);

        /// <summary>
        /// Gets the <see cref="PropertyChangedEventArgs.PropertyName" /> for the <see cref="OperationsProgress" /> property.
        /// </summary>
        public const string PropertyOperationsProgress = nameof(OperationsProgress);

        /// <summary>
        /// Gets the <see cref="PropertyChangedEventArgs.PropertyName" /> for the <see cref="OperationsProgressIsIndeterminate" /> property.
        /// </summary>
        public const string PropertyOperationsProgressIsIndeterminate = nameof(OperationsProgressIsIndeterminate);

        /// <summary>
        /// We want to keep a reference to the shared data in this page view model.
        /// This way we do not depend on the values being properly passed between
        /// steps in the wizard.
        /// </summary>
        private readonly WizardFirmwareUpdateData _data;

        /// <summary>
        /// Indicates the current progress of the update operation.
        /// </summary>
        private double? _operationsProgress;

        /// <summary>
        /// Indicates the status of the firmware update operation.
        /// </summary>
        private FirmwareUpdateStatus _operationsStatus;

        /// <summary>
        /// The background task used to perform the firmware updates.
        /// </summary>
        private Task _firmwareUpdateTask;

        /// <summary>
        /// Holds the operations together with the view model for each operation.
        /// </summary>
        private readonly Dictionary<FirmwareUpdateOperation, FirmwareUpdateOperationViewModel> _results =
            new Dictionary<FirmwareUpdateOperation, FirmwareUpdateOperationViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PageViewModelFirmwareUpdateProgress" /> class.
        /// </summary>
        /// <param name="data">The shared wizard data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="data" /> is <c>null</c>.</exception>
        internal PageViewModelFirmwareUpdateProgress(WizardFirmwareUpdateData data)
        {
            // The page keeps its own reference to the shared data, so every later step reads the
            // same selection and handler.
            _data = data ?? throw new ArgumentNullException(nameof(data));
        }

        #region Properties bind to UI

        /// <summary>
        /// Gets the status for the combined update of all operations.
        /// </summary>
        public FirmwareUpdateStatus OperationsStatus
        {
            get => _operationsStatus;
            private set
            {
                // Skipping unchanged values avoids raising five change notifications for nothing.
                if (_operationsStatus == value)
                {
                    return;
                }

                _operationsStatus = value;
                OnPropertyChanged(PropertyOperationsStatus);
                // The summary counts are derived from the per-operation statuses, so they are
                // refreshed whenever the overall status changes.
                OnPropertyChanged(nameof(OperationsSummarySelected));
                OnPropertyChanged(nameof(OperationsSummarySucceeded));
                OnPropertyChanged(nameof(OperationsSummaryFailed));
            }
        }

        /// <summary>
        /// Gets the main file path that is used to update the firmware.
        /// This value is taken from the first selected hardware device.
        /// </summary>
        public string FirmwareFilePath => _data.SelectedHardware.Select(x => x.FirmwareFilePath).FirstOrDefault();

        /// <summary>
        /// Gets the progress of the operations in percentage.
        /// If the progress is indeterminate, then the value is 0.
        /// </summary>
        public double OperationsProgress => _operationsProgress ?? 0;

        /// <summary>
        /// Gets a value indicating whether the <see cref="OperationsProgress" /> is indeterminate,
        /// or <see langword="false" /> if it has a valid float value.
        /// </summary>
        public bool OperationsProgressIsIndeterminate => _operationsProgress == null;

        /// <summary>
        /// Gets a value indicating whether this firmware update operation
        /// is a single update.
        /// </summary>
        public bool IsSingleFirmwareUpdate => _results.Count == 1;

        /// <summary>
        /// Gets the collection of this upgrade firmware update operation. 
        /// </summary>
        public IEnumerable<FirmwareUpdateOperationViewModel> Operations
        {
            get
            {
                lock (_results)
                {
                    // The copy is taken under the lock, so callers can enumerate it while
                    // background reports keep updating the dictionary.
                    return _results.Values.ToArray();
                }
            }
        }
        
        /// <summary>
        /// A new report object is built on each read, holding a snapshot of the operations at that
        /// moment.
        /// </summary>
        public FirmwareUpdateReportData ReportData => new FirmwareUpdateReportData(){Operations = Operations,FilePath = FirmwareFilePath};

        /// <summary>
        /// Gets the number of selected operations.
        /// </summary>
        public string OperationsSummarySelected
        {
            get
            {
                // The dictionary is read here without the lock; this count includes child
                // operations that share a MAC address with another device.
                var count = _results.Count;
                return string.Format(CultureInfo.CurrentCulture, "{0}", count);
            }
        }

        /// <summary>
        /// Gets the number of operations that have succeeded.
        /// </summary>
        public string OperationsSummarySucceeded
        {
            get
            {
                var count = _results.Where(x => x.Value.Status == FirmwareUpdateTaskStatus.DoneOk).Count();
                return string.Format(CultureInfo.CurrentCulture, "{0}", count);
            }
        }

        /// <summary>
        /// Gets the number of operations that have either failed or produced warnings.
        /// </summary>
        public string OperationsSummaryFailed
        {
            get
            {
                // Warnings count as failures here, so a device that finished with warnings appears
                // in this count and not in the succeeded one.
                var count = _results.Where(x => x.Value.Status == FirmwareUpdateTaskStatus.DoneFailed ||
                                                x.Value.Status == FirmwareUpdateTaskStatus.DoneWithWarnings).Count();
                return string.Format(CultureInfo.CurrentCulture, "{0}", count);
            }
        }

        #endregion Properties


        #region IProgress<FirmwareUpdateOperationProgressInfo>

        /// <inheritdoc cref="IProgress{T}.Report(T)" />
        void IProgress<FirmwareUpdateOperationProgressInfo>.Report(FirmwareUpdateOperationProgressInfo value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Report results of the parent operation.
            ReportSingle(value, value.Operation);

            // Report results of the child operations.
            // The child operations must be reported with the identical(!) progress and current operation values,
            // in order for the mapping below to work.
            foreach (var childOperation in value.Operation.ChildOperations)
            {
                // Map the child result to the appropriate operation, that exists in the results.
                var mappedResult = new FirmwareUpdateOperationProgressInfo(childOperation, value.CompletedOperations,
                    value.CurrentOperation, value.ProgressValue);

                // Each child view model gets the parent's counts and progress, so devices sharing
                // one MAC address show identical progress.
                ReportSingle(mappedResult, childOperation);
            }
        }

        /// <summary>
        /// Reports the progress update of a single firmware update operation.
        /// </summary>
        /// <param name="progress">The progress info.</param>
        /// <param name="operation">The corresponding operation information.</param>
        private void ReportSingle(FirmwareUpdateOperationProgressInfo progress, FirmwareUpdateOperation operation)
        {
            // Locate the view model for the given operation.
            FirmwareUpdateOperationViewModel result;

            lock (_results)
            {
                // An operation not built in NavigatingTo has no view model; in release builds its
                // report is silently ignored.
                if (!_results.TryGetValue(operation, out result))
                {
                    Debug.Fail("Missing model object.");

                    return;
                }
            }

            // We want the difference in progress between the old and the new value.
            var oldProgress = result.Progress;

            // Update the progress for the view model.
            result.UpdateProgress(progress);

            // We want the difference between the old and new progress.
            var newOverallProgress = CalculateNewOperationsProgress(oldProgress, result.Progress);

            // Only the change in this operation's share is added to the overall progress, so each
            // report costs O(1) instead of a sum over all operations.
            SetOperationsProgress(newOverallProgress);
        }

        #endregion IProgress<FirmwareUpdateOperationProgressInfo>


        #region IResult<FirmwareUpdateOperationResult>

        /// <inheritdoc cref="IResult{T}.Report(T)" />
        void IResult<FirmwareUpdateOperationResult>.Report(FirmwareUpdateOperationResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            // Report results of the parent operation.
            ReportSingle(result, result.Operation);

            // Report results of the child operations.
            // The child operations must be reported with the identical(!) error description value,
            // in order for the mapping below to work.
            foreach (var childOperation in result.Operation.ChildOperations)
            {
                // Map the child result to the appropriate operation, that exists in the results.
                var mappedResult =
                    new FirmwareUpdateOperationResult(childOperation, result.SucceededOperations, result.ErrorDescription);

                // Children receive the parent's error description and succeeded count, so their
                // final status mirrors the parent's.
                ReportSingle(mappedResult, childOperation);
            }
        }

        /// <summary>
        /// Reports the result of a single firmware update operation.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="operation">The corresponding operation information.</param>
        private void ReportSingle(FirmwareUpdateOperationResult result, FirmwareUpdateOperation operation)
        {
            // Locate the view model for the given operation.
            FirmwareUpdateOperationViewModel firmwareUpdateEntity;

            lock (_results)
            {
                if (!_results.TryGetValue(operation, out firmwareUpdateEntity))
                {
                    Debug.Fail("Missing model object.");

                    return;
                }
            }

            // We want the difference in progress between the old and the new status.
            var oldProgress = firmwareUpdateEntity.Progress;

            // Update the status for the view model.
            firmwareUpdateEntity.SetResult(result);

            // We want the difference between the old and new status.
            var newOverallProgress = CalculateNewOperationsProgress(oldProgress, firmwareUpdateEntity.Progress);

            // Setting a result can move the operation's progress (for example to 100), and that
            // jump is added to the overall total.
            SetOperationsProgress(newOverallProgress);
        }

        #endregion IResult<FirmwareUpdateOperationResult>
        
        /// <summary>
        /// Each operation weighs 100 / count percent of the total. With 4 operations, going from 50
        /// to 100 adds 12.5 points. An indeterminate total is treated as 0 before the change is
        /// added.
        /// </summary>
        private double CalculateNewOperationsProgress(double oldProgress, double newProgress)
        {
            // This is never reached with zero operations, because NavigatingTo throws before any
            // task starts when no operations are built.
            var overallProgress = 100.0 / _results.Count;
            var oldChange = oldProgress / 100.0 * overallProgress;
            var newChange = newProgress / 100.0 * overallProgress;
            return (_operationsProgress ?? 0.0) + (newChange - oldChange);
        }

        private void SetOperationsProgress(double? value)
        {
            if (_operationsProgress == value)
            {
                return;
            }

            // Despite its name, this flag is true when the previous value was determinate; it is
            // only compared with the new HasValue, so the event fires on any switch between null
            // and a number.
            var wasIndeterminate = _operationsProgress.HasValue;
            _operationsProgress = value;

            OnPropertyChanged(PropertyOperationsProgress);

            if (wasIndeterminate != _operationsProgress.HasValue)
            {
                OnPropertyChanged(PropertyOperationsProgressIsIndeterminate);
            }
            
            // The summary counts are refreshed on every progress report, so they follow results as
            // they arrive and not only at the end.
            OnPropertyChanged(nameof(OperationsSummarySelected));
            OnPropertyChanged(nameof(OperationsSummarySucceeded));
            OnPropertyChanged(nameof(OperationsSummaryFailed));
        }

        #region Navigation and logic

        /// <inheritdoc />
        protected internal override void NavigatingTo(WizardNavigatingArgs args)
        {
            base.NavigatingTo(args);

            if (_data?.Handler == null)
            {
                throw new FirmwareUpdatePageLoadException(FirmwareUpdatedWizardPage.FirmwareUpdateExecute, _data,
                    "Invalid Wizard Data.");
            }

            HashSet<Tuple<FirmwareUpdateOperation, string>> operations;

            // The selection is read and the operations are built under the shared lock, so another
            // page cannot change the selection halfway through.
            lock (_data.SynchronizationObject)
            {
                if (_data.SelectedHardware == null || _data.SelectedHardware.Count == 0)
                {
                    throw new FirmwareUpdatePageLoadException(FirmwareUpdatedWizardPage.FirmwareUpdateExecute, _data,
                        "No hardware is selected.");
                }

                operations = BuildOperations(_data);
            }

            if (operations == null || operations.Count == 0)
            {
                throw new FirmwareUpdatePageLoadException(FirmwareUpdatedWizardPage.FirmwareUpdateExecute, _data,
                    "No operations have been constructed");
            }

            lock (_results)
            {
                // Clearing first means navigating to this page again starts from fresh view models
                // and not from stale results.
                _results.Clear();

                foreach (var entry in operations)
                {
                    _results[entry.Item1] = new FirmwareUpdateOperationViewModel(entry.Item1, entry.Item2);
                }
            }

            // Progress starts as indeterminate until the first report gives it a value.
            SetOperationsProgress(null);

            // Now switch the UI in progress mode and run the update operation in a background task.
            CurrentStatus = PageStatus.Busy;

            // LongRunning asks for a dedicated thread, because the update blocks for the whole run
            // and would otherwise tie up a pool thread.
            _firmwareUpdateTask = Task.Factory.StartNew(RunUpdateFirmware, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Runs the firmware update operations and updates the UI state in case of progress or
        /// completion.
        /// </summary>
        private void RunUpdateFirmware()
        {
            FirmwareUpdateOperation[] operations = null;

            try
            {
                OperationsStatus = FirmwareUpdateStatus.Running;

                lock (_results)
                {
                    // A snapshot of the keys is passed to the handler, so the handler never
                    // enumerates the live dictionary.
                    operations = _results.Keys.ToArray();
                }

                lock (_data)
                {
                    _data.Handler.UpgradeHardwareFirmware(operations, this, this);
                }
            }
            catch (FirmwareUpdateException)
            {
                // We handled it already.
            }
            finally
            {
                // The finally block always forces progress to 100 and the page back to Valid, even
                // when the handler throws, so the Close button is available again.
                SetOperationsProgress(100);
                // A null operations value is possible if the exception happened before the
                // snapshot; status is then still computed from the view models.
                UpdateOperationsStatus(operations);

                // Switch to valid state, so that the Close button can be pressed.
                CurrentStatus = PageStatus.Valid;
            }
        }

        private void UpdateOperationsStatus(IEnumerable<FirmwareUpdateOperation> operations)
        {
            var succeeded = FirmwareUpdateStatus.Ok;

            lock (_results)
            {
                var atLeastOneFullySucceeded =
                    _results.Values.Any(r => r.Status == FirmwareUpdateTaskStatus.DoneOk);

                var atLeastOneWithWarnings =
                    _results.Values.Any(r => r.Status == FirmwareUpdateTaskStatus.DoneWithWarnings);

                var atLeastOneFailed =
                    _results.Values.Any(r => r.Status == FirmwareUpdateTaskStatus.DoneFailed);

                // Order matters: any failure next to a success or warning gives Mixed, and only
                // failures (or no finished operations at all) give Error.
                if (atLeastOneFullySucceeded && !atLeastOneWithWarnings && !atLeastOneFailed)
                {
                    succeeded = FirmwareUpdateStatus.Ok;
                }
                else if (atLeastOneWithWarnings && !atLeastOneFailed)
                {
                    succeeded = FirmwareUpdateStatus.OkWithWarnings;
                }
                else if ((atLeastOneFullySucceeded || atLeastOneWithWarnings) && atLeastOneFailed)
                {
                    succeeded = FirmwareUpdateStatus.Mixed;
                }
                else
                {
                    succeeded = FirmwareUpdateStatus.Error;
                }

                // For all operations that complete without errors, mark the firmware as updated.
                // Make sure the mapping in the hardware selection page is taking this field
                // into consideration.
                // This is used on the recorder page to determine which recorders contain updated hardware.
                if (operations != null && atLeastOneFullySucceeded)
                {
                    foreach (var hardware in _data.SelectedHardware)
                    {
                        if (operations.Any(x => x.OperationSucceeded && x.HardwareId == hardware.Id))
                        {
                            hardware.FirmwareUpdateSucceeded = true;
                        }
                    }
                }
            }

            // Report the overall firmware update operation status.
            lock (_data.SynchronizationObject)
            {
                // This is true for Ok, OkWithWarnings and Mixed, so a partly failed run still
                // counts as having updated firmware.
                _data.HasAnyFirmwareBeenUpdated = succeeded != FirmwareUpdateStatus.Error;
            }

            OperationsStatus = succeeded;
        }

        /// <summary>
        /// Waits for the firmware update task to complete.
        /// </summary>
        /// <param name="timeout">The maximum amount of time to wait for the update task to complete.</param>
        /// <returns><see langword="true" /> if the firmware update task has completed, or <see langword="false" /> in case the timeout has expired.</returns>
        internal bool WaitForFirmwareUpdateDone(TimeSpan timeout)
        {
            var task = _firmwareUpdateTask;

            // If the update was never started, there is nothing to wait for and the method counts
            // it as done.
            if (task == null)
            {
                return true;
            }

            var isComplete = task.Wait(timeout);

            // A faulted task rethrows its AggregateException here; a timeout without a fault just
            // returns false.
            if (task.IsFaulted && task.Exception != null)
            {
                throw task.Exception;
            }

            return isComplete;
        }

        private HashSet<Tuple<FirmwareUpdateOperation, string>> BuildOperations(WizardFirmwareUpdateData data)
        {
            lock (data.SynchronizationObject)
            {
                // Tuples compare by value, so a duplicate operation and name pair would collapse
                // into one entry.
                var result = new HashSet<Tuple<FirmwareUpdateOperation, string>>();

                // Keep track of the operations we have for each MAC address.
                var operationsByMac = new Dictionary<string, FirmwareUpdateOperation>(StringComparer.OrdinalIgnoreCase);

                // Check which recorders are online, which ones we can accurately update.
                var lookup = data.SelectedHardware
                    .ToLookup(hwObj => data.Handler.RecorderIsOnline(hwObj.RecorderId));

                // First add the hardware that belongs to online recorders.
                result.UnionWith(BuildOperationsForList(lookup[true], operationsByMac));

                // Then add the hardware that belongs to offline / errornous recorders.
                result.UnionWith(BuildOperationsForList(lookup[false], operationsByMac));

                return result;
            }
        }

        private HashSet<Tuple<FirmwareUpdateOperation, string>> BuildOperationsForList(
            IEnumerable<HardwareObjectDetails> detailsList,
            Dictionary<string, FirmwareUpdateOperation> operationsByMac)
        {
            var result = new HashSet<Tuple<FirmwareUpdateOperation, string>>();

            foreach (var details in detailsList)
            {
                // If we already have an existing operation with the same MAC
                // address, then it will be used as a "parent" update operation
                // for the current one. This should allow us later to replicate
                // the "progress" updates and "results" updates to this second operation,
                // by simply "renaming" the progress / result objects.
                FirmwareUpdateOperation parentOperation = null;

                // The first device seen for a MAC address becomes the parent. Later devices with
                // the same MAC (compared without regard to case) become its children and receive
                // mirrored progress and results.
                var hasParentOperation = operationsByMac.TryGetValue(details.MacAddress, out parentOperation);

                // The firmware path taken from the first selected hardware is used for every
                // operation.
                var operation = FirmwareUpdateOperation.CreateFirmwareUpdateTask(details.Id, details.Name,
                    details.ModelName, details.Address, details.RecorderName, details.RecorderId, FirmwareFilePath, string.Empty,
                    hasParentOperation, parentOperation);

                result.Add(Tuple.Create(operation, details.Name));

                if (!hasParentOperation)
                {
                    // Only parents are recorded, so all duplicates attach to the first operation
                    // and never to each other.
                    operationsByMac.Add(details.MacAddress, operation);
                }
            }

            return result;
        }

        #endregion Navigation and logic
    }
}
