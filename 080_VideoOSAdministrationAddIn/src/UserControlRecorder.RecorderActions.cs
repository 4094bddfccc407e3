using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using VideoOS.Administration.WpfControls;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.AddIn.RecorderAddIn;
using VideoOS.Administration.AddIn.RecorderAddIn.MoveHardware;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls.Wizards.MoveHardware;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// User control used to display the recorder and all its resources.
    /// </summary>
    public partial class UserControlRecorder : FrameworkUserControl
    {
        #region Replace Hardware
        private bool HandleActionReplaceHardware()
        {
            // This reads the first selected node before the count check below. The permission
            // check therefore runs before SaveChangesOk, and a refused operator returns before any
            // pending change is saved.
            UltraTreeNode utn = recorderTreeAndFilter.Tree.SelectedNodes[0];

            // The object is select in recorderTreeAndFilter.Tree.  If its type is HardwareInfoTree, then
            // it is a configured piece of hardware selected by the user.  Note that there could also
            // be an UninstalledHardwareIfoTree nodes as well.
            IPHardware selectedHardware = ((utn.Tag as HardwareInfoTree)?.Hardware);

            //Validate the selected hardware is eligible for this action
            if (selectedHardware != null)
            {
                if (!StaticApp.App.HasHardwarePermission("GENERIC_WRITE", selectedHardware.ID.ToString()))
                {
                    VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                        AddInResources.MsgBoxAccountMissingPermissions, this);

                    Client.App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);

                    return false;
                }
            }

            //given that we might do server changes, we need to save any pending changes
            if (!SaveChangesOk())
            {
                return false;
            }

            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
            {
                return false;
            }

            if (selectedHardware == null)
            {
                return false;
            }

            RecordingServer recordingServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[selectedHardware.Recorder.ID];

            if (recordingServer == null)
            {
                return false;
            }

            HardwareDriver[] drivers = recordingServer.GetActiveHardwareDrivers();

            if (drivers == null || drivers.Length == 0)
            {
                return false;
            }

            // With no live stream, the recorder status checks are skipped and the wizard opens.
            if (StaticApp.App.LiveStream != null)
            {
                // Check if the recording server is upgrading or idle
                RecorderStatusInfo recorderServerStatus = StaticApp.App.LiveStream.GetRecorderStatus(selectedHardware.IDRecorder);

                if (recorderServerStatus == null)
                {
                    return false;
                }

                // The status must equal Idle exactly. Any other value, including Idle combined
                // with other flags, refuses the action.
                if (!recorderServerStatus.Status.Equals(RecorderStatuses.None))
                {
                    return false;
                }

                if (recorderServerStatus.ConnectionStatus != RecorderConnectionStatus.Connected && !recorderServerStatus.Status.HasFlag(RecorderStatuses.Offline))
                {
                    return false;
                }
            }

            HardwareInfoTree selectedTreeItem = utn.Tag as HardwareInfoTree;

            if (selectedTreeItem == null)
            {
                return false;
            }

            // A missing setting returns null and leaves HttpsEnabled and HttpsPort at their
            // parameter defaults. An empty string still sets HttpsEnabled to false.
            string httpsEnabled = selectedTreeItem.Hardware.Settings.Get("hardware", httpsEnabledSettingName);

            using (DialogReplaceHardwareWizard dialog = new DialogReplaceHardwareWizard())
            {
                ReplaceHardwareParameters parameters = new ReplaceHardwareParameters();

                parameters.RecorderId = selectedHardware.Recorder.ID;
                parameters.RecorderName = selectedHardware.Recorder.Name;
                parameters.ServerManager = StaticApp.App.ServerCommandResponse;
                parameters.HardwareDrivers = drivers;
                parameters.OldSelectedDriverId = selectedHardware.IDHardwareDriver;
                parameters.OldSelectedDriverNumber = selectedHardware.DriverNumber;
                parameters.OldIPHardware = selectedHardware;

                if (httpsEnabled != null)
                {
                    // The comparison ignores case, and any value other than "Yes" means disabled.
                    parameters.HttpsEnabled = string.Equals(httpsEnabled, "Yes", StringComparison.OrdinalIgnoreCase);
                    parameters.HttpsPort = selectedTreeItem.Hardware.Settings.Get("hardware", httpsPortSettingName);
                }

                dialog.Parameters = parameters;

                // The hardware and recorder IDs are stored only on OK. Cancelling leaves the
                // stored selection as it was.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Replacing device, so no devices should be selected
                    _selectedDeviceID = Guid.Empty;
                    _selectedHardwareID = selectedHardware.ID;
                    _selectedRecorderID = selectedHardware.IDRecorder;

                    return true;
                }
            }

            return false;
        }
        #endregion
        #region Update Hardware Utilizing Upgrade Device
        /// <summary>
        /// This builds the same parameters as the replace action. Eligibility here is decided by
        /// ReplaceHardwareTools.CanDisplayUpdateHardwareWizard instead of a permission check and a
        /// recorder status check.
        /// </summary>
        private bool HandleActionUpdateHardware()
        {
            //given that we might do server changes, we need to save any pending changes
            if (!SaveChangesOk())
            {
                return false;
            }

            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
            {
                return false;
            }

            UltraTreeNode utn = recorderTreeAndFilter.Tree.SelectedNodes[0];

            IPHardware selectedHardware = null;
            bool isIcpOrDrarivel = false;
            string httpsPort = string.Empty;
            bool httpsEnabled = false;

            if (utn.Tag is HardwareInfoTree)
            {
                selectedHardware = ((HardwareInfoTree)utn.Tag).Hardware;
                isIcpOrDrarivel = ((HardwareInfoTree)utn.Tag).Hardware.IsIcpOrDrarivelDriver;

                string httpsEnabledString = ((HardwareInfoTree)utn.Tag).Hardware.Settings.Get("hardware", httpsEnabledSettingName);

                // A missing or empty setting keeps httpsEnabled false and httpsPort empty.
                if (!string.IsNullOrEmpty(httpsEnabledString))
                {
                    httpsEnabled = string.Compare(httpsEnabledString, "Yes", StringComparison.OrdinalIgnoreCase) == 0;
                    httpsPort = ((HardwareInfoTree)utn.Tag).Hardware.Settings.Get("hardware", httpsPortSettingName);
                }
            }
            else
            {
                return false;
            }

            RecordingServer recordingServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[selectedHardware.Recorder.ID];

            if (recordingServer == null)
            {
                return false;
            }

            // The driver array is not checked here. A null or empty result goes straight to
            // CanDisplayUpdateHardwareWizard.
            HardwareDriver[] drivers = recordingServer.GetActiveHardwareDrivers();

            if (ReplaceHardwareTools.CanDisplayUpdateHardwareWizard(selectedHardware, drivers, this))
            {
                using (DialogUpdateHardwareWizard dialog = new DialogUpdateHardwareWizard(isIcpOrDrarivel))
                {
                    ReplaceHardwareParameters parameters = new ReplaceHardwareParameters();

                    parameters.RecorderId = selectedHardware.Recorder.ID;
                    parameters.RecorderName = selectedHardware.Recorder.Name;
                    parameters.ServerManager = StaticApp.App.ServerCommandResponse;
                    parameters.HardwareDrivers = drivers;
                    parameters.OldSelectedDriverId = selectedHardware.IDHardwareDriver;
                    parameters.OldSelectedDriverNumber = selectedHardware.DriverNumber;
                    parameters.OldIPHardware = selectedHardware;

                    // HttpsPort is passed only when HTTPS is enabled.
                    if (httpsEnabled)
                    {
                        parameters.HttpsEnabled = true;
                        parameters.HttpsPort = httpsPort;
                    }

                    dialog.Parameters = parameters;

                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // Replacing device, so no devices should be selected
                        _selectedDeviceID = Guid.Empty;
                        _selectedHardwareID = selectedHardware.ID;
                        _selectedRecorderID = selectedHardware.IDRecorder;

                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
        private void HandleActionRemoveAll()
        {
            //given that we might do server changes, we need to save any pending changes
            if (!SaveChangesOk())
            {
                return;
            }

            // Precondition: the first selected node carries a RecorderInfoTree tag. The direct
            // cast throws for any other tag.
            Recorder recorder = ((RecorderInfoTree)recorderTreeAndFilter.Tree.SelectedNodes[0].Tag).Recorder;



            string confirmationMsg = string.Format(CultureInfo.CurrentCulture,
                AddInResources.MsgBoxRemoveAllHardware, recorder.Name);

            // Button2 is the default, so pressing Enter answers No.
            if (DialogResult.Yes == VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, confirmationMsg, MessageBoxDefaultButton.Button2, this))
                try
                {
                    Cursor = Cursors.WaitCursor;

                    recorderTreeAndFilter.Tree.SelectNode(recorder.ID);  // just make sure parent node is selected whereever focus has been

                    List<Guid> ids = new List<Guid>();

                    foreach (IPHardware hardware in recorder.Hardware)
                    {
                        ids.Add(hardware.ID);
                    }

                    // The preview is stopped before the hardware it may show is deleted.
                    StopCurrentPreview();
                    // A single call deletes every hardware ID, with the recorder ID passed
                    // alongside. On failure, the local model, tree and stored selection stay
                    // untouched, and the recorder node is still reselected.
                    if (StaticApp.App.ServerConfigurationManager.ExecuteDeleteConfigurationItem(ids.ToArray(),
                        Common.Integration.Configuration.ConfigurationManager.HardwareDataTable.ToString(),
                        new Guid[] { recorder.ID }))
                    {
                        // Dynamic loading is switched off around the local clear and
                        // AcceptChanges, then switched back on. HandleActionRemoveRecorder uses
                        // the same off, change, accept, on order.
                        StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = false;
                        recorder.Hardware.Clear();
                        StaticApp.App.ServerConfigurationManager.ConfigurationManager.AcceptChanges();
                        StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = true;

                        // BeginUpdate and EndUpdate batch the node removal into one repaint.
                        recorderTreeAndFilter.Tree.BeginUpdate();
                        recorderTreeAndFilter.Tree.RemoveChildNodesByKey(recorder.ID);
                        recorderTreeAndFilter.Tree.EndUpdate();

                        // The recorder has no hardware left, so nothing stored can be reselected.
                        _selectedDeviceID = Guid.Empty;
                        _selectedHardwareID = Guid.Empty;
                        _selectedRecorderID = Guid.Empty;
                    }

                    recorderTreeAndFilter.Tree.SelectNode(recorder.ID);  // just make sure parent node is selected whereever focus has been
                }
                finally
                {
                    // The cursor is restored even if the delete throws.
                    Cursor = Cursors.Default;
                }
        }

        /// <summary>
        /// This sets Enabled on the selected device or hardware to the checked state of the
        /// ActionEnabled button. Other tag types change nothing, but the save still runs.
        /// </summary>
        private void HandleActionEnable()
        {
            if (recorderTreeAndFilter.Tree.SelectedNodes.Count > 0)
            {
                if (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag is DeviceInfoTree)
                {
                    ((recorderTreeAndFilter.Tree.SelectedNodes[0].Tag) as DeviceInfoTree).Device.Enabled = ((ToolbarsManager.Tools["ActionEnabled"]) as StateButtonTool).Checked;
                }
                else if (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag is HardwareInfoTree)
                {
                    ((recorderTreeAndFilter.Tree.SelectedNodes[0].Tag) as HardwareInfoTree).Hardware.Enabled = ((ToolbarsManager.Tools["ActionEnabled"]) as StateButtonTool).Checked;
                }
                // The preview, icons and selection are refreshed only when the save succeeds.
                if (SaveChanges(false))
                {
                    StopCurrentPreview();
                    recorderTreeAndFilter.Tree.UpdateIconsOnNodeAndBelow(recorderTreeAndFilter.Tree.SelectedNodes[0]);
                    recorderTreeAndFilter.Tree.ReselectCurrentSelection();
                }
            }
        }

        private void HandleActionRemoveRecorder()
        {
            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
            {
                return;
            }

            Recorder configurationItem = (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag as RecorderInfoTree)?.Recorder;

            if (configurationItem == null)
            {
                return;
            }

            // This confirmation comes before saving pending changes, so answering No leaves them
            // unsaved. ValidateCanDeleteRecorder then asks again, with a more specific question
            // when needed.
            if (DialogResult.Yes != VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxConfirmRemoveRecorderServer, configurationItem.Name),
                this))
            {
                return;
            }

            //given that we might do server changes, we need to save any pending changes
            if (!SaveChangesOk())
            {
                return;
            }


            bool deleteEvidenceLocks;
            MarkedData[] markedDataItems;
            if (!ValidateCanDeleteRecorder(configurationItem.ID, out deleteEvidenceLocks, out markedDataItems))
            {
                return;
            }



            using (new Common.Controls.WaitCursor())
            {
                StopCurrentPreview();

                List<Guid> deleteDeviceIDs = new List<Guid>();

                // The recorder's devices: its hardware's (device rows hold only their hardware's id).
                foreach (IPHardware hardware in configurationItem.Hardware)
                {
                    foreach (VideoOS.Common.Integration.Configuration.Device device in hardware.Devices)
                        deleteDeviceIDs.Add(device.ID);
                }

                // Each item is either deleted outright (no device IDs) or updated. The first
                // VmoException shows an error and abandons the removal. Items handled before it
                // stay changed, and the recorder is not deleted.
                foreach (MarkedData markedData in markedDataItems)
                {
                    try
                    {
                        if (markedData.DeviceIds == null || markedData.DeviceIds.Length == 0)
                        {
                            //This will delete all of the MarkedData.
                            markedData.Delete();
                        }
                        else
                        {
                            //This will delete the marked data for the devices, leaving other devices behind, in situations where one or more devices have been previously moved.
                            markedData.Update();
                        }
                    }
                    catch (VmoException ex)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                        return;
                    }
                }

                // deleteEvidenceLocks is true only when the operator accepted the evidence lock
                // warning in ValidateCanDeleteRecorder.
                if (StaticApp.App.ServerConfigurationManager.ExecuteDeleteConfigurationItem(new Guid[] { configurationItem.ID },
                    Common.Integration.Configuration.ConfigurationManager.RecordersDataTable.ToString(),
                    deleteEvidenceLocks))
                {
                    //need to clear Recorders node.
                    recorderTreeAndFilter.Tree.SelectRootNode();
                    // All tree nodes are dropped after the root is selected, because the removed
                    // recorder's nodes cannot be reused.
                    recorderTreeAndFilter.Tree.Nodes.Clear();


                    // Dynamic loading is off while the recorder is dropped from the offline
                    // configuration and the changes are accepted, as in HandleActionRemoveAll.
                    StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = false;
                    App.ServerManager.OfflineConfigurationManager.Recorders.Remove(configurationItem.ID);
                    StaticApp.App.ServerConfigurationManager.ConfigurationManager.AcceptChanges();
                    StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = true;

                    // Replacing device, so no devices should be selected
                    _selectedDeviceID = Guid.Empty;
                    _selectedHardwareID = Guid.Empty;
                    _selectedRecorderID = Guid.Empty;


                    //clear out properties view - so we are sure that no references remain to the removed recording server
                    OnNavigate(this, new NavigateFrameworkUserControlEventArgs(NavigateFrameworkUserControlEventArgs.NavigationAction.NavigateBack, ""));
                }
                else
                {
                    // Remove failed - we are going to give the user an opportunity to try again, so we will re-select the recorder
                    // Re-selection is not strictly necessary for permission checks since we re-check on each server command
                    // However, this serves to refresh the memory with any needed changes that the user made to the permissions
                    _selectedDeviceID = Guid.Empty;
                    _selectedHardwareID = Guid.Empty;
                    // The recorder ID is kept so the recorder is reselected for another attempt.
                    _selectedRecorderID = configurationItem.ID;
                    recorderTreeAndFilter.Tree.SelectNode(configurationItem.ID);
                }
            }
        }

        /// <summary>
        /// Validate the recording server that the recorder configuration item is about to be removed.
        /// </summary>
        /// <remarks>
        /// Check for evidence locks, recording data and offline hardware associated with the recording server.
        /// </remarks>
        /// <param name="recorderId"></param>
        /// <param name="userAcceptedToDeleteEvidenceLockedData"></param>
        /// <param name="markedDataItems"></param>
        /// <returns>Returns true if the recording server can be removed else false.</returns>
        private bool ValidateCanDeleteRecorder(Guid recorderId, out bool userAcceptedToDeleteEvidenceLockedData, out MarkedData[] markedDataItems)
        {
            // The plain confirmation is shown only if none of the specific warnings below was
            // shown and accepted. Several warnings can be shown in turn, and a No to any of them
            // cancels.
            var showPlainDeleteConfirmation = true;
            userAcceptedToDeleteEvidenceLockedData = false;
            // markedDataItems stays null on the early exits. Any path that returns true has passed
            // through HasPossibleMarkedData, so on a true return the array is always set.
            markedDataItems = null;

            using (var client = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                //Check the recording server for evidence locks and media recordings.
                RecordingServer recordingServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[recorderId];
                if (recordingServer == null)
                {
                    VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);
                    return false;
                }

                IEnumerable<StorageInformation> storages;
                try
                {
                    // Storage information is fetched before any question is asked, so a failure
                    // here aborts before the operator confirms anything.
                    storages = GetStorageInfo(recordingServer);
                }
                catch (VmoException ex)
                {
                    VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, 
                        RecordingServerResources.MsgBoxRemoveRecorderFailLoadStorageUsageInfo, ex, this);
                    return false;
                }

                bool hasPossibleMarkedData;
                try
                {
                    hasPossibleMarkedData = HasPossibleMarkedData(recordingServer, out markedDataItems);
                }
                catch (VmoException ex)
                {
                    VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                    return false;
                }

                // Marked data blocks removal while the recorder is connected. A null status counts
                // as not connected, so removal is offered only for an unreachable recorder, and
                // only after an explicit Yes.
                if (hasPossibleMarkedData)
                {
                    var recorderServerStatus = _liveStream.GetRecorderStatus(recorderId);

                    if (recorderServerStatus != null && recorderServerStatus.ConnectionStatus == RecorderConnectionStatus.Connected)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                            RecordingServerResources.MsgBoxRemoveRecorderErrorHasEvidenceLocks, this);
                        return false;
                    }

                    if (VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, 
                        RecordingServerResources.MsgBoxConfirmRemoveRecorderWithEvidenceLocks, this) != DialogResult.Yes)
                    {
                        return false; // user cancelled
                    }

                    userAcceptedToDeleteEvidenceLockedData = true;
                    showPlainDeleteConfirmation = false; // User is already informed and has accepted to delete evidence locks
                }

                if (storages.Any(s => HasUnknownInformation(s)))
                {
                    if (VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                        RecordingServerResources.MsgBoxConfirmRemoveRecorderWithUnknownInfo, this) != DialogResult.Yes)
                    {
                        return false; // user cancelled
                    }
                    
                    showPlainDeleteConfirmation = false; // User is already informed and has accepted to delete unknown data/evidence locks
                }

                // Recorded data alone raises no extra question. Only recorded data combined with
                // other devices whose media lives on this recorder asks about moved device
                // recordings.
                if (storages.Any(s => HasRecordedData(s)))
                {
                    bool hasOtherDevicesWithMediaOnRecorder;
                    try
                    {
                        hasOtherDevicesWithMediaOnRecorder = HasOtherDevicesWithMediaOnRecorder(recordingServer);
                    }
                    catch (VmoException ex)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                            RecordingServerResources.MsgBoxRemoveRecorderFailQueryOtherDevicesWithMediaOnRecorder, ex, this);

                        return false;
                    }

                    if (hasOtherDevicesWithMediaOnRecorder)
                    {
                        if (VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                            RecordingServerResources.MsgBoxConfirmRemoveRecorderWithMovedDeviceRecordings, this) != DialogResult.Yes)
                        {
                            return false; // user cancelled
                        }
                        
                        showPlainDeleteConfirmation = false; // User is already informed and has accepted to delete media recordings
                    }
                }

                if (showPlainDeleteConfirmation)
                {
                    // If we don't have any of the above messages to show with a confirmation, user should still confirm the deletion.
                    if (VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, 
                        RecordingServerResources.MsgBoxConfirmRemoveRecorder, this) != DialogResult.Yes)
                    {
                        return false; // user cancelled
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Query if the recording server has other devices (formerly belonged to other recording server) with data on the current hardware.
        /// </summary>
        /// <param name="recordingServer"></param>
        /// <returns>True if any remaining devices refer to media database on current recording server.</returns>
        /// <exception cref="VmoException" />
        private static bool HasOtherDevicesWithMediaOnRecorder(RecordingServer recordingServer)
        {
            try
            {
                // VmoException propagates to ValidateCanDeleteRecorder, which reports it.
                return recordingServer.QueryOtherDevicesWithMediaOnRecorder().Any();
            }
            catch (VmoException)
            {
                throw;
            }
        }

        /// <summary>
        /// Queries masterserver to determine if there can be data on this recorder, either evidence locked data, or data moved for some devices.
        /// </summary>
        /// <param name="recordingServer"></param>
        /// <param name="markedDataItems"></param>
        /// <returns>Returns true if there can be evidence locks else false.</returns>
        private static bool HasPossibleMarkedData(RecordingServer recordingServer, out MarkedData[] markedDataItems)
        {
            markedDataItems = recordingServer.QueryMarkedData();
            // The moved-devices query runs only when QueryMarkedData returns an empty array. A
            // true result can therefore come with an empty array, in which case the caller's
            // delete loop does nothing.
            return markedDataItems.Any() || recordingServer.HasMediaForMovedDevicesWithEvidenceLocks();
        }


        /// <summary>
        /// Determines if storage information can be UNKNOWN.
        /// </summary>
        /// <param name="storageInfo"></param>
        /// <returns>Returns true if status is UNKNOWN else false.</returns>
        private static bool HasUnknownInformation(StorageInformation storageInfo)
        {
            // A null entry or a UsedSpace of -1 counts as unknown. Any such storage triggers the
            // unknown-information question.
            return storageInfo == null || storageInfo.UsedSpace == -1;
        }

        private static bool HasRecordedData(StorageInformation storageInfo)
        {
            // A null entry counts as no data. Only ContainsData counts as recorded data.
            return storageInfo != null
                && storageInfo.AnyTablesWithData == TableContainsAnyData.ContainsData;
        }

        /// <summary>
        /// Gets storage information about the recording server.
        /// </summary>
        /// <param name="recordingServer"></param>
        /// <returns></returns>
        /// <exception cref="VmoException" />
        private static IEnumerable<StorageInformation> GetStorageInfo(RecordingServer recordingServer)
        {
            // Entries are ordered as each recording storage followed by its archive storages. Two
            // recording storages with one archive each give four entries, and any of them may be
            // null. A VmoException discards the partial list.
            List<StorageInformation> result = new List<StorageInformation>();

            try
            {
                foreach (var recordingStorage in recordingServer.RecordingStorages)
                {
                    var storageInfo = recordingStorage.GetStorageInformation();
                    result.Add(storageInfo);

                    //Get archiving
                    foreach (var archiveStorage in recordingStorage.ArchiveStorages)
                    {
                        storageInfo = archiveStorage.GetStorageInformation();
                        result.Add(storageInfo);
                    }
                }
            }
            catch (VmoException)
            {
                throw;
            }
            return result;
        }

        #region "MoveHardware & "Move Devices" Invokers

        /// <summary>
        ///   Validate all the necessary states, on both client and server, and prepare the target recording server
        ///    for the wizard, before launching the move hardware wizard with the parameters in the current movehardwarehandler.
        /// </summary>
        /// <returns>Indicating that the wizard has finished or has been aborted.</returns>
        private bool HandleActionMoveHardware()
        {
            //given that we might do server changes, we need to save any pending changes
            if (!SaveChangesOk())
            {
                return false;
            }

            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
            {
                return false;
            }
            // need to know if we are moving a device or the entire Hardware
            var utn = recorderTreeAndFilter.Tree.SelectedNodes[0];
            var recorderInfoTree = utn.Tag as RecorderInfoTree;
            var hardwareInfoTree = utn.Tag as HardwareInfoTree;
            // For a hardware node, the recorder comes from its parent node.
            if (recorderInfoTree == null && hardwareInfoTree != null)
            {
                recorderInfoTree = utn.Parent.Tag as RecorderInfoTree;
            }
            if (recorderInfoTree == null)
            {
                return false;
            }

            var recorderAvailable = false;
            var recorderStatus = _liveStream.GetRecorderStatus(recorderInfoTree.Recorder.ID);
            // recorderAvailable becomes true only when the recorder is not connected and the
            // operator answers Yes. A connected recorder leaves it false.
            if (recorderStatus == null || recorderStatus.ConnectionStatus != RecorderConnectionStatus.Connected)
            {
                if (VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, 
                    Forms.MsgBoxMoveHardwareRecorderNotAvailable, MessageBoxIcon.Warning, this) != DialogResult.Yes)
                {
                    return false;
                }
                recorderAvailable = true;
            }

            // The copied connection's client is disposed once RunWizard returns.
            using (var client = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                // Guid.Empty means a recorder node was selected and no particular hardware is
                // meant.
                var hardwareId = hardwareInfoTree != null ? hardwareInfoTree.Hardware.ID : Guid.Empty;

                var moveHandler = new MoveHandler(client, recorderInfoTree.Recorder.ID, hardwareId, recorderAvailable);
                IEnumerable<ObjectDetails> extraDevice = null;

                // The Devices to Move can only be chosen for one hardware! Therefore we expect one hardware item to be selected, when we are trying to move devices.
                if (hardwareInfoTree != null)
                {
                    extraDevice = new[]{ new ObjectDetails(hardwareInfoTree.Hardware.ID,
                        hardwareInfoTree.Hardware.Name,
                        hardwareInfoTree.Hardware.Description)
                    };
                }

                // The stored selection is cleared before the wizard runs, whatever its outcome.
                _selectedDeviceID = Guid.Empty;
                _selectedHardwareID = Guid.Empty;
                _selectedRecorderID = Guid.Empty;

                return WizardHelper.RunWizard(this, moveHandler, extraDevice);
            }
        }


        /// <summary>
        ///   Validate the recording server for the upcoming wizard.
        /// </summary>
        /// <param name = "recordingServerId">ID for the recording being subject to the move hardware operation.</param>
        /// <returns>True if the recording server is found and is available, otherwise false.</returns>
        public bool ValidateRecordingServerAvailable(Guid recordingServerId)
        {
            // A null status counts as unavailable.
            var recorderServerStatus = _liveStream.GetRecorderStatus(recordingServerId);

            if (recorderServerStatus == null || recorderServerStatus.ConnectionStatus != RecorderConnectionStatus.Connected)
            {
                VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    Forms.MsgBoxRecordingServerUnavailable, this);
                
                return false;
            }
            return true;
        }

        #endregion

        #region Needed by RecorderTreeAndFilter

        private void treeRecorder_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            // The action menu is refreshed first, so its items match the current selection when
            // the popup opens.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup("Action", new Point(e.Point.X, e.Point.Y)); 
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // A hidden control processes no toolbar shortcuts.
            if (Visible == false)
            {
                e.Cancel = true;
                return;
            }

            // does toolbarsManager shortcuts overrules the tree shortcut behavior
            if (recorderTreeAndFilter.Tree.Focused == false)
            {
                // Del and F2 act through the toolbar only while the tree has focus. Elsewhere they
                // are cancelled.
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                    e.Cancel = true;
            }
        }

        #endregion
    }
}
