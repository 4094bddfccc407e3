/*
 * Shows the investigations stored on a mobile server and the Db, Avi and Mkv export packages of
 * the selected one. Two one-second DispatcherTimers run the work. The check timer asks the server,
 * on a background task, whether its change-state ids moved and then sets a needs-refresh flag. The
 * auto-refresh timer consumes the flags and starts background tasks that delete and reload
 * investigations or poll export states, while list changes go back through the UI dispatcher. A
 * connection that does not reach Processed sets its flag again so the next tick retries, and the
 * timers run only between Activate and Deactivate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using VideoOS.Mobile.Administrator.Admin.Mobile.Investigations;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.AuditLog;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.UI.ViewModel.MVVM;
using VideoOS.Platform;


namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsList
{
	public partial class InvestigationsListViewModel : ViewModelBase
	{
		/// <summary>
		/// Used to marshal server results back onto the UI thread, and handed to each package view
		/// model.
		/// </summary>
		private Dispatcher _uiDispatcher;

		/// <summary>
		/// True while either background refresh task is running; the check timer skips polling the
		/// server during that time.
		/// </summary>
		private bool IsRefreshing
		{
			get { return _IsRefreshingInvestigations || _IsRefreshingExports; }
		}

		private DispatcherTimer timerAutoRefresh;   // used to autorefresh the investigations ListView
		/// <summary>
		/// Both timers share this interval, so each one fires once per second while active.
		/// </summary>
		private readonly TimeSpan _refreshInterval = TimeSpan.FromSeconds(1);   //1 second

		private DispatcherTimer timerCheckForChanges;// used to check investigations changes over the server
		/// <summary>
		/// Last change-state ids accepted from the server; null until the first check, so the first
		/// non-blank id counts as a change.
		/// </summary>
		private string _investigationChangesStateId = null;
		private string _oldExportsChangesStateId = null;
		/// <summary>
		/// Keeps checks from overlapping: set on the UI thread before the check task starts and
		/// cleared by that task once Connect returns.
		/// </summary>
		private bool _IsCheckingForChanges = false;
		/// <summary>
		/// Held only while CheckServerForChanges compares and stores the two state ids.
		/// </summary>
		private object _CheckForChangesLock = null;

		private bool _IsRefreshingInvestigations = false;
		private bool _IsRefreshingExports = false;

		/// <summary>
		/// Set by several paths (server changes, failed connects, unfinished investigations,
		/// deleted exports); the auto-refresh tick clears the flag before it starts the matching
		/// work.
		/// </summary>
		private bool _needsAutoRefreshInvestigation = false;
		private bool _needsAutoRefreshExports = false;

		// helper fields
		private List<IInvestigationEntry> _investigations;
		private IInvestigationEntry _selectedInvestigation;
		/// <summary>
		/// Copy of the selection taken before the list is replaced, so the same investigation can
		/// be selected again by Id afterwards.
		/// </summary>
		private IInvestigationEntry _selectedInvestigationStore;
		private List<CameraParams> _selectedInvestigationCameras;
		private IList<IInvestigationEntry> _selectedInvestigations;

		private InvestigationPackageViewModel _aviPackage;
		private InvestigationPackageViewModel _dbPackage;
		private InvestigationPackageViewModel _mkvPackage;

		/// <summary>
		/// The timers are created and subscribed here but not started; Activate starts them.
		/// </summary>
		public InvestigationsListViewModel(Dispatcher uiDispatcher)
		{
			_uiDispatcher = uiDispatcher;
			_CheckForChangesLock = new object();

			// All three packages must exist before any selection change, because ClearPackages and
			// UpdateInvestigationExports use them without null checks.
			DbPackage = new InvestigationPackageViewModel(_uiDispatcher, ExportType.Db);
			AviPackage = new InvestigationPackageViewModel(_uiDispatcher, ExportType.Avi);
			MkvPackage = new InvestigationPackageViewModel(_uiDispatcher, ExportType.Mkv);

			timerCheckForChanges = new DispatcherTimer() { Interval = _refreshInterval };
			SubscribeTimer(timerCheckForChanges, TimerCheckForChangesTick);

			timerAutoRefresh = new DispatcherTimer() { Interval = _refreshInterval };
			SubscribeTimer(timerAutoRefresh, TimerAutoRefreshTick);

			InitCommands();
		}

		public IServerParams ServerParams { get; set; }

		public List<IInvestigationEntry> Investigations
		{
			get { return _investigations; }
			set
			{
				// Replacing the list re-evaluates both delete commands, which are enabled only
				// while the list has at least one entry.
				SetProperty(ref _investigations, value);
				RaiseCanExecute(DeleteSelectedInvestigationsCommand);
				RaiseCanExecute(DeleteAllInvestigationsCommand);
			}
		}

		public IInvestigationEntry SelectedInvestigation
		{
			get { return _selectedInvestigation; }
			set
			{
				SetProperty(ref _selectedInvestigation, value);
				// Runs even when SetProperty sees an unchanged value, so every reassignment
				// recomputes packages and cameras and may schedule another refresh.
				UpdateInvestigationDetails(_selectedInvestigation);
			}
		}

		public IList<IInvestigationEntry> SelectedInvestigations
		{
			// Created lazily, so readers get an empty list rather than null.
			get { return _selectedInvestigations ?? (_selectedInvestigations = new List<IInvestigationEntry>()); }
			private set { SetProperty(ref _selectedInvestigations, value); }
		}

		public InvestigationPackageViewModel AviPackage
		{
			get { return _aviPackage; }
			set { SetProperty(ref _aviPackage, value); }
		}

		public InvestigationPackageViewModel DbPackage
		{
			get { return _dbPackage; }
			set { SetProperty(ref _dbPackage, value); }
		}

		public InvestigationPackageViewModel MkvPackage
		{
			get { return _mkvPackage; }
			set { SetProperty(ref _mkvPackage, value); }
		}

		/// <summary>
		/// Yields the non-null packages in Db, Avi, Mkv order; UpdateInvestigationExports filters
		/// this to the ones it polls.
		/// </summary>
		private IEnumerable<InvestigationPackageViewModel> Packages
		{
			get
			{
				if (DbPackage != null)
					yield return DbPackage;

				if (AviPackage != null)
					yield return AviPackage;

				if (MkvPackage != null)
					yield return MkvPackage;
			}
		}

		public List<CameraParams> SelectedInvestigationCameras
		{
			get { return _selectedInvestigationCameras; }
			set { SetProperty(ref _selectedInvestigationCameras, value); }
		}

		public DelegateCommand DeleteSelectedInvestigationsCommand { get; private set; }
		public DelegateCommand DeleteAllInvestigationsCommand { get; private set; }
		public DelegateCommand<InvestigationPackageViewModel> DeletePackageCommand { get; private set; }

		/// <summary>
		/// Clears the check guard so the first tick after activation can start a new check.
		/// </summary>
		public void Activate()
		{
			timerCheckForChanges.Start();
			timerAutoRefresh.Start();
			_IsCheckingForChanges = false;
		}

		public void Deactivate()
		{
			ResetTimer(timerCheckForChanges);
			ResetTimer(timerAutoRefresh);
		}

		/// <summary>
		/// Setting the list to null also disables both delete commands; the selection itself is
		/// left as it is.
		/// </summary>
		public void ClearContent()
		{
			Investigations = null;
			ClearPackages();
		}

		private void InitCommands()
		{
			DeleteSelectedInvestigationsCommand = new DelegateCommand(DeleteSelectedInvestigations,
				() => Investigations != null && Investigations.Any());

			DeleteAllInvestigationsCommand = new DelegateCommand(DeleteAllInvestigations,
				() => Investigations != null && Investigations.Any());

			DeletePackageCommand = new DelegateCommand<InvestigationPackageViewModel>(DeletePackage);
		}

		private void DeleteSelectedInvestigations()
		{
			// The selection is copied before the confirmation dialog, so later selection changes
			// do not alter what gets deleted.
			var selectedInvestigations = SelectedInvestigations != null ? SelectedInvestigations.ToList() : null;
			if (selectedInvestigations != null && selectedInvestigations.Any())
			{
				if (selectedInvestigations.Select(investigation => investigation.Name).ConfirmDeletionWpfMessage() == MessageBoxResult.Yes)
				{
					// Deletion and the reload run on one background connection; audit entries are
					// written right away, without waiting for that task.
					DeleteAndRefreshInvestigationsTask(selectedInvestigations.Select(investigation => investigation.Id).ToList());
					AuditLogInvestigationsDeleted(selectedInvestigations);
				}
				DeleteAndRefreshInvestigationsTask(null);
			}
		}

		private void DeleteAllInvestigations()
		{
			var allInvestigations = Investigations != null ? Investigations.ToList() : null;
			if (allInvestigations != null && allInvestigations.Any())
			{
				if (new[] { Resources.InvestigationsUserControl_AllTheInvestigations }.ConfirmDeletionWpfMessage() == MessageBoxResult.Yes)
				{
					// A single special id is sent in place of individual ids; it is the same
					// constant that RefreshInvestigationsList uses to request every investigation
					// of every user.
					DeleteAndRefreshInvestigationsTask(new[] { VideoOS.Mobile.Portable.VideoChannel.Params.InvestigationParamsHelper.AllInvestigationsAllUsers });
					AuditLogInvestigationsDeleted(allInvestigations);
				}
			}
		}

		/// <summary>
		/// Used by Deactivate for both timers; the tick handlers stay subscribed, so Activate only
		/// needs to call Start.
		/// </summary>
		private void ResetTimer(DispatcherTimer timer)
		{
			// https://msdn.microsoft.com/en-us/library/system.windows.threading.dispatchertimer.stop.aspx
			timer.Stop();
			timer.Interval = timer.Interval;
		}

		private void UnsubscribeTimer(DispatcherTimer timer, EventHandler tickHandler)
		{
			timer.Stop();
			timer.Tick -= tickHandler;
		}

		private void SubscribeTimer(DispatcherTimer timer, EventHandler tickHandler)
		{
			// Unsubscribing first keeps the handler from being attached twice if the same timer is
			// subscribed again.
			UnsubscribeTimer(timer, tickHandler);
			timer.Tick += tickHandler;
		}

		/// <summary>
		/// &#010; *    Keeps track if there is more data to be downloaded, either investigations or exports.
		/// </summary>
		private void TimerCheckForChangesTick(object sender, EventArgs e)
		{
			// While a refresh is running it reloads the list anyway, so a check at that moment is
			// skipped.
			if (!IsRefreshing)
			{
				CheckServerForChangesAsync();
			}
		}

		/// <summary>
		/// &#010;* Check server if investigations or exports have changed from the previous download
		/// </summary>
		private void CheckServerForChangesAsync()
		{
			if (!_IsCheckingForChanges)
			{
				// The guard is set before the task starts, so a tick that arrives while the task
				// is queued does not start a second check.
				_IsCheckingForChanges = true;
				Task.Factory.StartNew(() =>
				{
					ServerConnector.Connect(ServerParams, delegate (Connection connection, VideoOS.Mobile.SDK.Portable.Server.Registration.ServerData serverData)
					{
						CheckServerForChanges(connection);
					});
					// Cleared once Connect returns, whether or not the callback ran.
					_IsCheckingForChanges = false;
				});
			}
		}

		private void CheckServerForChanges(Connection connection)
		{
			// Each server call in this view model uses the same 3-second timeout.
			TimeSpan timeout = new TimeSpan(0, 0, 3);
			CheckForChangesResponse serverResponse = connection.Investigations.CheckForInvestigationChanges(timeout);

			lock (_CheckForChangesLock)
			{
				if (serverResponse != null)
				{
					// A change is a non-blank id that differs from the stored one: stored "a" and
					// received "b" count as new, while a blank id never does.
					var newInvestigatons = (!string.IsNullOrWhiteSpace(serverResponse.InvestigationsChangesStateId) &&
						serverResponse.InvestigationsChangesStateId != _investigationChangesStateId);
					var newExports = (!string.IsNullOrWhiteSpace(serverResponse.OldExportsChangesStateId) &&
						serverResponse.OldExportsChangesStateId != _oldExportsChangesStateId);

					// A null list forces a reload on every successful check until one loads. Both
					// ids are stored together, and an exports change also reloads investigations;
					// reselecting then refreshes the packages.
					if (newInvestigatons || newExports || Investigations == null)
					{
						_needsAutoRefreshInvestigation = true;
						_investigationChangesStateId = serverResponse.InvestigationsChangesStateId;
						_oldExportsChangesStateId = serverResponse.OldExportsChangesStateId;
					}
				}
			}
		}

		/// <summary>
		/// The check if investigations or exports data has been changed
		/// </summary>
		private void TimerAutoRefreshTick(object sender, EventArgs e)
		{
			// Investigations go first, so exports are polled for the selection as it stands after
			// any reload started this tick.
			AutoRefreshInvestigations();
			AutoRefreshExports();
		}

		private void AutoRefreshInvestigations()
		{
			if (_needsAutoRefreshInvestigation)
			{
				// Cleared before the task starts, so a failure inside the task can set it again
				// for the next tick.
				_needsAutoRefreshInvestigation = false;
				DeleteAndRefreshInvestigationsTask(null);
			}
		}


		private void DeleteAndRefreshInvestigationsTask(IEnumerable<Guid> itemsToDelete)
		{
			// Set on the UI thread before the task starts and cleared by the task, so IsRefreshing
			// covers the whole connection.
			_IsRefreshingInvestigations = true;
			Task.Factory.StartNew(() =>
			{
				var updateState = ServerConnector.Connect(ServerParams, delegate (Connection connection, VideoOS.Mobile.SDK.Portable.Server.Registration.ServerData serverData)
				{
					// delete selected items if any, get the refreshinvestigation list
					DeleteAndRefreshInvestigations(connection, itemsToDelete);
				});
				_IsRefreshingInvestigations = false;
				// Any state below Processed means the callback work may not have run, so the
				// reload is retried on the next auto-refresh tick.
				if (updateState < ServerConnector.UpdateState.Processed)
				{
					_needsAutoRefreshInvestigation = true;
				}
			});
		}

		private void DeleteAndRefreshInvestigations(Connection connection, IEnumerable<Guid> itemsToDelete)
		{
			// Deletions run before the reload, so the list that comes back no longer holds the
			// deleted items.
			DeleteItems(connection, itemsToDelete);
			RefreshInvestigationsList(connection);
		}

		private void DeleteItems(Connection connection, IEnumerable<Guid> itemsToDelete)
		{
			TimeSpan timeout = new TimeSpan(0, 0, 3);

			if (itemsToDelete != null)
			{
				foreach (var itemId in itemsToDelete)
				{
					connection.Investigations.DeleteInvestigation(itemId, timeout);
				}
			}
		}

		public void RefreshInvestigationsList(Connection connection)
		{
			TimeSpan timeout = new TimeSpan(0, 0, 3);
			GetInvestigationsResponse serverResponse = connection.Investigations.GetInvestigation(
				VideoOS.Mobile.Portable.VideoChannel.Params.InvestigationParamsHelper.AllInvestigationsAllUsers, // all investigations of all users
				timeout,
				false); // don't include cameras and exports

			_uiDispatcher.Invoke(() =>
			{
				// The selection is captured on the UI thread before the list is replaced, because
				// the replacement reassigns the selection.
				_selectedInvestigationStore = SelectedInvestigation;
			});

			// A null response (for example after the timeout) keeps the current list and retries
			// on the next tick.
			if (serverResponse == null)
			{
				_needsAutoRefreshInvestigation = true;
				return;
			}

			if (serverResponse.Investigations != null)
			{
				_uiDispatcher.Invoke(() =>
				{
					// Runs on the UI thread. Example: if selected Id X is gone, FirstOrDefault
					// yields null and the first entry is selected. An empty result sets the list
					// and selection to null, which disables deletion and clears the packages.
					Investigations = serverResponse.Investigations.ToList();
					if (Investigations != null && Investigations.Any())
					{
						if (_selectedInvestigationStore != null)
							SelectedInvestigation = Investigations.FirstOrDefault(investigation => investigation.Id == _selectedInvestigationStore.Id);

						if (SelectedInvestigation == null)
							SelectedInvestigation = Investigations.First();
					}
					else
					{
						Investigations = null;
						SelectedInvestigation = null;
					}
				});
			}
		}

		#region investigation Exports
		private void AutoRefreshExports()
		{
			if (_needsAutoRefreshExports)
			{
				// Same pattern as AutoRefreshInvestigations: the flag is cleared before the poll
				// so a failed or unfinished poll can set it again.
				_needsAutoRefreshExports = false;
				UpdateInvestigationExports();
			}
		}

		private void UpdateInvestigationExports()
		{
			if (SelectedInvestigation != null)
			{
				UpdateInvestigationExports(SelectedInvestigation);
			}
		}

		private void UpdateInvestigationExports(IInvestigationEntry investigationEntry)
		{
			if (investigationEntry != null)
			{
				// Package ids come from the entry's exports, with Guid.Empty meaning no export of
				// that type, and only non-empty ids are polled. GetPackageId expects an
				// ExportTypeIds entry for every type, because First throws otherwise.
				var exportsImplementer = new InvestigationExportsImplementer(investigationEntry.Exports);
				DbPackage.PackageId = GetPackageId(ExportType.Db, exportsImplementer);
				AviPackage.PackageId = GetPackageId(ExportType.Avi, exportsImplementer);
				MkvPackage.PackageId = GetPackageId(ExportType.Mkv, exportsImplementer);

				InvestigationExportsTask(Packages.Where(package => package.PackageId != Guid.Empty));
			}
			else
			{
				// No selection means no packages, so all three are cleared.
				ClearPackages();
			}
		}

		private Guid GetPackageId(ExportType packageType, InvestigationExportsImplementer exportsImplementer)
		{
			return exportsImplementer.ExportTypeIds.First(typeId => typeId.Key == packageType).Value.Getter();
		}

		private void InvestigationExportsTask(IEnumerable<InvestigationPackageViewModel> packagesToRefresh)
		{
			// Mirrors DeleteAndRefreshInvestigationsTask: IsRefreshing stays true until the
			// connection returns, and a state below Processed retries next tick.
			_IsRefreshingExports = true;
			Task.Factory.StartNew(() =>
			{
				var updateState = ServerConnector.Connect(ServerParams, delegate (Connection connection, VideoOS.Mobile.SDK.Portable.Server.Registration.ServerData serverData)
				{
					RefreshInvestigationExports(connection, packagesToRefresh);
				});
				_IsRefreshingExports = false;
				if (updateState < ServerConnector.UpdateState.Processed)
				{
					_needsAutoRefreshExports = true;
				}
			});
		}

		public void RefreshInvestigationExports(Connection connection, IEnumerable<InvestigationPackageViewModel> packagesToRefresh)
		{
			var timeout = new TimeSpan(0, 0, 3);

			foreach (var investigationPackage in packagesToRefresh)
			{
				// These special ids name no single export, so there is nothing to poll for them.
				if (investigationPackage.PackageId == ExportParamsHelper.AllExports ||
					investigationPackage.PackageId == ExportParamsHelper.AllExportsAllUsers)
					continue;

				var serverResponse = connection.Exports.GetExport(investigationPackage.PackageId, timeout);
				// A null response stops the loop for the remaining packages and schedules a retry
				// of all of them.
				if (serverResponse == null)
				{
					_needsAutoRefreshExports = true;
					return;
				}

				// Only a single-export answer updates a package. A State from 0 to 100 keeps
				// polling on the next tick, while other values leave polling to the other paths
				// that set the flag.
				if (1 == serverResponse.Exports.Count() && SelectedInvestigation != null)
				{
					var export = serverResponse.Exports.First();
					if (export.State >= 0 && export.State <= 100)
					{
						_needsAutoRefreshExports = true;
					}

					// The owner's state is set before SetPackageState, which receives the export's
					// state and size.
					investigationPackage.OwnerInvestigationState = SelectedInvestigation.State;
					investigationPackage.SetPackageState(export.State, export.SizeBytes);
				}
			}
		}

		private void DeletePackage(InvestigationPackageViewModel investigationPackage)
		{
			// Requires a package that has an export and a current selection; otherwise the click
			// does nothing.
			if (investigationPackage != null && SelectedInvestigation != null && investigationPackage.PackageId != Guid.Empty)
			{
				if (new[] { Resources.ExportsUserControl_SelectedExport }.ConfirmDeletionWpfMessage() == MessageBoxResult.Yes)
				{
					// The returned task is not awaited; the selection is captured at click time,
					// so changing it afterwards does not change the target.
					DeleteExportAsync(investigationPackage.PackageType, SelectedInvestigation);
				}
			}
		}

		private Task DeleteExportAsync(ExportType exportType, IInvestigationEntry investigation)
		{
			return Task.Factory.StartNew(() =>
			{
				return ServerConnector.Connect(ServerParams, delegate (Connection connection, VideoOS.Mobile.SDK.Portable.Server.Registration.ServerData serverData)
				{
					DeleteExport(connection, exportType, investigation);
					// After the delete call, the investigation list is reloaded on the next tick,
					// which reselects the entry and recomputes the package ids.
					_needsAutoRefreshInvestigation = true;
				});
			});
		}

		private void DeleteExport(Connection connection, ExportType exportType, IInvestigationEntry investigation)
		{
			var timeout = new TimeSpan(0, 0, 3);
			var exportParams = new ExportParams
			{
				InvestigationId = investigation.Id,
				Type = exportType
			};
			var serverResponse = connection.InvestigationExports.DeleteInvestigationExport(exportParams, timeout);
			// Audit entries are written only when the server reports NoError, one for each camera
			// of the investigation.
			if (serverResponse.ErrorCode == ErrorCodes.NoError)
			{
				var exportItems = investigation.Cameras
					.Select(cam => cam.CameraId)
					.Select(id => VideoOS.Platform.Configuration.Instance.GetItem(id, Kind.Camera));
				foreach (var exportItem in exportItems)
				{
					AuditLogManager.GetDefaultLog().ExportDeleted(((VideoOS.Platform.Admin.ItemManager)MobileDefinition.ItemManager).CurrentItem.Name,
						new InvestigationAuditLogData(investigation),
						new ExportAuditLogData { Type = exportType },
						exportItem);
				}
			}
		}

		/// <summary>
		/// One audit entry per camera of each deleted investigation, as DeleteExport writes them; a
		/// camera the configuration no longer holds has no item to name.
		/// </summary>
		private void AuditLogInvestigationsDeleted(IEnumerable<IInvestigationEntry> investigations)
		{
			// The server name is read once and shared by every audit entry written in this loop.
			var serverName = ((VideoOS.Platform.Admin.ItemManager)MobileDefinition.ItemManager).CurrentItem.Name;
			foreach (var investigation in investigations)
			{
				var cameras = investigation.Cameras
					.Select(cam => VideoOS.Platform.Configuration.Instance.GetItem(cam.CameraId, Kind.Camera))
					.Where(camera => camera != null);
				foreach (var camera in cameras)
				{
					AuditLogManager.GetDefaultLog().InvestigationDeleted(serverName, new InvestigationAuditLogData(investigation), camera);
				}
			}
		}
		#endregion

		private void UpdateInvestigationDetails(IInvestigationEntry investigationEntry)
		{
			// Exports and cameras are updated first; the check below then decides whether the list
			// should keep reloading.
			UpdateInvestigationExports(investigationEntry);
			UpdateInvestigationCameras(investigationEntry);

			if (investigationEntry != null)
			{
				// Example: progress 40, or a Locked status, schedules a reload on the next tick;
				// reselecting the reloaded entry repeats this check until progress reaches 100 and
				// the lock is gone.
				if (investigationEntry.StatusProgress < 100 || investigationEntry.Status == InvestigationSatus.Locked)
				{
					_needsAutoRefreshInvestigation = true;
				}
			}
		}

		private void UpdateInvestigationCameras(IInvestigationEntry investigationEntry)
		{
			// Cleared first, so a null entry leaves no cameras shown.
			SelectedInvestigationCameras = null;
			if (investigationEntry != null)
			{
				SelectedInvestigationCameras = investigationEntry.Cameras
					.Select(camera => GetCameraParams(camera)).ToList();
			}
		}

		private CameraParams GetCameraParams(IInvestigationCamera camera)
		{
			// Naming falls back from the configuration item's name, to the non-blank
			// server-reported name, to the Id string; then each of < > ' becomes _, so "Door <1>"
			// turns into "Door _1_".
			var cameraParams = new CameraParams { Id = camera.CameraId, Name = camera.CameraId.ToString() };

			Item item = VideoOS.Platform.Configuration.Instance.GetItem(camera.CameraId, Kind.Camera);
			cameraParams.Name = item != null ? item.Name : (!string.IsNullOrWhiteSpace(camera.CameraName) ? camera.CameraName : cameraParams.Name);

			cameraParams.Name = CharactersSanitizer.SanitizedCustom(cameraParams.Name, "<>'", '_');

			return cameraParams;
		}

		private void ClearPackages()
		{
			DbPackage.ClearPackageContent();
			AviPackage.ClearPackageContent();
			MkvPackage.ClearPackageContent();
		}
	}
}
