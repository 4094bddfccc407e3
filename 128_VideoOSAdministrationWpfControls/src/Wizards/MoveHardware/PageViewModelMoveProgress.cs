/*
 * Runs the hardware move as the wizard's last step and shows progress for each operation plus one
 * overall status. When the page is entered, it marks the shared wizard data as executed, builds
 * one operation per selected hardware item, and fills a dictionary of per-operation view models.
 * It then starts a long-running task that hands the operations to the handler, with this object as
 * both progress sink and result sink. The two Report methods route each update to the matching
 * view model. When the task ends, progress goes to 100, the overall status is derived from the
 * per-operation states, and the page becomes valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware {
	public sealed class PageViewModelMoveProgress : WizardPageBaseViewModel, IProgress<MoveOperationProgressInfo>, IResult<MoveOperationResult> {
		/// <summary>
		/// Running is set while the task executes; UpdateOperationsStatus picks one of the other
		/// values from the final per-operation states.
		/// </summary>
		public enum MoveStatus {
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
		/// Filled once in NavigatingTo and then read by the Report methods, RunMove and Operations;
		/// every access holds a lock on this dictionary.
		/// </summary>
		private readonly Dictionary<MoveOperation, MoveOperationViewModel> m_results = new Dictionary<MoveOperation, MoveOperationViewModel>();

		private Task m_moveTask;
		/// <summary>
		/// Null means indeterminate: OperationsProgress then reports 0 and
		/// OperationsProgressIsIndeterminate reports true.
		/// </summary>
		private double? m_operationsProgress;
		private MoveStatus m_operationsStatus;

		internal PageViewModelMoveProgress(WizardData data) {
			if (data == null) {
				throw new ArgumentNullException("data");
			}
			m_data = data;
		}

		public MoveStatus OperationsStatus {
			get {
				return m_operationsStatus;
			}
			private set {
				if (m_operationsStatus == value) {
					return;
				}
				m_operationsStatus = value;
				OnPropertyChanged(PropertyOperationsStatus);
			}
		}

		public double OperationsProgress {
			get {
				return m_operationsProgress ?? 0d;
			}
		}

		public bool OperationsProgressIsIndeterminate {
			get {
				return m_operationsProgress.HasValue == false;
			}
		}

		/// <summary>
		/// Returns an array copied under the lock, so a binding that enumerates it never walks the
		/// live dictionary.
		/// </summary>
		public IEnumerable<MoveOperationViewModel> Operations {
			get {
				lock (m_results) {
					return m_results.Values.ToArray();
				}
			}
		}

		/// <summary>
		/// A report for an operation that is not in the dictionary is dropped. The view model is
		/// updated after the lock is released, so a slow update does not hold up lookups for other
		/// reports.
		/// </summary>
		void IProgress<MoveOperationProgressInfo>.Report(MoveOperationProgressInfo value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			MoveOperationViewModel vm = null;
			lock (m_results) {
				if (m_results.TryGetValue(value.Operation, out vm) == false) {
					return;
				}
			}
			vm.UpdateProgress(value);
		}


		/// <summary>
		/// Same routing as progress reports: a result for an unknown operation is ignored, and the
		/// update runs outside the lock.
		/// </summary>
		void IResult<MoveOperationResult>.Report(MoveOperationResult result) {
			if (result == null) {
				throw new ArgumentNullException("result");
			}
			MoveOperationViewModel vm = null;
			lock (m_results) {
				if (m_results.TryGetValue(result.Operation, out vm) == false) {
					return;
				}
			}
			vm.SetResult(result);
		}

		/// <summary>
		/// The indeterminate flag is notified only when the value switches between null and a
		/// number. For example, null to 100 raises both property names, while setting the same
		/// value again raises nothing.
		/// </summary>
		private void SetOperationsProgress(double? value) {
			if (m_operationsProgress == value) {
				return;
			}
			bool was = m_operationsProgress.HasValue;
			m_operationsProgress = value;
			OnPropertyChanged(PropertyOperationsProgress);
			if (was != m_operationsProgress.HasValue) {
				OnPropertyChanged(PropertyOperationsProgressIsIndeterminate);
			}
		}

		/// <summary>
		/// The executed flag is checked and set inside the same lock, so a second visit to this
		/// page, or a second concurrent navigation, throws instead of starting another move.
		/// </summary>
		protected internal override void NavigatingTo(WizardNavigatingArgs args) {
			base.NavigatingTo(args);
			HashSet<Tuple<MoveOperation, string>> operations;
			var result = DataCheckResult.Ok;
			lock (m_data.SynchronizationObject) {
				if (m_data.MoveExecuted) {
					throw new MoveHardwarePageLoadException(MoveHardwareWizardPage.MoveHardwareExecute, m_data, "Move has been already executed");
				}
				m_data.MoveExecuted = true;
				// build a list of move operations
				result = BuildOperations(m_data, out operations);
			}
			if (result != DataCheckResult.Ok) {
				throw new MoveHardwarePageLoadException(MoveHardwareWizardPage.MoveHardwareExecute, m_data, "Invalid build operations result : " + result);
			}
			// BuildOperations leaves operations null when RequestedOperations lacks the
			// MoveHardware flag, so that case ends here.
			if (operations == null || operations.Count == 0) {
				throw new MoveHardwarePageLoadException(MoveHardwareWizardPage.MoveHardwareExecute, m_data, "No operations have been constructed");
			}
			// initialize list
			lock (m_results) {
				foreach (var item in operations) {
					// Item2 is the hardware name used for display. The indexer overwrites on a
					// repeated key instead of throwing.
					m_results[item.Item1] = new MoveOperationViewModel(item.Item1, item.Item2);
				}
			}
			SetOperationsProgress(null); // indeterminate
			CurrentStatus = PageStatus.Busy;
			// LongRunning asks for a dedicated thread, because the handler call blocks for the
			// whole move.
			m_moveTask = Task.Factory.StartNew(RunMove, TaskCreationOptions.LongRunning);
		}

		private void RunMove() {
			try {
				OperationsStatus = MoveStatus.Running;
				// finish preparing stuff
				MoveOperation[] operations;
				lock (m_results) {
					operations = m_results.Keys.ToArray();
				}
				// This locks the WizardData instance itself, not its SynchronizationObject, so it
				// does not exclude code that locks SynchronizationObject.
				lock (m_data) {
					// Passing this twice lets the handler drive both explicit Report
					// implementations.
					m_data.Handler.MoveHardware(operations, this, this);
				}
			}
			catch(MoveHardwareException) {
				// states have been set by tasks execution
			}
			finally {
				// The finally block runs on success, on a swallowed MoveHardwareException and on
				// any other exception, so the page leaves the busy state in every case. Other
				// exceptions still fault the task afterwards.
				SetOperationsProgress(100);
				UpdateOperationsStatus();
				CurrentStatus = PageStatus.Valid;
			}
		}

		/// <summary>
		/// Worked cases: DoneOk only gives Ok; DoneOk plus DoneWithWarnings gives OkWithWarnings;
		/// DoneOk plus DoneFailed gives Mixed; only failures, or no finished operations at all,
		/// gives Error.
		/// </summary>
		private void UpdateOperationsStatus() {
			MoveStatus status = MoveStatus.Ok;
			lock (m_results) {
				bool anyOk   = m_results.Values.Any(r => r.Status == MoveTaskStatus.DoneOk);
				bool anyWarn = m_results.Values.Any(r => r.Status == MoveTaskStatus.DoneWithWarnings);
				bool anyFail = m_results.Values.Any(r => r.Status == MoveTaskStatus.DoneFailed);

				if (anyOk && !anyWarn && !anyFail) status = MoveStatus.Ok;
				else if (anyWarn && !anyFail)      status = MoveStatus.OkWithWarnings;
				else if ((anyOk || anyWarn) && anyFail) status = MoveStatus.Mixed;
				else status = MoveStatus.Error;
			}
			lock (m_data.SynchronizationObject) {
				// ComputeDialogResult in the wizard reads this flag. It is false only for Error.
				m_data.HasMovedAnyHardware = (status != MoveStatus.Error);
			}
			OperationsStatus = status;
		}

		/// <summary>
		/// Returns true at once when the move never started. Otherwise it returns whether the task
		/// finished within the timeout, and if the task faulted it rethrows the task's
		/// AggregateException.
		/// </summary>
		internal bool WaitForMoveDone(TimeSpan timeout) {
			var task = m_moveTask;
			if(task == null) {
				return true;
			}
			// wait for the task to finish
			bool waited = task.Wait(timeout);
			if(task.IsFaulted && task.Exception != null) {
				throw task.Exception;
			}
			return waited;
		}

		enum DataCheckResult {
			Ok,
			ErrorInvalidData,
			ErrorNoHardware,
			ErrorNoDestinationRecorder,
			ErrorNoDestinationStorage,
		}

		/// <summary>
		/// Checks run in order (hardware, then recorder, then storage) and the first missing item
		/// decides the result. Without the MoveHardware flag the method returns Ok with operations
		/// left null.
		/// </summary>
		private static DataCheckResult BuildOperations(WizardData data, out HashSet<Tuple<MoveOperation, string>> operations) {
			operations = default(HashSet<Tuple<MoveOperation, string>>);
			if (data == null) {
				return DataCheckResult.ErrorInvalidData;
			}
			lock (data.SynchronizationObject) {
				// sanity check
				if ((data.RequestedOperations & MoveOperations.MoveHardware) == MoveOperations.MoveHardware) {
					if(data.SelectedHardware == null || data.SelectedHardware.Count == 0) {
						return DataCheckResult.ErrorNoHardware;
					}
					if(!data.DestinationRecorderId.HasValue) {
						return DataCheckResult.ErrorNoDestinationRecorder;
					}
					if(!data.DestinationStorageId.HasValue) {
						return DataCheckResult.ErrorNoDestinationStorage;
					}
				}
				// construct all operations
				switch (data.RequestedOperations & MoveOperations.MoveHardware) {
					case MoveOperations.None:
						break;
					case MoveOperations.MoveHardware: {
						// Builds one tuple per selected item, holding an operation toward the
						// chosen recorder and storage plus the item's name. The HashSet collapses
						// tuples that compare equal.
						operations = new HashSet<Tuple<MoveOperation, string>>(data.SelectedHardware.Select(hw => Tuple.Create(MoveOperation.CreateMoveHardwareTask(hw.Id, data.DestinationRecorderId.Value, data.DestinationStorageId.Value), hw.Name)));
						break;
					}
				}
			}
			return DataCheckResult.Ok;
		}
	}
}
