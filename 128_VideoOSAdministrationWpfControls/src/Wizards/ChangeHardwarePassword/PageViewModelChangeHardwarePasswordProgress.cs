/*
 * Runs the password change for the wizard's selected hardware on a background task, and tracks the
 * progress and result of each operation for the progress page. On navigation to the page it builds
 * one operation per selected hardware item. Items that share a physical credential reuse the first
 * item's new password and are linked to that item as parent. Each operation is keyed to a row view
 * model in m_results. The handler reports progress and results back through the two Report
 * implementations, which pass each report on to the operation's child operations as well. When the
 * handler returns, an overall status is derived from the row statuses and written back to the
 * shared WizardData.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public sealed class PageViewModelChangeHardwarePasswordProgress :
        WizardPageBaseViewModel, IProgress<ChangeHardwarePasswordOperationProgressInfo>,
        IResult<ChangeHardwarePasswordOperationResult>
    {
        /// <summary>
        /// Overall outcome. It is Running, the default value, while the handler works, then one of
        /// the four outcomes chosen by UpdateOperationsStatus.
        /// </summary>
        public enum ChangeHardwarePasswordStatus
        {
            Running,
            Ok,
            OkWithWarnings,
            Mixed,
            Error
        }

        public const string PropertyOperationsStatus = "OperationsStatus";
        public const string PropertyOperations = "Operations";
        public const string PropertyOperationsProgress = "OperationsProgress";
        public const string PropertyOperationsProgressIsIndeterminate = "OperationsProgressIsIndeterminate";

        private readonly WizardData m_data;
        /// <summary>
        /// The Report paths, the Operations getter, NavigatingTo and the status update lock this
        /// dictionary itself, since the background task works on it while the UI reads it.
        /// </summary>
        private readonly Dictionary
            <ChangeHardwarePasswordOperation, ChangeHardwarePasswordOperationViewModel>
            m_results = new Dictionary<ChangeHardwarePasswordOperation, ChangeHardwarePasswordOperationViewModel>();

        private Task m_changeHardwarePasswordTask;
        /// <summary>
        /// Null means progress is indeterminate. OperationsProgress then reads 0 and
        /// OperationsProgressIsIndeterminate reads true.
        /// </summary>
        private double? m_operationsProgress;
        private ChangeHardwarePasswordStatus m_operationsStatus;

        internal PageViewModelChangeHardwarePasswordProgress([NotNull] WizardData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            m_data = data;
        }

        public ChangeHardwarePasswordStatus OperationsStatus
        {
            get
            {
                return m_operationsStatus;
            }

            // Also raises notifications for the three summary strings, so their bound counts
            // refresh when the final status is set.
            private set
            {
                if (m_operationsStatus == value)
                {
                    return;
                }
                m_operationsStatus = value;
                OnPropertyChanged(PropertyOperationsStatus);
                OnPropertyChanged("OperationsSummarySelected");
                OnPropertyChanged("OperationsSummarySucceeded");
                OnPropertyChanged("OperationsSummaryFailed");
            }
        }

        public double OperationsProgress
        {
            get
            {
                return m_operationsProgress ?? 0.0;
            }
        }

        public bool OperationsProgressIsIndeterminate
        {
            get
            {
                return m_operationsProgress == null;
            }
        }

        public IEnumerable<ChangeHardwarePasswordOperationViewModel> Operations
        {
            get
            {
                lock (m_results)
                {
                    // Returns a snapshot array, so callers can enumerate it outside the lock.
                    return m_results.Values.ToArray();
                }
            }
        }

        public string OperationsSummarySelected
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}", m_results.Count);
            }
        }

        public string OperationsSummarySucceeded
        {
            get
            {
                // Only DoneOk rows count here. With 5 selected, 3 DoneOk, 1 DoneWithWarnings and 1
                // DoneFailed, this shows 3 and the failed summary below shows 2.
                var count = m_results.Where(x => x.Value.Status == ChangeHardwarePasswordTaskStatus.DoneOk).Count();
                return string.Format(CultureInfo.CurrentCulture, "{0}", count);
            }
        }

        public string OperationsSummaryFailed
        {
            get
            {
                // Rows with warnings are counted with the failures, not with the successes.
                var count =
                    m_results.Where(
                        x =>
                        x.Value.Status == ChangeHardwarePasswordTaskStatus.DoneFailed ||
                        x.Value.Status == ChangeHardwarePasswordTaskStatus.DoneWithWarnings).Count();
                return string.Format(CultureInfo.CurrentCulture, "{0}", count);
            }
        }

        /// <summary>
        /// Updates the row for the reported operation. It then updates one row per child operation,
        /// passing on the same completed count, current operation and progress value. ReportSingle
        /// ignores any operation that is not in m_results.
        /// </summary>
        void IProgress<ChangeHardwarePasswordOperationProgressInfo>.Report(ChangeHardwarePasswordOperationProgressInfo value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            ReportSingle(value, value.Operation);
            foreach (var childOperation in value.Operation.ChildOperations)
            {
                ChangeHardwarePasswordOperationProgressInfo childValue =
                    new ChangeHardwarePasswordOperationProgressInfo(childOperation, value.CompletedOperations,
                                                                    value.CurrentOperation, value.ProgressValue);
                ReportSingle(childValue, childOperation);
            }
        }

        private void ReportSingle(ChangeHardwarePasswordOperationProgressInfo progress,
                                  ChangeHardwarePasswordOperation operation)
        {
            ChangeHardwarePasswordOperationViewModel viewModel;
            // Only the lookup holds the lock, and UpdateProgress is called after the lock is
            // released. An operation that is not in m_results, for example after NavigatingTo
            // rebuilt it, is skipped without error.
            lock (m_results)
            {
                if (!m_results.TryGetValue(operation, out viewModel))
                {
                    return;
                }
            }
            viewModel.UpdateProgress(progress);
        }

        /// <summary>
        /// Works the same way as the progress report. Each child gets a result that carries the
        /// parent's succeeded count and error description, so every linked row receives the
        /// parent's error description.
        /// </summary>
        void IResult<ChangeHardwarePasswordOperationResult>.Report(ChangeHardwarePasswordOperationResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            ReportSingle(result, result.Operation);
            foreach (var childOperation in result.Operation.ChildOperations)
            {
                ChangeHardwarePasswordOperationResult childValue =
                    new ChangeHardwarePasswordOperationResult(childOperation, result.SucceededOperations,
                                                              result.ErrorDescription);
                ReportSingle(childValue, childOperation);
            }
        }

        private void ReportSingle(ChangeHardwarePasswordOperationResult result,
                                  ChangeHardwarePasswordOperation operation)
        {
            ChangeHardwarePasswordOperationViewModel viewModel;
            lock (m_results)
            {
                if (!m_results.TryGetValue(operation, out viewModel))
                {
                    return;
                }
            }
            viewModel.SetResult(result);
        }

        /// <summary>
        /// Raises OperationsProgressIsIndeterminate only when switching between null and a number.
        /// For example, null to 100.0 raises both progress notifications, while 40.0 to 100.0
        /// raises only OperationsProgress, plus the three summaries.
        /// </summary>
        private void SetOperationsProgress(double? value)
        {
            if (m_operationsProgress == value)
            {
                return;
            }
            bool indeterminateValueHasChanged = (null == m_operationsProgress) != (null == value);
            m_operationsProgress = value;
            OnPropertyChanged(PropertyOperationsProgress);
            if (indeterminateValueHasChanged)
            {
                OnPropertyChanged(PropertyOperationsProgressIsIndeterminate);
            }
            OnPropertyChanged("OperationsSummarySelected");
            OnPropertyChanged("OperationsSummarySucceeded");
            OnPropertyChanged("OperationsSummaryFailed");
        }

        /// <summary>
        /// Checks the wizard data and builds operations from the selection under the data lock. It
        /// then resets m_results to one row per operation, makes progress indeterminate, marks the
        /// page Busy and starts RunChangeHardwarePassword. A missing handler, an empty selection or
        /// an empty set of operations throws ChangeHardwarePasswordPageLoadException before any
        /// task starts.
        /// </summary>
        protected internal override void NavigatingTo([NotNull] WizardNavigatingArgs args)
        {
            base.NavigatingTo(args);
            if ((m_data == null) || (m_data.Handler == null))
            {
                throw new ChangeHardwarePasswordPageLoadException(
                    ChangeHardwarePasswordWizardPage.ChangeHardwarePasswordExecute,
                    m_data,
                    "Invalid Wizard Data.");
            }
            HashSet<Tuple<ChangeHardwarePasswordOperation, string>> operations;
            lock (m_data.SynchronizationObject)
            {
                if ((m_data.SelectedHardware == null) || (m_data.SelectedHardware.Count == 0))
                {
                    throw new ChangeHardwarePasswordPageLoadException(
                        ChangeHardwarePasswordWizardPage.ChangeHardwarePasswordExecute,
                        m_data,
                        "No hardware is selected.");
                }
                operations = BuildOperations(m_data);
            }
            if ((operations == null) || (operations.Count == 0))
            {
                throw new ChangeHardwarePasswordPageLoadException(
                    ChangeHardwarePasswordWizardPage.ChangeHardwarePasswordExecute,
                    m_data,
                    "No operations have been constructed");
            }
            // Clearing first means that a later visit to this page starts with only the newly
            // built operations.
            lock (m_results)
            {
                m_results.Clear();
                foreach (var operation in operations)
                {
                    m_results[operation.Item1] = new ChangeHardwarePasswordOperationViewModel(
                        operation.Item1, operation.Item2);
                }
            }
            // This class only sets progress to null here and to 100 when the run ends.
            SetOperationsProgress(null);
            CurrentStatus = PageStatus.Busy;
            // The handler call in RunChangeHardwarePassword is synchronous, so LongRunning asks
            // the scheduler for a dedicated thread rather than a pool thread.
            // WaitForChangeHardwarePasswordDone waits on this task.
            m_changeHardwarePasswordTask = Task.Factory.StartNew(
                RunChangeHardwarePassword,
                TaskCreationOptions.LongRunning);
        }

        private void RunChangeHardwarePassword()
        {
            // Stays null if taking the snapshot fails. UpdateOperationsStatus then skips marking
            // hardware as succeeded.
            ChangeHardwarePasswordOperation[] operations = null;
            try
            {
                OperationsStatus = ChangeHardwarePasswordStatus.Running;
                lock (m_results)
                {
                    operations = m_results.Keys.ToArray();
                }
                lock (m_data)
                {
                    // Passes this page as both the progress sink and the result sink, so the
                    // handler's reports arrive through the two explicit Report implementations.
                    m_data.Handler.ChangeHardwarePasswords(operations, this, this);
                }
            }
            catch (ChangeHardwarePasswordException)
            {
            }
            finally
            {
                // The finally block runs whether the handler returns or throws. A
                // ChangeHardwarePasswordException is caught above, so the page still reaches a
                // final status and goes back to Valid. Other exceptions leave the task after this
                // block and are rethrown by WaitForChangeHardwarePasswordDone.
                SetOperationsProgress(100.0);
                UpdateOperationsStatus(operations);
                CurrentStatus = PageStatus.Valid;
            }
        }

        /// <summary>
        /// Only successes give Ok. Warnings with no failures give OkWithWarnings. Failures together
        /// with any success or warning give Mixed. Everything else gives Error, including only
        /// failures or no finished rows at all. For example, {DoneOk, DoneWithWarnings} gives
        /// OkWithWarnings and {DoneOk, DoneFailed} gives Mixed.
        /// </summary>
        private void UpdateOperationsStatus(IEnumerable<ChangeHardwarePasswordOperation> operations)
        {
            ChangeHardwarePasswordStatus value = ChangeHardwarePasswordStatus.Ok;
            lock (m_results)
            {
                bool succeeded = m_results.Values.Any(
                    r => r.Status == ChangeHardwarePasswordTaskStatus.DoneOk);
                bool warnings = m_results.Values.Any(
                    r => r.Status == ChangeHardwarePasswordTaskStatus.DoneWithWarnings);
                bool failed = m_results.Values.Any(
                    r => r.Status == ChangeHardwarePasswordTaskStatus.DoneFailed);

                if (succeeded && !warnings && !failed)
                {
                    value = ChangeHardwarePasswordStatus.Ok;
                }
                else if (warnings && !failed)
                {
                    value = ChangeHardwarePasswordStatus.OkWithWarnings;
                }
                else if ((succeeded || warnings) && failed)
                {
                    value = ChangeHardwarePasswordStatus.Mixed;
                }
                else
                {
                    value = ChangeHardwarePasswordStatus.Error;
                }

                // Marks each selected hardware item whose id matches an operation with
                // OperationSucceeded set. This is skipped when no row ended DoneOk.
                if ((operations != null) && succeeded)
                {
                    foreach (var hardware in m_data.SelectedHardware)
                    {
                        if (operations.Any(x => x.OperationSucceeded && x.HardwareId == hardware.Id))
                        {
                            hardware.PasswordChangeSucceeded = true;
                        }
                    }
                }
            }

            // Any outcome other than Error, including OkWithWarnings and Mixed, counts as a
            // changed password. WizardViewModel.ComputeDialogResult reads this flag.
            lock (m_data.SynchronizationObject)
            {
                m_data.HasAnyPasswordBeenChanged = value != ChangeHardwarePasswordStatus.Error;
            }
            // Set last, so the status notification that WizardViewModel listens to arrives after
            // the data flag and the hardware marks are already in place.
            OperationsStatus = value;
        }

        /// <summary>
        /// Returns true at once when no run was started. Otherwise it waits up to the timeout and
        /// returns whether the task finished, rethrowing the task's AggregateException if the task
        /// faulted.
        /// </summary>
        internal bool WaitForChangeHardwarePasswordDone(TimeSpan timeout)
        {
            Task task = m_changeHardwarePasswordTask;
            if (task == null)
            {
                return true;
            }
            bool completed = task.Wait(timeout);
            if (task.IsFaulted && (task.Exception != null))
            {
                throw task.Exception;
            }
            return completed;
        }

        /// <summary>
        /// Splits the selection by whether each item's recorder is online and builds operations for
        /// online hardware first. Both passes share one credential map, so an online item becomes
        /// the parent whenever offline hardware uses the same physical credential.
        /// </summary>
        private static HashSet<Tuple<ChangeHardwarePasswordOperation, string>> BuildOperations(
            [NotNull] WizardData data)
        {
            lock (data.SynchronizationObject)
            {
                Dictionary<PhysicalDeviceCredentialIdentifier, ChangeHardwarePasswordOperation>
                    operationsByPhysicalCredential =
                        new Dictionary<PhysicalDeviceCredentialIdentifier, ChangeHardwarePasswordOperation>();
                var hardwareSplitted = data.SelectedHardware.ToLookup(hwObj => data.Handler.RecorderIsOnline(hwObj.RecorderId));

                var hardwareResult = BuildOperationsForList(hardwareSplitted[true], operationsByPhysicalCredential);
                hardwareResult.UnionWith(BuildOperationsForList(hardwareSplitted[false], operationsByPhysicalCredential));

                return hardwareResult;
            }
        }

        /// <summary>
        /// The first item seen for a physical credential becomes the parent with its own new
        /// password and is stored in the map. Later items with that credential get the parent's
        /// password and a link to it. For example, cameras A and B on one credential yield A with
        /// A's password, and B with A's password and parent A.
        /// </summary>
        private static HashSet<Tuple<ChangeHardwarePasswordOperation, string>> BuildOperationsForList(
             IEnumerable<HardwareObjectDetails> detailsList,
             Dictionary<PhysicalDeviceCredentialIdentifier, ChangeHardwarePasswordOperation> operationsByPhysicalCredential)
        {
            HashSet<Tuple<ChangeHardwarePasswordOperation, string>> value =
                    new HashSet<Tuple<ChangeHardwarePasswordOperation, string>>();
            foreach (HardwareObjectDetails details in detailsList)
            {
                ChangeHardwarePasswordOperation parent;
                bool hasParent = operationsByPhysicalCredential.TryGetValue(
                   details.PhysicalDeviceCredentialId, out parent);

                string newPassword = hasParent ? parent.NewPassword : details.NewPassword;

                ChangeHardwarePasswordOperation operation =
                    ChangeHardwarePasswordOperation.CreateChangeHardwarePasswordTask
                    (
                        details.Id,
                        details.ModelName,
                        details.Address,
                        details.RecorderName,
                        newPassword,
                        hasParent,
                        parent
                    );
                // Pairs each operation with the hardware name, which NavigatingTo passes to the
                // row view model.
                value.Add(Tuple.Create(operation, details.Name));
                if (!hasParent)
                {
                    operationsByPhysicalCredential.Add(details.PhysicalDeviceCredentialId, operation);
                }
            }

            return value;
        }
    }
}
