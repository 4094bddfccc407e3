/*
 * Shows and edits the recording storages of one recording server in an administration tab. A grid
 * lists each storage with its device count and default flag, and a details control shows the
 * selected storage and its archive stages. AcceptControls picks the recorder, Activate checks its
 * configuration and attaches the grid and detail events, and RefreshData rebuilds the grid from
 * RecordingServer.RecordingStorages before updating the details pane and button states. The
 * _loading flag is shared by the refresh and the event handlers so that refilling the grid does
 * not trigger saves, detail reloads or button updates. Add, edit and delete actions open dialogs
 * or call Delete on storage objects and then call RefreshData, and failover status disables all
 * editing buttons.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage;
using VideoOS.Administration.AddIn.RecorderAddIn;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.Controls.MediaStorage;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.VmoClient;
using TableContainsAnyData = VideoOS.Management.Common.TableContainsAnyData;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;
using System.ComponentModel;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Tab page state comes from the _recorder chosen in AcceptControls. Every server lookup goes
    /// through the RecordingServer property, which is keyed by that recorder's ID.
    /// </summary>
    public class UserControlRecorderStorage : TabPluginUserControlRecorder
    {
        #region Static columns

        /// <summary>
        /// Column indexes into dataGridViewStorages. They must match the order in which
        /// InitializeComponent adds the columns: name, device-usage link, default checkbox.
        /// </summary>
        private static class StorageColumn
        {
            public const int Name = 0;
            public const int DeviceUsage = 1;
            public const int Default = 2;
        }

        #endregion

        /// <summary>
        /// Returns the fixed identifier "RecorderStorage" held in the id constant.
        /// </summary>
        public override string ID
        {
            get { return id; }
        }

        /// <summary>
        /// Re-read from the management server's RecordingServers collection on every access, keyed
        /// by the recorder's ID, so each use sees the current repository object. Activate treats a
        /// null result as a recorder the user must refresh first.
        /// </summary>
        private RecordingServer RecordingServer
        {
            get { return StaticApp.App.VmoClient.ManagementServer.RecordingServers[_recorder.ID]; }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the grid and its columns. The grid
        /// is then sorted ascending by the name column. HELP_TOPIC_WIZARD_MODE is later formatted
        /// into the popup help topic, giving "DatabaseWizard_Recorder".
        /// </summary>
        public UserControlRecorderStorage()
        {
            InitializeComponent();
            dataGridViewStorages.Sort(dataGridViewStorages.Columns[0], ListSortDirection.Ascending);
            HELP_TOPIC_WIZARD_MODE = "Recorder";
        }

        #region Event handlers (UserControl, Plugin)

        /// <summary>
        /// Initial tooltips only. UpdateControls later swaps the edit button's tooltip between the
        /// archive and recording-storage texts, depending on the selected detail item.
        /// </summary>
        private void UserControlRecorderStorage_Load(object sender, EventArgs e)
        {
            toolTip.SetToolTip(addStorageButton, UserControlRecorderStorageResources.ToolTipStorageConfigAddRecordingStorage);
            toolTip.SetToolTip(deleteStorageButton, UserControlRecorderStorageResources.ToolTipStorageConfigDeleteRecordingStorage);
            toolTip.SetToolTip(addArchiveButton, UserControlRecorderStorageResources.ToolTipStorageConfigAddArchiveStorage);
            toolTip.SetToolTip(editArchiveButton, UserControlRecorderStorageResources.ToolTipStorageConfigEditArchiveStorage);
            toolTip.SetToolTip(deleteArchiveButton, UserControlRecorderStorageResources.ToolTipStorageConfigDeleteArchiveStorage);
            toolTip.SetToolTip(btnReloadStorageInfo, UserControlRecorderStorageResources.ToolTipStorageConfigRefreshInformation);
        }

        /// <summary>
        /// Accepts only exactly one recorder, with devices, hardware and device groups all null;
        /// for example two recorders, or any device array, returns false. The recorder is stored
        /// before its Enabled flag is returned, so a disabled recorder is still kept in _recorder
        /// while the tab is refused.
        /// </summary>
        public override bool AcceptControls(VideoOS.Common.Integration.Configuration.Device[] devices, VideoOS.Common.Integration.Configuration.IPHardware[] hardware, VideoOS.Common.Integration.Configuration.Recorder[] recorders, VideoOS.Common.Integration.Configuration.DeviceGroup[] deviceGroups)
        {
            if (devices == null && hardware == null && recorders != null && deviceGroups == null && recorders.Length == 1)
            {
                _recorder = recorders[0];
                return _recorder.Enabled;
            }

            return false;
        }

        public override void Activate()
        {
            // Reading ServiceConfiguration can throw GetServerConfigurationException. It is caught
            // so that serverConfiguration stays null and the check below disables the page with
            // the must-refresh warning instead of failing.
            VideoOS.Common.Integration.Configuration.RecordingServerServiceConfigurable serverConfiguration = null;
            try
            {
                serverConfiguration = _recorder.ServiceConfiguration;
            }
            catch (GetServerConfigurationException)
            {
                //Ignore, server is probably offline
            }

            try
            {
                if (RecordingServer == null || serverConfiguration == null)
                {
                    //this is the first access to this connected recorder - show error
                    EnableControl(false);
                    Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);
                    return;
                }

                // The page is enabled and filled before the handlers are attached, so the initial
                // grid fill raises no CellValueChanged rename. Deactivate detaches the same three
                // handlers; each Activate must be paired with one Deactivate, or the handlers
                // would run twice.
                EnableControl(true);

                RefreshData();
                storageConfigurationDetails.StorageItemSelected += storageConfigurationDetails_StorageItemSelected;
                storageConfigurationDetails.StorageItemDoubleClick += storageConfigurationDetails_StorageItemDoubleClick;
                dataGridViewStorages.CellValueChanged += dataGridViewStorages_CellValueChanged;
            }
            catch (VmoException ex)
            {
                EnableControl(false);
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        public override void Deactivate()
        {
            // Clears the details pane and removes exactly the handlers that Activate added.
            storageConfigurationDetails.ClearContent();
            storageConfigurationDetails.StorageItemSelected -= storageConfigurationDetails_StorageItemSelected;
            storageConfigurationDetails.StorageItemDoubleClick -= storageConfigurationDetails_StorageItemDoubleClick;
            dataGridViewStorages.CellValueChanged -= dataGridViewStorages_CellValueChanged;
        }

        /// <summary>
        /// Rebuild order: status labels from the live stream, then the shutdown checkbox and grid
        /// rows, then the previous selection again, then the details pane, the other-devices panel
        /// and finally the button states.
        /// </summary>
        public override void RefreshData()
        {
            try
            {
                // When LiveStream is null, the labels and isInFailover keep their previous values.
                // Failover wins over offline: a status with the Failover flag shows only the
                // failover warning even if the recorder is also detached. A null status falls to
                // the last branch and hides both labels.
                if (StaticApp.App.LiveStream != null)
                {
                    RecorderStatusInfo rsInfo = StaticApp.App.LiveStream.GetRecorderStatus(_recorder.ID);
                    if (rsInfo != null && rsInfo.Status.HasFlag(RecorderStatuses.Failover))
                    {
                        lblRecorderOffline.Visible = false;
                        lblFailoverWarning.Visible = true;
                        isInFailover = true;
                    }
                    else if (rsInfo != null && (rsInfo.AttachStatus != RecorderAttachStatus.Attached || rsInfo.ConnectionStatus != RecorderConnectionStatus.Connected))
                    {
                        lblRecorderOffline.Visible = true;
                        lblFailoverWarning.Visible = false;
                        isInFailover = false;
                    }
                    else
                    {
                        lblFailoverWarning.Visible = false;
                        lblRecorderOffline.Visible = false;
                        isInFailover = false;
                    }
                }

                panelRecorderHasDataForOtherDevices.Visible = false;

                // Checks the server object's IsCreated/IsDeleted state on every refresh, not only
                // in Activate; if both are false, the grid is cleared and the same warning is
                // shown.
                if (!RecordingServer.IsCreated && !RecordingServer.IsDeleted)
                {
                    //this is the first access to this connected recorder - show error
                    EnableControl(false);
                    Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);
                    return;
                }

                EnableControl(true);
                // _loading is raised before the checkbox and rows change. The CheckedChanged,
                // SelectionChanged and CellValueChanged handlers fired by that work then return
                // early instead of saving, loading details or renaming.
                _loading = true;
                cboxShutdownOnStorageFailure.Checked = _recorder.ServiceConfiguration.ShutdownOnStorageFailure;
                // The previous selection must be read before Rows.Clear, because clearing loses
                // it. It is found again by Id once the rows are rebuilt.
                RecordingStorage prevStorage = GetSelectedStorage();
                dataGridViewStorages.Rows.Clear();
                foreach (RecordingStorage storage in RecordingServer.RecordingStorages)
                {
                    // Each row holds the storage name, the number of devices using it and the
                    // default flag, with the storage Id in Tag. Tag is the only link the other
                    // handlers use to get from a row back to its RecordingStorage.
                    int deviceCount = storage.GetDevicesUsingStorage().Length;
                    int idx = dataGridViewStorages.Rows.Add(storage.Name, deviceCount, storage.IsDefault);
                    dataGridViewStorages.Rows[idx].Tag = storage.Id;
                    // The default row's checkbox is read-only, so the default can only move by
                    // checking another row (see CurrentCellDirtyStateChanged).
                    if (storage.IsDefault)
                        dataGridViewStorages.Rows[idx].Cells[2].ReadOnly = true;
                }

                //Refresh detal pane for archives
                if (dataGridViewStorages.Rows.Count > 0)
                {
                    // If the previously selected storage no longer exists,
                    // SelectRecordingStorageRow finds no row and selects nothing.
                    if (prevStorage != null)
                        SelectRecordingStorageRow(prevStorage.Id);
                    else
                        dataGridViewStorages.Rows[0].Selected = true;
                }

                // _loading must be cleared before this call, because
                // RefreshArchiveConfigurationDetails returns immediately while it is set.
                _loading = false;
                RefreshArchiveConfigurationDetails();

                if (RecorderHasDataForOtherDevices())
                    panelRecorderHasDataForOtherDevices.Visible = true;
                else
                    panelRecorderHasDataForOtherDevices.Visible = false;

                UpdateControls();
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// True when the server's query returns at least one device; RefreshData uses it to show or
        /// hide the warning panel.
        /// </summary>
        private bool RecorderHasDataForOtherDevices()
        {
            return RecordingServer.QueryOtherDevicesWithMediaOnRecorder().Count() > 0;
        }

        /// <summary>
        /// Disabling also clears the details pane and the grid so no stale rows stay visible.
        /// Enabling does not refill them; RefreshData does that.
        /// </summary>
        private void EnableControl(bool enable)
        {
            Enabled = enable;

            if (!enable)
            {
                storageConfigurationDetails.ClearContent();
                dataGridViewStorages.Rows.Clear();
            }
        }

        /// <summary>
        /// Loads the single selected storage into the details control, passing !isInFailover for
        /// both options. An empty selection clears the pane, and errors are reported rather than
        /// thrown.
        /// </summary>
        private void RefreshArchiveConfigurationDetails()
        {
            if (_loading)
                return;

            //Check if there is a selected row - else clear container
            if (dataGridViewStorages.SelectedRows.Count == 0)
            {
                storageConfigurationDetails.ClearContent();
                return;
            }

            try
            {
                RecordingStorage recordingStorage = GetSelectedStorage();
                storageConfigurationDetails.LoadContent(recordingStorage, !isInFailover, !isInFailover);
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// Update all controls on the page
        /// </summary>
        private void UpdateControls()
        {
            // Returns while _loading is set; RefreshData calls it once after loading ends.
            if (_loading)
                return;

            // In failover, the checkbox and all five storage and archive buttons are disabled. The
            // selection-based checks below are skipped.
            if (isInFailover)
            {
                cboxShutdownOnStorageFailure.Enabled = false;
                addStorageButton.Enabled = false;
                deleteStorageButton.Enabled = false;
                addArchiveButton.Enabled = false;
                editArchiveButton.Enabled = false;
                deleteArchiveButton.Enabled = false;
                return;
            }
            else
            {
                cboxShutdownOnStorageFailure.Enabled = true;
                addStorageButton.Enabled = true;
                deleteStorageButton.Enabled = true;
                addArchiveButton.Enabled = true;
                editArchiveButton.Enabled = true;
                deleteArchiveButton.Enabled = true;
            }

            //Check recording storages
            RecordingStorage recordingStorage = GetSelectedStorage();
            if (recordingStorage != null)
            {
                // The device-usage cell text is compared with "0", so this flag is true only when
                // no device uses the storage. Delete is enabled only for a non-default storage
                // with a count of 0; a default storage with 0 devices, or a non-default one with
                // 3, stays disabled.
                bool storageSelectedIsUsedByAnyDevice = dataGridViewStorages.SelectedRows[0].Cells[1].Value.ToString().Equals("0");
                deleteStorageButton.Enabled = !recordingStorage.IsDefault && storageSelectedIsUsedByAnyDevice;
                addArchiveButton.Enabled = dataGridViewStorages.Rows.Count > 0;
            }
            else
            {
                deleteStorageButton.Enabled = false;
                addArchiveButton.Enabled = false;
            }

            //Check archives
            if (storageConfigurationDetails.SelectedItem != null)
            {
                editArchiveButton.Enabled = dataGridViewStorages.Rows.Count > 0;

                bool selectedItemIsATimeLane = storageConfigurationDetails.SelectedItem is ArchiveStorage;
                bool selectedItemIsTheEndOfTheTimeLane = recordingStorage.ArchiveStorages.Count == storageConfigurationDetails.SelectedIndex;
                deleteArchiveButton.Enabled = selectedItemIsATimeLane && selectedItemIsTheEndOfTheTimeLane;
                // The tooltip tells the user whether Edit will open the archive settings or the
                // recording storage settings for the selected item.
                if (selectedItemIsATimeLane)
                {
                    editArchiveButton.Appearance.Image = Resources.editarchive_yellow_lightbluepencil16x16;
                    toolTip.SetToolTip(editArchiveButton, UserControlRecorderStorageResources.ToolTipStorageConfigEditArchiveStorage);
                }
                else
                {
                    editArchiveButton.Appearance.Image = Resources.editarchive_yellow_lightbluepencil16x16;
                    toolTip.SetToolTip(editArchiveButton, UserControlRecorderStorageResources.ToolTipStorageConfigEditRecordingStorage);
                }
            }
            else
            {
                editArchiveButton.Enabled = false;
                deleteArchiveButton.Enabled = false;
            }

            //Check current archive and add ability
            if (recordingStorage != null && addArchiveButton.Enabled)
            {
                addArchiveButton.Enabled = CanAddMoreAchives(recordingStorage);
            }
        }

        /// <summary>
        /// Toggling by the user saves at once through SaveChanges. RefreshData sets Checked while
        /// _loading is true, so that programmatic change does not save.
        /// </summary>
        private void cboxShutdownOnStorageFailure_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading == false)
                SaveChanges();
        }

        /// <summary>
        /// Copies the checkbox state into the recorder's service configuration and always reports
        /// success.
        /// </summary>
        public override bool ValidateAndSave()
        {
            _recorder.ServiceConfiguration.ShutdownOnStorageFailure = cboxShutdownOnStorageFailure.Checked;
            return true;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Without the MultiStageVideoStorage license, no archive may be added. If the limit
        /// parameter parses as an integer, the current archive count must be below it: with a limit
        /// of 2, two archives give false and one gives true. A missing or non-numeric parameter
        /// makes TryParse fail, so no limit applies.
        /// </summary>
        private static bool CanAddMoreAchives(RecordingStorage rs)
        {
            //Check licensing
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("MultiStageVideoStorage"))
            {
                return false;
            }
            //Check multiple stages limit

            bool multiStagesLimitReached = false;
            int multiStagesVideoLimit;
            if (int.TryParse(StaticApp.App.FeatureManager.GetFeatureParameterValue("MultiStageVideoStorage", "MultiStageVideoStorageLimit"), out multiStagesVideoLimit))
            {
                multiStagesLimitReached = rs.ArchiveStorages.Count >= multiStagesVideoLimit;
            }

            return !multiStagesLimitReached;
        }

        /// <summary>
        /// Get selected database
        /// </summary>
        /// <returns>Selected database or null, if nothing is selected</returns>
        private RecordingStorage GetSelectedStorage()
        {
            // The grid allows single-row selection only, so SelectedRows[0] is the whole
            // selection. A VmoException from the lookup is shown and null is returned, so callers
            // treat a failed lookup like no selection.
            RecordingStorage recordingStorage = null;
            try
            {
                if (dataGridViewStorages.SelectedRows.Count > 0)
                {
                    Guid rsId = (Guid)dataGridViewStorages.SelectedRows[0].Tag;
                    recordingStorage = RecordingServer.RecordingStorages[rsId];
                }
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
            return recordingStorage;
        }

        private void SelectRecordingStorageRow(Guid recordingStorageId)
        {
            // Rows are matched by the Guid in Tag. SingleOrDefault throws if two rows share an Id,
            // which holds because each row's Tag is a distinct storage Id. An off-screen row is
            // scrolled into view after it is selected.
            DataGridViewRow row = dataGridViewStorages.Rows.Cast<DataGridViewRow>().SingleOrDefault(r => ((Guid)r.Tag).Equals(recordingStorageId));
            if (row != null)
            {
                row.Selected = true;
                if (!row.Displayed)
                    dataGridViewStorages.FirstDisplayedScrollingRowIndex = row.Index;
            }
        }

        #endregion Private methods

        /// <summary>
        /// Fixed help topic for this tab.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "Recorder_Storage";
            }
        }

        #region database and archive button event handlers

        private void AddStorageButton_Click(object sender, EventArgs e)
        {
            try
            {
                // In Add mode the dialog receives the current server. After OK, the grid is
                // rebuilt and the new storage is selected by the Id the dialog exposes.
                using (var dsd = new DialogRecordingStorageSettings())
                {
                    dsd.Mode = DialogMode.Add;
                    dsd.RecordingServer = RecordingServer;
                    if (dsd.ShowDialog() == DialogResult.OK)
                    {
                        RefreshData();
                        SelectRecordingStorageRow(dsd.RecordingStorage.Id);
                    }
                }
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// The guards run in order: device lookup, devices still assigned, storage usage readable,
        /// evidence locks, then confirmations. Any failure or "No" answer returns before Delete is
        /// called.
        /// </summary>
        private void DeleteStorageButton_Click(object sender, EventArgs e)
        {
            RecordingStorage recordingStorage = GetSelectedStorage();
            if (recordingStorage == null)
            {
                //Nothing is selected
                return;
            }

            Device[] devices;
            try
            {
                devices = recordingStorage.GetDevicesUsingStorage();
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteStorageLoadDeviceUsageError,
                    ex,
                    this);
                return;
            }

            // Deletion is refused outright while any device uses the storage, even though
            // UpdateControls normally disables the button in that case.
            if (devices.Length > 0)
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteStorageDevicesAssociated,
                    this);
                return;
            }

            IEnumerable<StorageInformation> storageInformation;
            try
            {
                storageInformation = GetStorageInfo(recordingStorage);
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteStorageLoadStorageUsageError,
                    ex,
                    this);
                return;
            }

            // The information covers the recording storage and each of its archives, so a lock in
            // any one stage blocks deletion.
            if (storageInformation.Any(s => HasEvidenceLockedData(s)))
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteStorageWithEvidenceLocks,
                    this);
                return;
            }

            // deleteData becomes true only when some usage is unknown and the user confirmed. It
            // is then passed to Delete.
            var deleteData = false;
            if (storageInformation.Any(s => HasUnknownInformation(s)))
            {
                string msg = UserControlRecorderStorageResources.MsgBoxDeleteStorageConfirmDeleteDataWithoutInfo;
                if (Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) != DialogResult.Yes)
                    return;
                deleteData = true;
            }

            // Exactly one of two confirmations is shown. If any stage has data, or its table state
            // is unknown, the moved-device message appears; otherwise a plain confirmation naming
            // the storage appears. Both need Yes.
            if (storageInformation.Any(s => HasRecordedData(s)))
            {
                //Storage has recorded data but the device is not assigned to this storage.
                //This is an extra sanity check
                string msg = UserControlRecorderStorageResources.MsgBoxDeleteStorageConfirmDeleteDataForMovedDevice;
                if (Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) != DialogResult.Yes)
                    return;
            }
            else
            {
                string msg = string.Format(CultureInfo.CurrentCulture, UserControlRecorderStorageResources.MsgBoxStorageConfigConfirmDeleteStorage, recordingStorage.Name);
                if (Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) != DialogResult.Yes)
                    return;
            }

            try
            {
                recordingStorage.Delete(deleteData);
                // The server's storage collection is refreshed before RefreshData so the rebuilt
                // grid no longer lists the deleted storage.
                RecordingServer.RecordingStorages.Refresh(true);
                RefreshData();
            }
            catch (VmoException ex)
            {
                // Errors go to ShowExceptionCheck4Rethrow and are rethrown only when it returns
                // true.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
        }

        /// <summary>
        /// The first element is the recording storage's own information, followed by one entry per
        /// archive in ArchiveStorages order; two archives give three entries. VmoExceptions
        /// propagate to DeleteStorageButton_Click, which reports them as a storage-usage load
        /// error.
        /// </summary>
        private static IEnumerable<StorageInformation> GetStorageInfo(RecordingStorage recordingStorage)
        {
            var storageInfo = new List<StorageInformation>();
            StorageInformation info = null;
            try
            {
                info = recordingStorage.GetStorageInformation();
            }
            catch (VmoException)
            {
                throw;
            }

            storageInfo.Add(info);
            foreach (ArchiveStorage ar in recordingStorage.ArchiveStorages)
            {
                info = null;
                try
                {
                    info = ar.GetStorageInformation();
                }
                catch (VmoException)
                {
                    throw;
                }
                storageInfo.Add(info);
            }

            return storageInfo;
        }

        private void AddArchiveButton_Click(object sender, EventArgs e)
        {
            RecordingStorage recordingStorage = GetSelectedStorage();
            if (recordingStorage == null) //Nothing is selected
                return;

            // The same license and stage-limit check as UpdateControls, evaluated again at click
            // time.
            if (!CanAddMoreAchives(recordingStorage))
                return;

            using (var archiveSettings = new DialogArchiveSettings())
            {
                archiveSettings.Mode = DialogMode.Add;
                archiveSettings.RecordingStorage = recordingStorage;

                if (archiveSettings.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        RefreshData();
                    }
                    catch (VmoException ex)
                    {
                        Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                    }
                }
            }
        }

        private void EditStorageItemButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The end-of-lane flag is computed as in UpdateControls and passed as
                // ShowWarningOnReduceRetentionTime. The archive case is tested first. A selected
                // item that is neither an ArchiveStorage nor a RecordingStorage leaves the method
                // without doing anything.
                ArchiveStorage archiveStorage = storageConfigurationDetails.SelectedItem as ArchiveStorage;
                var selectedItemIsTheEndOfTheTimeLane = false;
                RecordingStorage recordingStorage = GetSelectedStorage();
                if (recordingStorage != null)
                    selectedItemIsTheEndOfTheTimeLane = recordingStorage.ArchiveStorages.Count == storageConfigurationDetails.SelectedIndex;

                if (archiveStorage != null)
                {
                    //We are dealing with an archive storage
                    if (CanEditSelectedStorage())
                    {
                        using (var settings = new DialogArchiveSettings())
                        {
                            settings.Mode = DialogMode.Edit;
                            settings.ArchiveStorage = archiveStorage;
                            settings.ShowWarningOnReduceRetentionTime = selectedItemIsTheEndOfTheTimeLane;
                            if (settings.ShowDialog() == DialogResult.OK)
                            {
                                RefreshData();
                            }
                        }
                    }
                    else
                    {
                        // Editing is blocked while a move task targets this archive. The message
                        // is shown, and the page is reloaded so the user sees current state.
                        Common.Controls.Utils.ShowMessageAsInformation(
                            Properties.Forms.DialogEditArchiveSettingsNotAllowedTitle,
                            Properties.Forms.DialogEditArchiveSettingsNotAllowedMessage,
                            this);
                        RefreshData();
                    }

                    return;
                }

                // Same flow as the archive case, but it opens the recording storage dialog and
                // checks for pending storage move tasks.
                RecordingStorage recordingStorageSelected = storageConfigurationDetails.SelectedItem as RecordingStorage;
                if (recordingStorageSelected != null)
                {
                    //We are dealing with a recording storage
                    if (CanEditSelectedStorage())
                    {
                        using (var settings = new DialogRecordingStorageSettings())
                        {
                            settings.Mode = DialogMode.Edit;
                            settings.RecordingStorage = recordingStorageSelected;
                            settings.ShowWarningOnReduceRetentionTime = selectedItemIsTheEndOfTheTimeLane;
                            if (settings.ShowDialog() == DialogResult.OK)
                            {
                                RefreshData();
                            }
                        }
                    }
                    else
                    {
                        Common.Controls.Utils.ShowMessageAsInformation(
                            Forms.DialogEditRecordingSettingsNotAllowedTitle,
                            Forms.DialogEditRecordingSettingsNotAllowedMessage,
                            this);
                        RefreshData();
                    }
                    return;
                }
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// Mirrors DeleteStorageButton_Click for a single archive: parent lookup, device usage,
        /// storage information, evidence locks, confirmations. Any failure or "No" returns before
        /// Delete.
        /// </summary>
        private void DeleteArchiveButton_Click(object sender, EventArgs e)
        {
            ArchiveStorage archiveStorage = storageConfigurationDetails.SelectedItem as ArchiveStorage;
            if (archiveStorage == null)
                return;
            RecordingStorage recordingStorage = null;
            try
            {
                recordingStorage = archiveStorage.RecordingStorage;
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteArchiveLoadStorageError,
                    ex,
                    this);
                return;
            }

            Device[] deviceUsage5daysBack;
            try
            {
                // Device usage is taken from the parent recording storage, because an archive has
                // no device list of its own here.
                deviceUsage5daysBack = recordingStorage.GetDevicesUsingStorage();
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteArchiveLoadDeviceUsageError,
                    ex,
                    this);
                return;
            }

            StorageInformation storageInformation;
            try
            {
                storageInformation = archiveStorage.GetStorageInformation();
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteArchiveLoadStorageUsageError,
                    ex,
                    this);
                return;
            }

            if (HasEvidenceLockedData(storageInformation))
            {
                Common.Controls.Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    UserControlRecorderStorageResources.MsgBoxCannotDeleteArchiveWithEvidenceLocks,
                    this);
                return;
            }

            var deleteData = false;
            if (HasUnknownInformation(storageInformation))
            {
                string msg = UserControlRecorderStorageResources.MsgBoxDeleteArchiveConfirmDeleteDataWithoutInfo;
                if (Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) != DialogResult.Yes)
                    return;
                deleteData = true;
            }

            // The moved-device confirmation is used only when the archive has or may have data
            // while no device uses the parent storage. Otherwise a plain confirmation naming the
            // archive is shown.
            if (HasRecordedData(storageInformation) && deviceUsage5daysBack.Length == 0)
            {
                //Storage has recorded data but is not assigned to a device.
                string msg = UserControlRecorderStorageResources.MsgBoxDeleteArchiveConfirmDeleteDataForMovedDevice;
                if (Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) != DialogResult.Yes)
                    return;
            }
            else
            {
                string msg = string.Format(CultureInfo.CurrentCulture, UserControlRecorderStorageResources.MsgBoxStorageConfigConfirmDeleteArchive, archiveStorage.Name);
                if (Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) != DialogResult.Yes)
                    return;
            }

            try
            {
                archiveStorage.Delete(deleteData);
                // The parent's archive collection is refreshed before RefreshData so the details
                // pane no longer shows the removed stage.
                recordingStorage.ArchiveStorages.Refresh(false);
                RefreshData();
            }
            catch (VmoException ex)
            {
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
        }

        /// <summary>
        /// Reloads the details first, then the buttons, because UpdateControls reads the details
        /// control's selection. Both calls return early while _loading is set.
        /// </summary>
        private void dataGridViewStorages_SelectionChanged(object sender, EventArgs e)
        {
            RefreshArchiveConfigurationDetails();
            UpdateControls();
        }

        /// <summary>
        /// Mouse down and mouse up is used to determine that we acutally clicked
        /// on the cell, not performed a drag or selection
        /// </summary>
        private void dataGridViewStorages_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Set only for a press on a data row (header presses have RowIndex -1) and cleared on
            // release. CellContentClick opens the usage popup only when this flag is set.
            _cellClicked = (e.RowIndex >= 0);
        }

        /// <summary>
        /// Mouse down and mouse up is used to determine that we acutally clicked
        /// on the cell, not performed a drag or selection
        /// </summary>
        private void dataGridViewStorages_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            _cellClicked = false;
        }

        /// <summary>
        /// Set by CellMouseDown and cleared by CellMouseUp; read by CellContentClick.
        /// </summary>
        private bool _cellClicked;

        private void dataGridViewStorages_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Opens the popup only for the device-usage link column. The storage is identified by
            // the Guid in the current row's Tag.
            if (e.ColumnIndex == StorageColumn.DeviceUsage && _cellClicked)
            {
                //Click in the "Used" column - show popup
                ShowDeviceUsageDialog((Guid)dataGridViewStorages.CurrentRow.Tag);
            }
        }

        /// <summary>
        /// Show devices using the storage over the last 5 camera retention days
        /// </summary>
        /// <param name="recordingStorageId">The recordingstorage to find device usage for</param>
        private void ShowDeviceUsageDialog(Guid recordingStorageId)
        {
            // The text has a header line, then one device name per line. The storage is fetched
            // from the repository by Id rather than through the RecordingServer property.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "{0}{1}", Forms.RecorderStorageDevicesOnDatabase, Environment.NewLine);
            try
            {
                RecordingStorage storage = StaticApp.App.VmoClient.Repositories.GetObjectById<RecordingStorage>(recordingStorageId);
                foreach (Device d in storage.GetDevicesUsingStorage())
                    sb.AppendFormat(CultureInfo.CurrentCulture, "{0}{1}", Environment.NewLine, d.Name);
                // The help topic is built from HELP_TOPIC_WIZARD_MODE, giving
                // "DatabaseWizard_Recorder".
                using (DialogMessage dlg = new DialogMessage(sb.ToString(), string.Format(CultureInfo.CurrentCulture, "DatabaseWizard_{0}", HELP_TOPIC_WIZARD_MODE), Forms.DeviceUsagePopupTitle))
                {
                    dlg.ShowDialog();
                }
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        private void dataGridViewStorages_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_loading)
            {
                // Only the name column is handled here; checkbox changes go through
                // CurrentCellDirtyStateChanged.
                if (e.ColumnIndex != 0)
                    return;
                DataGridViewRow row = dataGridViewStorages.Rows[e.RowIndex];
                Guid rsId = (Guid)row.Tag;
                RecordingStorage storage = RecordingServer.RecordingStorages[rsId];
                try
                {
                    object value = row.Cells[StorageColumn.Name].Value;
                    // An empty or unchanged value writes the stored name back into the cell, so
                    // clearing the cell restores the old name and sends no update.
                    if (value == null || string.IsNullOrEmpty(value.ToString()) || value.ToString().Equals(storage.Name))
                    {
                        row.Cells[StorageColumn.Name].Value = storage.Name;
                    }
                    else
                    {
                        storage.Name = value.ToString();
                        storage.Update();
                        // A rename can move the row, so the grid is sorted again by its current
                        // column and direction.
                        if (dataGridViewStorages.SortOrder != SortOrder.None)
                            dataGridViewStorages.Sort(dataGridViewStorages.SortedColumn,
                                                      dataGridViewStorages.SortOrder == SortOrder.Ascending
                                                          ? ListSortDirection.Ascending
                                                          : ListSortDirection.Descending);
                    }
                }
                catch (VmoException ex)
                {
                    if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                        throw;
                    // On a handled error, the pending name change is undone on the object and the
                    // grid is rebuilt from the server.
                    storage.Undo();
                    RefreshData();
                }
            }
        }

        /// <summary>
        /// Handles the default checkbox at edit time. The default row's cell is read-only, so this
        /// path only handles a false cell being checked. The other default row is unchecked and
        /// unlocked, the current cell is locked, SetAsDefault is called, and the former default
        /// storage is refreshed.
        /// </summary>
        private void dataGridViewStorages_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridViewStorages.CurrentCell.ColumnIndex != StorageColumn.Default)
                return;
            if (!(bool)dataGridViewStorages.CurrentCell.Value) //Not possible to uncheck - check instead
            {
                // SingleOrDefault expects at most one other row marked default; more than one
                // would throw. If none is found, nothing is changed.
                DataGridViewRow dgrDefault = dataGridViewStorages.Rows.Cast<DataGridViewRow>().SingleOrDefault(r => ((bool)r.Cells[StorageColumn.Default].Value) && !(r.Index == dataGridViewStorages.CurrentRow.Index));
                if (dgrDefault != null)
                {
                    try
                    {
                        //Set new default
                        dgrDefault.Cells[StorageColumn.Default].Value = false;
                        dgrDefault.Cells[StorageColumn.Default].ReadOnly = false;
                        dataGridViewStorages.CurrentCell.ReadOnly = true;
                        RecordingServer.RecordingStorages[(Guid)dataGridViewStorages.CurrentRow.Tag].SetAsDefault();

                        //Set no more default
                        RecordingServer.RecordingStorages[(Guid)dgrDefault.Tag].Refresh();

                        //Update controls
                        UpdateControls();
                    }
                    catch (VmoException ex)
                    {
                        if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                            throw;
                        // After a handled error, the grid is reloaded so the checkboxes again
                        // match the server's default.
                        RefreshData();
                    }
                }
            }
        }

        #endregion database and archive button event handlers
        #region Static methods

        /// <summary>
        /// A stage counts as evidence-locked only when its information is present and its locked
        /// used space is above zero.
        /// </summary>
        private static bool HasEvidenceLockedData(StorageInformation storageInfo)
        {
            return storageInfo != null && storageInfo.LockedUsedSpace > 0;
        }

        /// <summary>
        /// Missing information, or a UsedSpace of -1, is treated as unknown. Both delete flows then
        /// ask the user to confirm deleting the data.
        /// </summary>
        private static bool HasUnknownInformation(StorageInformation storageInfo)
        {
            //This should not be possible because the recording server must be offline for these cases to occur = prevent any changes
            return storageInfo == null || storageInfo.UsedSpace == -1;
        }

        private static bool HasRecordedData(StorageInformation storageInfo)
        {
            // Unknown is counted as having data, so the stronger confirmation is shown when
            // in doubt.
            return storageInfo != null && (
                    storageInfo.AnyTablesWithData == TableContainsAnyData.ContainsData ||
                    storageInfo.AnyTablesWithData == TableContainsAnyData.Unknown);
        }

        #endregion Static methods

        /// <summary>
        /// A double-click in the details pane acts like the Edit button; it is ignored while
        /// loading.
        /// </summary>
        private void storageConfigurationDetails_StorageItemDoubleClick(object sender, StorageItemEventArgs e)
        {
            if (_loading)
                return;
            EditStorageItemButton_Click(this, new EventArgs());
        }

        private void storageConfigurationDetails_StorageItemSelected(object sender, StorageItemEventArgs e)
        {
            if (_loading)
                return;
            UpdateControls();
        }

        /// <summary>
        /// Reloads the whole page from the server.
        /// </summary>
        private void btnReloadStorageInfo_Click(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Loads the server's async tasks and allows editing only if no MoveArchiveTask targets the
        /// selected archive's Id, or, for a recording storage, no MoveStorageTask targets its Id.
        /// Any other item type leaves canEdit false.
        /// </summary>
        private bool CanEditSelectedStorage()
        {
            bool canEdit = false;
            try
            {
                AsyncTask[] asyncTasks = StaticApp.App.VmoClient.Repositories.GetObjectById<RecordingServer>(_recorder.ID).LoadTasks();
                var archive = storageConfigurationDetails.SelectedItem as ArchiveStorage;
                if (archive != null)
                {
                    canEdit = asyncTasks.Select(task => task as MoveArchiveTask).Where(task => task != null).FirstOrDefault(a => a.ArchiveId.Equals(archive.Id)) == null;
                }

                RecordingStorage recordingStorage = storageConfigurationDetails.SelectedItem as RecordingStorage;
                if (recordingStorage != null)
                {
                    canEdit = asyncTasks.Select(task => task as MoveStorageTask).FirstOrDefault(task => task != null && task.StorageId.Equals(recordingStorage.Id)) == null;
                }
            }
            catch (VmoException)
            {
                throw;
            }
            return canEdit;
        }

        /// <summary>
        /// The query runs again at click time. If it now returns nothing, the must-refresh warning
        /// replaces the list.
        /// </summary>
        private void linkLblShowMovedDevicesWithLocalData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var devicesWithDataOnThisRecorder = RecordingServer.QueryOtherDevicesWithMediaOnRecorder();
            if (devicesWithDataOnThisRecorder.Count() == 0)
            {
                //Data has been removed since the link was visible.                
                Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);                
                return;
            }

            // Builds the same header-plus-names text as the device usage popup, using the
            // moved-devices header and title.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "{0}{1}", Forms.RecorderStorageHasDataForMovedDevices, Environment.NewLine);
            try
            {
                foreach (Device d in devicesWithDataOnThisRecorder)
                    sb.AppendFormat(CultureInfo.CurrentCulture, "{0}{1}", Environment.NewLine, d.Name);
                using (DialogMessage dlg = new DialogMessage(sb.ToString(), string.Format(CultureInfo.CurrentCulture, "DatabaseWizard_{0}", HELP_TOPIC_WIZARD_MODE), Forms.RecordingsForMovedDevicesPopupTitle))
                {
                    dlg.ShowDialog();
                }
            }
            catch (VmoException ex)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which holds the data source and
            // tooltip, before the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRecorderStorage));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn13 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DatabaseId");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn14 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DatabaseName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn15 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DeviceUsage");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn16 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("IsDefault");
            this.grpStorageSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.panelRecorderHasDataForOtherDevices = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRecorderHasDataForOtherDevices = new System.Windows.Forms.Label();
            this.linkLblShowMovedDevicesWithLocalData = new System.Windows.Forms.LinkLabel();
            this.lblRecorderOffline = new System.Windows.Forms.Label();
            this.btnReloadStorageInfo = new System.Windows.Forms.Button();
            this.dataGridViewStorages = new System.Windows.Forms.DataGridView();
            this.ColumnStorageName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDeviceUsage = new System.Windows.Forms.DataGridViewLinkColumn();
            this.ColumnDefault = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.deleteStorageButton = new Infragistics.Win.Misc.UltraButton();
            this.addStorageButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.deleteArchiveButton = new Infragistics.Win.Misc.UltraButton();
            this.editArchiveButton = new Infragistics.Win.Misc.UltraButton();
            this.addArchiveButton = new Infragistics.Win.Misc.UltraButton();
            this.lblFailoverWarning = new System.Windows.Forms.Label();
            this.storageConfigurationDetails = new VideoOS.Administration.Controls.MediaStorage.StorageConfigurationDetailsUserControl();
            this.DataSourceDatabases = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cboxShutdownOnStorageFailure = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grpStorageSettings)).BeginInit();
            this.grpStorageSettings.SuspendLayout();
            this.panelRecorderHasDataForOtherDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStorages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceDatabases)).BeginInit();
            this.SuspendLayout();
            // 
            // grpStorageSettings
            // 
            resources.ApplyResources(this.grpStorageSettings, "grpStorageSettings");
            this.grpStorageSettings.ContentPadding.Left = 5;
            this.grpStorageSettings.Controls.Add(this.cboxShutdownOnStorageFailure);
            this.grpStorageSettings.Controls.Add(this.panelRecorderHasDataForOtherDevices);
            this.grpStorageSettings.Controls.Add(this.lblRecorderOffline);
            this.grpStorageSettings.Controls.Add(this.btnReloadStorageInfo);
            this.grpStorageSettings.Controls.Add(this.dataGridViewStorages);
            this.grpStorageSettings.Controls.Add(this.deleteStorageButton);
            this.grpStorageSettings.Controls.Add(this.addStorageButton);
            this.grpStorageSettings.Controls.Add(this.ultraLabel1);
            this.grpStorageSettings.Controls.Add(this.deleteArchiveButton);
            this.grpStorageSettings.Controls.Add(this.editArchiveButton);
            this.grpStorageSettings.Controls.Add(this.addArchiveButton);
            this.grpStorageSettings.Controls.Add(this.lblFailoverWarning);
            this.grpStorageSettings.Controls.Add(this.storageConfigurationDetails);
            this.grpStorageSettings.Name = "grpStorageSettings";
            // 
            // panelRecorderHasDataForOtherDevices
            // 
            resources.ApplyResources(this.panelRecorderHasDataForOtherDevices, "panelRecorderHasDataForOtherDevices");
            this.panelRecorderHasDataForOtherDevices.Controls.Add(this.lblRecorderHasDataForOtherDevices);
            this.panelRecorderHasDataForOtherDevices.Controls.Add(this.linkLblShowMovedDevicesWithLocalData);
            this.panelRecorderHasDataForOtherDevices.Name = "panelRecorderHasDataForOtherDevices";
            // 
            // lblRecorderHasDataForOtherDevices
            // 
            resources.ApplyResources(this.lblRecorderHasDataForOtherDevices, "lblRecorderHasDataForOtherDevices");
            this.lblRecorderHasDataForOtherDevices.ForeColor = System.Drawing.Color.Red;
            this.lblRecorderHasDataForOtherDevices.Name = "lblRecorderHasDataForOtherDevices";
            // 
            // linkLblShowMovedDevicesWithLocalData
            // 
            resources.ApplyResources(this.linkLblShowMovedDevicesWithLocalData, "linkLblShowMovedDevicesWithLocalData");
            this.linkLblShowMovedDevicesWithLocalData.Name = "linkLblShowMovedDevicesWithLocalData";
            this.linkLblShowMovedDevicesWithLocalData.TabStop = true;
            this.linkLblShowMovedDevicesWithLocalData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblShowMovedDevicesWithLocalData_LinkClicked);
            // 
            // lblRecorderOffline
            // 
            resources.ApplyResources(this.lblRecorderOffline, "lblRecorderOffline");
            this.lblRecorderOffline.ForeColor = System.Drawing.Color.Red;
            this.lblRecorderOffline.Name = "lblRecorderOffline";
            // 
            // btnReloadStorageInfo
            // 
            resources.ApplyResources(this.btnReloadStorageInfo, "btnReloadStorageInfo");
            this.btnReloadStorageInfo.Image = global::VideoOS.Administration.AddIn.Properties.Resources.refresharrows_2_16x16;
            this.btnReloadStorageInfo.Name = "btnReloadStorageInfo";
            this.btnReloadStorageInfo.UseVisualStyleBackColor = true;
            this.btnReloadStorageInfo.Click += new System.EventHandler(this.btnReloadStorageInfo_Click);
            // 
            // dataGridViewStorages
            // 
            this.dataGridViewStorages.AllowUserToAddRows = false;
            this.dataGridViewStorages.AllowUserToDeleteRows = false;
            this.dataGridViewStorages.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewStorages, "dataGridViewStorages");
            this.dataGridViewStorages.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dataGridViewStorages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnStorageName,
            this.ColumnDeviceUsage,
            this.ColumnDefault});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DeepSkyBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewStorages.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewStorages.MultiSelect = false;
            this.dataGridViewStorages.Name = "dataGridViewStorages";
            this.dataGridViewStorages.RowHeadersVisible = false;
            this.dataGridViewStorages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewStorages.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewStorages_CellContentClick);
            this.dataGridViewStorages.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewStorages_CellMouseDown);
            this.dataGridViewStorages.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewStorages_CellMouseUp);
            this.dataGridViewStorages.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewStorages_CurrentCellDirtyStateChanged);
            this.dataGridViewStorages.SelectionChanged += new System.EventHandler(this.dataGridViewStorages_SelectionChanged);
            // 
            // ColumnStorageName
            // 
            this.ColumnStorageName.FillWeight = 70F;
            resources.ApplyResources(this.ColumnStorageName, "ColumnStorageName");
            this.ColumnStorageName.Name = "ColumnStorageName";
            // 
            // ColumnDeviceUsage
            // 
            this.ColumnDeviceUsage.ActiveLinkColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnDeviceUsage.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColumnDeviceUsage.FillWeight = 20F;
            resources.ApplyResources(this.ColumnDeviceUsage, "ColumnDeviceUsage");
            this.ColumnDeviceUsage.LinkColor = System.Drawing.Color.Black;
            this.ColumnDeviceUsage.Name = "ColumnDeviceUsage";
            this.ColumnDeviceUsage.ReadOnly = true;
            this.ColumnDeviceUsage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnDeviceUsage.TrackVisitedState = false;
            this.ColumnDeviceUsage.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // ColumnDefault
            // 
            this.ColumnDefault.FillWeight = 10F;
            resources.ApplyResources(this.ColumnDefault, "ColumnDefault");
            this.ColumnDefault.Name = "ColumnDefault";
            this.ColumnDefault.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // deleteStorageButton
            // 
            appearance2.Image = global::VideoOS.Administration.AddIn.Properties.Resources.delete_storage_16;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.deleteStorageButton.Appearance = appearance2;
            resources.ApplyResources(this.deleteStorageButton, "deleteStorageButton");
            this.deleteStorageButton.Name = "deleteStorageButton";
            this.deleteStorageButton.Click += new System.EventHandler(this.DeleteStorageButton_Click);
            // 
            // addStorageButton
            // 
            appearance1.Image = global::VideoOS.Administration.AddIn.Properties.Resources.add_storage;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.addStorageButton.Appearance = appearance1;
            resources.ApplyResources(this.addStorageButton, "addStorageButton");
            this.addStorageButton.Name = "addStorageButton";
            this.addStorageButton.Click += new System.EventHandler(this.AddStorageButton_Click);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // deleteArchiveButton
            // 
            resources.ApplyResources(this.deleteArchiveButton, "deleteArchiveButton");
            appearance5.Image = global::VideoOS.Administration.AddIn.Properties.Resources.delete_archive_yellow_16x16;
            appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.deleteArchiveButton.Appearance = appearance5;
            this.deleteArchiveButton.Name = "deleteArchiveButton";
            this.deleteArchiveButton.Click += new System.EventHandler(this.DeleteArchiveButton_Click);
            // 
            // editArchiveButton
            // 
            resources.ApplyResources(this.editArchiveButton, "editArchiveButton");
            appearance4.Image = global::VideoOS.Administration.AddIn.Properties.Resources.editarchive_yellow_lightbluepencil16x16;
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            this.editArchiveButton.Appearance = appearance4;
            this.editArchiveButton.Name = "editArchiveButton";
            this.editArchiveButton.Click += new System.EventHandler(this.EditStorageItemButton_Click);
            // 
            // addArchiveButton
            // 
            resources.ApplyResources(this.addArchiveButton, "addArchiveButton");
            appearance3.Image = global::VideoOS.Administration.AddIn.Properties.Resources.add_archive_yellow_16;
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.addArchiveButton.Appearance = appearance3;
            this.addArchiveButton.Name = "addArchiveButton";
            this.addArchiveButton.Click += new System.EventHandler(this.AddArchiveButton_Click);
            // 
            // lblFailoverWarning
            // 
            resources.ApplyResources(this.lblFailoverWarning, "lblFailoverWarning");
            this.lblFailoverWarning.ForeColor = System.Drawing.Color.Red;
            this.lblFailoverWarning.Name = "lblFailoverWarning";
            // 
            // storageConfigurationDetails
            // 
            resources.ApplyResources(this.storageConfigurationDetails, "storageConfigurationDetails");
            this.storageConfigurationDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.storageConfigurationDetails.Name = "storageConfigurationDetails";
            // 
            // DataSourceDatabases
            // 
            ultraDataColumn13.DataType = typeof(System.Guid);
            ultraDataColumn14.DefaultValue = "";
            ultraDataColumn14.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn15.DataType = typeof(int);
            ultraDataColumn15.DefaultValue = 0;
            ultraDataColumn15.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn16.DataType = typeof(bool);
            ultraDataColumn16.DefaultValue = false;
            ultraDataColumn16.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            this.DataSourceDatabases.Band.Columns.AddRange(new object[] {
            ultraDataColumn13,
            ultraDataColumn14,
            ultraDataColumn15,
            ultraDataColumn16});
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.FillWeight = 70F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // cboxShutdownOnStorageFailure
            // 
            resources.ApplyResources(this.cboxShutdownOnStorageFailure, "cboxShutdownOnStorageFailure");
            this.cboxShutdownOnStorageFailure.Name = "cboxShutdownOnStorageFailure";
            this.cboxShutdownOnStorageFailure.UseVisualStyleBackColor = true;
            this.cboxShutdownOnStorageFailure.CheckedChanged += new System.EventHandler(this.cboxShutdownOnStorageFailure_CheckedChanged);
            // 
            // UserControlRecorderStorage
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpStorageSettings);
            this.Name = "UserControlRecorderStorage";
            this.Load += new System.EventHandler(this.UserControlRecorderStorage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grpStorageSettings)).EndInit();
            this.grpStorageSettings.ResumeLayout(false);
            this.grpStorageSettings.PerformLayout();
            this.panelRecorderHasDataForOtherDevices.ResumeLayout(false);
            this.panelRecorderHasDataForOtherDevices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStorages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceDatabases)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        /// <summary>
        /// Created and given its columns in InitializeComponent.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource DataSourceDatabases;

        private Infragistics.Win.Misc.UltraGroupBox grpStorageSettings;

        #region Component variables and properties

        // Needed by designer
        private IContainer components;

        /// <summary>
        /// Returned by the ID property.
        /// </summary>
        private const string id = "RecorderStorage";

        /// <summary>
        /// Set by AcceptControls; every server and configuration lookup on this page depends on it.
        /// </summary>
        private VideoOS.Common.Integration.Configuration.Recorder _recorder;
        /// <summary>
        /// Set to "Recorder" in the constructor and formatted into the popup help topics.
        /// </summary>
        private string HELP_TOPIC_WIZARD_MODE;

        /// <summary>
        /// True while RefreshData rebuilds the checkbox and grid. Handlers check it to skip saves,
        /// renames, detail loads and button updates.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Set by RefreshData from the live recorder status. It disables the editing buttons and is
        /// passed to the details control as negated options.
        /// </summary>
        private bool isInFailover;
        private Label lblFailoverWarning;
        private StorageConfigurationDetailsUserControl storageConfigurationDetails;
        private UltraButton deleteArchiveButton;
        private UltraButton editArchiveButton;
        private UltraButton addArchiveButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton deleteStorageButton;
        private Infragistics.Win.Misc.UltraButton addStorageButton;
        private DataGridView dataGridViewStorages;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private Button btnReloadStorageInfo;
        #endregion Component variables and properties
        private Label lblRecorderOffline;
        private DataGridViewTextBoxColumn ColumnStorageName;
        private DataGridViewLinkColumn ColumnDeviceUsage;
        private DataGridViewCheckBoxColumn ColumnDefault;
        private ToolTip toolTip;
        private Label lblRecorderHasDataForOtherDevices;
        private LinkLabel linkLblShowMovedDevicesWithLocalData;
        private FlowLayoutPanel panelRecorderHasDataForOtherDevices;
        private CheckBox cboxShutdownOnStorageFailure;
    }
}
