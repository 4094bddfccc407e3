/*
 * Shows and edits the PTZ presets of one camera in an administration tab, together with a live
 * preview and the PTZ session timeouts and reservation buttons. AcceptControls picks the device
 * and keeps it in _device. Activate then sets the preset mode, registers a live stream, fills the
 * preset list and loads the timeout controls. Each button or checkbox handler changes
 * _device.Presets (and patrolling profiles where needed), calls base.SaveChanges, and then
 * rebuilds or patches the ListView, whose item Tags hold the PtzPreset objects. ValidateAndSave
 * writes the timeout controls back to the device, and Deactivate tears down the stream
 * subscription and the session updater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Web.Services.Protocols;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Definition;
using VideoOS.Vms.Utilities;
using VideoOS.Management.VmoClient.Properties;
using VideoOS.Common.Media;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// General client plugin
    /// </summary>
    public class UserControlPresets : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Plugin id
        /// </summary>
        public override string ID
        {
            get { return id; }
        }

        /// <summary>
        /// Set in Activate from the device's preset type. UpdateButtons enables the sync button
        /// only when this is true and the device-presets checkbox is checked.
        /// </summary>
        private bool deviceCanSyncPresets;
        /// <summary>
        /// Set in Activate from the preset type. UpdateButtons enables the add button only when
        /// this is true and the device-presets checkbox is unchecked.
        /// </summary>
        private bool deviceCanAddPresets;

        /// <summary>
        /// Identifier returned by ID; AcceptControls passes it to the active management client
        /// profile's IsElementVisible, so the tab is accepted only when the profile shows this
        /// element.
        /// </summary>
        private const string id = "CamerasPTZpresets";
        /// <summary>
        /// The camera whose presets are shown. AcceptControls sets it only when both PTZ and
        /// presets are enabled; otherwise it is left null and the tab is rejected. Every handler
        /// reads or mutates its Presets collection before saving through the base class.
        /// </summary>
        private VideoOS.Common.Integration.Configuration.Device _device;

        /// <summary>
        /// True while an add or edit dialog is open. LiveStream_DataReceivedUI skips frames while
        /// it is set, so the preview stays cleared behind the dialog. It is volatile because it is
        /// read in the stream event handler.
        /// </summary>
        private volatile bool isShowingPresetDlg;
        /// <summary>
        /// True from the end of Activate until Deactivate. The UseRecStreams setter checks it so it
        /// re-registers the stream only while the tab is live.
        /// </summary>
        private bool activated;

        /// <summary>
        /// Raised for the duration of Activate so that control_ValueChanged does not mark the page
        /// dirty while UpdateTimeouts fills the timeout controls programmatically.
        /// </summary>
        private bool _loading = false;

        private bool _useRecStreams;
        /// <summary>
        /// This setting defines if we should stream recorded or live
        /// </summary>
        public bool UseRecStreams
        {
            get { return _useRecStreams; }
            set
            {
                _useRecStreams = value;
                // Re-registers only when the tab is active and a registration exists. Otherwise
                // the new value is just stored, and the next Activate or add dialog picks it up.
                // The frame subscription is kept, because frames are filtered by device ID rather
                // than by registration.
                if (activated && _registrationID != Guid.Empty)
                {
                    StaticApp.App.LiveStream.Unregister(_registrationID);
                    // Uses the same preview size as Activate, so only the recorded/live choice
                    // differs from the previous registration.
                    _registrationID = StaticApp.App.LiveStream.Register(LiveStreamRegistration.GetCameraRegistrationMaxFps(_device, true, preview.ClientSize.Width, preview.ClientSize.Height, _useRecStreams));
                }
            }
        }


        /// <summary>
        /// Feeds PTZ session rows into GridSessionInfo. Its Device is set in AcceptControls, it is
        /// started in Activate and it is stopped in Deactivate.
        /// </summary>
        private SessionInfoUpdater _sessionInfoUpdater;
        /// <summary>
        /// Frame wrapper whose bitmap is currently shown in preview.Image. It holds one
        /// reference-count increment, which is released when the next frame replaces it or in
        /// Deactivate, so the displayed bitmap is not released while still on screen.
        /// </summary>
        private IBitmapWrapper savedBmpWrap;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlPresets()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because GridSessionInfo is created there.
            _sessionInfoUpdater = new SessionInfoUpdater(GridSessionInfo);
        }

        /// <summary>
        /// Guid.Empty means no live stream registration. Activate, Deactivate and the UseRecStreams
        /// setter all test it before registering, unregistering or subscribing.
        /// </summary>
        private Guid _registrationID = Guid.Empty;

        /// <summary>
        /// Lays out the session group depending on whether the ExtendedPtz feature is licensed.
        /// Without it, the reserve and release buttons, the reserved-timeout row and the Reserved
        /// column are hidden.
        /// </summary>
        private void UserControlPresets_Load(object sender, EventArgs e)
        {
            bool supportsPtzExtended = false;
            // In design mode StaticApp is not consulted, so the extended controls stay hidden in
            // the designer.
            if (!this.DesignMode)
            {
                supportsPtzExtended = StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPtz");
            }
            cmdPtzReleaseSession.Visible = supportsPtzExtended;
            cmdPtzReserveSession.Visible = supportsPtzExtended;
            chkTimeoutReserved.Visible = supportsPtzExtended;
            tbTimeoutReserved.Visible = supportsPtzExtended;
            cbTimeoutReserved.Visible = supportsPtzExtended;

            // The pause row is stacked 10 pixels below the manual row. When extended PTZ is
            // licensed, the reserved row goes another 10 pixels below the pause row.
            chkTimeoutPause.Top = chkTimeoutManual.Bottom + 10;
            tbTimeoutPause.Top = chkTimeoutManual.Bottom + 10;
            cbTimeoutPause.Top = chkTimeoutManual.Bottom + 10;
            if (supportsPtzExtended)
            {
                chkTimeoutReserved.Top = (chkTimeoutPause.Bottom + 10);
                tbTimeoutReserved.Top = (chkTimeoutPause.Bottom + 10);
                cbTimeoutReserved.Top = (chkTimeoutPause.Bottom + 10);
            }
            // The group height is taken from the pause row bottom plus 42 pixels in both cases,
            // which leaves space for the reserved row when it is shown.
            groupPtzSessionInfo.Height = cbTimeoutPause.Bottom + 42;
            if (!supportsPtzExtended)
            {
                // The Reserved column's width is handed to the User column before the Reserved
                // column is hidden, so the grid keeps its total width.
                GridSessionInfo.Columns[colUser.Name].Width += colReserved.Width;
                GridSessionInfo.Columns[colReserved.Name].Visible = supportsPtzExtended;
            }
        }

        #region Private methods and properties

        /// <summary>
        /// Both helpers only forward the device to DeviceProxies. PresetDevice is the one
        /// cmdTest_Click uses to move the camera to a preset.
        /// </summary>
        private static IPtz PtzDevice(VideoOS.Common.Integration.Configuration.Device device)
        {
            return VideoOS.Administration.Client.DeviceProxies.GetDeviceProxyPtz(device);
        }

        private static IPresetDevice PresetDevice(Device device)
        {
            return VideoOS.Administration.Client.DeviceProxies.GetDeviceProxyPreset(device);
        }

        /// <summary>
        /// Adds a new item to the list view node tree and binds it to 1) patrol script and 2) preset position
        /// </summary>
        /// <param name="preset"></param>
        private void AddToListView(PtzPreset preset)
        {
            ListViewItem item = new ListViewItem(preset.Name);
            // The icon is chosen from two flags, giving four combinations: locked default, locked,
            // default, and plain. Tag keeps the PtzPreset itself, so handlers read the preset back
            // from the selected item, and items are appended in collection order.
            if (preset.Locked)
                item.ImageIndex = preset.IsDefault ? ((int)VideoOS.Administration.WpfControls.IconDefinition.PresetDefaultLocked) : ((int)VideoOS.Administration.WpfControls.IconDefinition.PresetLocked);
            else
                item.ImageIndex = preset.IsDefault ? ((int)VideoOS.Administration.WpfControls.IconDefinition.PresetDefault) : (int)VideoOS.Administration.WpfControls.IconDefinition.Preset;
            item.Tag = preset;
            lstPresets.Items.Add(item);
        }


        private void RefreshPresetList(bool usePriorSelection)
        {
            // -1 means nothing to restore. It stays -1 when usePriorSelection is false or nothing
            // is selected.
            int oldSelectedIndex = -1;
            try
            {
                // BeginUpdate suppresses repaints while the whole list is cleared and refilled.
                // The finally block guarantees the matching EndUpdate.
                lstPresets.BeginUpdate();

                // The index must be read before Items.Clear, which drops the selection.
                if (usePriorSelection && lstPresets.SelectedIndices.Count > 0)
                    oldSelectedIndex = lstPresets.SelectedIndices[0];

                lstPresets.Items.Clear();
                foreach (PtzPreset preset in _device.Presets)
                {
                    AddToListView(preset);
                }

                // This function updates all fields, so let's prevent update to dirty flag.
                SetDefaultPresetCheckedWithoutEvent(false);

                if (usePriorSelection)
                {
                    if (oldSelectedIndex != -1)
                    {
                        // The selection is restored by position, not by preset identity. For
                        // example, cmdUp first selects the index the moved preset now occupies and
                        // then calls this method, so the same slot, and therefore the moved
                        // preset, is reselected.
                        lstPresets.Items[oldSelectedIndex].Selected = true;
                        if (((Common.Integration.PtzPreset)(lstPresets.Items[oldSelectedIndex].Tag)).IsDefault)
                            SetDefaultPresetCheckedWithoutEvent(true);
                        lstPresets.Items[oldSelectedIndex].Focused = true;
                    }
                }
                // HideSelection false and Focus keep the restored selection visible after the
                // rebuild.
                lstPresets.HideSelection = false;
                lstPresets.Focus();
            }
            finally
            {
                lstPresets.EndUpdate();
            }
        }

        #endregion

        #region Private EventHandling methods

        /// <summary>
        /// Asks the recorder to reload presets from the camera, then merges the result into
        /// _device.Presets. Presets missing from the reply are removed (also from patrolling
        /// profiles), and new ones are added with clash-free names. The result is saved and the
        /// list is rebuilt. The user must confirm first.
        /// </summary>
        private void cmdSyncPresets_Click(object sender, EventArgs e)
        {
            if (Utils.ShowMessageYesNoButtons(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsSendSyncWarning, this) != DialogResult.Yes)
                return;

            // Checked before any command is sent, so the sync does not start without server read
            // permission.
            StaticApp.App.CheckServerGenericReadPermission(this);

            using (new VideoOS.Common.Controls.WaitCursor())
            {
                // The collector gathers replies from the shared ServerCommandResponse channel for
                // this command. The using block releases it on every return path.
                using (ResponseCollector responseCollector = new ResponseCollector(StaticApp.App.ServerCommandResponse))
                {
                    SynchronizeDevicePresetsCommand command = new SynchronizeDevicePresetsCommand(_device.IPHardware.Recorder.ID, _device.ID);

                    try
                    {
                        responseCollector.SendCommand(command);

                    }
                    catch (Exception ex)
                    {
                        // An authorization failure shows the exception text. Any other failure
                        // shows a generic message. Both paths log the error and leave
                        // _device.Presets unchanged.
                        if (ex is UnauthorizedAccessException) // Not authorized. Show info and return.
                        {
                            VideoOS.Administration.Client.App.Logger.LogError(ex.Message);
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                        }
                        else
                        {
                            VideoOS.Administration.Client.App.Logger.LogError("Failed to send command to the server. Error:\r\n{0}", ex);
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsSendSyncCommandFailed, this);
                        }
                        return;
                    }

                    // Waits up to one minute for a single reply. A null reply means nothing
                    // arrived, and the message reports the wait as 60 seconds.
                    TimeSpan timeoutTime = TimeSpan.FromMinutes(1);

                    ResponseBase response = responseCollector.GetNextResponse(timeoutTime);
                    if (response == null)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetsSyncNoResponse, timeoutTime.TotalSeconds), this);
                        return;
                    }

                    SynchronizeDevicePresetsResponse syncResponse = response as SynchronizeDevicePresetsResponse;
                    if (syncResponse != null)
                    {
                        PtzPresetCollection syncedPresets = new PtzPresetCollection();
                        syncedPresets.LoadXml(syncResponse.PresetsXml);

                        // Collects each affected profile name once. The loop below walks the
                        // device presets from the end, so removing one does not shift the indexes
                        // still to be visited.
                        List<string> affectedProfileNames = new List<string>();

                        // Remove deleted presets
                        for (int i = _device.Presets.Count - 1; i >= 0; i--)
                        {
                            PtzPreset existingPreset = _device.Presets.ElementAt(i);
                            if (!syncedPresets.ContainsKey(existingPreset.Id.ToString()))
                            {
                                // Get list of patrolling profiles containing the preset for user feedback but remove anyway
                                // since we have no way of knowing which presets are used in patrolling profiles
                                foreach (string profile in this.ConfigurationManager.PatrollingProfiles.ContainsPreset(_device.ID, existingPreset.Id.ToString()))
                                    if (!affectedProfileNames.Contains(profile))
                                        affectedProfileNames.Add(profile);
                                // A preset is removed from patrolling profiles before it is
                                // removed from the device. Both are keyed by the preset Id as a
                                // string.
                                this.ConfigurationManager.PatrollingProfiles.RemovePreset(_device.ID, existingPreset.Id.ToString());
                                _device.Presets.Remove(existingPreset.Id.ToString());
                            }
                        }

                        // All affected profiles are reported in a single message, each formatted
                        // through the list-item resource. The removals have already happened by
                        // then.
                        if (affectedProfileNames.Count > 0)
                        {
                            // Show messagbox that patrolling profiles using the presets was updated
                            System.Text.StringBuilder profileListBuilder = new System.Text.StringBuilder();
                            foreach (string profile in affectedProfileNames)
                                profileListBuilder.AppendFormat(AddInResources.MsgBoxPresetsSyncAffectedProfilesListItem, profile);
                            string message = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetsSyncAffectedProfiles, profileListBuilder);
                            VideoOS.Common.Controls.Utils.ShowMessageOKButton(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, message, this);
                        }

                        // Add new presets
                        try
                        {
                            // Only presets whose Id is not yet present are added. Existing presets
                            // keep their local name, description and lock.
                            foreach (PtzPreset syncedPreset in syncedPresets)
                            {
                                if (!_device.Presets.ContainsKey(syncedPreset.Id.ToString()))
                                {
                                    int i = 0;
                                    string newName = syncedPreset.Name;
                                    // A name clashes if it equals any existing preset Name or Key,
                                    // ignoring case. For example, if "Door" is taken, the
                                    // NewPresetNameFormat resource is applied with "Door" and 1,
                                    // then 2, and so on, until the result is free.
                                    while (_device.Presets.Any(p => string.Equals(newName, p.Name, StringComparison.OrdinalIgnoreCase))
                                        || _device.Presets.Any(p => string.Equals(newName, p.Key, StringComparison.OrdinalIgnoreCase)))
                                        newName = string.Format(CultureInfo.InvariantCulture, AddInResources.NewPresetNameFormat, syncedPreset.Name, ++i);
                                    // The Name is only written when the loop produced a different
                                    // name, so an unchanged preset object is added as parsed.
                                    if (!string.Equals(newName, syncedPreset.Name, StringComparison.OrdinalIgnoreCase))
                                        syncedPreset.Name = newName;
                                    _device.Presets.Add(syncedPreset);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception here stops the adding loop. Presets added before it
                            // stay in the collection, and the save and list rebuild below still
                            // run.
                            VideoOS.Administration.Client.App.Logger.LogError("Failed to add imported presets to device preset configuration. Exception: {0}", ex);
                        }

                        // The list is rebuilt from the in-memory collection, so it shows the
                        // merged presets. UpdateButtons then refreshes the button states for the
                        // now-empty selection.
                        base.SaveChanges();

                        // Update presets list
                        lstPresets.Items.Clear();
                        foreach (PtzPreset preset in _device.Presets)
                        {
                            AddToListView(preset);
                        }
                        UpdateButtons();
                    }
                    else
                    {
                        // Any reply that is not a SynchronizeDevicePresetsResponse, including
                        // errors and timeouts, is turned into a user message, and no presets
                        // change.
                        string errorMessage = ResolveSyncPresetsErrorMessage(response);
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a failed sync reply to a resource message. Recorder-unavailable,
        /// recorder-not-supported and timeout replies each have their own text. An ErrorResponse is
        /// decoded by its code, and any other type is logged and falls back to the generic sync
        /// failure text.
        /// </summary>
        private static string ResolveSyncPresetsErrorMessage(ResponseBase response)
        {
            if (response is RecorderUnavailableResponse)
            {
                return AddInResources.MsgBoxPresetsSyncRecorderUnavailable;
            }
            else if (response is RecorderNotSupportedResponse)
            {
                return AddInResources.MsgBoxPresetsSyncRecorderNotSupported;
            }
            else if (response is TimeoutResponse)
            {
                return AddInResources.MsgBoxPresetsSyncTimeout;
            }
            else if (response is ErrorResponse)
            {
                // The numeric ErrorCode is cast to SynchronizeDevicePresetsCommandErrorCode. The
                // two "no preset support" codes share one message, and any other code gets the
                // generic text.
                switch ((SynchronizeDevicePresetsCommandErrorCode)((ErrorResponse)response).ErrorCode)
                {
                    case SynchronizeDevicePresetsCommandErrorCode.DeviceNotFound:
                        return AddInResources.MsgBoxPresetsSyncDeviceNotFound;

                    case SynchronizeDevicePresetsCommandErrorCode.DeviceNotStarted:
                        return AddInResources.MsgBoxPresetsSyncDeviceNotStarted;

                    case SynchronizeDevicePresetsCommandErrorCode.DeviceCommunicationError:
                        return AddInResources.MsgBoxPresetsSyncDeviceCommunicationError;

                    case SynchronizeDevicePresetsCommandErrorCode.DeviceNotSupportPresets:
                    case SynchronizeDevicePresetsCommandErrorCode.DeviceNotImplementIPresetInterface:
                        return AddInResources.MsgBoxPresetsSyncNotSupported;

                    default:
                        return AddInResources.MsgBoxPresetsSyncException;
                }
            }
            else
            {
                // For an ExceptionResponse the inner exception message is logged. For any other
                // type only its runtime type is logged.
                if (response is ExceptionResponse)
                    VideoOS.Administration.Client.App.Logger.LogWarning("Unexpected response received. Response: Error: {0}", ((ExceptionResponse)response).Exception.Message);
                else
                    VideoOS.Administration.Client.App.Logger.LogWarning("Unexpected response received. Response: {0}", response.GetType());
                return AddInResources.MsgBoxPresetsSyncException;
            }
        }


        /// <summary>
        /// Runs for every live-stream frame event. It shows frames for this camera in the preview
        /// and moves the held reference to the newest bitmap. Any exception thrown while handling a
        /// frame is caught and discarded here.
        /// </summary>
        private void LiveStream_DataReceivedUI(object sender, LiveStreamEventArgs e)
        {
            try
            {
                LiveStreamMediaEventArgs me = e as LiveStreamMediaEventArgs;
                // Frames are ignored while a preset dialog is open, before the preview handle
                // exists, for non-media events, and for other devices, since the subscription is
                // app-wide.
                if (!isShowingPresetDlg && me != null && preview.IsHandleCreated && me.DeviceID == _device.ID)
                {
                    // The new frame is shown first. Then the old wrapper's reference is released
                    // and the new one's is taken, so exactly one displayed frame is held at a
                    // time.
                    preview.Image = (Image)me.Image.InternalBitmap;
                    if (savedBmpWrap != null)
                        savedBmpWrap.DecrementReferenceCount();
                    savedBmpWrap = me.Image;
                    if (savedBmpWrap != null)
                        savedBmpWrap.IncrementReferenceCount();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Is called when this plugin should show the received items
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="hardware"></param>
        /// <param name="recorders"></param>
        /// <param name="deviceGroups"></param>
        /// <returns>true if plugin accepts the items/data</returns>
        /// 
        public override bool AcceptControls(
            VideoOS.Common.Integration.Configuration.Device[] devices,
            VideoOS.Common.Integration.Configuration.IPHardware[] hardware,
            VideoOS.Common.Integration.Configuration.Recorder[] recorders,
            VideoOS.Common.Integration.Configuration.DeviceGroup[] deviceGroups)
        {
            // Only show presets on one device
            if (devices != null && hardware == null && recorders == null && deviceGroups == null &&
                    StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(this.ID)
                    && devices.Length == 1)
            {
                // The base class gets the items first. Then _device and the session updater are
                // reset, so a device that fails the PTZ and preset check leaves both null and the
                // method returns false.
                base.AcceptControls(devices, hardware, recorders, deviceGroups);

                VideoOS.Common.Integration.Configuration.Device device = devices[0];

                _device = null;
                _sessionInfoUpdater.Device = null;

                // The tab accepts a device only if both its PTZ setting and its preset setting are
                // enabled.
                if (device.SettingUtilities.IsPtzEnabled && device.SettingUtilities.IsPresetEnabled)
                {
                    _device = device;
                    _sessionInfoUpdater.Device = device;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// First method called after the constructor when the plugin is shown
        /// </summary>
        public override void Activate()
        {
            try
            {
                // Set first so the programmatic control changes below do not mark the page dirty.
                // The finally block clears it even if a step throws.
                _loading = true;

                lstPresets.SmallImageList = base.MasterImageList;

                // The sync button is moved onto the add button's spot. UpdateButtons then shows at
                // most one of the two there.
                cmdSyncPresets.Location = cmdAddNew.Location;

                // Cleared so a failed or skipped registration below leaves the tab unsubscribed.
                _registrationID = Guid.Empty;

                groupPresets.Enabled = true;

                _lblFisheyeMessage.Visible = false;

                DevicePresetConfiguration presetConfig = _device.SettingUtilities.PresetConfiguration;
                // The preset type sets which kinds of presets the user may have. Both allows sync
                // and manual add, with the checkbox choosing between them. Internal means device
                // presets only. Absolute means user-defined only. Each case also decides whether
                // the checkbox may be toggled.
                switch (presetConfig.PresetType)
                {
                    case PresetType.Both:
                        // Has two sets, preset names residing on the driver and user defined presets
                        deviceCanSyncPresets = presetConfig.Internal.CanLoadFromDevice;
                        deviceCanAddPresets = true;

                        chkDevicePresets.Enabled = true;
                        SetDevicePresetsCheckedWithoutEvent(false);

                        // The loop looks at the first preset only and then breaks. Its
                        // IsDevicePreset sets the checkbox, and an empty collection leaves it
                        // unchecked.
                        foreach (PtzPreset p in _device.Presets)
                        {
                            SetDevicePresetsCheckedWithoutEvent(p.IsDevicePreset);
                            break;
                        }
                        break;

                    case PresetType.Internal:
                        // Dervice provides presets
                        deviceCanSyncPresets = presetConfig.Internal.CanLoadFromDevice;
                        deviceCanAddPresets = false;

                        chkDevicePresets.Enabled = false;
                        SetDevicePresetsCheckedWithoutEvent(true);
                        break;

                    case PresetType.Absolute:
                        // User defines presets
                        deviceCanSyncPresets = false;
                        deviceCanAddPresets = true;

                        chkDevicePresets.Enabled = false;
                        SetDevicePresetsCheckedWithoutEvent(false);
                        break;

                    default:
                        // not usual to reach this code when there are no presets
                        VideoOS.Administration.Client.App.Logger.LogError("Unexpected preset type specified in definition. preset type: {0}", presetConfig.PresetType);

                        // For an unexpected type, the user may toggle the mode. Both capability
                        // flags keep whatever values they already had.
                        chkDevicePresets.Enabled = true;
                        SetDevicePresetsCheckedWithoutEvent(false);
                        break;
                }

                // Registers a stream sized to the preview box at maximum frame rate, live or
                // recorded per _useRecStreams. The returned ID is kept for Deactivate and for the
                // UseRecStreams setter.
                _registrationID = StaticApp.App.LiveStream.Register(LiveStreamRegistration.GetCameraRegistrationMaxFps(_device, true, preview.ClientSize.Width, preview.ClientSize.Height, _useRecStreams));
                _sessionInfoUpdater.Start();

                // The list is filled without restoring a selection, so UpdateButtons below starts
                // with edit, remove, test and the default checkbox disabled.
                RefreshPresetList(false);

                UpdateTimeouts();

                UpdateButtons();

                // The subscription is made only when registration returned an ID. Deactivate
                // unsubscribes under the same condition, so additions and removals stay paired.
                if (_registrationID != Guid.Empty)
                    StaticApp.App.LiveStream.DataReceivedUI += new EventHandler<LiveStreamEventArgs>(LiveStream_DataReceivedUI);
            }
            finally
            {
                // activated is set even if a step above threw, so the UseRecStreams setter treats
                // the tab as active from now on.
                activated = true;
                _loading = false;
            }
        }

        /// <summary>
        /// This method will be called when the plugin loses focus
        /// </summary>
        public override void Deactivate()
        {
            // Cleared first so a UseRecStreams change during teardown does not re-register the
            // stream.
            activated = false;
            if (_registrationID != Guid.Empty)
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target object and the method.
                StaticApp.App.LiveStream.DataReceivedUI -= new EventHandler<LiveStreamEventArgs>(LiveStream_DataReceivedUI);
                StaticApp.App.LiveStream.Unregister(_registrationID);
                _registrationID = Guid.Empty;
            }
            // The preview is emptied before the held wrapper's reference is released.
            preview.Image = null;

            if (savedBmpWrap != null)
            {
                savedBmpWrap.DecrementReferenceCount();
                savedBmpWrap = null;
            }
            _sessionInfoUpdater.Deactivate();
        }

        /// <summary>
        /// Help topic of this plugin
        /// </summary>
        public override string HelpTopic
        {
            get { return "Camera_Presets"; }
        }

        /// <summary>
        /// Opens the preset dialog in Add mode. Every preset it returns becomes a new absolute
        /// preset with a fresh Guid, not the default one. Presets are appended to the device and
        /// then saved. List items appear only if the save succeeds.
        /// </summary>
        private void cmdAddNew_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            try
            {
                // Frames are blocked and the preview is blanked for the dialog's lifetime. The
                // finally block restores frame handling even if the dialog throws.
                isShowingPresetDlg = true;
                preview.Image = null;

                using (DialogAddNewEditCameraPreset dlg = new DialogAddNewEditCameraPreset())
                {
                    dlg.Parameters.DeviceDefinition = _device.Definition;
                    dlg.Parameters.Device = _device;
                    dlg.Parameters.DialogMode = DialogMode.Add;
                    dlg.Parameters.UseRecStreams = _useRecStreams;
                    // Name and key clashes are checked by dlg_ValidateParameters against the
                    // device's current presets.
                    dlg.ValidateParameters += new EventHandler<CameraPresetDialogEventArgs>(dlg_ValidateParameters);

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // Added new presets
                        System.Collections.Generic.IList<PtzPreset> newPresets = new List<PtzPreset>();
                        for (int i = 0; i < dlg.Presets.Count; ++i)
                        {
                            PresetInternalStorage newStorage = (PresetInternalStorage)dlg.Presets[i];
                            PtzPreset newPreset = PtzPreset.CreateAbsolutePreset(Guid.NewGuid(), newStorage.PresetName, newStorage.PresetDescription, newStorage.PtzArgs, false, newStorage.Locked);
                            _device.Presets.Add(newPreset);
                            newPresets.Add(newPreset);
                        }

                        // When the save fails, the new presets are still in _device.Presets but
                        // are not shown in the list.
                        if (base.SaveChanges())
                        {
                            foreach (PtzPreset p in newPresets)
                            {
                                AddToListView(p);
                            }
                        }
                    }
                }
            }
            finally
            {
                isShowingPresetDlg = false;
            }
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            EditSelectedPtzPreset();
        }

        private void lstPresets_DoubleClick(object sender, EventArgs e)
        {
            EditSelectedPtzPreset();
        }

        /// <summary>
        /// Edits the first selected preset. Device-provided presets only allow changing the name,
        /// description and lock, in a simple dialog. Absolute presets reopen the full dialog,
        /// including PTZ arguments. Both paths go through UpdatePreset, save, and then rebuild the
        /// list keeping the selected position.
        /// </summary>
        private void EditSelectedPtzPreset()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);

            if (lstPresets.SelectedItems.Count == 0)
                return;

            PtzPreset preset = (PtzPreset)(lstPresets.SelectedItems[0].Tag);
            // The Tag is the PtzPreset set by AddToListView. A null Tag ends the edit quietly.
            if (preset == null)
                return;

            if (preset.IsDevicePreset)
            {
                using (DialogEditCameraDefinedPreset dlg = new DialogEditCameraDefinedPreset())
                {
                    dlg.PresetName = preset.Name;
                    dlg.PresetId = preset.Id;
                    dlg.PresetDescription = preset.Description;
                    dlg.PresetLocked = preset.Locked;
                    dlg.PresetKey = preset.Key;

                    dlg.ValidateParameters += new EventHandler<CameraPresetDialogEventArgs>(dlg_ValidateParameters);

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The device driver provided presets don't support updating of Ptz args.
                        // Therefore we can simply update the name, description and lock.
                        preset.Name = dlg.PresetName;
                        preset.Description = dlg.PresetDescription;
                        preset.Locked = dlg.PresetLocked;

                        // The preset object was already changed in place above. UpdatePreset still
                        // rebuilds the collection so its order and content are written back
                        // through Add.
                        UpdatePreset(preset);

                        if (base.SaveChanges())
                        {
                            RefreshPresetList(true);
                        }
                    }
                }
            }
            else
            {
                // Same frame-blocking pattern as cmdAddNew_Click. The flag is cleared in finally.
                try
                {
                    isShowingPresetDlg = true;
                    preview.Image = null;

                    using (DialogAddNewEditCameraPreset dlg = new DialogAddNewEditCameraPreset())
                    {
                        // Parameters to the dialog
                        dlg.Parameters.Device = _device;
                        dlg.Parameters.DeviceDefinition = _device.Definition;
                        dlg.Parameters.PresetId = preset.Id;
                        dlg.Parameters.PresetKey = preset.Key.ToString();
                        dlg.Parameters.PresetName = preset.Name;
                        dlg.Parameters.Locked = preset.Locked;
                        dlg.Parameters.Description = preset.Description;
                        dlg.Parameters.PtzArgs = preset.PtzArgs;

                        dlg.Parameters.DialogMode = DialogMode.Edit;
                        dlg.ValidateParameters += new EventHandler<CameraPresetDialogEventArgs>(dlg_ValidateParameters);

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // A replacement preset is built with the same Id and the old IsDefault
                            // flag, so an edit does not change identity or the default choice.
                            PtzPreset newPreset = PtzPreset.CreateAbsolutePreset(preset.Id, dlg.Parameters.PresetName, dlg.Parameters.Description, dlg.Parameters.PtzArgs, preset.IsDefault, dlg.Parameters.Locked);
                            UpdatePreset(newPreset);

                            if (base.SaveChanges())
                            {
                                RefreshPresetList(true);
                            }
                        }
                    }
                }
                finally
                {
                    isShowingPresetDlg = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds _device.Presets in its original order, putting newPreset in the slot whose Id
        /// matches. Device or numbered presets are updated in place (name, description and lock
        /// only). Other presets are swapped for the new object. Non-matching presets are re-added
        /// unchanged.
        /// </summary>
        private void UpdatePreset(PtzPreset newPreset)
        {
            List<PtzPreset> newList = new List<PtzPreset>();
            foreach (PtzPreset p in _device.Presets)
            {
                if (p.Id == newPreset.Id)
                {
                    if (p.IsDevicePreset || p.IsNumbered)
                    {
                        // Since no patrolling can be configured for device presets etc, 
                        // we can just update
                        // Name, Description, Locked.
                        p.Name = newPreset.Name;
                        p.Description = newPreset.Description;
                        p.Locked = newPreset.Locked;
                        newList.Add(p);
                    }
                    else
                        newList.Add(newPreset);
                }
                else
                    newList.Add(p);
            }

            // Update the existing list with the new list.
            _device.Presets.Clear();
            // The collection is refilled from the copy, so a preset's position in the list is kept
            // across the replacement.
            foreach (PtzPreset p in newList)
            {
                _device.Presets.Add(p);
            }
        }

        /// <summary>
        /// Deletes the selected preset after a confirmation that names any patrolling profiles that
        /// use it. The preset is first removed from those profiles and then from the device. The
        /// list item is removed only if the save succeeds.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);

            if (lstPresets.SelectedItems.Count == 0)
                return;

            PtzPreset preset = (PtzPreset)(lstPresets.SelectedItems[0].Tag);

            // The profile list is built before the prompt, so the confirmation can warn which
            // patrolling profiles will lose this preset.
            List<string> usingPatrollingProfiles = this.ConfigurationManager.PatrollingProfiles.ContainsPreset(_device.ID, preset.Id.ToString());
            string addInfo = string.Empty;
            if (usingPatrollingProfiles.Count > 0)
            {
                string tmp = string.Empty;
                foreach (string pname in usingPatrollingProfiles)
                {
                    tmp += string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetRemovePatrollingAffectedListItem, pname);
                }
                addInfo = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetRemovePatrollingAffected, tmp);
            }

            string info = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxRemovePreset, preset.Name, _device.Name, addInfo);


            if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, info, this))
            {
                this.ConfigurationManager.PatrollingProfiles.RemovePreset(_device.ID, preset.Id.ToString());
                _device.Presets.Remove(preset.Id.ToString());
                if (base.SaveChanges())
                {
                    // SelectedItems[0] is still the same item, because no list rebuild happens
                    // between the prompt and the save.
                    lstPresets.SelectedItems[0].Remove();
                }
            }
        }

        /// <summary>
        /// Re-entrancy guards for the two checkboxes. They start false, so their handlers ignore
        /// events until the first SetXxxCheckedWithoutEvent call turns them on. Those helpers clear
        /// them around programmatic Checked changes.
        /// </summary>
        private bool handle_chkDevicePresets_CheckedChanged = false;
        private bool handle_chkDefaultPreset_CheckedChanged = false;

        /// <summary>
        /// Makes the selected preset the default, or clears it. IsDefault is first cleared on every
        /// preset, so at most one default exists. The selected preset then takes the checkbox
        /// state, and the change is saved and shown. Unchecking therefore leaves no default.
        /// </summary>
        private void chkDefaultPreset_CheckedChanged(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);

            if (!handle_chkDefaultPreset_CheckedChanged)
                return;

            if (lstPresets.SelectedItems.Count == 0)
                return;

            // The selected preset is looked up by its Id string in the device collection, so the
            // flag is changed on the stored object, not a copy taken from the list.
            string s_tag = ((PtzPreset)(lstPresets.SelectedItems[0].Tag)).Id.ToString();
            PtzPresetCollection items = _device.Presets;
            foreach (PtzPreset iItem in items)
            {
                if (iItem.IsDefault == true)
                {
                    iItem.IsDefault = false;
                }
            }

            items[s_tag].IsDefault = chkDefaultPreset.Checked;
            // OnChange is called after the flags are modified directly, so the collection reports
            // the change before saving.
            items.OnChange();

            base.SaveChanges();
            RefreshPresetList(true);
        }

        /// <summary>
        /// Sets button visibility and enabled state from the mode checkbox, the device capabilities
        /// and the selection. For example, with device presets checked and sync supported, only
        /// sync shows. With it unchecked and adding allowed, only add shows. Up and down follow the
        /// selected index, and the default checkbox mirrors the selected preset.
        /// </summary>
        private void UpdateButtons()
        {
            bool enableSyncPresets = chkDevicePresets.Checked && deviceCanSyncPresets;
            bool enableAddPresets = !chkDevicePresets.Checked && deviceCanAddPresets;

            cmdSyncPresets.Visible = enableSyncPresets;
            cmdSyncPresets.Enabled = enableSyncPresets;

            cmdAddNew.Visible = enableAddPresets;
            cmdAddNew.Enabled = enableAddPresets;
            if (!enableSyncPresets && !enableAddPresets) // Always show one button and disable it if none relevant
            {
                cmdAddNew.Visible = true;
                cmdAddNew.Enabled = false;
            }

            bool enableEditAndRemove = (lstPresets.SelectedItems.Count > 0);

            cmdEdit.Enabled = enableEditAndRemove;
            cmdRemove.Enabled = enableEditAndRemove;
            cmdTest.Enabled = enableEditAndRemove;

            if (lstPresets.SelectedItems != null && lstPresets.SelectedItems.Count > 0)
            {
                int selected = lstPresets.SelectedItems[0].Index;
                int items = lstPresets.Items.Count;
                // With three items, index 0 disables Up and index 2 disables Down. A single item
                // disables both.
                cmdUp.Enabled = (items > 1) && (selected != 0);
                cmdDown.Enabled = (items > 1) && (selected != (items - 1));
            }
            else
            {
                cmdUp.Enabled = false;
                cmdDown.Enabled = false;
            }

            // The default checkbox is disabled unless a preset is selected. Its state is set
            // without firing the handler, so merely selecting a preset does not change or save the
            // default.
            chkDefaultPreset.Enabled = false;
            if (enableEditAndRemove)
            {
                chkDefaultPreset.Enabled = true;
                SetDefaultPresetCheckedWithoutEvent(((PtzPreset)(lstPresets.SelectedItems[0].Tag)).IsDefault);
            }
        }

        /// <summary>
        /// Loads the three session timeouts. A device value of -1 means "use the system default",
        /// so the override checkbox is unchecked, the inputs are disabled, and the system setting
        /// in seconds is shown instead.
        /// </summary>
        private void UpdateTimeouts()
        {
            VideoOS.Common.Integration.Configuration.SystemSettings ss = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.SystemSettings;

            bool isDefault = _device.PtzManualSessionTimeout == -1;
            FormatControls(chkTimeoutManual, tbTimeoutManual, cbTimeoutManual, isDefault);
            // For example, a device value of 300 checks the box and shows 5 minutes. A value of -1
            // shows the system manual-session setting, formatted the same way.
            int timeout = isDefault ? ss[VideoOS.Vms.Utilities.SystemSettings.SettingList.PtzManualSessionTimeoutSec].ValueAsInt32 : _device.PtzManualSessionTimeout;
            FormatTimeoutNumber(tbTimeoutManual, cbTimeoutManual, timeout);

            isDefault = _device.PtzExtendedManualSessionTimeout == -1;
            FormatControls(chkTimeoutPause, tbTimeoutPause, cbTimeoutPause, isDefault);
            timeout = isDefault ? ss[VideoOS.Vms.Utilities.SystemSettings.SettingList.PausePatrollingTimeoutSec].ValueAsInt32 : _device.PtzExtendedManualSessionTimeout;
            FormatTimeoutNumber(tbTimeoutPause, cbTimeoutPause, timeout);

            isDefault = _device.PtzReservedSessionTimeout == -1;
            FormatControls(chkTimeoutReserved, tbTimeoutReserved, cbTimeoutReserved, isDefault);
            timeout = isDefault ? ss[VideoOS.Vms.Utilities.SystemSettings.SettingList.PtzReservedSessionTimeoutSec].ValueAsInt32 : _device.PtzReservedSessionTimeout;
            FormatTimeoutNumber(tbTimeoutReserved, cbTimeoutReserved, timeout);
        }

        /// <summary>
        /// The checkbox means "override the default", so it is the inverse of isDefault. The value
        /// and unit controls are only editable while it is checked.
        /// </summary>
        private static void FormatControls(CheckBox nonDefaultCheckControl, NumericUpDown valueControl, ComboBox unitControl, bool isDefault)
        {
            nonDefaultCheckControl.Checked = !isDefault;
            valueControl.Enabled = !isDefault;
            unitControl.Enabled = !isDefault;
        }

        /// <summary>
        /// Picks the largest unit that divides the seconds exactly: index 2 for hours, 1 for
        /// minutes, 0 for seconds. These indexes match the three unit items and ValidateAndSave.
        /// For example, 7200 shows 2 hours, 3600 shows 1 hour, 120 shows 2 minutes, and 90 stays 90
        /// seconds.
        /// </summary>
        private static void FormatTimeoutNumber(NumericUpDown valueControl, ComboBox unitControl, int timeoutValue)
        {
            if ((timeoutValue % 3600) == 0)
            {
                unitControl.SelectedIndex = 2;
                valueControl.Value = timeoutValue / 3600;
            }
            else if ((timeoutValue % 60) == 0)
            {
                unitControl.SelectedIndex = 1;
                valueControl.Value = timeoutValue / 60;
            }
            else
            {
                unitControl.SelectedIndex = 0;
                valueControl.Value = timeoutValue;
            }
        }
        /// <summary>
        /// Unchecking the override disables the inputs and shows the system default again, the same
        /// as in UpdateTimeouts. Either way the page is marked dirty, unless Activate is loading.
        /// </summary>
        private void OnDefaultManualTimeoutChecked(object sender, System.EventArgs e)
        {
            if (chkTimeoutManual.Checked)
            {
                tbTimeoutManual.Enabled = true;
                cbTimeoutManual.Enabled = true;
            }
            else
            {
                tbTimeoutManual.Enabled = false;
                cbTimeoutManual.Enabled = false;

                VideoOS.Common.Integration.Configuration.SystemSettings ss = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.SystemSettings;
                FormatTimeoutNumber(tbTimeoutManual, cbTimeoutManual, ss[VideoOS.Vms.Utilities.SystemSettings.SettingList.PtzManualSessionTimeoutSec].ValueAsInt32);
            }
            control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Same pattern as the manual timeout, using the system pause-patrolling setting as the
        /// default.
        /// </summary>
        private void OnDefaultPauseTimeoutChecked(object sender, System.EventArgs e)
        {
            if (chkTimeoutPause.Checked)
            {
                tbTimeoutPause.Enabled = true;
                cbTimeoutPause.Enabled = true;
            }
            else
            {
                tbTimeoutPause.Enabled = false;
                cbTimeoutPause.Enabled = false;

                VideoOS.Common.Integration.Configuration.SystemSettings ss = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.SystemSettings;
                FormatTimeoutNumber(tbTimeoutPause, cbTimeoutPause, ss[VideoOS.Vms.Utilities.SystemSettings.SettingList.PausePatrollingTimeoutSec].ValueAsInt32);
            }
            control_ValueChanged(sender, e);
        }
        /// <summary>
        /// Same pattern as the manual timeout, using the system reserved-session setting as the
        /// default.
        /// </summary>
        private void OnDefaultReservedTimeoutChecked(object sender, System.EventArgs e)
        {
            if (chkTimeoutReserved.Checked)
            {
                tbTimeoutReserved.Enabled = true;
                cbTimeoutReserved.Enabled = true;
            }
            else
            {
                tbTimeoutReserved.Enabled = false;
                cbTimeoutReserved.Enabled = false;

                VideoOS.Common.Integration.Configuration.SystemSettings ss = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.SystemSettings;
                FormatTimeoutNumber(tbTimeoutReserved, cbTimeoutReserved, ss[VideoOS.Vms.Utilities.SystemSettings.SettingList.PtzReservedSessionTimeoutSec].ValueAsInt32);
            }
            control_ValueChanged(sender, e);
        }
        /// <summary>
        /// Shared handler for every timeout control. It suppresses the dirty flag while _loading is
        /// set during Activate.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
                base.SetDirty(sender, e);
        }

        /// <summary>
        /// Writes the three timeouts to the device, in seconds. An unchecked override stores -1, so
        /// the system default applies. Otherwise the value is multiplied by the unit: 5 with unit
        /// index 1 stores 300, and 2 with index 2 stores 7200. An index other than 0, 1 or 2 leaves
        /// the value 0. The method returns true without further checks.
        /// </summary>
        public override bool ValidateAndSave()
        {
            if (chkTimeoutManual.Checked)
            {
                int value = 0;
                switch (cbTimeoutManual.SelectedIndex)
                {
                    case 0: // sec
                        value = Convert.ToInt32(tbTimeoutManual.Value);
                        break;
                    case 1: // min
                        value = Convert.ToInt32(tbTimeoutManual.Value) * 60;
                        break;
                    case 2: // hour
                        value = Convert.ToInt32(tbTimeoutManual.Value) * 3600;
                        break;
                }
                _device.PtzManualSessionTimeout = value;
            }
            else
            {
                _device.PtzManualSessionTimeout = -1;
            }

            if (chkTimeoutPause.Checked)
            {
                int value = 0;
                switch (cbTimeoutPause.SelectedIndex)
                {
                    case 0: // sec
                        value = Convert.ToInt32(tbTimeoutPause.Value);
                        break;
                    case 1: // min
                        value = Convert.ToInt32(tbTimeoutPause.Value) * 60;
                        break;
                    case 2: // hour
                        value = Convert.ToInt32(tbTimeoutPause.Value) * 3600;
                        break;
                }
                _device.PtzExtendedManualSessionTimeout = value;
            }
            else
            {
                _device.PtzExtendedManualSessionTimeout = -1;
            }

            if (chkTimeoutReserved.Checked)
            {
                int value = 0;
                switch (cbTimeoutReserved.SelectedIndex)
                {
                    case 0: // sec
                        value = Convert.ToInt32(tbTimeoutReserved.Value);
                        break;
                    case 1: // min
                        value = Convert.ToInt32(tbTimeoutReserved.Value) * 60;
                        break;
                    case 2: // hour
                        value = Convert.ToInt32(tbTimeoutReserved.Value) * 3600;
                        break;
                }
                _device.PtzReservedSessionTimeout = value;
            }
            else
            {
                _device.PtzReservedSessionTimeout = -1;
            }
            return true;
        }

        /// <summary>
        /// Every selection change recomputes the button states and the default checkbox.
        /// </summary>
        private void lstPresets_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void lstPresets_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete reuses the remove handler, including its confirmation prompt. It passes this
            // and null, which the handler does not read.
            if (e.KeyCode == Keys.Delete)
            {
                if (lstPresets.SelectedItems.Count > 0)
                {
                    cmdRemove_Click(this, null);
                }
            }
        }

        #region Preset activation
        /// <summary>
        /// Moves the camera to the selected preset by name through the preset proxy. The user must
        /// have the ACTIVATE_PTZ_PRESET permission on the device. Network and SOAP failures are
        /// turned into user messages.
        /// </summary>
        private void cmdTest_Click(object sender, EventArgs e)
        {
            // Check server permissions first since this can potentially send a request to the camera
            StaticApp.App.CheckServerGenericReadPermission(this);

            if (!StaticApp.App.HasDevicePermission("ACTIVATE_PTZ_PRESET", _device))
            {
                VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, VmoResources.VMO61008, this);
                return;
            }

            try
            {
                // The Test button is enabled only when a preset is selected, so SelectedItems[0]
                // exists when the click comes from it.
                PtzPreset preset = (PtzPreset)(lstPresets.SelectedItems[0].Tag);
                PresetDevice(_device).GotoPreset(preset.Name);
            }
            catch (System.Net.WebException)
            {
                Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxActivatePresetUnknownError, this);
            }
            catch (SoapException ex)
            {
                // The SOAP fault is decoded into a pair of numbers. Only one value of the first
                // number is broken down further. Its second number selects the message, per the
                // inline labels. Any other first value gets the generic activation error.
                Tuple<int, int> errorDetails = Common.Integration.ServerAPI.SoapDeserialize.DeserializeErrorDetails(ex);
                if (errorDetails.Item1 == 40295)
                {
                    if (errorDetails.Item2 == 1) // DeviceNotFound
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsUnableToContactDevice, this);
                    }
                    else if (errorDetails.Item2 == 11) // DeviceDoesNotSupportPtz
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsNotSupported, this);
                    }
                    else if (errorDetails.Item2 == 2) // DeviceNotStarted
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxDeviceNotStarted, this);
                    }
                    else if (errorDetails.Item2 == 60) // userLevelTooLow
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, VmoResources.VMO61008, this);
                    }
                    else if (errorDetails.Item2 == 20) // insufficientPriority
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsInsufficientPriority, this);
                    }
                    else if (errorDetails.Item2 == 43) // Another patrolling session has higher priority
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsPatrollingSessionHasHigherPriority, this);
                    }
                    else if (errorDetails.Item2 == 42) // Another patrolling session was released.
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsPatrollingSessionAttemptedReleased, this);
                    }
                    else if (errorDetails.Item2 == 33) // Timeout reached. Show no feedback. User already informed.
                    {
                        // For this code no message is shown at all.
                        return;
                    }
                    else if (errorDetails.Item2 == 80) // reservedSessionActive
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgboxPresetsSessionIsReserved, this);
                    }
                    else // unknown error
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseTimeout, this);
                    }
                }
                else
                {
                    VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgboxPresetActivateUnknownError, this);
                }
            }
        }
        #endregion

        /// <summary>
        /// Validates the name typed in a preset dialog. It rejects a name that equals, ignoring
        /// case, another preset's Name (CancelNameExists) or Key (CancelKeyExists). Presets with
        /// the same Id are skipped, so an edited preset does not clash with itself.
        /// </summary>
        private void dlg_ValidateParameters(object sender, CameraPresetDialogEventArgs e)
        {
            if (_device == null)
                return;
            // When updates are allowed and the name still equals the selected list item's text, no
            // clash check is needed, and the dialog keeps its current result.
            if (e.AllowUpdate && e.Name.Equals(lstPresets.SelectedItems[0].Text, StringComparison.CurrentCultureIgnoreCase))
                return;

            foreach (PtzPreset p in _device.Presets)
            {
                if (!p.Id.Equals(e.Id) && p.Name.Equals(e.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    e.CancelNameExists = true;
                    return;
                }
                if (!p.Id.Equals(e.Id) && p.Key.Equals(e.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    e.CancelKeyExists = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the checkbox with its handler guard off, then turns the guard on. The handler fires
        /// synchronously during the Checked assignment, so it returns early and does not ask to
        /// delete presets.
        /// </summary>
        private void SetDevicePresetsCheckedWithoutEvent(bool state)
        {
            handle_chkDevicePresets_CheckedChanged = false;
            chkDevicePresets.Checked = state;
            handle_chkDevicePresets_CheckedChanged = true;
        }

        /// <summary>
        /// Same guard pattern, so changing the default checkbox from code neither rewrites
        /// IsDefault flags nor saves.
        /// </summary>
        private void SetDefaultPresetCheckedWithoutEvent(bool state)
        {
            handle_chkDefaultPreset_CheckedChanged = false;
            chkDefaultPreset.Checked = state;
            handle_chkDefaultPreset_CheckedChanged = true;
        }
        /// <summary>
        /// Switches between device and user-defined presets. Existing presets cannot be carried
        /// across, so all of them are removed from patrolling profiles and from the device after a
        /// confirmation listing the affected profiles. With no presets, only the buttons update.
        /// </summary>
        private void chkDevicePresets_CheckedChanged(object sender, EventArgs e)
        {
            // Check server permissions first since this might lead to updating presets from the camera
            StaticApp.App.CheckServerGenericReadPermission(this);

            if (!handle_chkDevicePresets_CheckedChanged)
                return;

            // Each profile using any preset is collected once, for a single warning message.
            if (_device.Presets.Count > 0) // We have presets and need to show remove warning for all this if continuing.
            {
                System.Collections.ArrayList ProfilesToRemoveFrom = new System.Collections.ArrayList();
                foreach (PtzPreset p in _device.Presets)
                {
                    foreach (string ProfileToAddTo in this.ConfigurationManager.PatrollingProfiles.ContainsPreset(_device.ID, p.Id.ToString()))
                    {
                        if (!ProfilesToRemoveFrom.Contains(ProfileToAddTo))
                            ProfilesToRemoveFrom.Add(ProfileToAddTo);
                    }
                }

                string addInfo = string.Empty;
                if (ProfilesToRemoveFrom.Count > 0)
                {
                    string tmp = string.Empty;
                    foreach (string ProfileToShow in ProfilesToRemoveFrom)
                    {
                        tmp += string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetsRemoveAllAffectedProfilesListItem, ProfileToShow);
                    }
                    addInfo = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetsRemoveAllAffectedProfilesList, tmp);
                }

                string info = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetsRemoveAllAffectedProfiles, addInfo);

                // On No, the checkbox is flipped back through the guarded setter, so this handler
                // does not run again, and nothing changes.
                if (DialogResult.No == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, info, this))
                {
                    // Cancel this change and change checkbox to original state. Meaning inverting current check state.
                    SetDevicePresetsCheckedWithoutEvent(!chkDevicePresets.Checked);
                    return;
                }

                foreach (PtzPreset p in _device.Presets)
                {
                    this.ConfigurationManager.PatrollingProfiles.RemovePreset(_device.ID, p.Id.ToString());
                }

                _device.Presets.Clear();

                // If the save fails, the checkbox is flipped back. _device.Presets has already
                // been cleared by then.
                if (base.SaveChanges())
                {
                    lstPresets.Items.Clear();
                }
                else
                {
                    // Cancel this change and change checkbox to original state. Meaning inverting current check state.
                    SetDevicePresetsCheckedWithoutEvent(!chkDevicePresets.Checked);
                }
            }
            UpdateButtons();
        }

        /// <summary>
        /// Swaps the selected preset with the one before it and saves the new order. For example,
        /// with A, B, C and C selected at i=2, the array becomes A, C, B, and the collection is
        /// cleared and refilled from it. After saving, index 1 is selected and RefreshPresetList
        /// keeps that position, which is C.
        /// </summary>
        private void cmdUp_Click(object sender, EventArgs e)
        {
            if (lstPresets.SelectedItems != null && lstPresets.SelectedItems.Count > 0)
            {
                VideoOS.Common.Integration.PtzPreset current = (VideoOS.Common.Integration.PtzPreset)(lstPresets.SelectedItems[0].Tag);
                VideoOS.Common.Integration.PtzPreset[] presets = _device.Presets.ToArray<PtzPreset>();
                int i = 0;

                foreach (VideoOS.Common.Integration.PtzPreset preset in _device.Presets)
                {
                    if (current.Id == preset.Id)
                    {
                        // The first item cannot move up. The list is just refreshed with its
                        // selection kept, and nothing is saved.
                        if (i > 0)
                        {
                            VideoOS.Common.Integration.PtzPreset previouspreset = presets[i - 1];
                            presets[i - 1] = preset;
                            presets[i] = previouspreset;
                        }
                        else
                        {
                            RefreshPresetList(true);
                            return;
                        }
                        break;
                    }
                    i++;
                }

                // The collection is refilled from the reordered array, because order is expressed
                // only by the Add sequence.
                _device.Presets.Clear();

                foreach (VideoOS.Common.Integration.PtzPreset preset in presets)
                {
                    _device.Presets.Add(preset);
                }


                if (base.SaveChanges())
                {
                    lstPresets.Items[i - 1].Selected = true;
                    RefreshPresetList(true);
                }
            }
        }

        /// <summary>
        /// Mirror of cmdUp_Click. For example, with A, B, C and A selected at i=0, the array
        /// becomes B, A, C, and index 1 is selected after the save, so the moved preset stays
        /// selected.
        /// </summary>
        private void cmdDown_Click(object sender, EventArgs e)
        {
            if (lstPresets.SelectedItems != null && lstPresets.SelectedItems.Count > 0)
            {
                VideoOS.Common.Integration.PtzPreset current = (VideoOS.Common.Integration.PtzPreset)(lstPresets.SelectedItems[0].Tag);
                VideoOS.Common.Integration.PtzPreset[] presets = _device.Presets.ToArray<PtzPreset>();
                int i = 0;

                foreach (VideoOS.Common.Integration.PtzPreset preset in _device.Presets)
                {
                    if (current.Id == preset.Id)
                    {
                        // The last item cannot move down. The list is refreshed instead, and
                        // nothing is saved.
                        if (i < (presets.Length - 1))
                        {
                            VideoOS.Common.Integration.PtzPreset nextpreset = presets[i + 1];
                            presets[i + 1] = preset;
                            presets[i] = nextpreset;
                        }
                        else
                        {
                            RefreshPresetList(true);
                            return;
                        }
                        break;
                    }
                    i++;
                }

                _device.Presets.Clear();

                foreach (VideoOS.Common.Integration.PtzPreset preset in presets)
                {
                    _device.Presets.Add(preset);
                }

                if (base.SaveChanges())
                {
                    lstPresets.Items[i + 1].Selected = true;
                    RefreshPresetList(true);
                }
            }
        }

        #region PTZ session reservation control click event handlers

        /// <summary>
        /// Asks the recorder to reserve the PTZ session on this camera for the current login token.
        /// It needs the RESERVE_PTZ_SESSION device permission. Denials, including a missing
        /// permission and the two priority errors, send an audit "denied" command. Success sends an
        /// audit "granted" command and shows no message.
        /// </summary>
        private void cmdPtzReserveSession_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);

            if (!StaticApp.App.HasDevicePermission("RESERVE_PTZ_SESSION", _device))
            {
                // The denial is audited before the error message is shown. It is sent straight on
                // the shared command channel, not through the collector.
                AuditLogCommand commandAuditDenied = new AuditLogCommand(LogEntryAuditFactory.AuditPtzReserveDenied(_device.ID, _device.Name, string.Empty, string.Empty, string.Empty));
                StaticApp.App.ServerCommandResponse.SendCommand(commandAuditDenied);

                VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName
                    , VmoResources.VMO61008, this);
                return;
            }

            using (new VideoOS.Common.Controls.WaitCursor())
            {
                using (ResponseCollector responseCollector = new ResponseCollector(StaticApp.App.ServerCommandResponse))
                {
                    // The reservation is tied to the current connection token, so the release
                    // command must use the same token.
                    PtzReserveSessionCommand command = PtzReserveSessionCommand.Create(_device.ID, ConnectionManager.Instance.Token.Value);
                    try
                    {
                        responseCollector.SendCommand(command);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        AuditLogCommand commandAuditDenied = new AuditLogCommand(LogEntryAuditFactory.AuditPtzReserveDenied(_device.ID, _device.Name, string.Empty, string.Empty, string.Empty));
                        StaticApp.App.ServerCommandResponse.SendCommand(commandAuditDenied);

                        VideoOS.Administration.Client.App.Logger.LogError(ex.Message);
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                        return;
                    }

                    TimeSpan timeoutTime = TimeSpan.FromMinutes(1);

                    // Waits at most one minute. A null reply means nothing arrived, and the
                    // message reports the wait in seconds.
                    ResponseBase response = responseCollector.GetNextResponse(timeoutTime);
                    if (response == null)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName
                            , string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetReserveNoResponse, timeoutTime.TotalSeconds), this);
                        return;
                    }

                    if (response is PtzReserveSessionResponse)
                    {
                        AuditLogCommand commandAuditGranted = new AuditLogCommand(LogEntryAuditFactory.AuditPtzReserveGranted(_device.ID, _device.Name, string.Empty, string.Empty, string.Empty));
                        StaticApp.App.ServerCommandResponse.SendCommand(commandAuditGranted);
                        return;
                    }
                    else if (response is RecorderUnavailableResponse)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReserveTimeout, this);
                        return;
                    }
                    else if (response is RecorderNotSupportedResponse)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReserveRecorderNotSupported, this);
                        return;
                    }
                    else if (response is TimeoutResponse)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReserveTimeout, this);
                        return;
                    }
                    else if (response is ErrorResponse)
                    {
                        ErrorResponse errorResponse = (ErrorResponse)response;
                        // The inline labels name each ErrorCode. Only codes 20 and 43 also write a
                        // denied audit entry, while unlisted codes get the generic reservation
                        // error.
                        if (errorResponse.ErrorCode == 70) // Already reserved
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReserveAlreadyReserved, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 1) // Device communication error
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsUnableToContactDevice, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 11) // DeviceDoesNotSupportPtz
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsNotSupported, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 2) // DeviceNotStarted
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxDeviceNotStarted, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 60) // userLevelTooLow
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, VmoResources.VMO61008, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 20) // insufficientPriority
                        {
                            AuditLogCommand commandAuditDenied = new AuditLogCommand(LogEntryAuditFactory.AuditPtzReserveDenied(_device.ID, _device.Name, string.Empty, string.Empty, string.Empty));
                            StaticApp.App.ServerCommandResponse.SendCommand(commandAuditDenied);

                            VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsInsufficientPriority, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 43) // Another session has higher priority
                        {
                            AuditLogCommand commandAuditDenied = new AuditLogCommand(LogEntryAuditFactory.AuditPtzReserveDenied(_device.ID, _device.Name, string.Empty, string.Empty, string.Empty));
                            StaticApp.App.ServerCommandResponse.SendCommand(commandAuditDenied);

                            VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsPatrollingSessionHasHigherPriority, this);
                            return;
                        }
                        else
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReserveUnknownError, this);
                            return;
                        }
                    }
                    else
                    {
                        if (response is ExceptionResponse)
                            VideoOS.Administration.Client.App.Logger.LogWarning("Unexpected response received.Response: Error: {0}", ((ExceptionResponse)response).Exception.Message);
                        else
                            VideoOS.Administration.Client.App.Logger.LogWarning("Unexpected response received.Response: {0}", response.GetType());
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReserveUnknownError, this);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the PTZ session held with the current token. Unlike reservation, it checks no
        /// device permission and writes no audit entries. A ReleasePtzSessionResponse ends
        /// silently, and every other reply becomes a user message.
        /// </summary>
        private void cmdPtzReleaseSession_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);

            using (new VideoOS.Common.Controls.WaitCursor())
            {
                using (ResponseCollector responseCollector = new ResponseCollector(StaticApp.App.ServerCommandResponse))
                {
                    PtzReleaseSessionCommand command = PtzReleaseSessionCommand.Create(_device.ID, ConnectionManager.Instance.Token.Value);
                    try
                    {
                        responseCollector.SendCommand(command);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        VideoOS.Administration.Client.App.Logger.LogError(ex.Message);
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                        return;
                    }

                    TimeSpan timeoutTime = TimeSpan.FromMinutes(1);

                    ResponseBase response = responseCollector.GetNextResponse(timeoutTime);
                    if (response == null)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName
                            , string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPresetReleaseNoResponse, timeoutTime.TotalSeconds), this);
                        return;
                    }

                    if (response is ReleasePtzSessionResponse)
                    {
                        return;
                    }
                    else if (response is RecorderUnavailableResponse)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseTimeout, this);
                        return;
                    }
                    else if (response is RecorderNotSupportedResponse)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseRecorderNotSupported, this);
                        return;
                    }
                    else if (response is TimeoutResponse)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseTimeout, this);
                        return;
                    }
                    else if (response is ErrorResponse)
                    {
                        ErrorResponse errorResponse = (ErrorResponse)response;
                        if (errorResponse.ErrorCode == 1) // Device communication error
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsUnableToContactDevice, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 11) // DeviceDoesNotSupportPtz
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsNotSupported, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 2) // DeviceNotStarted
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxDeviceNotStarted, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 60) // userLevelTooLow
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, VmoResources.VMO61008, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 20) // insufficientPriority
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseInsufficientPriority, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 42) // Patrolling attempted to release the reservation
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsPatrollingSessionAttemptedReleased, this);
                            return;
                        }
                        else if (errorResponse.ErrorCode == 33) // Timeout reached
                        {
                            // For this code the release ends without any message.
                            return;
                        }
                        else
                        {
                            VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseTimeout, this);
                            return;
                        }
                    }
                    else
                    {
                        // Unknown reply types are logged as warnings with their type or exception
                        // message before the generic release error is shown.
                        if (response is ExceptionResponse)
                            VideoOS.Administration.Client.App.Logger.LogWarning("Unexpected response received.Response: Error: {0}", ((ExceptionResponse)response).Exception.Message);
                        else
                            VideoOS.Administration.Client.App.Logger.LogWarning("Unexpected response received.Response: {0}", response.GetType());
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsReleaseUnknownError, this);
                        return;
                    }
                }
            }
        }


        #endregion

        /// <summary>
        /// Clearing the selection on every change keeps the grid display-only, so no session row
        /// ever appears selected.
        /// </summary>
        private void GridSessionInfo_SelectionChanged(object sender, EventArgs e)
        {
            GridSessionInfo.ClearSelection();
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container when there is one, then lets the base class dispose
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and wires their events. The three timeout inputs are limited
        /// to 1 through 999. Each unit combo box gets three resource strings, whose indexes 0, 1
        /// and 2 are read as seconds, minutes and hours by FormatTimeoutNumber and ValidateAndSave.
        /// The list view is single-select in List view.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPresets));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupPresets = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdDown = new Infragistics.Win.Misc.UltraButton();
            this.cmdUp = new Infragistics.Win.Misc.UltraButton();
            this.chkDefaultPreset = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdSyncPresets = new Infragistics.Win.Misc.UltraButton();
            this.lstPresets = new System.Windows.Forms.ListView();
            this.chkDevicePresets = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdTest = new Infragistics.Win.Misc.UltraButton();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.cmdEdit = new Infragistics.Win.Misc.UltraButton();
            this.cmdAddNew = new Infragistics.Win.Misc.UltraButton();
            this.grpPreview = new Infragistics.Win.Misc.UltraGroupBox();
            this.preview = new System.Windows.Forms.PictureBox();
            this._lblFisheyeMessage = new Infragistics.Win.Misc.UltraLabel();
            this.groupPtzSessionInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbTimeoutPause = new System.Windows.Forms.ComboBox();
            this.tbTimeoutPause = new System.Windows.Forms.NumericUpDown();
            this.chkTimeoutPause = new System.Windows.Forms.CheckBox();
            this.cbTimeoutManual = new System.Windows.Forms.ComboBox();
            this.tbTimeoutManual = new System.Windows.Forms.NumericUpDown();
            this.chkTimeoutManual = new System.Windows.Forms.CheckBox();
            this.cbTimeoutReserved = new System.Windows.Forms.ComboBox();
            this.tbTimeoutReserved = new System.Windows.Forms.NumericUpDown();
            this.chkTimeoutReserved = new System.Windows.Forms.CheckBox();
            this.GridSessionInfo = new System.Windows.Forms.DataGridView();
            this.colUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTimeout = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReserved = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.ultraButton2 = new Infragistics.Win.Misc.UltraButton();
            this.ultraCheckEditor1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdPtzReserveSession = new Infragistics.Win.Misc.UltraButton();
            this.cmdPtzReleaseSession = new Infragistics.Win.Misc.UltraButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.groupPresets)).BeginInit();
            this.groupPresets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDefaultPreset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDevicePresets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPreview)).BeginInit();
            this.grpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupPtzSessionInfo)).BeginInit();
            this.groupPtzSessionInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTimeoutPause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTimeoutManual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTimeoutReserved)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridSessionInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupPresets
            // 
            this.groupPresets.Controls.Add(this.cmdDown);
            this.groupPresets.Controls.Add(this.cmdUp);
            this.groupPresets.Controls.Add(this.chkDefaultPreset);
            this.groupPresets.Controls.Add(this.cmdSyncPresets);
            this.groupPresets.Controls.Add(this.lstPresets);
            this.groupPresets.Controls.Add(this.chkDevicePresets);
            this.groupPresets.Controls.Add(this.cmdTest);
            this.groupPresets.Controls.Add(this.cmdRemove);
            this.groupPresets.Controls.Add(this.cmdEdit);
            this.groupPresets.Controls.Add(this.cmdAddNew);
            resources.ApplyResources(this.groupPresets, "groupPresets");
            this.groupPresets.Name = "groupPresets";
            // 
            // cmdDown
            // 
            appearance4.Image = resources.GetObject("appearance4.Image");
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            this.cmdDown.Appearance = appearance4;
            resources.ApplyResources(this.cmdDown, "cmdDown");
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            appearance5.Image = resources.GetObject("appearance5.Image");
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "|FontData";
            this.cmdUp.Appearance = appearance5;
            resources.ApplyResources(this.cmdUp, "cmdUp");
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // chkDefaultPreset
            // 
            resources.ApplyResources(this.chkDefaultPreset, "chkDefaultPreset");
            this.chkDefaultPreset.Name = "chkDefaultPreset";
            this.chkDefaultPreset.UseMnemonics = true;
            this.chkDefaultPreset.CheckedChanged += new System.EventHandler(this.chkDefaultPreset_CheckedChanged);
            // 
            // cmdSyncPresets
            // 
            resources.ApplyResources(this.cmdSyncPresets, "cmdSyncPresets");
            this.cmdSyncPresets.Name = "cmdSyncPresets";
            this.cmdSyncPresets.Click += new System.EventHandler(this.cmdSyncPresets_Click);
            // 
            // lstPresets
            // 
            this.lstPresets.GridLines = true;
            this.lstPresets.HideSelection = false;
            resources.ApplyResources(this.lstPresets, "lstPresets");
            this.lstPresets.MultiSelect = false;
            this.lstPresets.Name = "lstPresets";
            this.lstPresets.UseCompatibleStateImageBehavior = false;
            this.lstPresets.View = System.Windows.Forms.View.List;
            this.lstPresets.SelectedIndexChanged += new System.EventHandler(this.lstPresets_SelectedIndexChanged);
            this.lstPresets.DoubleClick += new System.EventHandler(this.lstPresets_DoubleClick);
            this.lstPresets.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstPresets_KeyUp);
            // 
            // chkDevicePresets
            // 
            resources.ApplyResources(this.chkDevicePresets, "chkDevicePresets");
            this.chkDevicePresets.Name = "chkDevicePresets";
            this.chkDevicePresets.UseMnemonics = true;
            this.chkDevicePresets.CheckedChanged += new System.EventHandler(this.chkDevicePresets_CheckedChanged);
            // 
            // cmdTest
            // 
            resources.ApplyResources(this.cmdTest, "cmdTest");
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdEdit
            // 
            resources.ApplyResources(this.cmdEdit, "cmdEdit");
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // cmdAddNew
            // 
            resources.ApplyResources(this.cmdAddNew, "cmdAddNew");
            this.cmdAddNew.Name = "cmdAddNew";
            this.cmdAddNew.Click += new System.EventHandler(this.cmdAddNew_Click);
            // 
            // grpPreview
            // 
            this.grpPreview.Controls.Add(this.preview);
            resources.ApplyResources(this.grpPreview, "grpPreview");
            this.grpPreview.Name = "grpPreview";
            // 
            // preview
            // 
            resources.ApplyResources(this.preview, "preview");
            this.preview.Name = "preview";
            this.preview.TabStop = false;
            // 
            // _lblFisheyeMessage
            // 
            appearance8.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance8, "appearance8");
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            appearance8.ForceApplyResources = "FontData|";
            this._lblFisheyeMessage.Appearance = appearance8;
            resources.ApplyResources(this._lblFisheyeMessage, "_lblFisheyeMessage");
            this._lblFisheyeMessage.Name = "_lblFisheyeMessage";
            // 
            // groupPtzSessionInfo
            // 
            this.groupPtzSessionInfo.Controls.Add(this.cbTimeoutPause);
            this.groupPtzSessionInfo.Controls.Add(this.tbTimeoutPause);
            this.groupPtzSessionInfo.Controls.Add(this.chkTimeoutPause);
            this.groupPtzSessionInfo.Controls.Add(this.cbTimeoutManual);
            this.groupPtzSessionInfo.Controls.Add(this.tbTimeoutManual);
            this.groupPtzSessionInfo.Controls.Add(this.chkTimeoutManual);
            this.groupPtzSessionInfo.Controls.Add(this.cbTimeoutReserved);
            this.groupPtzSessionInfo.Controls.Add(this.tbTimeoutReserved);
            this.groupPtzSessionInfo.Controls.Add(this.chkTimeoutReserved);
            this.groupPtzSessionInfo.Controls.Add(this.GridSessionInfo);
            this.groupPtzSessionInfo.Controls.Add(this.ultraButton1);
            this.groupPtzSessionInfo.Controls.Add(this.ultraButton2);
            this.groupPtzSessionInfo.Controls.Add(this.ultraCheckEditor1);
            this.groupPtzSessionInfo.Controls.Add(this.cmdPtzReserveSession);
            this.groupPtzSessionInfo.Controls.Add(this.cmdPtzReleaseSession);
            resources.ApplyResources(this.groupPtzSessionInfo, "groupPtzSessionInfo");
            this.groupPtzSessionInfo.Name = "groupPtzSessionInfo";
            // 
            // cbTimeoutPause
            // 
            this.cbTimeoutPause.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeoutPause.FormattingEnabled = true;
            this.cbTimeoutPause.Items.AddRange(new object[] {
            resources.GetString("cbTimeoutPause.Items"),
            resources.GetString("cbTimeoutPause.Items1"),
            resources.GetString("cbTimeoutPause.Items2")});
            resources.ApplyResources(this.cbTimeoutPause, "cbTimeoutPause");
            this.cbTimeoutPause.Name = "cbTimeoutPause";
            this.cbTimeoutPause.SelectedIndexChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // tbTimeoutPause
            // 
            resources.ApplyResources(this.tbTimeoutPause, "tbTimeoutPause");
            this.tbTimeoutPause.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.tbTimeoutPause.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbTimeoutPause.Name = "tbTimeoutPause";
            this.tbTimeoutPause.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbTimeoutPause.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // chkTimeoutPause
            // 
            resources.ApplyResources(this.chkTimeoutPause, "chkTimeoutPause");
            this.chkTimeoutPause.Name = "chkTimeoutPause";
            this.chkTimeoutPause.UseVisualStyleBackColor = true;
            this.chkTimeoutPause.CheckedChanged += new System.EventHandler(this.OnDefaultPauseTimeoutChecked);
            // 
            // cbTimeoutManual
            // 
            this.cbTimeoutManual.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeoutManual.FormattingEnabled = true;
            this.cbTimeoutManual.Items.AddRange(new object[] {
            resources.GetString("cbTimeoutManual.Items"),
            resources.GetString("cbTimeoutManual.Items1"),
            resources.GetString("cbTimeoutManual.Items2")});
            resources.ApplyResources(this.cbTimeoutManual, "cbTimeoutManual");
            this.cbTimeoutManual.Name = "cbTimeoutManual";
            this.cbTimeoutManual.SelectedIndexChanged += new System.EventHandler(this.control_ValueChanged);
            this.cbTimeoutManual.ValueMemberChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // tbTimeoutManual
            // 
            resources.ApplyResources(this.tbTimeoutManual, "tbTimeoutManual");
            this.tbTimeoutManual.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.tbTimeoutManual.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbTimeoutManual.Name = "tbTimeoutManual";
            this.tbTimeoutManual.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbTimeoutManual.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // chkTimeoutManual
            // 
            resources.ApplyResources(this.chkTimeoutManual, "chkTimeoutManual");
            this.chkTimeoutManual.Name = "chkTimeoutManual";
            this.chkTimeoutManual.UseVisualStyleBackColor = true;
            this.chkTimeoutManual.CheckedChanged += new System.EventHandler(this.OnDefaultManualTimeoutChecked);
            // 
            // cbTimeoutReserved
            // 
            this.cbTimeoutReserved.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeoutReserved.FormattingEnabled = true;
            this.cbTimeoutReserved.Items.AddRange(new object[] {
            resources.GetString("cbTimeoutReserved.Items"),
            resources.GetString("cbTimeoutReserved.Items1"),
            resources.GetString("cbTimeoutReserved.Items2")});
            resources.ApplyResources(this.cbTimeoutReserved, "cbTimeoutReserved");
            this.cbTimeoutReserved.Name = "cbTimeoutReserved";
            this.cbTimeoutReserved.SelectedIndexChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // tbTimeoutReserved
            // 
            resources.ApplyResources(this.tbTimeoutReserved, "tbTimeoutReserved");
            this.tbTimeoutReserved.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.tbTimeoutReserved.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbTimeoutReserved.Name = "tbTimeoutReserved";
            this.tbTimeoutReserved.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.tbTimeoutReserved.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // chkTimeoutReserved
            // 
            resources.ApplyResources(this.chkTimeoutReserved, "chkTimeoutReserved");
            this.chkTimeoutReserved.Name = "chkTimeoutReserved";
            this.chkTimeoutReserved.UseVisualStyleBackColor = true;
            this.chkTimeoutReserved.CheckedChanged += new System.EventHandler(this.OnDefaultReservedTimeoutChecked);
            // 
            // GridSessionInfo
            // 
            this.GridSessionInfo.AllowUserToAddRows = false;
            this.GridSessionInfo.AllowUserToDeleteRows = false;
            this.GridSessionInfo.AllowUserToResizeColumns = false;
            this.GridSessionInfo.AllowUserToResizeRows = false;
            this.GridSessionInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.GridSessionInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridSessionInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colUser,
            this.colPriority,
            this.colTimeout,
            this.colReserved});
            resources.ApplyResources(this.GridSessionInfo, "GridSessionInfo");
            this.GridSessionInfo.EnableHeadersVisualStyles = false;
            this.GridSessionInfo.MultiSelect = false;
            this.GridSessionInfo.Name = "GridSessionInfo";
            this.GridSessionInfo.ReadOnly = true;
            this.GridSessionInfo.RowHeadersVisible = false;
            this.GridSessionInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.GridSessionInfo.ShowCellErrors = false;
            this.GridSessionInfo.ShowCellToolTips = false;
            this.GridSessionInfo.ShowEditingIcon = false;
            this.GridSessionInfo.ShowRowErrors = false;
            this.GridSessionInfo.SelectionChanged += new System.EventHandler(this.GridSessionInfo_SelectionChanged);
            // 
            // colUser
            // 
            this.colUser.FillWeight = 150F;
            this.colUser.Frozen = true;
            resources.ApplyResources(this.colUser, "colUser");
            this.colUser.Name = "colUser";
            this.colUser.ReadOnly = true;
            this.colUser.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPriority
            // 
            this.colPriority.FillWeight = 80F;
            this.colPriority.Frozen = true;
            resources.ApplyResources(this.colPriority, "colPriority");
            this.colPriority.Name = "colPriority";
            this.colPriority.ReadOnly = true;
            this.colPriority.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colTimeout
            // 
            dataGridViewCellStyle1.Format = "T";
            this.colTimeout.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTimeout.Frozen = true;
            resources.ApplyResources(this.colTimeout, "colTimeout");
            this.colTimeout.Name = "colTimeout";
            this.colTimeout.ReadOnly = true;
            this.colTimeout.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colReserved
            // 
            this.colReserved.Frozen = true;
            resources.ApplyResources(this.colReserved, "colReserved");
            this.colReserved.Name = "colReserved";
            this.colReserved.ReadOnly = true;
            this.colReserved.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ultraButton1
            // 
            appearance1.Image = resources.GetObject("appearance1.Image");
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.ultraButton1.Appearance = appearance1;
            resources.ApplyResources(this.ultraButton1, "ultraButton1");
            this.ultraButton1.Name = "ultraButton1";
            // 
            // ultraButton2
            // 
            appearance2.Image = resources.GetObject("appearance2.Image");
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.ultraButton2.Appearance = appearance2;
            resources.ApplyResources(this.ultraButton2, "ultraButton2");
            this.ultraButton2.Name = "ultraButton2";
            // 
            // ultraCheckEditor1
            // 
            resources.ApplyResources(this.ultraCheckEditor1, "ultraCheckEditor1");
            this.ultraCheckEditor1.Name = "ultraCheckEditor1";
            this.ultraCheckEditor1.UseMnemonics = true;
            // 
            // cmdPtzReserveSession
            // 
            resources.ApplyResources(this.cmdPtzReserveSession, "cmdPtzReserveSession");
            this.cmdPtzReserveSession.Name = "cmdPtzReserveSession";
            this.cmdPtzReserveSession.Click += new System.EventHandler(this.cmdPtzReserveSession_Click);
            // 
            // cmdPtzReleaseSession
            // 
            resources.ApplyResources(this.cmdPtzReleaseSession, "cmdPtzReleaseSession");
            this.cmdPtzReleaseSession.Name = "cmdPtzReleaseSession";
            this.cmdPtzReleaseSession.Click += new System.EventHandler(this.cmdPtzReleaseSession_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.FillWeight = 150F;
            this.dataGridViewTextBoxColumn1.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.FillWeight = 80F;
            this.dataGridViewTextBoxColumn2.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle2.Format = "T";
            dataGridViewCellStyle2.NullValue = null;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn3.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // UserControlPresets
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupPtzSessionInfo);
            this.Controls.Add(this._lblFisheyeMessage);
            this.Controls.Add(this.grpPreview);
            this.Controls.Add(this.groupPresets);
            this.Name = "UserControlPresets";
            this.Load += new System.EventHandler(this.UserControlPresets_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupPresets)).EndInit();
            this.groupPresets.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkDefaultPreset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDevicePresets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPreview)).EndInit();
            this.grpPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.preview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupPtzSessionInfo)).EndInit();
            this.groupPtzSessionInfo.ResumeLayout(false);
            this.groupPtzSessionInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTimeoutPause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTimeoutManual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTimeoutReserved)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridSessionInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).EndInit();
            this.ResumeLayout(false);
        }

        private Infragistics.Win.Misc.UltraGroupBox groupPresets;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDevicePresets;
        private Infragistics.Win.Misc.UltraButton cmdTest;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
        private Infragistics.Win.Misc.UltraButton cmdEdit;
        private Infragistics.Win.Misc.UltraButton cmdAddNew;
        private Infragistics.Win.Misc.UltraGroupBox grpPreview;
        /// <summary>
        /// Shows the latest frame from the registered live stream. It is cleared while a preset
        /// dialog is open and in Deactivate.
        /// </summary>
        private System.Windows.Forms.PictureBox preview;
        /// <summary>
        /// Single-select list whose items carry PtzPreset Tags. Its SelectedIndexChanged,
        /// DoubleClick and KeyUp events drive button updates, editing and deletion.
        /// </summary>
        private System.Windows.Forms.ListView lstPresets;
        private Infragistics.Win.Misc.UltraButton cmdSyncPresets;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDefaultPreset;
        private Infragistics.Win.Misc.UltraLabel _lblFisheyeMessage;
        private Infragistics.Win.Misc.UltraButton cmdDown;
        private Infragistics.Win.Misc.UltraButton cmdUp;
        private Infragistics.Win.Misc.UltraGroupBox groupPtzSessionInfo;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private Infragistics.Win.Misc.UltraButton ultraButton2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor1;
        private Infragistics.Win.Misc.UltraButton cmdPtzReserveSession;
        private Infragistics.Win.Misc.UltraButton cmdPtzReleaseSession;
        /// <summary>
        /// Read-only session grid filled by _sessionInfoUpdater. The Load handler hides its
        /// Reserved column when extended PTZ is not licensed.
        /// </summary>
        private System.Windows.Forms.DataGridView GridSessionInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        /// <summary>
        /// The manual, pause and reserved rows each pair an override checkbox with a value box and
        /// a unit box. The three rows are handled identically by UpdateTimeouts and
        /// ValidateAndSave.
        /// </summary>
        private System.Windows.Forms.ComboBox cbTimeoutManual;
        private System.Windows.Forms.NumericUpDown tbTimeoutManual;
        private System.Windows.Forms.CheckBox chkTimeoutManual;
        private System.Windows.Forms.ComboBox cbTimeoutReserved;
        private System.Windows.Forms.NumericUpDown tbTimeoutReserved;
        private System.Windows.Forms.CheckBox chkTimeoutReserved;
        private System.Windows.Forms.ComboBox cbTimeoutPause;
        private System.Windows.Forms.NumericUpDown tbTimeoutPause;
        private System.Windows.Forms.CheckBox chkTimeoutPause;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUser;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriority;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTimeout;
        private System.Windows.Forms.DataGridViewTextBoxColumn colReserved;

        #endregion
    }
}
