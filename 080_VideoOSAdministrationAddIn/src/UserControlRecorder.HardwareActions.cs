/*
 * Handles the hardware actions started from the recorder tree: detecting and adding hardware with
 * a wizard, editing one hardware item, changing hardware passwords, updating firmware and removing
 * hardware. Each handler reads the Tag of the selected tree node to find a RecorderInfoTree or
 * HardwareInfoTree, checks permissions and pending edits through SaveChangesOk, and then opens a
 * dialog or wizard. Detection loads per-user wizard selections from XML files in the local
 * settings folder, matches the saved driver list against the drivers active on the recording
 * server, and writes the selections back after the dialog closes. Edit, password and firmware
 * actions each use their own VmoClient, built on a copy of the application's server connection and
 * disposed when the action ends.
 */
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.AddIn.Properties;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using System.Runtime.InteropServices;
using Infragistics.Win;
using System.Globalization;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Administration.AddIn.RecorderAddIn.EditHardware;
using VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword;
using VideoOS.Administration.AddIn.RecorderAddIn.FirmwareUpdate;
using HostedHardware = VideoOS.Common.Integration.Configuration.HostedHardware;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRecorder : FrameworkUserControl
    {
        #region HardwareDetection

        /// <summary>
        /// Runs the express hardware detection wizard for the recorder selected in the tree and
        /// adds each hardware item the wizard returns, using the recorder's default storage.
        /// </summary>
        private void HandleActionHardwareDetection()
        {
            // SelectedNodes[0] is read without checking the count first, so this assumes at least
            // one node is selected.
            var treeNode = recorderTreeAndFilter.Tree.SelectedNodes[0];

            // The recorder is null when the selected node is not a recorder node, and the method
            // then returns at the null check below without showing a message.
            var recorder = ((treeNode.Tag as RecorderInfoTree) != null ? (treeNode.Tag as RecorderInfoTree).Recorder : null);
            // The ADMIN_HARDWARE permission is checked only when a recorder was found.
            if (recorder != null)
                if (!StaticApp.App.HasRecorderPermission("ADMIN_HARDWARE", recorder.ID.ToString()))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                    App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                    return;
                }
            if (recorder == null)
                return;
            // A false result from SaveChangesOk cancels the action before any server call is made.
            if (!SaveChangesOk())
                return;

            if (!ValidateRecordingServerAvailable(recorder.ID))
                return;

            // The lookup can return null when the local view no longer matches the server, so the
            // user is told to refresh instead.
            var vmoRecordingServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[recorder.ID];
            if (vmoRecordingServer == null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);
                return;
            }

            // The wizard has nothing to scan with if no drivers are active, so an empty or null
            // result stops here with an error.
            HardwareDriver[] hardwareDrivers = vmoRecordingServer.GetActiveHardwareDrivers();
            if (hardwareDrivers == null || hardwareDrivers.Length == 0)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxNoDriversOnRecordingServer, this);
                return;
            }
            // The dialog is created before the try block so the finally block disposes it on every
            // path, including the early return when no default storage exists.
            var dlg = new DialogHardwareDetectionWizard();
            try
            {
                string credentialOldFile = System.IO.Path.Combine(AdminSettings.LocalUserSettingsFolder, "HardwareDetectionWizard_Credentials.xml");
                string credentialNewFile = System.IO.Path.Combine(AdminSettings.LocalUserSettingsFolder, "HardwareDetectionWizard_Credentials_Encrypted.xml");
                bool oldCredentialFileExists = System.IO.File.Exists(credentialOldFile);
                // Migration runs only when the encrypted file is missing and the old file exists.
                // Conversion is skipped when only FIPS algorithms are allowed, and a
                // CryptographicException is ignored, yet the old file is deleted in every one of
                // these cases.
                if (!System.IO.File.Exists(credentialNewFile) && oldCredentialFileExists)
                {
                    try
                    {                        
                        if (CryptoConfig.AllowOnlyFipsAlgorithms == false)
                        { 
                            //if FIPS mode is enabled we can't do this
                            CredentialSelections.ConvertCredentials(credentialNewFile, credentialOldFile);
                        }
                    }
                    catch (CryptographicException) //if the file doesn't exist or can't be converted, fallback on the old one
                    {
                    }
                    System.IO.File.Delete(credentialOldFile); //don't need the old file anymore
                }
                CredentialSelections credentialSelections = CredentialSelections.LoadXmlEncrypted(credentialNewFile);
                string deviceGroupFile = System.IO.Path.Combine(AdminSettings.LocalUserSettingsFolder, "HardwareDetectionWizard_DeviceGroups.xml");
                var deviceGroupSelections = DeviceGroupSelections.LoadXml(deviceGroupFile);

                string driverFile = System.IO.Path.Combine(AdminSettings.LocalUserSettingsFolder, "HardwareDetectionWizard_Drivers.xml");
                var driverSelections = VideoOS.Common.Integration.DeviceDiscovery.DriverSelections.LoadXml(driverFile);
                // An empty saved driver list is replaced by a new list built from all active
                // drivers; otherwise the saved list is merged in place with the active drivers so
                // earlier choices carry over.
                if (driverSelections.Items.Count == 0)
                    driverSelections = LoadAllDrivers(hardwareDrivers);
                else 
                    LoadSelectedDrivers(driverSelections, hardwareDrivers);

                // GroupDrivers only changes the items and their order; it does not replace the
                // list object it receives by ref.
                GroupDrivers(ref driverSelections);

                string addressIntervalFile = System.IO.Path.Combine(AdminSettings.LocalUserSettingsFolder, "HardwareDetectionWizard_AddressIntervals.xml");
                // Saved address intervals are loaded together with the scan ranges of the
                // recorder's active service.
                var addressIntervalSelections = VideoOS.Common.Integration.DeviceDiscovery.AddressIntervalSelections.LoadXml(addressIntervalFile, recorder.ActiveService.ScanRanges);
                dlg.Initialize(recorder.ID,
                               StaticApp.App.ServerCommandResponse,
                               StaticApp.App.ServerConfigurationManager,
                               App.Logger,
                               HardwareDetectionWizardMode.Express,
                               credentialSelections,
                               driverSelections,
                               addressIntervalSelections,
                               deviceGroupSelections,
                               AdminConfig.GetAutoDetectMaxAddHardwareItems,
                               AdminConfig.HardwareDetectionWizard.SetupInfoCollectMaxThreads,
                               new HostingConfigurationProvider(),
                               StaticApp.App.ImageList);


                // Hardware is added only when the wizard ends with OK, but the selections below
                // are saved whatever the dialog result.
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {

                    try
                    {
                        Guid storageID = Guid.Empty;
                        // The first storage marked as default receives all new hardware; without
                        // one nothing is added and the user is asked to refresh.
                        var storage = vmoRecordingServer.RecordingStorages.Cast<RecordingStorage>().FirstOrDefault(rs => rs.IsDefault);
                        if (storage == null)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxHardwareDetectionNoDefaultDatabase + "\n" + AddInResources.MsgBoxMustRefresh, this);
                            return;
                        }

                        storageID = storage.Id;

                        // When the wizard returns no hardware, nothing is saved and the tree is
                        // not refreshed.
                        if (dlg.HardwareSetupInfoManager.HardwareToAdd.Count > 0)
                        {
                            foreach (VideoOS.Common.Integration.HardwareSetup.HardwareSetupSettings info in dlg.HardwareSetupInfoManager.HardwareToAdd)
                            {
                                recorder.AddNewHardware(info, storageID);
                            }

                            // SaveChanges(false) commits the added hardware; only on success is
                            // the filter cleared and the plugin refreshed for this recorder so the
                            // new items appear.
                            if (SaveChanges(false))
                            {
                                this.recorderTreeAndFilter.ClearFilter();
                                RefreshPlugin(true, recorder.ID);
                            }
                        }
                    }
                    finally
                    {
                        // The default cursor is restored even if adding or saving throws.
                        this.Cursor = Cursors.Default;
                    }
                }

                // Each save catches SaveXmlException on its own, so a failure to write one file
                // does not stop the others or the dialog disposal.
                try
                {
                    dlg.CredentialSelections.SaveXmlEncrypted(credentialNewFile);
                }
                catch (SaveXmlException)
                {
                }
                // Driver and address interval files are written only when their lists have items,
                // so an empty list leaves the earlier file as it was; credentials and device
                // groups are always written.
                if (dlg.DriverSelections.Items.Count > 0)
                {
                    try
                    {
                        dlg.DriverSelections.SaveXml(driverFile);
                    }
                    catch (SaveXmlException)
                    {
                    }
                }
                if (dlg.AddressIntervalSelections.Items.Count > 0)
                {
                    try
                    {
                        dlg.AddressIntervalSelections.SaveXml(addressIntervalFile);
                    }
                    catch (SaveXmlException)
                    {
                    }
                }
                try
                {
                    dlg.DeviceGroupSelections.SaveXml(deviceGroupFile);
                }
                catch (SaveXmlException)
                {
                }

            }
            finally
            {
                dlg.Dispose();
            }

        }
        /// <summary>
        /// Updates a saved driver list to match the drivers active on the server: new drivers are
        /// added, known ones refreshed, and saved entries with no active driver removed.
        /// </summary>
        private static void LoadSelectedDrivers(VideoOS.Common.Integration.DeviceDiscovery.DriverSelections drivers, HardwareDriver[] hwDrivers)
        {
            // The copy starts with all saved entries; every entry matched to an active driver is
            // taken out of it, so what is left has no active driver. Example: saved 1, 2, 3 and
            // active 2, 3, 4 adds 4, updates 2 and 3, and removes 1.
            var list = new List<VideoOS.Common.Integration.DeviceDiscovery.DriverSelection>(drivers.Items);
            foreach (var hwDriver in hwDrivers)
            {
                // Entries are matched by driver number, and the first match is used.
                var driver = drivers.Items.FirstOrDefault(drv => drv.Number == hwDriver.DriverNumber);
                if (driver == null)
                {
                    // A driver not in the saved list is added with the server's name, group and
                    // use count and is visible unless it is a VPS driver; its fifth flag is false
                    // here, while LoadAllDrivers passes true.
                    drivers.Items.Add(hwDriver.DriverNumber, hwDriver.Name, hwDriver.GroupName, hwDriver.UseCount, false, !VideoOS.Common.Integration.DriverNumbering.IsVpsDriver(hwDriver.DriverNumber), true);
                    continue;
                }
                driver.Name = hwDriver.Name;
                driver.GroupName = hwDriver.GroupName;
                driver.UseCount = hwDriver.UseCount;
                // Visibility is worked out again on each load, so VPS drivers stay hidden even if
                // they were saved as visible.
                driver.Visible = !VideoOS.Common.Integration.DriverNumbering.IsVpsDriver(hwDriver.DriverNumber);
                driver.NewDriver = false;
                list.Remove(driver);
            }

            foreach (var driver in list)
                drivers.Items.Remove(driver);

        }

        /// <summary>
        /// Builds a driver list from the active drivers alone, used when no saved selection exists;
        /// VPS drivers are added hidden.
        /// </summary>
        private static VideoOS.Common.Integration.DeviceDiscovery.DriverSelections LoadAllDrivers(HardwareDriver[] hwDrivers)
        {
            var result = new VideoOS.Common.Integration.DeviceDiscovery.DriverSelections();
            foreach(var driver in hwDrivers)
                result.Items.Add(driver.DriverNumber, driver.Name, driver.GroupName, driver.UseCount, true, !VideoOS.Common.Integration.DriverNumbering.IsVpsDriver(driver.DriverNumber), true);
            return result;
        }

        /// <summary>
        /// Works out a display group for each driver and extends a full selection in a group to the
        /// drivers newly added to it, then sorts the list.
        /// </summary>
        private static void GroupDrivers(ref VideoOS.Common.Integration.DeviceDiscovery.DriverSelections drivers)
        {
            // A group name is kept only when more than one driver shares it or it equals the
            // company name; other drivers get an empty resolved name. Example: group A with three
            // drivers keeps A, group B with one driver gets an empty name, and a single driver in
            // the company group keeps that name.
            var groupedGroupName = drivers.Items.GroupBy(drv => drv.GroupName);
            foreach (var drvGroup in groupedGroupName)
            {
                string resolvedGroupName = string.Empty;
                if (!string.IsNullOrEmpty(drvGroup.Key))
                {
                    if (drvGroup.Count() > 1 || drvGroup.Key.Equals(VideoOS.Common.Integration.OemResources.Instance.App.CompanyName, StringComparison.Ordinal))
                        resolvedGroupName = drvGroup.Key;
                }

                foreach (var drv in drvGroup)
                {
                    drv.ResolvedGroupName = resolvedGroupName;
                }
            }

            // The second pass groups by resolved name, so drivers from single-driver groups are
            // judged together in the empty-name group.
            var groupedResolvedGroupName = drivers.Items.GroupBy(drv => drv.ResolvedGroupName);

            foreach (var resolvedGroup in groupedResolvedGroupName)
            {
                var nonNewDrivers = resolvedGroup.Where(drv => !drv.NewDriver);
                // A group with only new drivers is left as it is, because there is no earlier
                // choice to follow.
                if (nonNewDrivers.Count() > 0)
                {
                    // New drivers are selected only when every non-new driver in the group is
                    // selected. Example: old drivers 1 and 2 selected and new driver 3 unselected
                    // gives 3 selected; if 2 were unselected, 3 would stay unselected.
                    if (nonNewDrivers.All(drv => drv.Selected))
                    {
                        foreach (var drv in resolvedGroup.Where(drv => drv.NewDriver))
                            drv.Selected = true;
                    }
                }
            }

            drivers.Sort();
        }

        #endregion
        #region EditHardware

        /// <summary>
        /// Opens the edit dialog for the one selected hardware node and saves name, address and
        /// login changes through a callback that the dialog calls.
        /// </summary>
        private void HandleActionEditHardware()
        {
            if (!SaveChangesOk())
                return;

            // The action works only with exactly one selected node.
            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
                return;

            var treeNode = recorderTreeAndFilter.Tree.SelectedNodes[0];
            var info = treeNode.Tag as HardwareInfoTree;
            var hardwareParentInfo = treeNode.Parent.Tag as RecorderInfoTree;

            if (info == null)
                return;

            // Both the dialog and the separate VmoClient are disposed when the dialog closes.
            using (var dlg = new DialogEditHardware())
            using (var managementServer = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                // Hardware with hosted hardware is shown read-only, and the SaveChanges callback
                // below also checks this flag before changing anything.
                dlg.AllowEdit = !info.Hardware.HasHostedHardware;
                dlg.HardwareName = info.Hardware.Name;
                dlg.HardwareId = info.Hardware.ID;
                dlg.RecorderId = hardwareParentInfo?.Recorder.ID ?? Guid.Empty;
                dlg.IsIcpOrDrarivelDriver = info.Hardware.IsIcpOrDrarivelDriver;
                dlg.VmoClient = managementServer;
                // When the helper gives no limit, the minimum falls back to 1 and the maximum to
                // 64.
                ChangeHardwarePasswordHelper.GetMinMaxPasswordLength(info.Hardware, out var min, out var max);

                dlg.MinPasswordLength = min ?? 1;
                dlg.MaxPasswordLength = max ?? 64;
                dlg.PasswordRequirements = ChangeHardwarePasswordHelper.GetPasswordRequirements(info.Hardware);

                // Get https settings from hardware
                var httpsEnabledValue = info.Hardware.Settings.Get("hardware", httpsEnabledSettingName);
                // HTTPS fields are set only when the setting exists; the value counts as enabled
                // only for "Yes" in any letter case.
                if (httpsEnabledValue != null)
                {
                    dlg.IsHttpsEnabled = string.Compare(httpsEnabledValue, "Yes", StringComparison.OrdinalIgnoreCase) == 0;
                    dlg.HttpsPort = info.Hardware.Settings.Get("hardware", httpsPortSettingName);
                }

                // Get if hardware supports user handeling and network settings settings management
                var userHandelingSupported = info.Hardware.Settings.Get("hardware", "UserHandlingSupported");
                // A missing setting counts as not supported, so the device is editable only when
                // both settings exist and equal "Yes" in any letter case.
                var userHandelinggvalue = (userHandelingSupported != null ? (string.Compare(userHandelingSupported, "Yes", StringComparison.OrdinalIgnoreCase) == 0) : false);
                var networkSettingsManagementSupported = info.Hardware.Settings.Get("hardware", "NetworkSettingsManagementSupported");
                var networkSettingsManagementvalue = (networkSettingsManagementSupported != null ? (string.Compare(networkSettingsManagementSupported, "Yes", StringComparison.OrdinalIgnoreCase) == 0) : false);
                dlg.IsDeviceEditable = userHandelinggvalue && networkSettingsManagementvalue;

                // Check if feature ChangePassword is licensed               
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("DevicePasswordManagement"))
                    dlg.IsChangePasswordFeatureLicensed = true;

                // Stored passwords can be shown only with the VIEW_HARDWARE_PASSWORDS permission
                // for this hardware.
                if (StaticApp.App.HasHardwarePermission("VIEW_HARDWARE_PASSWORDS", info.Hardware.ID.ToString()))
                    dlg.HasViewPasswordPermission = true;

                // For hosted hardware, the address and credentials come from its hosting server,
                // found through a read-only configuration manager, not from the hardware record.
                if (info.Hardware.HasHostedHardware)
                {
                    using (var configurationManager = new ReadOnlyConfigurationManager(new HostingDataLoader()))
                    {
                        HostedHardware hostedHardware = configurationManager.FindHostedHardwareById(info.Hardware.HostedHardwareId);
                        dlg.Address = new Uri(hostedHardware.HostingServer.InternalAddress);
                        dlg.CurrentUser.UserName = hostedHardware.HostingServer.UserName;
                        dlg.CurrentUser.UserPassword = hostedHardware.HostingServer.Password;
                    }
                }
                else
                {
                    dlg.Address = info.Hardware.Uri;
                    dlg.CurrentUser.UserName = info.Hardware.LoginID;
                    dlg.CurrentUser.UserPassword = info.Hardware.Password;
                }

                // The dialog can ask for the hardware data to be reloaded from the server.
                dlg.ReloadChanges = () => info.Hardware.Refresh();
                // A null argument leaves that field unchanged. The callback returns true only when
                // editing is allowed and SaveChanges succeeds, after which the node text is
                // updated, the node selected again and the tree re-sorted, since a new name can
                // change the order.
                dlg.SaveChanges = (hardwareName, address, userName, password) =>
                {
                    Refresh();
                    if (dlg.AllowEdit)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;
                            if (hardwareName != null)
                                info.Hardware.Name = hardwareName;
                            if (address != null)
                                info.Hardware.Uri = address;
                            if (userName != null)
                                info.Hardware.LoginID = userName;
                            if (password != null)
                                info.Hardware.Password = password;

                            if (SaveChanges(false))
                            {
                                recorderTreeAndFilter.Tree.UpdateNodeText(info.Hardware.ID, info.Hardware.Name);
                                this.recorderTreeAndFilter.Tree.SelectNode(info.Hardware.ID);
                                this.recorderTreeAndFilter.Tree.RefreshSort();
                                return true;
                            }
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                    return false;
                };

                // The dialog is shown modally without an owner window.
                dlg.ShowDialog();
            }
        }
        #endregion
        #region ChangeHardwarePassword

        /// <summary>
        /// Starts the change-password wizard for a selected recorder or hardware node and returns
        /// the wizard's result, or false when nothing suitable is selected or pending edits are not
        /// resolved.
        /// </summary>
        private bool HandleActionChangeHardwarePassword()
        {
            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
                return false;

            if (!SaveChangesOk())
                return false;

            var treeNode = recorderTreeAndFilter.Tree.SelectedNodes[0];
            var recorderInformationNode = treeNode?.Tag as RecorderInfoTree;
            var hardwareInformationNode = treeNode?.Tag as HardwareInfoTree;

            // For a hardware node, the recorder is taken from the parent node.
            if (recorderInformationNode == null && hardwareInformationNode != null)
            {
                recorderInformationNode = treeNode?.Parent?.Tag as RecorderInfoTree;
            }

            if (recorderInformationNode == null)
                return false;

            using (var managementServer = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                // For a recorder node the hardware ID is Guid.Empty and no hardware set is passed,
                // so the wizard gets only the recorder.
                Guid hardwareId = hardwareInformationNode != null ? hardwareInformationNode.Hardware.ID : Guid.Empty;
                Guid recorderId = recorderInformationNode != null ? recorderInformationNode.Recorder.ID : Guid.Empty;

                var handler = new ChangeHardwarePasswordHandler(managementServer, ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager, hardwareId, recorderId, StaticApp.App.LiveStream);
                var passwordGenHelper = new PasswordGenerator();
                IEnumerable<VideoOS.Common.Integration.Configuration.IPHardware> setOfHardwares = null;

                if (hardwareInformationNode != null)
                {
                    setOfHardwares = new[] { hardwareInformationNode.Hardware };
                }

                // The stored selection IDs are cleared before the wizard runs.
                _selectedDeviceID = Guid.Empty;
                _selectedHardwareID = Guid.Empty;
                _selectedRecorderID = Guid.Empty;

                return handler.RunWizard(this, passwordGenHelper, setOfHardwares);
            }
        }

        #endregion

        #region UpdateFirmware

        /// <summary>
        /// Starts the firmware update wizard for one selected hardware node whose parent is a
        /// recorder, and returns the wizard's result.
        /// </summary>
        private bool HandleActionUpdateFirmware()
        {
            if (recorderTreeAndFilter.Tree.SelectedNodes.Count != 1)
            {
                return false;
            }

            var node = recorderTreeAndFilter.Tree.SelectedNodes[0];
            var hardwareNode = (node)?.Tag as HardwareInfoTree;
            var hardware = hardwareNode?.Hardware;
            var recorderInfo = node?.Parent?.Tag as RecorderInfoTree;

            if ((hardwareNode == null) || (hardware == null) || (recorderInfo == null))
            {
                return false;
            }

            // GENERIC_WRITE permission on the hardware is checked before pending edits are
            // handled, so a user without it sees the error without being asked about unsaved
            // changes.
            if (!StaticApp.App.HasHardwarePermission("GENERIC_WRITE", hardware.ID.ToString()))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                return false;
            }

            if (!SaveChangesOk())
                return false;

            Guid hardwareId = hardwareNode.Hardware.ID;
            Guid recorderId = recorderInfo?.Recorder.ID ?? Guid.Empty;

            using (var managementServer = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                var handler = new FirmwareUpdateHandler(managementServer, this, ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager, 
                                                        hardwareId, recorderId, StaticApp.App.LiveStream);

                // The wizard always gets exactly the one selected hardware item.
                IEnumerable<VideoOS.Common.Integration.Configuration.IPHardware> setOfHardwares = new[] { hardwareNode.Hardware };

                _selectedDeviceID = Guid.Empty;
                _selectedHardwareID = Guid.Empty;
                _selectedRecorderID = Guid.Empty;

                return handler.RunWizard(this, setOfHardwares);
            }

        }

        #endregion

        /// <summary>
        /// Removes the first selected hardware node after the user confirms, deleting it on the
        /// server and then from the local configuration and the tree.
        /// </summary>
        private void HandleActionRemoveHardware()
        {
            if (!SaveChangesOk())
                return;

            if (recorderTreeAndFilter.Tree.SelectedNodes.Count > 0)
            {
                var info = recorderTreeAndFilter.Tree.SelectedNodes[0].Tag as HardwareInfoTree;
                if (info != null)
                {
                    var hw = info.Hardware;
                    string question = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxRemoveHardware, hw.Name);
                    // The confirmation defaults to the second button, so pressing Enter does not
                    // remove the hardware.
                    if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, question, MessageBoxDefaultButton.Button2, this))
                    {
                        Guid recorderId = hw.IDRecorder;
                        Guid hardwareId = hw.ID;

                        // The current preview is stopped before deletion.
                        StopCurrentPreview();

                        using (new VideoOS.Common.Controls.WaitCursor())
                        {
                            // The delete is sent to the server first; the local data and the tree
                            // are changed only when it succeeds.
                            if (StaticApp.App.ServerConfigurationManager.ExecuteDeleteConfigurationItem(
                                new[] { hardwareId },
                                VideoOS.Common.Integration.Configuration.ConfigurationManager.HardwareDataTable.ToString(),
                                new[] { hw.IDRecorder }))
                            {
                                // Dynamic loading is off while the item is removed from its
                                // recorder and AcceptChanges commits the local removal, then
                                // turned on again.
                                StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = false;
                                hw.Recorder.Hardware.Remove(hw);
                                StaticApp.App.ServerConfigurationManager.ConfigurationManager.AcceptChanges();
                                StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = true;
                                recorderTreeAndFilter.Tree.RemoveNodeByKey(hardwareId);

                                // After a successful removal the parent recorder becomes the
                                // selection, since the hardware node no longer exists.
                                _selectedDeviceID = Guid.Empty;
                                _selectedHardwareID = Guid.Empty;
                                _selectedRecorderID = recorderId;
                                recorderTreeAndFilter.Tree.SelectNode(recorderId);
                            }
                            else
                            {
                                // When the server delete fails, the hardware stays in the tree and
                                // is selected again.
                                _selectedDeviceID = Guid.Empty;
                                _selectedHardwareID = hardwareId;
                                _selectedRecorderID = recorderId;
                                recorderTreeAndFilter.Tree.SelectNode(hardwareId);
                            }
                        }
                    }
                }
            }
        }
    }
}
