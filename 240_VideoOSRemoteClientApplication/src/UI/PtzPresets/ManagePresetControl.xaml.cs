/*
 * Lets a user manage the PTZ presets of one camera while watching its live image with on-image PTZ
 * control. Init binds the control to a workroom and camera and subscribes to controller events.
 * WindowLoaded builds the image viewer, requests the preset list asynchronously and hooks the
 * preset list's add, rename, delete, reorder and select events. Each edit is sent to the server at
 * once, but reordering and the refresh of the local camera configuration are deferred until close.
 * DeInit tears everything down, possibly in two calls when that deferred server work must finish
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;

using VideoOS.Common.CommandApi;
using static VideoOS.Common.Telemetry.Telemetry;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	public partial class ManagePresetControl : System.Windows.Controls.UserControl
	{
		public ManagePresetControl()
		{
			// The control is registered with the theme controller before InitializeComponent
			// builds the XAML content.
			Application.ControllerManager.ThemeController.AddWpfControl(this, true);

			InitializeComponent();

			FlowDirection = LanguageControl.SelectedFlowDirection;

			// Selecting a preset does not move the camera at once; this 500 ms timer debounces
			// selections so only the last one within the interval is applied.
			_activatePtzPresetDelayTimer = new DispatcherTimer();
			_activatePtzPresetDelayTimer.Tick += _ptzPresetApplyDelayTimer_Tick;
			_activatePtzPresetDelayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
		}

		/// <summary>
		/// Keeps the overlaid error box collapsed whenever it has no message to show, so it does
		/// not cover the video.
		/// </summary>
		private void viewItemErrorMessageUserControl_IsErrorMessageShownChanged(object sender, EventArgs e)
		{
			_viewItemErrorMessageUserControl.Visibility = _viewItemErrorMessageUserControl.IsErrorMessageShown ? Visibility.Visible : Visibility.Collapsed;
		}

		
		
		    /// <summary>
/// The workroom
/// </summary>
[NotNull]
private IWorkroom _workroom;
/// <summary>
/// The controller manager
/// </summary>
[NotNull]
private IControllerManager _controllerManager;
private Guid _cameraId = Guid.Empty;
private Camera _cameraDevice;
/// <summary>
/// Set when presets are added or reordered; the new order is sent to the server only at close.
/// </summary>
private bool _ptzPresetOrderUpdated;
/// <summary>
/// Set by every add, rename, delete or reorder; at close it triggers a refetch of presets into the
/// local camera configuration.
/// </summary>
private bool _ptzPresetConfigurationUpdated;
private IImageViewerControlWithOverlay _imageViewerControl;
private readonly ILogger _logger = ProcessLoggerFactoryInstance.CreateLogger("Client");
/// <summary>
/// Lets DeInit tell its first call, which may start deferred server work, from a later call that
/// finishes the teardown.
/// </summary>
private bool firstClose = true;
/// <summary>
/// Its Tag holds the PtzPreset waiting to be activated when the timer ticks.
/// </summary>
private DispatcherTimer _activatePtzPresetDelayTimer;
/// <summary>
/// Shared by the add, rename and delete handlers to restore the mouse cursor override after their
/// blocking server calls.
/// </summary>
private Cursor _previousCursor;
private ViewItemErrorMessageUserControl _viewItemErrorMessageUserControl;
private AuditLogPresets _auditLogger;
    /// <summary>
    /// Relies on Init having set the workroom, controller manager and camera id. Buttons stay
    /// disabled until DispatchPresetGet fills the list.
    /// </summary>
    internal void WindowLoaded()
		{
			InitializeImageViewer();
			_presetsList.CameraId = _cameraId;
			_presetsList.EnableButtons(false);
			_controllerManager.ServerCommandController.AsyncPresetsGet(_cameraId, ServerCommandController_PresetGetResultCallback);

			_presetsList.PtzPresetSelected += _presetsList_PtzPresetSelected;
			_presetsList.PtzPresetAdded += _presetsList_PtzPresetAdded;
			_presetsList.PtzPresetUpdated += _presetsList_PtzPresetUpdated;
			_presetsList.PtzPresetDeleted += _presetsList_PtzPresetDeleted;
			_presetsList.PtzPresetOrdered += _presetsList_PtzPresetOrdered;
		}
/// <summary>
/// If CloseMethod starts background work, this call only shows a wait cursor and returns; a later
/// DeInit call skips CloseMethod and performs the rest of the teardown.
/// </summary>
public void DeInit()
		{
			if (firstClose)
			{
				firstClose = false;
				bool isWaiting = CloseMethod();
				if (isWaiting)
				{
					Cursor = Cursors.Wait;
					return;
				}				
			}
			Cursor = null;

			// Unsubscribes the handlers attached in Init.
			Application.ControllerManager.ApplicationController.PtzCommandOccurredEvent -= ApplicationController_PtzCommandOccurredEvent;
			_controllerManager.ServerCommandController.DeviceSpecificError -= ServerCommandController_DeviceSpecificError;

			_activatePtzPresetDelayTimer.Stop();
			if (_viewItemErrorMessageUserControl != null)
			{
				_viewItemErrorMessageUserControl.IsErrorMessageShownChanged -= viewItemErrorMessageUserControl_IsErrorMessageShownChanged;
			}

			// The viewer is disconnected and closed before being disposed, and the field is
			// cleared so a repeated call does nothing further.
			CloseImageViewer();
			if(_imageViewerControl != null)
			{
				_imageViewerControl.Dispose();
				_imageViewerControl = null;
			}
		}

		      /// <summary>
/// Returns true if the method is waiting for Asyncronic call to come back before handling closing
/// </summary>
private bool CloseMethod()
		{
			// Unhooking the list events first stops further edits from changing the flags while
			// closing.
			_presetsList.PtzPresetSelected -= _presetsList_PtzPresetSelected;
			_presetsList.PtzPresetAdded -= _presetsList_PtzPresetAdded;
			_presetsList.PtzPresetUpdated -= _presetsList_PtzPresetUpdated;
			_presetsList.PtzPresetDeleted -= _presetsList_PtzPresetDeleted;
			_presetsList.PtzPresetOrdered -= _presetsList_PtzPresetOrdered;

			IEnumerable<PtzPreset> ptzPresets = _presetsList.ViewModel.PtzPresets;
			_presetsList.ViewModel.Editable = false;
			IsEnabled = false;
			
			Action orderPresetsAction = null;
			try
			{

				if (_ptzPresetOrderUpdated)
				{
					_ptzPresetOrderUpdated = false;
					var presets = new List<Guid>();
					// Home is a built-in entry added on the client, so it is left out of the order
					// sent to the server; the remaining ids keep the list's on-screen order.
					foreach (PtzPreset ptzPreset in ptzPresets)
					{
						if (ptzPreset.Id != PtzPresetIds.HomePtzPresetId)
						{
							presets.Add(ptzPreset.Id);
						}
					}
					
					// Only captured here; it runs inside the background task below, which runs
					// only when the configuration flag is set. Both handlers that set the order
					// flag also set that flag.
					orderPresetsAction = () => _controllerManager.ServerCommandController.PresetsOrder(_cameraId, presets.ToArray(), false);
				}

				if(_ptzPresetConfigurationUpdated)
				{
					ReadOnlyCollection<Preset> presets = null;
					// Reorders and refetches off the UI thread. An order failure is only logged,
					// but a PresetsGet failure faults the task and leads to the warning in the
					// continuation.
					Task updatePresets = Task.Run(() =>
					{
						try
						{
							orderPresetsAction?.Invoke();
						}
						catch (Exception ex)
						{
							_logger.LogDebug("AsyncPtzPresetsOrder failed: {CameraId}, {Exception}", _cameraId, ex);
						}

						presets = _controllerManager.ServerCommandController.PresetsGet(_cameraId, false);
					});		
					// The continuation is scheduled on the synchronization context current when
					// CloseMethod is called, so the camera settings, the notification and the
					// message box are handled on that thread.
					updatePresets.ContinueWith((continuation) =>
					{
						if (!continuation.IsFaulted)
						{
							_cameraDevice.PtzSettings.SetPresets((IEnumerable<Preset>)presets);
							PresetAction.PresetConfigurationChanged();
						}
						else
						{
							WpfMessageBox.Show(this, Strings.ManagePtzPresetUpdateConfigError, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
						}

						_ptzPresetConfigurationUpdated = false;
					}, TaskScheduler.FromCurrentSynchronizationContext());
					// True tells DeInit to wait instead of finishing the teardown now.
					return true;
				}
			}
			catch (CommandAPIInternalException apiInternalException)
			{
				// Only a missing endpoint is reported to the user; any other internal API error
				// propagates to the caller.
				if (apiInternalException.InnerException != null && apiInternalException.InnerException is System.ServiceModel.EndpointNotFoundException)
				{
					WpfMessageBox.Show(this, Strings.ConnectionFailed, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
				}
				else
				{
					throw;
				}
			}
			return false;
		}
/// <summary>
/// Synchronous counterpart of the refetch done at close: reads the server's presets and pushes them
/// into the cached camera settings, then raises the configuration-changed notification.
/// </summary>
public void UpdateLocalConfiguration()
		{
			try
			{
				ReadOnlyCollection<Preset> presets = _controllerManager.ServerCommandController.PresetsGet(_cameraId, false);
				_cameraDevice.PtzSettings.SetPresets((IEnumerable<Preset>)presets);
				PresetAction.PresetConfigurationChanged();
			}
			catch (CommandAPIInternalException apiInternalException)
			{
				if (apiInternalException.InnerException != null && apiInternalException.InnerException is System.ServiceModel.EndpointNotFoundException)
				{
					WpfMessageBox.Show(this, Strings.ConnectionFailed, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
				}
				else
				{
					throw;
				}
			}
			catch (CommandAPICommunicationException apiCommunicationException)
			{
				// Only error number 55003 is reported as presets not being supported; other
				// communication errors propagate.
				if (apiCommunicationException.ErrorNumber == 55003)
				{
					WpfMessageBox.Show(this, Strings.PTZPresetNotSupported, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
				}
				else
				{
					throw;
				}
			}
		}
/// <summary>
/// Stores the camera's current position into the selected preset. The button is disabled first, and
/// only a later PTZ command re-enables it.
/// </summary>
private void _updatePreset_Click(object sender, RoutedEventArgs e)
		{
			_updatePreset.IsEnabled = false;

			Guid? presetId = _presetsList.SelectedPtzPresetId();
			string presetName = _presetsList.SelectedPtzPresetName();
			if (presetId != null)
			{
				try
				{
					var result = _controllerManager.ServerCommandController.PresetUpdatePosition(_cameraId, presetId.Value, false);
					if (result)
					{
						// The audit entry is written only after the server confirms the update; a
						// false result shows a warning instead.
						_auditLogger.UpdatePtzPresetPosition(_cameraDevice, presetId.Value, presetName);
					}
					else
					{
						WpfMessageBox.Show(this, Strings.ManagePTZPresetsErrorPresetPositionUpdateText, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
					}
				}
				catch (CommandApiPtzPresetNotCreateableUpdateableException)
				{
					WpfMessageBox.Show(this, Strings.ManagePTZPresetsErrorPresetNotUpdateable, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
				}
				catch (Exception)
				{
					WpfMessageBox.Show(this, Strings.ManagePTZPresetsErrorPresetPositionUpdateText, Strings.ManagePtzPresetsErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
				}
			}
		}
/// <summary>
/// Each selection stops the timer and replaces its pending preset; e.g. selecting A then B 200 ms
/// later moves the camera only to B, 500 ms after B.
/// </summary>
private void _presetsList_PtzPresetSelected(object sender, PresetsList.PtzPresetEventArgs e)
		{
			if (e.PtzPresetId == null)
				return;

			_activatePtzPresetDelayTimer.Stop();
			_activatePtzPresetDelayTimer.Tag = new PtzPreset { Id = e.PtzPresetId.Value, Name = e.PtzPresetName };

			// A preset with an empty id and a non-empty name is the temporary entry created while
			// adding, so it does not start the timer.
			if ((e.PtzPresetId.Value != System.Guid.Empty) || (string.IsNullOrEmpty(e.PtzPresetName)))
			{
				_activatePtzPresetDelayTimer.Start();
			}
		}
/// <summary>
/// The list has already inserted a temporary preset with an empty id; on success it takes the
/// server's id, on any failure it is removed again and a matching warning is chosen.
/// </summary>
private void _presetsList_PtzPresetAdded(object sender, PresetsList.PtzPresetEventArgs e)
		{
			_ptzPresetConfigurationUpdated = true;
			_ptzPresetOrderUpdated = true;
			string wpfMessageBoxString = null;
			PtzPreset tempPreset = GetTemporarilyCreatedPtzPreset();
			try
			{
				_previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;

				// Blocking call on the UI thread, hence the wait cursor override around it.
				Guid presetId = _controllerManager.ServerCommandController.PresetCreate(_cameraId, e.PtzPresetName, false);
				tempPreset.Id = presetId;

				// An empty id from the server is treated as a failed creation.
				if (presetId != System.Guid.Empty)
				{
					_auditLogger.AddPtzPreset(_cameraDevice, presetId, e.PtzPresetName);
				}
				else
				{
					_presetsList.ViewModel.PtzPresets.Remove(tempPreset);
					wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetCreateText;
				}
			}
			catch (CommandApiPtzPresetLimitException)
			{
				_presetsList.ViewModel.PtzPresets.Remove(tempPreset);
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetCreatePresetLimitText;
			}
			catch (CommandApiPtzPresetDuplicateNameException)
			{
				_presetsList.ViewModel.PtzPresets.Remove(tempPreset);
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetCreateDuplicateNameText;
			}
			catch (CommandApiPtzPresetNotCreateableUpdateableException)
			{
				_presetsList.ViewModel.PtzPresets.Remove(tempPreset);
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetNotCreateable;
			}
			catch (Exception)
			{
				_presetsList.ViewModel.PtzPresets.Remove(tempPreset);
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetCreateText;
			}
			finally
			{
				// The cursor is restored and a warning, if any, is shown in every outcome, so the
				// success path and each catch only have to pick a message.
				Mouse.OverrideCursor = _previousCursor;
				if (!string.IsNullOrEmpty(wpfMessageBoxString))
				{
					WpfMessageBox.Show(this,
						wpfMessageBoxString,
						Strings.ManagePtzPresetsErrorWindowTitle,
						WpfMessageBoxButton.OK,
						WpfMessageBoxImage.Warning);
				}
				_updatePreset.IsEnabled = false;
			}
		}
/// <summary>
/// Sends the renamed preset to the server. On a false result or any exception the list's name edit
/// is undone, so the list keeps matching the server.
/// </summary>
private void _presetsList_PtzPresetUpdated(object sender, PresetsList.PtzPresetEventArgs e)
		{
			_ptzPresetConfigurationUpdated = true;
			string wpfMessageBoxString = null;
			try
			{
				_presetsList.EnableButtons(false);
				_previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;

				// Assumes the event carries a preset id; the list buttons are disabled during the
				// call and re-enabled in finally.
				var result = _controllerManager.ServerCommandController.PresetUpdateName(_cameraId, e.PtzPresetId.Value, e.PtzPresetName, false);
				if (result)
				{
					_auditLogger.UpdatePtzPresetName(_cameraDevice, e.PtzPresetId.Value, e.PtzPresetName);
				}
				else
				{
					_presetsList.UndoSelectedNameChange();
					wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetNameUpdateText;
				}
			}
			catch (CommandApiPtzPresetDuplicateNameException)
			{
				_presetsList.UndoSelectedNameChange();
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetNameUpdateDuplicateNameText;
			}
			catch (CommandApiPtzPresetNameAsKeyException)
			{
				_presetsList.UndoSelectedNameChange();
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetCreateNameAsKeyText;
			}
			catch (Exception)
			{
				_presetsList.UndoSelectedNameChange();
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetNameUpdateText;
			}
			finally
			{
				Mouse.OverrideCursor = _previousCursor;
				if (!string.IsNullOrEmpty(wpfMessageBoxString))
				{
					WpfMessageBox.Show(this,
						wpfMessageBoxString,
						Strings.ManagePtzPresetsErrorWindowTitle,
						WpfMessageBoxButton.OK,
						WpfMessageBoxImage.Warning);
				}
				_presetsList.EnableButtons(true);
			}
		}
/// <summary>
/// The preset is removed from the list only after the server confirms the deletion; on failure it
/// stays and a warning explains why.
/// </summary>
private void _presetsList_PtzPresetDeleted(object sender, PresetsList.PtzPresetEventArgs e)
		{
			_ptzPresetConfigurationUpdated = true;
			string wpfMessageBoxString = null;
			try
			{
				_presetsList.EnableButtons(false);
				_previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;

				var result = _controllerManager.ServerCommandController.PresetDelete(_cameraId, e.PtzPresetId.Value, false);
				if (result)
				{
					// Looked up by id in the list; if none matches, null is passed to Remove.
					PtzPreset p = GetPtzPreset(e.PtzPresetId.Value);
					_presetsList.ViewModel.PtzPresets.Remove(p);
					_auditLogger.DeletePtzPreset(_cameraDevice, e.PtzPresetId.Value, e.PtzPresetName);
				}
				else
				{
					wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetDeleteText;
				}
			}
			catch (CommandApiPtzPresetUsedInPatrollingProfileException)
			{
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetDeleteUsedInPatrolingProfileText;
			}
			catch (Exception)
			{
				wpfMessageBoxString = Strings.ManagePTZPresetsErrorPresetDeleteText;
			}
			finally
			{
				Mouse.OverrideCursor = _previousCursor;
				if (!string.IsNullOrEmpty(wpfMessageBoxString))
				{
					WpfMessageBox.Show(this,
						wpfMessageBoxString,
						Strings.ManagePtzPresetsErrorWindowTitle,
						WpfMessageBoxButton.OK,
						WpfMessageBoxImage.Warning);
				}
				_presetsList.EnableButtons(true);
			}
		}
/// <summary>
/// Reordering is purely local until close, when CloseMethod sends the new order.
/// </summary>
private void _presetsList_PtzPresetOrdered(object sender, EventArgs e)
		{
			_ptzPresetConfigurationUpdated = true;
			_ptzPresetOrderUpdated = true;
		}

		

		/// <summary>
		/// The timer is stopped first so each selection triggers one camera move.
		/// </summary>
		private void _ptzPresetApplyDelayTimer_Tick(object sender, EventArgs e)
		{
			_activatePtzPresetDelayTimer.Stop();

			// The preset 'Home' shall be activated via a call to another server method than the camera preset methods.
			if (((PtzPreset)_activatePtzPresetDelayTimer.Tag).Id == PtzPresetIds.HomePtzPresetId)
			{
				// Home has no preset id on the server; it goes through the home-move call.
				_controllerManager.ServerCommandController.AsyncPtzMoveHome(_cameraId, null, true);
			}
			else
			{
				// Other presets are activated by name rather than by id.
				_controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(_cameraId, ((PtzPreset)_activatePtzPresetDelayTimer.Tag).Name, null, true);
			}

			_updatePreset.IsEnabled = false;
		}

		/// <summary>
		/// A PTZ command means the camera may have left the stored position, so the update button
		/// is offered again, but only for a selected, unlocked preset other than Home. The check
		/// runs on the control's dispatcher thread.
		/// </summary>
		private void ApplicationController_PtzCommandOccurredEvent(object sender, EventArgs e)
		{
			this.Dispatcher.InvokeOrCall(() =>
			{
				Guid? presetId = _presetsList.SelectedPtzPresetId();
				bool presetsIsLocked = _presetsList.SelectedPtzPresetIsLocked();
				if (presetId != null && presetId != PtzPresetIds.HomePtzPresetId && !presetsIsLocked)
				{
					_updatePreset.IsEnabled = true;
				}
			});
		}

		/// <summary>
		/// Anything other than a preset collection in the result is treated as a failed fetch and
		/// reported on the UI thread; exceptions raised here are only logged.
		/// </summary>
		private void ServerCommandController_PresetGetResultCallback(object sender, AsyncResultEventArgs args)
		{
			try
			{
				if (args.Result is ReadOnlyCollection<Preset>)
				{
					Dispatcher.BeginInvoke(new DispatchPresetGetDelegate(DispatchPresetGet), new[] { args.Result });
				}
				else
				{
					Dispatcher.BeginInvoke(DispatcherPriority.Normal,
						(ThreadStart)(() =>
						{
							WpfMessageBox.Show(this,
								Strings.ManagePTZPresetsErrorPresetGetText,
								Strings.ManagePtzPresetsErrorWindowTitle,
								WpfMessageBoxButton.OK,
								WpfMessageBoxImage.Warning);
						}));
				}
			}
			catch (Exception)
			{
				_logger.LogDebug("ServerCommandController_PresetGetResultCallback EXCEPTION");
			}
		}
private delegate void DispatchPresetGetDelegate(ReadOnlyCollection<Preset> presets);
/// <summary>
/// Home is inserted first so it always heads the list, followed by the server's presets in the
/// order received. The same collection also refreshes the cached camera settings before the buttons
/// are enabled.
/// </summary>
private void DispatchPresetGet(ReadOnlyCollection<Preset> presets)
		{
			_presetsList.ViewModel.PtzPresets.Add(new PtzPreset { Id = PtzPresetIds.HomePtzPresetId, Name = Strings.ManagePtzPresetHome, Position = 0, IsSelected = false });
			foreach (Preset p in presets)
			{
				_presetsList.ViewModel.PtzPresets.Add(new PtzPreset { Id = p.Id, Name = p.Name, Position = 0, IsSelected = false, IsLocked = p.Locked });
			}
			_cameraDevice.PtzSettings.SetPresets((IEnumerable<Preset>)presets);
			PresetAction.PresetConfigurationChanged();
			_presetsList.EnableButtons(true);
		}
/// <summary>
/// Linear search of the list; returns the first preset whose id equals the argument, or null if
/// none matches.
/// </summary>
internal PtzPreset GetPtzPreset(Guid id)
		{
			PtzPreset ptzPreset = null;
			foreach (PtzPreset p in _presetsList.ViewModel.PtzPresets)
			{
				if (p.Id.CompareTo(id) == 0)
				{
					ptzPreset = p;
					break;
				}
			}
			return ptzPreset;
		}
internal PtzPreset GetTemporarilyCreatedPtzPreset()
		{
			// At preset creation a temporary preset is created in the list - this uses the Guid.Empty as Id
			return GetPtzPreset(Guid.Empty);
		}
		/// <summary>
		/// Must run before WindowLoaded, which uses the camera id, controller manager and workroom
		/// stored here.
		/// </summary>
		public void Init([NotNull] IWorkroom workroom, Guid cameraId)
		{
			workroom.NullCheck(nameof(workroom));

			_workroom = workroom;
			_controllerManager = _workroom.WindowManager.ControllerManager;
			_cameraId = cameraId;
			
			Application.ControllerManager.ApplicationController.PtzCommandOccurredEvent += ApplicationController_PtzCommandOccurredEvent;

			// The camera object and audit logger are resolved once here and reused by every
			// handler.
			_cameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
			_auditLogger = new AuditLogPresets(_controllerManager);
			_controllerManager.ServerCommandController.DeviceSpecificError += ServerCommandController_DeviceSpecificError;
		}
/// <summary>
/// Errors for other devices are ignored. For this camera the message names who holds the PTZ
/// session: a patrol, an anonymous user, or the session's user name, checked in that order.
/// </summary>
private void ServerCommandController_DeviceSpecificError(object sender, ServerCommandController.DeviceSpecificErrorEventArgs e)
		{
			if (_cameraId == e.DeviceId)
			{
				string controlledBy = null;
				Controllers.PtzSessionController.PtzSessionControllerInfo ptzSessionInfo = _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraId);
				if (ptzSessionInfo.SessionUserType == Controllers.PtzSessionController.PtzSessionUserType.Patrolling)
				{
					controlledBy = Strings.CameraPtzSessionStatusPatrolling;
				}
				else if (ptzSessionInfo.IsAnonymous)
				{
					controlledBy = Strings.CameraPtzSessionStatusAnonymousUser;
				}
				else
				{
					controlledBy = ptzSessionInfo.UserName;
				}

				ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Strings.CameraPtzSessionControlledByErrorMessage, controlledBy));
			}
		}

		/// <summary>
		/// Marshals to the dispatcher because the error event may be raised on another thread; the
		/// error control exists only after InitializeImageViewer.
		/// </summary>
		private void ShowErrorMessage(string errorMessage)
		{
			this.Dispatcher.BeginInvokeOrCall(() =>
			{
				_viewItemErrorMessageUserControl.ShowError(errorMessage);
			});
		}
		/// <summary>
		/// Builds the viewer only once. The error message control is placed on top of the viewer
		/// panel, collapsed until it has a message.
		/// </summary>
		private void InitializeImageViewer()
		{
			if (_imageViewerControl == null)
			{
				_imageViewerControl = new ImageViewerControlWithOverlay(_workroom, false, false, true)
				{
					EnableBrowseMode = true,
					EnableSetupMode = false,
					EnableSmartSearch = false,
					EnableMouseControlledPtz = true,
					EnableScrollWheel = false,
					EnableMiddleButtonClick = false,
					EnableRecordedImageDisplayedEvent = true,
					ReceiveLiveInformationStatePackages = false,
					SuppressUpdateOnMotionOnly = false,
					Selected = false,
					Hidden = false,
					EnableOverlayPtzControl = true
				};

				_viewItemErrorMessageUserControl = new ViewItemErrorMessageUserControl();
				_viewItemErrorMessageUserControl.IsErrorMessageShownChanged += viewItemErrorMessageUserControl_IsErrorMessageShownChanged;
				_viewItemErrorMessageUserControl.Width = 200;
				_viewItemErrorMessageUserControl.Height = 100;
				_viewItemErrorMessageUserControl.Visibility = System.Windows.Visibility.Collapsed;
				
				_imageViewerControl.WpfPanel.Children.Add(_viewItemErrorMessageUserControl);

				// The viewer's panel becomes the content of the presenter from the XAML.
				_imageViewerPresenter.Content = _imageViewerControl.WpfPanel;
				_imageViewerControl.ShowImageViewer = true;

				var cameraViewItem = new VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem
				{
					DefaultCameraId = _cameraId,
					CameraId = _cameraId,
					LastKnownDefaultCameraDisplayName = string.Empty,
					UseDefaultDisplaySettings = false,
					ShowTitlebar = true,
					UpdateOnMotionOnly = false
				};

				// The camera device and view item are set before Create, Initialize and Connect,
				// which are called in that order.
				_imageViewerControl.CameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
				_imageViewerControl.ViewItem = cameraViewItem;
				_imageViewerControl.Create(ImageViewerType.ManagePresets);
				_imageViewerControl.Initialize();
				_imageViewerControl.Connect();
			}
		}

		/// <summary>
		/// Does not dispose the viewer; DeInit disposes and clears it after this call.
		/// </summary>
		private void CloseImageViewer()
		{
			if (_imageViewerControl != null)
			{
				_imageViewerControl.Disconnect(true);
				_imageViewerControl.Close();
			}
		}
}

				
}
