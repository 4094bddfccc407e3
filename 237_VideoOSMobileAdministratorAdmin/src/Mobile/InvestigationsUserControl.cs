/*
 * Lists the investigations held on a mobile server, shows the details of the selected one (state,
 * status, creator, time span, cameras and the status of its DB, AVI and MKV exports), and lets the
 * user delete investigations or single exports. All server work runs in thread-pool tasks through
 * ServerConnector.Connect, writes into the shared lists and flags, and reaches the controls by
 * reposting itself with BeginInvoke. Two timers drive polling: the change check compares server
 * state ids and raises _needsAutoRefreshInvestigation, and the auto-refresh tick consumes that
 * flag and _needsAutoRefreshExports to start refresh tasks. ServerParams must be set before
 * Activate starts the timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Administrator.Admin.Mobile.Investigations;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Enums;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
	public class InvestigationsUserControl : UserControl
	{
		/// <summary>
		/// Passed to every ServerConnector.Connect call, including the ones started by timer ticks.
		/// </summary>
		public IServerParams ServerParams { get; set; }

		/// <summary>
		/// Backs the investigations grid. A grid row index is used directly as an index into this
		/// list, so the list order must stay the grid order. A background task clears and refills
		/// it, and UpdateList then rebinds on the UI thread.
		/// </summary>
		private readonly List<IInvestigationEntry> _investigationEntries = new List<IInvestigationEntry>();
		/// <summary>
		/// Cameras of the selected investigation. The list is rebuilt on every details update.
		/// </summary>
		private readonly List<CameraParams> _selectedItemCameras = new List<CameraParams>();

		/// <summary>
		/// Maps each export type shown to its status text box, progress bar and delete button. Only
		/// the three types listed here are refreshed, and UpdateExportState ignores any type not
		/// found as a key.
		/// </summary>
		private readonly Dictionary<ExportType, StatusElements> _exportsStatusElements;

		/// <summary>
		/// Last change-state ids seen. They start as null, so the first non-blank ids the server
		/// returns count as a change.
		/// </summary>
		private string _investigationChangesStateId;
		private string _oldExportsChangesStateId;
		/// <summary>
		/// Keeps a single change-check task running at a time. The task clears it when Connect
		/// returns.
		/// </summary>
		private bool _IsCheckingForChanges;
		/// <summary>
		/// Guards the comparison and update of the two state ids.
		/// </summary>
		private object _CheckForChangesLock;

		/// <summary>
		/// Set while a refresh task runs. IsRefreshing uses these flags to make the change-check
		/// tick stand aside.
		/// </summary>
		private bool _IsRefreshingInvestigations;
		private bool _IsRefreshingExports;
		/// <summary>
		/// Makes the SelectionChanged handler ignore the events raised while the binding is being
		/// reset.
		/// </summary>
		private bool _isResettingInvestigationsBinding;
		/// <summary>
		/// Refresh requests consumed by the next auto-refresh tick. Background tasks and status
		/// updates set them to ask for a retry or to keep progress moving.
		/// </summary>
		private bool _needsAutoRefreshInvestigation;
		private bool _needsAutoRefreshExports;

		private bool IsRefreshing
		{
			get { return _IsRefreshingInvestigations || _IsRefreshingExports; }
		}

		/// <summary>
		/// Volatile because background tasks read it while the UI thread replaces it on selection
		/// changes.
		/// </summary>
		private volatile IInvestigationEntry _selectedItem;

		/// <summary>
		/// InitializeComponent binds the sources to types for the designer. The real lists are
		/// attached afterwards, and the status map is built only once its controls exist.
		/// </summary>
		public InvestigationsUserControl()
		{
			InitializeComponent();
			_CheckForChangesLock = new object();
			iInvestigationEntryBindingSource.DataSource = _investigationEntries;
			cameraParamsBindingSource.DataSource = _selectedItemCameras;

			_exportsStatusElements = new Dictionary<ExportType, StatusElements>
			{
				{ ExportType.DB, new StatusElements { TextBox = textBoxExportDbStatus, ProgressBar = progressBarExportDbStatus, DeleteButton = buttonDeleteExportDb } },
				{ ExportType.AVI, new StatusElements { TextBox = textBoxExportAviStatus, ProgressBar = progressBarExportAviStatus, DeleteButton = buttonDeleteExportAvi } },
				{ ExportType.MKV, new StatusElements { TextBox = textBoxExportMkvStatus, ProgressBar = progressBarExportMkvStatus, DeleteButton = buttonDeleteExportMkv } }
			};
		}

		/// <summary>
		/// Clearing the guard lets the next change-check tick start a check even if an earlier one
		/// was still marked as running.
		/// </summary>
		public void Activate()
		{
			timerAutoRefresh.Enabled = true;
			timerCheckForChanges.Enabled = true;
			_IsCheckingForChanges = false;
		}

		/// <summary>
		/// Stops the polling only; tasks already started still finish.
		/// </summary>
		public void Deactivate()
		{
			timerAutoRefresh.Enabled = false;
			timerCheckForChanges.Enabled = false;
		}

		/// <summary>
		/// Fires every second. Each call does nothing unless its flag was raised.
		/// </summary>
		private void TimerAutoRefreshTick(object sender, EventArgs e)
		{
			AutoRefreshInvestigations();
			AutoRefreshExports();
		}

		/// <summary>
		/// Fires every two seconds. It skips while a refresh runs, so a check never overlaps an
		/// investigation or export refresh.
		/// </summary>
		private void TimerCheckForChangesTick(object sender, EventArgs e)
		{
			if (!IsRefreshing)
				CheckServerForChangesAsync();
		}

		private void AutoRefreshInvestigations()
		{
			if (_needsAutoRefreshInvestigation)
			{
				// The flag is cleared before the task starts, so a request raised during this
				// refresh survives for the next tick. A null list means nothing is deleted and the
				// list is only reloaded.
				_needsAutoRefreshInvestigation = false;
				DeleteAndRefreshInvestigationsTask(null);
			}
		}

		private void AutoRefreshExports()
		{
			if (_needsAutoRefreshExports)
			{
				_needsAutoRefreshExports = false;
				UpdateInvestigationExports();
			}
		}

		#region investigations

		/// <summary>
		/// Runs on a background thread inside a Connect callback. It asks for all investigations of
		/// all users with a 3-second timeout. A null response leaves the list empty and schedules a
		/// retry. A response whose Investigations is null also leaves it empty, but without a
		/// retry.
		/// </summary>
		public void RefreshInvestigationsList(Connection connection)
		{
			var GetTimeout = new TimeSpan(0, 0, 3);
			var investigations = connection.Investigations.GetInvestigation(InvestigationParamsHelper.AllInvestigationsAllUsers, GetTimeout);
			_investigationEntries.Clear();
			if (investigations == null)
				_needsAutoRefreshInvestigation = true;
			else if (investigations.Investigations != null)
				_investigationEntries.AddRange(investigations.Investigations);
			UpdateList();
		}

		/// <summary>
		/// Sends one delete call per id, each with a 3-second timeout, and ignores the responses. A
		/// null sequence deletes nothing.
		/// </summary>
		private void DeleteItems(Connection connection, IEnumerable<Guid> itemsToDelete)
		{
			var DeleteTimeout = new TimeSpan(0, 0, 3);
			if (itemsToDelete != null)
				foreach (var itemToDelete in itemsToDelete)
					connection.Investigations.DeleteInvestigation(itemToDelete, DeleteTimeout);
		}

		/// <summary>
		/// The flag is set before the task starts, so the change check pauses at once. If Connect
		/// returns a state below noerror, a retry is scheduled. That retry passes null, so it
		/// reloads the list without repeating the deletions.
		/// </summary>
		private void DeleteAndRefreshInvestigationsTask(IEnumerable<Guid> itemsToDelete)
		{
			_IsRefreshingInvestigations = true;
			Task.Factory.StartNew(() =>
			{
				var result = ServerConnector.Connect(ServerParams, (connection, serverData) =>
				{
					DeleteAndRefreshInvestigations(connection, itemsToDelete);
				});
				_IsRefreshingInvestigations = false;
				if (result < ServerConnector.UpdateState.noerror)
					_needsAutoRefreshInvestigation = true;
			});
		}

		/// <summary>
		/// Deletes first, so the reloaded list already reflects the deletions.
		/// </summary>
		private void DeleteAndRefreshInvestigations(Connection connection, IEnumerable<Guid> itemsToDelete)
		{
			DeleteItems(connection, itemsToDelete);
			RefreshInvestigationsList(connection);
		}

		/// <summary>
		/// Called from background tasks, so it reposts itself to the UI thread. The selection
		/// events that ResetBindings raises while the list changes are ignored. The handler is then
		/// called once to pick the selection against the new list.
		/// </summary>
		private void UpdateList()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(UpdateList));
				return;
			}
			_isResettingInvestigationsBinding = true;
			iInvestigationEntryBindingSource.ResetBindings(false);
			_isResettingInvestigationsBinding = false;
			DataGridViewInvestigationsSelectionChanged(null, null);
		}

		private void DataGridViewInvestigationsSelectionChanged(object sender, EventArgs e)
		{
			if (_isResettingInvestigationsBinding)
				return;

			_selectedItem = null;
			// With no current cell the index is -1. The count check covers a grid that is briefly
			// out of step with the refilled list, and either case clears the details.
			int rowIndex = (dataGridViewInvestigations.CurrentCell != null) ? dataGridViewInvestigations.CurrentCell.RowIndex : -1;
			if (rowIndex >= 0 && rowIndex < _investigationEntries.Count)
				_selectedItem = _investigationEntries[rowIndex];

			UpdateInvestigationDetails(_selectedItem);
		}

		/// <summary>
		/// The pickers get their Long and Time formats back on every update because
		/// ClearInvestigationDetails hides their values with a blank custom format.
		/// </summary>
		private void UpdateInvestigationDetails(IInvestigationEntry entry)
		{
			SetDateTimePickerFormat(dateTimePickerStartDate, DateTimePickerFormat.Long);
			SetDateTimePickerFormat(dateTimePickerEndDate, DateTimePickerFormat.Long);
			SetDateTimePickerFormat(dateTimePickerStartTime, DateTimePickerFormat.Time);
			SetDateTimePickerFormat(dateTimePickerEndTime, DateTimePickerFormat.Time);
			_selectedItemCameras.Clear();

			if (entry == null)
				ClearInvestigationDetails();
			else
				UpdateInvestigationDetailsEntry(entry);

			UpdateCameraList();
		}

		private void UpdateInvestigationDetailsEntry(IInvestigationEntry entry)
		{
			UpdateInvestigationEntryStatus(entry);
			textBoxState.Text = InvestigationStatesStrings.GetString(entry.State);
			textBoxUsername.Text = entry.CreatedBy;
			// Each pair of pickers gets the same local-time value and shows only its date or its
			// time part.
			dateTimePickerStartDate.Value = dateTimePickerStartTime.Value = entry.StartTime.ToLocalTime();
			dateTimePickerEndDate.Value = dateTimePickerEndTime.Value = entry.EndTime.ToLocalTime();
			_selectedItemCameras.AddRange(entry.Cameras.Select(GetCameraParams));

			UpdateInvestigationExports(entry);
		}

		/// <summary>
		/// A negative StatusProgress leaves the bar value unchanged, which keeps it inside the
		/// bar's 0..101 range.
		/// </summary>
		private void UpdateInvestigationEntryStatus(IInvestigationEntry entry)
		{
			textBoxStatus.Text = InvestigationStatusStrings.GetStringExt(entry.Status, entry.StatusProgress);
			if (entry.StatusProgress >= 0)
				progressBarInvestigationStatus.Value = entry.StatusProgress;

			// The progress bar is shown only while Saving, and the text box for every other status.
			// While the bar is visible, each update asks for another automatic refresh.
			textBoxStatus.Visible = entry.Status != InvestigationSatus.Saving;
			progressBarInvestigationStatus.Visible = !textBoxStatus.Visible;
			if (progressBarInvestigationStatus.Visible)
				_needsAutoRefreshInvestigation = true;
		}

		/// <summary>
		/// Leaves every status text box blank and visible and every progress bar at zero and
		/// hidden.
		/// </summary>
		private void ClearInvestigationDetails()
		{
			ClearStatusFields(textBoxStatus, progressBarInvestigationStatus);
			textBoxUsername.Text = "";

			SetDateTimePickerFormat(dateTimePickerStartDate, DateTimePickerFormat.Custom, " ");
			SetDateTimePickerFormat(dateTimePickerEndDate, DateTimePickerFormat.Custom, " ");
			SetDateTimePickerFormat(dateTimePickerStartTime, DateTimePickerFormat.Custom, " ");
			SetDateTimePickerFormat(dateTimePickerEndTime, DateTimePickerFormat.Custom, " ");
			ClearStatusFields(textBoxState, progressBarInvestigationStatus);

			ClearStatusFields(textBoxExportDbStatus, progressBarExportDbStatus);
			ClearStatusFields(textBoxExportAviStatus, progressBarExportAviStatus);
			ClearStatusFields(textBoxExportMkvStatus, progressBarExportMkvStatus);
		}

		public static void ClearStatusFields(TextBox textBox, ProgressBar progressBar)
		{
			textBox.Text = "";
			textBox.Visible = true;
			progressBar.Value = 0;
			progressBar.Visible = false;
		}

		/// <summary>
		/// CustomFormat is only changed when one is given. The picker only uses it when Format is
		/// Custom.
		/// </summary>
		public static void SetDateTimePickerFormat(DateTimePicker picker, DateTimePickerFormat format, string customFormat = null)
		{
			picker.Format = format;
			if (customFormat != null)
				picker.CustomFormat = customFormat;
		}
		#endregion

		#region camera list
		private void UpdateCameraList()
		{
			cameraParamsBindingSource.ResetBindings(false);
		}

		/// <summary>
		/// The name is chosen in this order: the configured camera item's name, then the entry's
		/// non-blank CameraName, then the id as a string. For example, with no configuration item
		/// and a blank CameraName, the GUID text is shown.
		/// </summary>
		private CameraParams GetCameraParams(IInvestigationCamera camera)
		{
			var cameraParams = new CameraParams { Id = camera.CameraId, Name = camera.CameraId.ToString() };

			if (!string.IsNullOrWhiteSpace(camera.CameraName))
				cameraParams.Name = camera.CameraName;

			var cameraItem = Configuration.Instance.GetItem(camera.CameraId, Kind.Camera);
			if (cameraItem != null)
				cameraParams.Name = cameraItem.Name;

			return cameraParams;
		}
		/// <summary>
		/// An empty handler stops the grid from showing its default data-error dialog.
		/// </summary>
		private void DataGridViewOnDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
		#endregion

		#region exports
		/// <summary>
		/// Export types with an empty id are shown as not prepared at once. The remaining ids are
		/// fetched in one background task, which is started even when no ids remain.
		/// </summary>
		private void UpdateInvestigationExports(IInvestigationEntry entry)
		{
			var exports = new InvestigationExportsImplementer(entry.Exports);

			var exportsIDs = new List<Guid>();
			foreach (var exportsStatusElement in _exportsStatusElements)
			{
				var exportTypeId = exports.ExportTypeIds.First(typeId => typeId.Key == exportsStatusElement.Key);
				var exportId = exportTypeId.Value.Getter();
				if (Guid.Empty == exportId)
					SetExportProgress(exportsStatusElement.Value, null);
				else
					exportsIDs.Add(exportId);
			}

			InvestigationExportsTask(exportsIDs);
		}

		/// <summary>
		/// Reached from background tasks, so it reposts itself with the same arguments. Mapping:
		/// null shows "not prepared"; a negative value shows an error and enables delete; 0–100
		/// shows the bar and asks for another refresh; 101 with a size shows the formatted size and
		/// enables delete; any other value shows "unknown".
		/// </summary>
		private void SetExportProgress(StatusElements statusElements, int? progress, long? exportSizeBytes = null)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<StatusElements, int?, long?>(SetExportProgress), new object[] { statusElements, progress, exportSizeBytes });
				return;
			}

			var intProgress = progress ?? 0;
			// True means the text box is shown instead of the bar. For 0–100 the "queued" text is
			// set but stays hidden behind the bar.
			var showErrorField = !progress.HasValue || progress.Value < 0 || progress.Value > 100;
			var textBoxText = "";

			bool enableExportDeleteButton = false;
			if (!progress.HasValue)
			{
				textBoxText = Resources.InvestigationsUserControl_NotPrepared;
			}
			else if (progress.Value < 0)
			{
				textBoxText = Resources.ExportsUserControl_GetState_Error;
				enableExportDeleteButton = true;
			}
			else if (progress.Value <= 100)
			{
				textBoxText = Resources.ExportsUserControl_GetState_Queued;
			}
			else if (progress.Value == 101 && exportSizeBytes.HasValue)
			{
				var exportSize = VideoOS.Mobile.Portable.Utilities.Math.GetByteSizeInAppropriateMeasurementUnit(exportSizeBytes.Value);
				textBoxText = FormatExportSizeAsString(exportSize);
				enableExportDeleteButton = true;
			}
			else
			{
				textBoxText = Resources.ExportUserControl_ExportType_Unknown;
			}

			statusElements.TextBox.Text = textBoxText;
			statusElements.TextBox.Visible = showErrorField;
			if (intProgress >= 0)
				statusElements.ProgressBar.Value = intProgress;
			statusElements.ProgressBar.Visible = !showErrorField;
			if (!showErrorField)
				_needsAutoRefreshExports = true;

			// The delete button stays disabled while the selected investigation's state is
			// DataPreparationEnabled.
			if (_selectedItem != null)
				enableExportDeleteButton &= (_selectedItem.State != InvestigationState.DataPreparationEnabled);
			EnableDisableButton(statusElements.DeleteButton, () => enableExportDeleteButton);
		}

		/// <summary>
		/// Used by the auto-refresh tick. It re-reads the exports of whatever item is selected now.
		/// </summary>
		private void UpdateInvestigationExports()
		{
			if (_selectedItem != null)
				UpdateInvestigationExports(_selectedItem);
		}

		/// <summary>
		/// A connection failure schedules a retry, which goes back through the current selection
		/// rather than these ids.
		/// </summary>
		private void InvestigationExportsTask(IEnumerable<Guid> itemsToRefresh)
		{
			_IsRefreshingExports = true;
			Task.Factory.StartNew(() =>
			{
				var result = ServerConnector.Connect(ServerParams, (connection, serverData) =>
				{
					RefreshInvestigationExports(connection, itemsToRefresh);
				});

				_IsRefreshingExports = false;
				if (result < ServerConnector.UpdateState.noerror)
					_needsAutoRefreshExports = true;
			});
		}

		/// <summary>
		/// The two "all exports" marker ids are skipped, so only single exports are fetched. The
		/// first null response stops the loop and schedules a retry. Only a response holding
		/// exactly one export updates the UI.
		/// </summary>
		public void RefreshInvestigationExports(Connection connection, IEnumerable<Guid> itemsToRefresh)
		{
			var GetTimeout = new TimeSpan(0, 0, 3);
			foreach (var itemToRefresh in itemsToRefresh)
			{
				if (itemToRefresh == ExportParamsHelper.AllExports || itemToRefresh == ExportParamsHelper.AllExportsAllUsers)
					continue;
				var exportsResponse = connection.Exports.GetExport(itemToRefresh, GetTimeout);
				if (exportsResponse == null)
				{
					_needsAutoRefreshExports = true;
					break;
				}

				if (1 == exportsResponse.Exports.Count())
					UpdateExportState(exportsResponse.Exports.First());
			}
		}

		/// <summary>
		/// Matches the export id against the currently selected item, which may differ from the one
		/// the task started for. Any exception is swallowed, leaving the row as it was.
		/// </summary>
		private void UpdateExportState(Export export)
		{
			try
			{
				if (_selectedItem != null)
				{
					var exports = new InvestigationExportsImplementer(_selectedItem.Exports);
					var exportTypeId = exports.ExportTypeIds.FirstOrDefault(element => element.Value.Getter() == export.ExportId);
					if (_exportsStatusElements.ContainsKey(exportTypeId.Key))
					{
						var statusElements = _exportsStatusElements[exportTypeId.Key];
						SetExportProgress(statusElements, export.State, export.SizeBytes);
					}
				}
			}
			catch (Exception)
			{
				// ignore exceptions
			}
		}

		/// <summary>
		/// Gigabytes are rounded to two decimals and smaller units to whole numbers, written with
		/// the invariant culture. For example, 1.2345 GB becomes "1.23" and 512.6 KB becomes "513".
		/// An unknown unit gives null, and a null size gives an empty string.
		/// </summary>
		private string FormatExportSizeAsString(Tuple<float, DataMeasurementUnit> exportSize)
		{
			var exportSizeString = string.Empty;

			if (exportSize != null)
			{
				string resource = null;
				var decimails = 0;
				switch (exportSize.Item2)
				{
					case DataMeasurementUnit.Bytes:
						resource = Resources.ExportsUserControl_GetState_Ready_Bytes;
						break;
					case DataMeasurementUnit.KiloByte:
						resource = Resources.ExportsUserControl_GetState_Ready_KB;
						break;
					case DataMeasurementUnit.MegaByte:
						resource = Resources.ExportsUserControl_GetState_Ready_MB;
						break;
					case DataMeasurementUnit.GigaByte:
						resource = Resources.ExportsUserControl_GetState_Ready_GB;
						decimails = 2;
						break;
					default:
						resource = null;
						break;
				}

				var num = (double)exportSize.Item1;
				var number = System.Math.Round(num, decimails);

				if (!string.IsNullOrWhiteSpace(resource))
					exportSizeString = string.Format(resource, number.ToString(CultureInfo.InvariantCulture));
				else
					exportSizeString = null;
			}

			return exportSizeString;
		}
		#endregion

		#region deletion

		/// <summary>
		/// Ids are materialised with ToList before the task starts. Declining the dialog still
		/// triggers a plain reload.
		/// </summary>
		private void ButtonDeleteClick(object sender, EventArgs e)
		{
			var selectedEntries = GetSelectedEntries();
			var names = selectedEntries.Select(selEntry => selEntry.Name);
			var decision = DeletionHelper.ConfirmDeletion(names);
			if (decision == DialogResult.Yes)
			{
				var ids = selectedEntries.Select(selEntry => selEntry.Id).ToList();
				DeleteAndRefreshInvestigationsTask(ids);
			}
			else
				DeleteAndRefreshInvestigationsTask(null);
		}

		/// <summary>
		/// Sends the all-investigations-all-users marker as the single id to delete.
		/// </summary>
		private void ButtonDeleteAllClick(object sender, EventArgs e)
		{
			var decision = DeletionHelper.ConfirmDeletion(new[] { Resources.InvestigationsUserControl_AllTheInvestigations });
			if (DialogResult.Yes == decision)
				DeleteAndRefreshInvestigationsTask( new[] { InvestigationParamsHelper.AllInvestigationsAllUsers });
		}

		/// <summary>
		/// Maps selected grid rows to entries by row index. ToList takes a snapshot before the list
		/// can be refilled.
		/// </summary>
		private IEnumerable<IInvestigationEntry> GetSelectedEntries()
		{
			return dataGridViewInvestigations.SelectedRows.Cast<DataGridViewRow>().Select(selectedRow =>
			{
				var selectedIndex = selectedRow.Index;
				return _investigationEntries[selectedIndex];
			}).ToList();
		}

		private void EnableDisableButton(Button button, Func<bool> enableDisableButton)
		{
			button.Enabled = enableDisableButton();
		}

		/// <summary>
		/// Each export delete button acts only when the selected item has an id for that export
		/// type.
		/// </summary>
		private void ButtonDeleteExportDbClick(object sender, EventArgs e)
		{
			if (_selectedItem != null && _selectedItem.Exports.DbExportId != Guid.Empty)
				DeleteExport(ExportType.DB);
		}

		private void ButtonDeleteExportAviClick(object sender, EventArgs e)
		{
			if (_selectedItem != null && _selectedItem.Exports.AviExportId != Guid.Empty)
				DeleteExport(ExportType.AVI);
		}

		private void ButtonDeleteExportMkvClick(object sender, EventArgs e)
		{
			if (_selectedItem != null && _selectedItem.Exports.MkvExportId != Guid.Empty)
				DeleteExport(ExportType.MKV);
		}

		/// <summary>
		/// Checks again that the type has a non-empty id, asks for confirmation, then starts the
		/// deletion. The returned task is not awaited.
		/// </summary>
		private void DeleteExport(ExportType exportType)
		{
			var exports = new InvestigationExportsImplementer(_selectedItem.Exports);
			var exportTypeId = exports.ExportTypeIds.FirstOrDefault(expTypeId => expTypeId.Key == exportType && expTypeId.Value.Getter() != Guid.Empty);

			var exportId = exportTypeId.Value.Getter();

			if (exportId != Guid.Empty)
			{
				var decision = DeletionHelper.ConfirmDeletion(new[] { Resources.ExportsUserControl_SelectedExport });
				if (decision == DialogResult.Yes)
					DeleteExportAsync(exportType);
			}
		}

		/// <summary>
		/// The selected item is captured before the task starts, so a later selection change does
		/// not change the target. After the call, an investigation reload is requested to pick up
		/// the new export state. The Connect result is not checked here.
		/// </summary>
		private Task DeleteExportAsync(ExportType exportType)
		{
			var investigation = _selectedItem;
			return Task.Factory.StartNew(() =>
				ServerConnector.Connect(ServerParams,
				(connection, serverData) =>
				{
					DeleteExport(connection, exportType, investigation);
					_needsAutoRefreshInvestigation = true;
				}));
		}

		private void DeleteExport(Connection connection, ExportType exportType, IInvestigationEntry investigation)
		{
			var DeleteTimeout = new TimeSpan(0, 0, 3);
			// The export is addressed by investigation and type, not by export id. The item
			// selected when the delete was confirmed is used.
			var exportParams = new ExportParams
			{
				InvestigationId = investigation.Id,
				Type = exportType,
			};
			// Uses a 3-second timeout, and the response is not examined.
			connection.InvestigationExports.DeleteInvestigationExport(exportParams, DeleteTimeout);
		}
		#endregion

		/// <summary>
		/// The guard is cleared once Connect returns, whatever its result.
		/// </summary>
		private void CheckServerForChangesAsync()
		{
			if (!_IsCheckingForChanges)
			{
				_IsCheckingForChanges = true;
				Task.Factory.StartNew(() =>
				{
					ServerConnector.Connect(ServerParams, (connection, serverData) =>
					{
						CheckServerForChanges(connection);
					});
					_IsCheckingForChanges = false;
				});
			}
		}

		/// <summary>
		/// Blank ids never count as a change. When either id differs, both stored ids are replaced.
		/// For example, stored "a"/"x" and response "b"/"x" request a reload and store "b"/"x".
		/// </summary>
		private void CheckServerForChanges(Connection connection)
		{
			var getTimeout = new TimeSpan(0, 0, 3);
			var response = connection.Investigations.CheckForInvestigationChanges(getTimeout);
			lock (_CheckForChangesLock)
			{
				if (response == null)
					return;

				var investigationChangedDetected = !string.IsNullOrWhiteSpace(response.InvestigationsChangesStateId) && response.InvestigationsChangesStateId != _investigationChangesStateId;
				var oldExportChangedDetected = !string.IsNullOrWhiteSpace(response.OldExportsChangesStateId) && response.OldExportsChangesStateId != _oldExportsChangesStateId;

				if (investigationChangedDetected || oldExportChangedDetected)
				{
					_needsAutoRefreshInvestigation = true;
					_investigationChangesStateId = response.InvestigationsChangesStateId;
					_oldExportsChangesStateId = response.OldExportsChangesStateId;
				}
			}
		}

		#region designer

		/// <summary>
		/// Owns the binding sources and timers, so Dispose releases them together.
		/// </summary>
		private IContainer components;
		private Label labelCameras;
		private DataGridView dataGridViewCameras;
		private Label labelExports;
		private Label labelEnd;
		private Label labelStart;
		private Label labelUserName;
		private TextBox textBoxUsername;
		private DateTimePicker dateTimePickerEndDate;
		private DateTimePicker dateTimePickerStartDate;
		private DateTimePicker dateTimePickerEndTime;
		private DateTimePicker dateTimePickerStartTime;
		private DataGridView dataGridViewInvestigations;
		private Button buttonDelete;
		private Button buttonDeleteAll;
		private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
		private BindingSource iInvestigationEntryBindingSource;
		private TextBox textBoxStatus;
		private Label labelStatus;
		private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
		private BindingSource cameraParamsBindingSource;
		/// <summary>
		/// The bars in this control are built with Maximum 101, so the "ready" value 101 fits on
		/// the bar.
		/// </summary>
		private ProgressBar progressBarInvestigationStatus;
		private Timer timerAutoRefresh;
		private TextBox textBoxExportDbLabel;
		private TextBox textBoxExportAviLabel;
		private TextBox textBoxExportMkvLabel;
		private TextBox textBoxExportDbStatus;
		private TextBox textBoxExportAviStatus;
		private TextBox textBoxExportMkvStatus;
		private GroupBox groupBoxDetails;
		private Label labelState;
		private TextBox textBoxState;
		private ProgressBar progressBarExportDbStatus;
		private ProgressBar progressBarExportMkvStatus;
		private ProgressBar progressBarExportAviStatus;
		private Button buttonDeleteExportDb;
		private Button buttonDeleteExportMkv;
		private Button buttonDeleteExportAvi;
		private Timer timerCheckForChanges;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls, takes texts and positions from the resources, and
		/// wires the grid, button and timer handlers. The timers are created disabled until
		/// Activate.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(InvestigationsUserControl));
			labelCameras = new Label();
			dataGridViewCameras = new DataGridView();
			nameDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
			cameraParamsBindingSource = new BindingSource(components);
			labelExports = new Label();
			labelEnd = new Label();
			labelStart = new Label();
			labelUserName = new Label();
			textBoxUsername = new TextBox();
			dateTimePickerEndDate = new DateTimePicker();
			dateTimePickerStartDate = new DateTimePicker();
			dateTimePickerEndTime = new DateTimePicker();
			dateTimePickerStartTime = new DateTimePicker();
			dataGridViewInvestigations = new DataGridView();
			nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			iInvestigationEntryBindingSource = new BindingSource(components);
			buttonDelete = new Button();
			buttonDeleteAll = new Button();
			textBoxStatus = new TextBox();
			labelStatus = new Label();
			progressBarInvestigationStatus = new ProgressBar();
			timerAutoRefresh = new Timer(components);
			textBoxExportDbLabel = new TextBox();
			textBoxExportAviLabel = new TextBox();
			textBoxExportMkvLabel = new TextBox();
			textBoxExportDbStatus = new TextBox();
			textBoxExportAviStatus = new TextBox();
			textBoxExportMkvStatus = new TextBox();
			groupBoxDetails = new GroupBox();
			buttonDeleteExportMkv = new Button();
			buttonDeleteExportAvi = new Button();
			buttonDeleteExportDb = new Button();
			progressBarExportMkvStatus = new ProgressBar();
			progressBarExportAviStatus = new ProgressBar();
			progressBarExportDbStatus = new ProgressBar();
			labelState = new Label();
			textBoxState = new TextBox();
			timerCheckForChanges = new Timer(components);
			((ISupportInitialize)dataGridViewCameras).BeginInit();
			((ISupportInitialize)cameraParamsBindingSource).BeginInit();
			((ISupportInitialize)dataGridViewInvestigations).BeginInit();
			((ISupportInitialize)iInvestigationEntryBindingSource).BeginInit();
			groupBoxDetails.SuspendLayout();
			SuspendLayout();

			resources.ApplyResources(labelCameras, "labelCameras");
			labelCameras.Name = "labelCameras";

			dataGridViewCameras.AllowUserToAddRows = false;
			dataGridViewCameras.AllowUserToDeleteRows = false;
			dataGridViewCameras.AllowUserToOrderColumns = true;
			resources.ApplyResources(dataGridViewCameras, "dataGridViewCameras");
			dataGridViewCameras.AutoGenerateColumns = false;
			dataGridViewCameras.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCameras.Columns.AddRange(new DataGridViewColumn[] { nameDataGridViewTextBoxColumn1 });
			dataGridViewCameras.DataSource = cameraParamsBindingSource;
			dataGridViewCameras.Name = "dataGridViewCameras";
			dataGridViewCameras.ReadOnly = true;
			dataGridViewCameras.RowTemplate.Height = 23;
			dataGridViewCameras.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewCameras.DataError += DataGridViewOnDataError;

			nameDataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
			resources.ApplyResources(nameDataGridViewTextBoxColumn1, "nameDataGridViewTextBoxColumn1");
			nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
			nameDataGridViewTextBoxColumn1.ReadOnly = true;

			cameraParamsBindingSource.DataSource = typeof(CameraParams);

			resources.ApplyResources(labelExports, "labelExports");
			labelExports.Name = "labelExports";

			resources.ApplyResources(labelEnd, "labelEnd");
			labelEnd.Name = "labelEnd";

			resources.ApplyResources(labelStart, "labelStart");
			labelStart.Name = "labelStart";

			resources.ApplyResources(labelUserName, "labelUserName");
			labelUserName.Name = "labelUserName";

			resources.ApplyResources(textBoxUsername, "textBoxUsername");
			textBoxUsername.Name = "textBoxUsername";
			textBoxUsername.ReadOnly = true;

			resources.ApplyResources(dateTimePickerEndDate, "dateTimePickerEndDate");
			dateTimePickerEndDate.Name = "dateTimePickerEndDate";

			resources.ApplyResources(dateTimePickerStartDate, "dateTimePickerStartDate");
			dateTimePickerStartDate.Name = "dateTimePickerStartDate";

			resources.ApplyResources(dateTimePickerEndTime, "dateTimePickerEndTime");
			dateTimePickerEndTime.Format = DateTimePickerFormat.Time;
			dateTimePickerEndTime.Name = "dateTimePickerEndTime";

			resources.ApplyResources(dateTimePickerStartTime, "dateTimePickerStartTime");
			dateTimePickerStartTime.Format = DateTimePickerFormat.Time;
			dateTimePickerStartTime.Name = "dateTimePickerStartTime";

			dataGridViewInvestigations.AllowUserToAddRows = false;
			dataGridViewInvestigations.AllowUserToDeleteRows = false;
			dataGridViewInvestigations.AllowUserToOrderColumns = true;
			resources.ApplyResources(dataGridViewInvestigations, "dataGridViewInvestigations");
			dataGridViewInvestigations.AutoGenerateColumns = false;
			dataGridViewInvestigations.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewInvestigations.Columns.AddRange(new DataGridViewColumn[] { nameDataGridViewTextBoxColumn });
			dataGridViewInvestigations.DataSource = iInvestigationEntryBindingSource;
			dataGridViewInvestigations.Name = "dataGridViewInvestigations";
			dataGridViewInvestigations.ReadOnly = true;
			dataGridViewInvestigations.RowTemplate.Height = 23;
			dataGridViewInvestigations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewInvestigations.DataError += DataGridViewOnDataError;
			dataGridViewInvestigations.SelectionChanged += DataGridViewInvestigationsSelectionChanged;

			nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
			resources.ApplyResources(nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
			nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
			nameDataGridViewTextBoxColumn.ReadOnly = true;

			iInvestigationEntryBindingSource.DataSource = typeof(IInvestigationEntry);

			resources.ApplyResources(buttonDelete, "buttonDelete");
			buttonDelete.Name = "buttonDelete";
			buttonDelete.UseVisualStyleBackColor = true;
			buttonDelete.Click += ButtonDeleteClick;

			resources.ApplyResources(buttonDeleteAll, "buttonDeleteAll");
			buttonDeleteAll.Name = "buttonDeleteAll";
			buttonDeleteAll.UseVisualStyleBackColor = true;
			buttonDeleteAll.Click += ButtonDeleteAllClick;

			resources.ApplyResources(textBoxStatus, "textBoxStatus");
			textBoxStatus.Name = "textBoxStatus";
			textBoxStatus.ReadOnly = true;

			resources.ApplyResources(labelStatus, "labelStatus");
			labelStatus.Name = "labelStatus";

			resources.ApplyResources(progressBarInvestigationStatus, "progressBarInvestigationStatus");
			progressBarInvestigationStatus.Maximum = 101;
			progressBarInvestigationStatus.Name = "progressBarInvestigationStatus";
			progressBarInvestigationStatus.Style = ProgressBarStyle.Continuous;

			timerAutoRefresh.Interval = 1000;
			timerAutoRefresh.Tick += TimerAutoRefreshTick;

			resources.ApplyResources(textBoxExportDbLabel, "textBoxExportDbLabel");
			textBoxExportDbLabel.Name = "textBoxExportDbLabel";
			textBoxExportDbLabel.ReadOnly = true;

			resources.ApplyResources(textBoxExportAviLabel, "textBoxExportAviLabel");
			textBoxExportAviLabel.Name = "textBoxExportAviLabel";
			textBoxExportAviLabel.ReadOnly = true;

			resources.ApplyResources(textBoxExportMkvLabel, "textBoxExportMkvLabel");
			textBoxExportMkvLabel.Name = "textBoxExportMkvLabel";
			textBoxExportMkvLabel.ReadOnly = true;

			resources.ApplyResources(textBoxExportDbStatus, "textBoxExportDbStatus");
			textBoxExportDbStatus.Name = "textBoxExportDbStatus";
			textBoxExportDbStatus.ReadOnly = true;

			resources.ApplyResources(textBoxExportAviStatus, "textBoxExportAviStatus");
			textBoxExportAviStatus.Name = "textBoxExportAviStatus";
			textBoxExportAviStatus.ReadOnly = true;

			resources.ApplyResources(textBoxExportMkvStatus, "textBoxExportMkvStatus");
			textBoxExportMkvStatus.Name = "textBoxExportMkvStatus";
			textBoxExportMkvStatus.ReadOnly = true;

			resources.ApplyResources(groupBoxDetails, "groupBoxDetails");
			groupBoxDetails.Controls.Add(buttonDeleteExportMkv);
			groupBoxDetails.Controls.Add(buttonDeleteExportAvi);
			groupBoxDetails.Controls.Add(buttonDeleteExportDb);
			groupBoxDetails.Controls.Add(progressBarExportMkvStatus);
			groupBoxDetails.Controls.Add(progressBarExportAviStatus);
			groupBoxDetails.Controls.Add(progressBarExportDbStatus);
			groupBoxDetails.Controls.Add(labelState);
			groupBoxDetails.Controls.Add(textBoxState);
			groupBoxDetails.Controls.Add(progressBarInvestigationStatus);
			groupBoxDetails.Controls.Add(textBoxExportMkvStatus);
			groupBoxDetails.Controls.Add(textBoxExportAviStatus);
			groupBoxDetails.Controls.Add(dateTimePickerStartTime);
			groupBoxDetails.Controls.Add(textBoxExportDbStatus);
			groupBoxDetails.Controls.Add(dateTimePickerEndTime);
			groupBoxDetails.Controls.Add(textBoxExportMkvLabel);
			groupBoxDetails.Controls.Add(dateTimePickerStartDate);
			groupBoxDetails.Controls.Add(textBoxExportAviLabel);
			groupBoxDetails.Controls.Add(dateTimePickerEndDate);
			groupBoxDetails.Controls.Add(textBoxExportDbLabel);
			groupBoxDetails.Controls.Add(textBoxUsername);
			groupBoxDetails.Controls.Add(labelUserName);
			groupBoxDetails.Controls.Add(labelStatus);
			groupBoxDetails.Controls.Add(labelStart);
			groupBoxDetails.Controls.Add(textBoxStatus);
			groupBoxDetails.Controls.Add(labelEnd);
			groupBoxDetails.Controls.Add(labelCameras);
			groupBoxDetails.Controls.Add(labelExports);
			groupBoxDetails.Controls.Add(dataGridViewCameras);
			groupBoxDetails.Name = "groupBoxDetails";
			groupBoxDetails.TabStop = false;

			resources.ApplyResources(buttonDeleteExportMkv, "buttonDeleteExportMkv");
			buttonDeleteExportMkv.Name = "buttonDeleteExportMkv";
			buttonDeleteExportMkv.UseVisualStyleBackColor = true;
			buttonDeleteExportMkv.Click += ButtonDeleteExportMkvClick;

			resources.ApplyResources(buttonDeleteExportAvi, "buttonDeleteExportAvi");
			buttonDeleteExportAvi.Name = "buttonDeleteExportAvi";
			buttonDeleteExportAvi.UseVisualStyleBackColor = true;
			buttonDeleteExportAvi.Click += ButtonDeleteExportAviClick;

			resources.ApplyResources(buttonDeleteExportDb, "buttonDeleteExportDb");
			buttonDeleteExportDb.Name = "buttonDeleteExportDb";
			buttonDeleteExportDb.UseVisualStyleBackColor = true;
			buttonDeleteExportDb.Click += ButtonDeleteExportDbClick;

			resources.ApplyResources(progressBarExportMkvStatus, "progressBarExportMkvStatus");
			progressBarExportMkvStatus.Maximum = 101;
			progressBarExportMkvStatus.Name = "progressBarExportMkvStatus";
			progressBarExportMkvStatus.Style = ProgressBarStyle.Continuous;

			resources.ApplyResources(progressBarExportAviStatus, "progressBarExportAviStatus");
			progressBarExportAviStatus.Maximum = 101;
			progressBarExportAviStatus.Name = "progressBarExportAviStatus";
			progressBarExportAviStatus.Style = ProgressBarStyle.Continuous;

			resources.ApplyResources(progressBarExportDbStatus, "progressBarExportDbStatus");
			progressBarExportDbStatus.Maximum = 101;
			progressBarExportDbStatus.Name = "progressBarExportDbStatus";
			progressBarExportDbStatus.Style = ProgressBarStyle.Continuous;

			resources.ApplyResources(labelState, "labelState");
			labelState.Name = "labelState";

			resources.ApplyResources(textBoxState, "textBoxState");
			textBoxState.Name = "textBoxState";
			textBoxState.ReadOnly = true;

			timerCheckForChanges.Interval = 2000;
			timerCheckForChanges.Tick += TimerCheckForChangesTick;

			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupBoxDetails);
			Controls.Add(dataGridViewInvestigations);
			Controls.Add(buttonDelete);
			Controls.Add(buttonDeleteAll);
			Name = "InvestigationsUserControl";
			((ISupportInitialize)dataGridViewCameras).EndInit();
			((ISupportInitialize)cameraParamsBindingSource).EndInit();
			((ISupportInitialize)dataGridViewInvestigations).EndInit();
			((ISupportInitialize)iInvestigationEntryBindingSource).EndInit();
			groupBoxDetails.ResumeLayout(false);
			groupBoxDetails.PerformLayout();
			ResumeLayout(false);
		}
		#endregion
	}
}
