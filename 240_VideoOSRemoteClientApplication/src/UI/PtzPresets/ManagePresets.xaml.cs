/*
 * Shows a live view of one camera in a window and lets the user select, add, rename, delete,
 * reorder and re-position its PTZ presets. Init must run before the window loads: it stores the
 * controller manager and camera id, subscribes to PTZ command notifications and creates the audit
 * logger, all of which Window_Loaded and the handlers use. Window_Loaded builds the image viewer
 * and requests the preset list asynchronously. The callback marshals the result to the UI thread,
 * where a Home entry is added first. Add, rename and delete call the server synchronously and
 * audit-log each success. Ordering and preset names are sent only when the window closes, and only
 * if the matching flag was set.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using System.Collections.Generic;
using VideoOS.Common.CommandApi;
using System.Collections.ObjectModel;
using VideoOS.UI.Common.Forms;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Common.Proxy.Server;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;
using System.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{

    /// <summary>
    /// Interaction logic for ManagePresets.xaml
    /// </summary>
    public partial class ManagePresets : Window
    {
        /// <summary>
        /// Set only by Init and null until then; Window_Loaded and every handler dereference it.
        /// </summary>
        private ControllerManager _controllerManager;
		private Guid _cameraId = Guid.Empty;
        private Camera _cameraDevice;
        /// <summary>
        /// Set when a preset is added or the list is reordered; Window_Closing then sends the new
        /// order to the server.
        /// </summary>
        private bool _ptzPresetOrderUpdated;
        /// <summary>
        /// Set by add, rename, delete and reorder; Window_Closing then writes the current names
        /// into the camera's PTZ settings.
        /// </summary>
        private bool _ptzPresetConfigurationUpdated;
        private ImageViewerControlWithOverlay _imageViewerControl;
        /// <summary>
        /// Debounce timer for applying a selected preset; its Tag holds the preset chosen last.
        /// </summary>
        private DispatcherTimer _activatePtzPresetDelayTimer;
        /// <summary>
        /// Holds the cursor that was active before the wait cursor was shown, so each finally block
        /// can restore it.
        /// </summary>
        private Cursor _previousCursor;
        private AuditLogPresets _auditLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagePresets"/> class.
        /// </summary>
        public ManagePresets()
        {
            // Uses the global controller manager because the _controllerManager field is not
            // assigned until Init.
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            InitializeComponent();

            // Hack to make the 'Apply PTZ Preset selection' does not execute transactional 
            // meaning that you cannot click the 10 presets in a row and they are all performed
            _activatePtzPresetDelayTimer = new DispatcherTimer();
            // Every selection restarts this timer, so the camera only moves to a preset once
            // selection has been quiet for the interval. For example, three presets clicked 200 ms
            // apart cause one move, to the third.
            _activatePtzPresetDelayTimer.Tick += _ptzPresetApplyDelayTimer_Tick;
            _activatePtzPresetDelayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500); // [500 ms] is sufficient
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Icon = ControllerManager.OemResourceController.ApplicationIcon;

			// Builds the viewer from _cameraId, so Init must already have run.
			InitializeImageViewer();

			_presetsList.CameraId = _cameraId;

            // Fill the PTZ Preset module
            _presetsList.EnableButtons(false);
            _controllerManager.ServerCommandController.AsyncPresetsGet(_cameraId, ServerCommandController_PresetGetResultCallback);

            // These handlers are detached again in Window_Closing.
            _presetsList.PtzPresetSelected += _presetsList_PtzPresetSelected;
            _presetsList.PtzPresetAdded += _presetsList_PtzPresetAdded;
            _presetsList.PtzPresetUpdated += _presetsList_PtzPresetUpdated;
            _presetsList.PtzPresetDeleted += _presetsList_PtzPresetDeleted;
            _presetsList.PtzPresetOrdered += _presetsList_PtzPresetOrdered;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _presetsList.PtzPresetSelected -= _presetsList_PtzPresetSelected;
            _presetsList.PtzPresetAdded -= _presetsList_PtzPresetAdded;
            _presetsList.PtzPresetUpdated -= _presetsList_PtzPresetUpdated;
            _presetsList.PtzPresetDeleted -= _presetsList_PtzPresetDeleted;
            _presetsList.PtzPresetOrdered -= _presetsList_PtzPresetOrdered;

            // Apply ordering on exit
            if (_ptzPresetOrderUpdated)
            {
                try
                {
                    // The Home entry is skipped because DispatchPresetGet adds it locally and it
                    // is not a stored preset; the ids are sent in the order shown in the list.
                    List<Guid> guidList = new List<Guid>();
                    foreach (PtzPreset p in _presetsList.ViewModel.PtzPresets)
                    {
                        if (p.Id != PtzPresetIds.HomePtzPresetId)
                        {
                            guidList.Add(p.Id);
                        }
                    }
                    // Passing a null callback means the outcome of the order request is not
                    // observed; the catch only covers exceptions thrown while building or issuing
                    // the request.
                    _controllerManager.ServerCommandController.AsyncPresetsOrder(_cameraId, guidList.ToArray(), null);
                }
                catch (Exception ex)
                {
                    LogManager.GetLogger("ClientLogger").LogDebug("AsyncPtzPresetsOrder failed: " + _cameraId.ToString() + ", " + ex.ToString());
                }
            }

            // Apply configuration changes on exit
            if (_ptzPresetConfigurationUpdated)
            {
                // Rebuilds the full name list from the view model rather than sending only the
                // changed entries; Home is again excluded.
                List<PresetInfo> presetInfoList = new List<PresetInfo>();
                foreach (PtzPreset p in _presetsList.ViewModel.PtzPresets)
                {
                    if (p.Id != PtzPresetIds.HomePtzPresetId)
                    {
                        PresetInfo presetInfo = new PresetInfo();
                        presetInfo.Name = p.Name;
                        presetInfo.Id = p.Id;
                        presetInfoList.Add(presetInfo);
                    }
                }
                _cameraDevice.PtzSettings.SetPresetInfo(presetInfoList.ToArray());
            }

            // Removes the subscription made in Init.
            _controllerManager.ApplicationController.PtzCommandOccurredEvent -= ApplicationController_PtzCommandOccurredEvent;

            // Stops a pending debounced move so it cannot fire after the window has closed.
            _activatePtzPresetDelayTimer.Stop();

			// Teardown order: the viewer is disconnected and closed, then disposed, and only then
			// detached from its host and the host disposed.
			CloseImageViewer();

            if(_imageViewerControl != null)
            {
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }

            _imageViewerHost.Child = null; 
            _imageViewerHost.Dispose();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void _updatePreset_Click(object sender, RoutedEventArgs e)
        {
            // Disabled on click; ApplicationController_PtzCommandOccurredEvent re-enables it after
            // the next PTZ command while a non-Home preset is selected.
            _updatePreset.IsEnabled = false;
            Guid? selectedPtzPresetId = _presetsList.SelectedPtzPresetId();
            string selectedPtzPresetName = _presetsList.SelectedPtzPresetName();
            if (selectedPtzPresetId != null)
            {
                try
                {
                    // Synchronous call that stores the camera's current position into the selected
                    // preset. A false result and an exception show the same error.
                    bool positionUpdated = _controllerManager.ServerCommandController.PresetUpdatePosition(_cameraId, selectedPtzPresetId.Value, false);
                    if (positionUpdated)
                    {
                        _auditLogger.UpdatePtzPresetPosition(_cameraDevice, selectedPtzPresetId.Value, selectedPtzPresetName);
                    }
                    else
                    {
                        Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetPositionUpdateText);
                    }
                }
                catch (Exception)
                {
                    Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetPositionUpdateText);
                }
            }
        }

        private void _presetsList_PtzPresetSelected(object sender, PresetsList.PtzPresetEventArgs e)
        {
			// A selection event without an id is ignored, and the timer keeps its previous state.
			if (e.PtzPresetId == null)
				return;

            // Stopping first makes Start restart the full interval instead of letting an earlier
            // pending tick fire.
            _activatePtzPresetDelayTimer.Stop();
            _activatePtzPresetDelayTimer.Tag = new PtzPreset { Id = e.PtzPresetId.Value, Name = e.PtzPresetName };
            // An entry with an empty id but a name is the new preset still being created (see
            // GetTemporarilyCreatedPtzPreset), so no move is scheduled for it, although the Tag is
            // still replaced.
            if (!(e.PtzPresetId == Guid.Empty && !String.IsNullOrEmpty(e.PtzPresetName)))
                _activatePtzPresetDelayTimer.Start();
        }

        void _presetsList_PtzPresetAdded(object sender, PresetsList.PtzPresetEventArgs e)
        {
            // A new preset changes both the name list and the order, so both close-time updates
            // are requested, even if creation fails below.
            _ptzPresetConfigurationUpdated = true;
            _ptzPresetOrderUpdated = true;
            // Finds the list entry whose id is Guid.Empty. On success it receives the
            // server-assigned id; on every failure path it is removed from the list.
            PtzPreset ptzPreset = GetTemporarilyCreatedPtzPreset();
            try
            {
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                // Synchronous call with a wait cursor. A Guid.Empty result is treated as a
                // failure, in the same way as a thrown exception.
                Guid createdPtzPresetId = _controllerManager.ServerCommandController.PresetCreate(_cameraId, e.PtzPresetName, false);
                ptzPreset.Id = createdPtzPresetId;
                if (createdPtzPresetId != Guid.Empty)
                {
                    _auditLogger.AddPtzPreset(_cameraDevice, createdPtzPresetId, e.PtzPresetName);
                }
                else
                {
                    _presetsList.ViewModel.PtzPresets.Remove(ptzPreset);
                    Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetCreateText);
                }
            }
            catch (CommandApiPtzPresetLimitException)
            {
                _presetsList.ViewModel.PtzPresets.Remove(ptzPreset);
                Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetCreatePresetLimitText);
            }
            catch (CommandApiPtzPresetDuplicateNameException)
            {
                _presetsList.ViewModel.PtzPresets.Remove(ptzPreset);
                Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetCreateDuplicateNameText);
            }
            catch (Exception)
            {
                _presetsList.ViewModel.PtzPresets.Remove(ptzPreset);
                Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetCreateText);
            }
            finally
            {
                Mouse.OverrideCursor = _previousCursor;
                // After any add attempt, updating the position requires a new PTZ command first.
                _updatePreset.IsEnabled = false;
            }
        }

        private void _presetsList_PtzPresetUpdated(object sender, PresetsList.PtzPresetEventArgs e)
        {
            _ptzPresetConfigurationUpdated = true;
            try
            {
                // Buttons are disabled for the duration of the server call and re-enabled in the
                // finally block.
                _presetsList.EnableButtons(false);
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                // If the id is null, .Value throws, which reaches the general catch below and
                // undoes the rename in the list.
                bool nameUpdated = _controllerManager.ServerCommandController.PresetUpdateName(_cameraId, e.PtzPresetId.Value, e.PtzPresetName, false);
                if (nameUpdated)
                {
                    _auditLogger.UpdatePtzPresetName(_cameraDevice, e.PtzPresetId.Value, e.PtzPresetName);
                }
                else
                {
                    // Reverts the name shown in the list to its value before the edit, because the
                    // server rejected the change.
                    _presetsList.UndoSelectedNameChange();
                    Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetNameUpdateText);
                }
            }
            catch (CommandApiPtzPresetDuplicateNameException)
            {
                _presetsList.UndoSelectedNameChange();
                Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetNameUpdateDuplicateNameText);
            }
            catch (Exception)
            {
                _presetsList.UndoSelectedNameChange();
                Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetNameUpdateText);
            }
            finally
            {
                Mouse.OverrideCursor = _previousCursor;
                _presetsList.EnableButtons(true);
            }
        }

        private void _presetsList_PtzPresetDeleted(object sender, PresetsList.PtzPresetEventArgs e)
        {
            _ptzPresetConfigurationUpdated = true;
            try
            {
                _presetsList.EnableButtons(false);
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                // The entry is removed from the list only after the server confirms the delete;
                // otherwise the list is left unchanged.
                bool isDeleted = _controllerManager.ServerCommandController.PresetDelete(_cameraId, e.PtzPresetId.Value, false);
                if (isDeleted)
                {
                    PtzPreset ptzPreset = GetPtzPreset(e.PtzPresetId.Value);
                    _presetsList.ViewModel.PtzPresets.Remove(ptzPreset);
                    _auditLogger.DeletePtzPreset(_cameraDevice, e.PtzPresetId.Value, e.PtzPresetName);
                }
                else
                {
                    Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetDeleteText);
                }
            }
            catch (Exception)
            {
                Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetDeleteText);
            }
            finally
            {
                Mouse.OverrideCursor = _previousCursor;
                _presetsList.EnableButtons(true);
            }
        }

        private void _presetsList_PtzPresetOrdered(object sender, EventArgs e)
        {
            // A reorder also sets the configuration flag, so the names are rewritten on close in
            // the new order.
            _ptzPresetConfigurationUpdated = true;
            _ptzPresetOrderUpdated = true;
        }

        void _ptzPresetApplyDelayTimer_Tick(object sender, EventArgs e)
        {
            // Stopping makes each debounced selection fire only once.
            _activatePtzPresetDelayTimer.Stop();

            // The Home entry moves the camera to its home position; any other preset is moved to
            // by its name, not its id.
            if (((PtzPreset)_activatePtzPresetDelayTimer.Tag).Id == PtzPresetIds.HomePtzPresetId)
            {
                _controllerManager.ServerCommandController.AsyncPtzMoveHome(_cameraId, null, true);
            }
            else
            {
                _controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(_cameraId, ((PtzPreset)_activatePtzPresetDelayTimer.Tag).Name, null, true);
            }
            _updatePreset.IsEnabled = false;
        }

        void ApplicationController_PtzCommandOccurredEvent(object sender, EventArgs e)
        {
            // The event may arrive off the UI thread, so the button state is changed through the
            // dispatcher.
            Dispatcher.InvokeOrCall(new Action(() =>
            {
                Guid? selectedPtzPresetId = _presetsList.SelectedPtzPresetId();
                if (selectedPtzPresetId != null)
                {
                    // Home cannot be repositioned, so the update button is enabled only for real
                    // presets.
                    if (selectedPtzPresetId != PtzPresetIds.HomePtzPresetId)
                    {
                            _updatePreset.IsEnabled = true;
                    }
                }
                return;
            }));
        }

        #region Get PTZ Presets
        void ServerCommandController_PresetGetResultCallback(object sender, AsyncResultEventArgs args)
        {
            try
            {
                // Only a preset collection counts as success; any other result shows the load
                // error instead of filling the list.
                if (args.Result is ReadOnlyCollection<Preset>)
                {
                    // Filling the list is marshalled to the UI thread because this callback is not
                    // guaranteed to run on it.
                    Dispatcher.BeginInvoke(new DispatchPresetGetDelegate(DispatchPresetGet), (ReadOnlyCollection<Preset>)args.Result);
                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            Utils.ShowMessageAsError(Strings.ManagePtzPresetsErrorWindowTitle, Strings.ManagePTZPresetsErrorPresetGetText);
                            return;
                        }));
                }
            }
            catch (Exception)
            {
                // Exceptions raised while scheduling the work are only logged; the list stays
                // empty and its buttons stay disabled.
                LogManager.GetLogger("ClientLogger").LogDebug("ServerCommandController_PresetGetResultCallback EXCEPTION");
            }
        }
        #endregion

        private delegate void DispatchPresetGetDelegate(ReadOnlyCollection<Preset> presets);

        private void DispatchPresetGet(ReadOnlyCollection<Preset> presets)
        {
            // Home is always inserted first, ahead of the server presets, and every entry starts
            // with Position 0 and unselected.
            _presetsList.ViewModel.PtzPresets.Add(new PtzPreset { Id = PtzPresetIds.HomePtzPresetId, Name = Strings.ManagePtzPresetHome, Position = 0, IsSelected = false });
            foreach (Preset p in presets)
            {
                _presetsList.ViewModel.PtzPresets.Add(new PtzPreset { Id = p.Id, Name = p.Name, Position = 0, IsSelected = false });
            }
            // Re-enables the buttons that Window_Loaded disabled before the request.
            _presetsList.EnableButtons(true);
        }

        /// <summary>
        /// Linear search by id that returns the first match, or null if no entry has that id.
        /// </summary>
        internal PtzPreset GetPtzPreset(Guid id)
        {
            PtzPreset selectedPreset = null;
            foreach (PtzPreset ptzPreset in _presetsList.ViewModel.PtzPresets)
            {
                if (ptzPreset.Id.CompareTo(id) == 0)
                {
                    selectedPreset = ptzPreset;
                    break;
                }
            }
            return selectedPreset;
        }

        /// <summary>
        /// The entry with an empty id is the preset added to the list but not yet assigned an id by
        /// the server.
        /// </summary>
        internal PtzPreset GetTemporarilyCreatedPtzPreset()
        {
            return GetPtzPreset(Guid.Empty);
        }

		#region Init & Image Viever
		/// <summary>
		/// Must be called before the window is shown, because Window_Loaded and all handlers rely
		/// on these fields.
		/// </summary>
		public void Init(ControllerManager controllerManager, Guid cameraId)
		{
			_controllerManager = controllerManager;
			_cameraId = cameraId;

            _controllerManager.ApplicationController.PtzCommandOccurredEvent += ApplicationController_PtzCommandOccurredEvent;

			// Resolves the camera through the global controller manager; the add, rename, delete
			// and position handlers pass it to the audit logger.
			_cameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
            _auditLogger = new AuditLogPresets(_controllerManager);
		}

		private void InitializeImageViewer()
		{
			if (_imageViewerControl == null)
			{
				// Admin mode, no playback, no smartsearch, no shield ect.
				_imageViewerControl = new ImageViewerControlWithOverlay(Application.ControllerManager, false, false, true);
				_imageViewerControl.EnableBrowseMode = true;
				_imageViewerControl.EnableSetupMode = false;
				_imageViewerControl.EnableSmartSearch = false;
				_imageViewerControl.EnableMouseControlledPtz = true;
				_imageViewerControl.EnableScrollWheel = false;
				_imageViewerControl.EnableMiddleButtonClick = false;
				_imageViewerControl.EnableRecordedImageDisplayedEvent = true;
				_imageViewerControl.ReceiveLiveInformationStatePackages = false;
				_imageViewerControl.SuppressUpdateOnMotionOnly = false;
				_imageViewerControl.SetEClientMode = true;
				_imageViewerControl.Selected = false;
				_imageViewerControl.Hidden = false;
                _imageViewerControl.EnableOverlayPtzControl = true;

				// The viewer's panel becomes the host's child here; Window_Closing clears the
				// child and disposes the host.
				_imageViewerHost.Child = _imageViewerControl.Panel;
				_imageViewerControl.ShowImageViewer = true;

                // View item fixed to this camera, with its own display settings, a title bar and
                // no live indicator.
                CameraContentType.CameraViewItem cvir = new CameraContentType.CameraViewItem();
                cvir.DefaultCameraId = _cameraId;
                cvir.CameraId = _cameraId;
                cvir.LastKnownDefaultCameraDisplayName = string.Empty;
                cvir.UseDefaultDisplaySettings = false;
                cvir.ShowTitlebar = true;
                cvir.ShowLiveIndicator = false;
                cvir.UpdateOnMotionOnly = false;

                
                _imageViewerControl.CameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
                _imageViewerControl.ViewItem = cvir;

                // Create, Initialize and Connect run in this order; CloseImageViewer undoes them
                // with Disconnect and then Close.
                _imageViewerControl.Create(ImageViewerType.ManagePresets);
                _imageViewerControl.Initialize();
                _imageViewerControl.Connect();
			}
		}

		private void CloseImageViewer()
		{
			// The null check makes this a no-op if the viewer was never created.
			if (_imageViewerControl != null)
			{
                _imageViewerControl.Disconnect(true);
                _imageViewerControl.Close();
			}
		}
		#endregion
	}
}
