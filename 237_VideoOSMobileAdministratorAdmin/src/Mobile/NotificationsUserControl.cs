using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.AuditLog;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Management;
using static VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.LoginThread;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// User control for handling notifications (push-notification) settings in mobile server
    /// </summary>
    public partial class NotificationsUserControl : BasePanelControl, IUserControl, IBaseUserControl, IDefaultValues
    {
        private readonly List<RegisteredDevice> _list;
        private CycleTaskMember _updateListTask;
        /// <summary>
        /// The refresh interval is 10 seconds, which is 10000 ms.
        /// </summary>
        private readonly int _updateInterval = (int) new TimeSpan(0, 0, 10).TotalMilliseconds;
        private readonly TimeSpan commandTimeout = TimeSpan.FromSeconds(5);
        private bool _pushLicenseEnabled;


        /// <summary>
        /// Instantiate the GUI control
        /// </summary>
        /// <param name="mode"></param>
        public NotificationsUserControl(Mode mode)
        {
            InitializeComponent();
            _list = new List<RegisteredDevice>();
            bindingSourceRegisteredDevices.DataSource = _list;
            // The licence is read only once, at construction. A licence change takes effect only
            // when a new control is created.
            _pushLicenseEnabled = LicenseWrapper.Instance.PushNotificationsEnabled();
            SetOnlinePushLicenseEnabled(_pushLicenseEnabled);
        }

        /// <summary>
        /// Configure user control according to license and control enabled state correspondingly
        /// </summary>
        /// <param name="pushLicenseEnabled">Boolean literal representing push license state</param>
        private void SetOnlinePushLicenseEnabled(bool pushLicenseEnabled)
        {
            // Without the push licence, the expired panel is shown and all inputs are disabled.
            // With the licence, this method returns early and never re-enables anything.
            bool panelVisible = !pushLicenseEnabled;
            bool enabled = !panelVisible;
            panelExpired.Visible = panelVisible;
            if (enabled == true) return;

            checkBoxNotifications.Enabled = false;
            checkBoxMaintainDeviceRegistration.Enabled = false;
            groupBoxRegisteredDevices.Enabled = false;
        }

        public event EventHandler ConfigurationChangedByUser;

        #region IUserControl Members

        public void FillContent(Item item)
        {
            try{
                var propertyChecker = new PropertyChecker(item.Properties);
                // Trigger update of checkBoxNotifications.Checked
                propertyChecker.Check(
                    "NotificationsEnabled",
                    value => checkBoxNotifications.Checked = value,
                    () =>
                    {
                        // If not present, then disable.
                        checkBoxNotifications.Checked = false;
                    });
                // Trigger update of checkBoxMaintainDeviceRegistration.Checked
                propertyChecker.Check(
                    "MaintainDeviceRegistration",
                    value => checkBoxMaintainDeviceRegistration.Checked = value,
                    () =>
                    {
                        // If not present, then enable to match previous default behavior.
                        checkBoxMaintainDeviceRegistration.Checked = true;
                    });
                // Each reload of the server item restarts polling against that server.
                ReloadDeviceList();
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        /// <summary>
        /// Stop the update task if necessary
        /// </summary>
        private void StopDeviceUpdateTask()
        {
            // The task is torn down, and the grid cleared, only while it is cycling. A task that
            // is not cycling stays referenced.
            if (_updateListTask != null && _updateListTask.IsCycling == true)
            {
                _updateListTask.SignalTaskToStop();
                ResetList();
                _updateListTask = null;
            }
        }

        /// <summary>
        /// Stop and restart device list update task to enable clean
        /// list update cycle using information from e.g. mobile server
        /// properties.
        /// </summary>
        private void ReloadDeviceList()
        {
            // Any running poll is stopped first, so at most one refresh task exists at a time.
            StopDeviceUpdateTask();

            if (_pushLicenseEnabled == false)
            {
                return;
            }

            // A new task is started each time settings are loaded, so the first poll uses the
            // current ServerParams.
            _updateListTask = new CycleTaskMember(GetRegisteredDevices, null, null, _updateInterval);
            _updateListTask.StartTask();       
        }

        public void UpdateItem(Item item)
        {
            // Properties are stored as the strings "True" and "False".
            item.Properties["NotificationsEnabled"] = checkBoxNotifications.Checked ? "True" : "False";
            item.Properties["MaintainDeviceRegistration"] = checkBoxMaintainDeviceRegistration.Checked ? "True" : "False";
            // When both options are off, every NotifiedDevicesConfig entry is blanked to an empty
            // string rather than removed, and the grid is emptied.
            if (checkBoxNotifications.Checked == false && checkBoxMaintainDeviceRegistration.Checked == false)
            {
                // Clear all properties starting with "NotifiedDevicesConfig."
                var propertyIds = item.Properties.Keys.ToList().Where(k => k.StartsWith("NotifiedDevicesConfig.")).ToList();
                foreach (var id in propertyIds)
                {
                    item.Properties[id] = string.Empty;
                }

                ResetList();
            }
        }

        public void ClearContent()
        {
            StopDeviceUpdateTask();
        }

        public void InitDefaultValues()
        {
        }

        #endregion

        #region Methods

        public IServerParams ServerParams { get; set; }
        public IParentUserControl ParentUserControl { get; set; }

        public void OnActivated()
        {
        }

        public void OnDeactivated()
        {
        }

        public void Deinit()
        {
            StopDeviceUpdateTask();
        }

        public bool ValidateData()
        {
            return ValidateChildren();
        }

        #endregion

        /// <summary>
        /// Click fires after Checked has already toggled, so Checked here is the new value the user
        /// chose.
        /// </summary>
        private void checkBoxNotifications_Click(object sender, EventArgs e)
        {
            // Additional checks to ensure they are aware of privacy consequences.
            if (checkBoxNotifications.Checked)
            {
                if (MessageBox.Show(string.Format(Resources.NotificationUserControl_GDPR, OemResources.Instance.ProductNameWithoutCompany, OemResources.Instance.PrivacyGuideUrl),
                    Resources.Common_MobileServers, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    SetNotificationChanged(true, e);
                }
                else
                {
                    // Declining the privacy prompt reverts the box without calling
                    // SetNotificationChanged, so no configuration change is raised.
                    checkBoxNotifications.Checked = false;
                }
            }
            else
            {
                SetNotificationChanged(false, e);
            }
        }

        private void checkBoxMaintainDeviceRegistration_CheckedChanged(object sender, EventArgs e)
        {
            OnUserChange(this, e);
        }

        private void dataGridViewRegisteredDevices_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Commit the value directly since there's no button or anything else
            // involved when changing "Enabled" status. Also the ValueChanged event
            // is not emitted on the first single click.
            if (e.ColumnIndex == deviceEnabledDataGridViewCheckBoxColumn.Index)
            {           
                // EndEdit commits the checkbox value at once. Without it, CellValueChanged would
                // not fire on the first click and the new enabled state would not reach the
                // server.
                dataGridViewRegisteredDevices.EndEdit();
            }
        }

        private void dataGridViewRegisteredDevices_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The bounds check skips header-row events and rows that have gone from _list during a
            // refresh.
            if(e.ColumnIndex == deviceEnabledDataGridViewCheckBoxColumn.Index && e.RowIndex >= 0 && e.RowIndex < _list.Count)
            {
                // Each toggle is sent to the server right away, independent of saving the item.
                ApplyUserChanges(new[] { _list[e.RowIndex] });
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // This assumes a selected row exists. MultiSelect is off, so there is at most one.
            var selectedDevice = _list[dataGridViewRegisteredDevices.SelectedRows[0].Index];
            if (MessageBox.Show(
                string.Format(Resources.NotificationUserControl_ConfirmDelete, selectedDevice.DeviceName),
            Resources.Common_MobileServers, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                DeleteDevices(new[] { selectedDevice });
            }
        }

        private void buttonDeleteAll_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                            Resources.NotificationUserControl_ConfirmDeleteAll,
                            Resources.Common_MobileServers,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Warning
                ) == MessageBoxResult.Yes)
            {
                // The bound _list itself is passed, so every listed device is marked for deletion
                // in place.
                DeleteDevices(_list);
            }
        }

        /// <summary>
        /// Examines all out-of-date information and fixes it.
        /// 
        /// Requirement: "registeredDeviceList" must not include duplicates of DeviceId.
        /// </summary>
        /// <param name="deviceList">List of registered devices from server</param>
        private void PopulateRegisteredDevicesList(List<RegisteredDevice> deviceList)
        {
            var generatedList = new List<RegisteredDevice>();
            bool resetList;
            lock (_list)
            {
                // A change in count alone forces a refresh. This covers devices that were removed
                // on the server, which the loop below never visits.
                resetList = _list.Count != deviceList.Count;
                foreach (var device in deviceList)
                {
                    // This matches by DeviceId and takes the first hit, so duplicate ids from the
                    // server would map onto the same existing row.
                    var existing = _list.Find(x => x.DeviceId == device.DeviceId);
                    if (existing != null)
                    {
                        // Existing RegisteredDevice instances are kept and updated in place rather
                        // than replaced, so unchanged rows are not rebuilt on every ten-second
                        // poll.
                        if(existing.NeedsUpdate(device))
                        {
                            existing.UpdateRegisteredDevice(device);
                            resetList = true;
                        }
                        generatedList.Add(existing);
                        continue;
                    }
                    generatedList.Add(device);
                    resetList = true;
                }
            }
            // only reset list if "out-of-date" data was detected
            if (resetList == true) ResetList(generatedList);
        }

        /// <summary>
        /// Updates the UI list of registered devices according to the specified 'newList'.
        /// 
        /// If a specific RegisteredDevice is "marked for deletion" it will not be displayed
        /// in the UI since this implies it has already been removed and there is no point in
        /// displaying a non-existing device that still shows up due to stale data.
        /// </summary>
        /// <param name="newList">List to replace current list in user control</param>
        private void ResetList(List<RegisteredDevice> newList = null)
        {
            // The refresh task calls this from its own thread, so all grid and list work is
            // marshalled to the UI thread with Invoke, which blocks the caller until the update
            // finishes.
            this.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    lock (_list)
                    {
                        var row = -1;
                        var col = -1;
                        if (dataGridViewRegisteredDevices.CurrentCell != null)
                        {
                            row = dataGridViewRegisteredDevices.CurrentCell.RowIndex;
                            col = dataGridViewRegisteredDevices.CurrentCell.ColumnIndex;
                        }

                        dataGridViewRegisteredDevices.SuspendLayout();
                        bindingSourceRegisteredDevices.SuspendBinding();
                        // The binding source is detached before the list is cleared and refilled,
                        // so the grid never reads a half-rebuilt list; the list is then reattached
                        // and the bindings reset.
                        bindingSourceRegisteredDevices.DataSource = 
                            null;
                        _list.Clear();
                        // Devices marked for deletion are filtered out here. A device deleted in
                        // this panel therefore vanishes from the grid as soon as the server
                        // reports that state, even before the server removes it. A null newList
                        // leaves the grid empty.
                        if (newList != null) _list.AddRange(newList.Where(el => el.ShallVisualizeInUI()));
                        bindingSourceRegisteredDevices.DataSource = _list;
                        bindingSourceRegisteredDevices.ResetBindings(false);
                        bindingSourceRegisteredDevices.ResumeBinding();
                        // The previous current cell is restored only if that row index still
                        // exists after the refresh. For example, with the cursor on row 3 and a
                        // new list of 2 rows, no cell is reselected.
                        if (_list.Count > row &&
                            col > -1 &&
                            row > -1)
                        {
                            dataGridViewRegisteredDevices.CurrentCell = dataGridViewRegisteredDevices.Rows[row].Cells[col];
                        }
                        dataGridViewRegisteredDevices.ResumeLayout();
                        SetEnabledState();                       
                    }
                }
                catch
                {
                    // If form is closing, there is a chance that this attempt to set the datasource when binding to a destroyed BindingSource will fail.
                }
                finally
                {
                    // This runs even when the rebuild throws, so both delete buttons are enabled
                    // exactly when the grid has rows. buttonDelete_Click relies on this to find a
                    // selected row.
                    buttonDeleteAll.Enabled = buttonDelete.Enabled = dataGridViewRegisteredDevices.Rows.Count > 0;
                }
            }));
        }

        /// <summary>
        /// Retrieve a connection to the server, call GetRegisteredDevices and populate
        /// _list with available data.
        /// </summary>
        /// <param name="connection">The connection to be used for communication</param>
        private void GetRegisteredDevicesInfo(Connection connection, ServerData serverData)
        {
            // Once the task has been stopped or replaced, a poll that is already running does
            // nothing instead of refilling a list that was just cleared.
            if (_updateListTask == null || _updateListTask.IsCycling == false) return;

            var timeout = new TimeSpan(0, 0, 5);
            GetRegisteredDevicesResponse registeredDeviceResponse =
                connection.RegisteredDevices.GetRegisteredDevices(timeout);

            // Any command failure or empty response clears the grid rather than leaving stale
            // devices on screen.
            if (connection.Result != CommandResultTypes.ResultOk ||
                registeredDeviceResponse == null ||
                registeredDeviceResponse.RegisteredDevices == null)
            {
                ResetList();
                return;
            }

            // Examine current list of registered devices and reflect these in _list
            PopulateRegisteredDevicesList(registeredDeviceResponse.RegisteredDevices);
        }

        /// <summary>
        /// Get registered devices for this server
        /// </summary>
        private void GetRegisteredDevices()
        {
            // Any result other than Processed, including a failure to connect, clears the grid.
            if (ServerConnector.Connect(ServerParams, GetRegisteredDevicesInfo) != ServerConnector.UpdateState.Processed)
            {
                // Clear list during connection failure
                ResetList();
            }
        }

        /// <summary>
        /// Communicate the MarkedForDeletion device state and/or value of device enabled
        /// state to server. Requires that registeredDevices is a subset of _list
        /// </summary>
        /// <param name="registeredDevices">The registered devices to be updated, if any enabled state changed</param>
        /// <returns>Whether all commands succeeds or not</returns>
        private ServerConnector.UpdateState ApplyUserChanges(IEnumerable<RegisteredDevice> registeredDevices)
        {
            // Call the service to change the value
            return ServerConnector.Connect(ServerParams, (connection, serverData) =>
            {
                connection.RegisteredDevices.SetRegisteredDevicesState(registeredDevices, commandTimeout);
            });
        }

        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        private void SetEnabledState()
        {
            groupBoxRegisteredDevices.Enabled = checkBoxNotifications.Checked == true ||
                checkBoxMaintainDeviceRegistration.Checked == true;
            dataGridViewRegisteredDevices.Enabled = groupBoxRegisteredDevices.Enabled;
        }

        private void SetNotificationChanged(bool notificationsEnabled, EventArgs e)
        {
            if (notificationsEnabled)
            {
                // While notifications are on, keeping registrations is forced on and locked.
                // Turning notifications off unlocks it but leaves it checked.
                checkBoxMaintainDeviceRegistration.Checked = true;
            }

            checkBoxMaintainDeviceRegistration.Enabled = !notificationsEnabled;

            SetEnabledState();
            OnUserChange(this, e);
        }

        /// <summary>
        /// Check whether online push notifications are enabled
        /// </summary>
        /// <returns>True if enabled, false otherwise</returns>
        public static bool IsOnlinePushOemEnabled()
        {
            return OemResources.Instance.PushNotificationsEnabled;
        }

        /// <summary>
        /// Delete a set of devices from registered devices both device side (where applicable)
        /// and server side.
        /// Logs success deletions to audit log.
        /// </summary>
        /// <param name="devices">List of RegisteredDevice to be deleted</param>
        private void DeleteDevices(IEnumerable<RegisteredDevice> devices)
        {
            // Audit entries are written only after the server accepted the whole batch, with one
            // entry per device.
            if (MarkForDeletion(devices))
            {
                foreach(var device in devices)
                {
                    // The server name is upper-cased for the audit log.
                    var serverName = ((ItemManager)MobileDefinition.ItemManager).CurrentItem.Name.ToUpper();
                    AuditLogManager.GetDefaultLog().RegisteredDeviceDeleted(serverName, device.DeviceName);
                }               
            }
            else
            {
                // A single device gets a message that names it, and a batch gets a generic
                // message.
                MessageBox.Show(
                            devices.Count() == 1 ?
                                string.Format(Resources.NotificationUserControl_DeletionFailed, devices.First().DeviceName) :
                                Resources.NotificationUserControl_DeletionFailedAll,
                            Resources.Common_MobileServers,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand
                        );
            }
        }

        /// <summary>
        /// Mark each RegisteredDevice for deletion. This means that each device, once it shows up
        /// will get a RegisteredDevice service notification message with DeviceState.MarkedForDeletion
        /// from which it is expected to clean up local state and call deleteRegisteredDevice service.
        /// </summary>
        /// <param name="devices">List of devices to mark for deletion</param>
        /// <returns>Whether all requests was successful or not</returns>
        private bool MarkForDeletion(IEnumerable<RegisteredDevice> devices)
        {
            var previousStates = devices.Select(d => new { Device = d, State = d.DeviceState }).ToList();
            foreach(var registeredDevice in devices)
            {
                // The state is set on the shared objects before the server call, and it is
                // reverted if the call fails.
                registeredDevice.DeviceState = DeviceState.MarkedForDeletion;
            }

            // This succeeds only if the whole batch is processed. A single server call carries all
            // the devices.
            var processed = ApplyUserChanges(devices) == ServerConnector.UpdateState.Processed;
            if (!processed)
            {
                foreach (var previous in previousStates)
                {
                    previous.Device.DeviceState = previous.State;
                }
            }
            return processed;
        }
    }


    public static class RegisteredDeviceExtension
    {
        // Check if one row is in need of updating
        public static bool NeedsUpdate(this RegisteredDevice source, RegisteredDevice comparedTo)
        {
            // A server-side MarkedForDeletion state counts as a change. This is what makes the row
            // refresh and then disappear from the grid.
            return (source.DeviceName != comparedTo.DeviceName ||
                    source.Username != comparedTo.Username ||
                    comparedTo.DeviceState == DeviceState.MarkedForDeletion);
        }

        // Update 'dest' with data from 'updateFrom'.
        // If 'updateFrom' has DeviceState.MarkedForDeletion keep
        // this state.
        public static void UpdateRegisteredDevice(this RegisteredDevice dest, RegisteredDevice updateFrom)
        {
            dest.DeviceName = updateFrom.DeviceName;
            dest.Username = updateFrom.Username;
            dest.DeviceState = updateFrom.DeviceState;
            if (updateFrom.DeviceState == DeviceState.MarkedForDeletion)
            {
                dest.DeviceState = DeviceState.MarkedForDeletion;
            }
        }

        // If this returns true it shall appear visualized in the UI
        public static bool ShallVisualizeInUI(this RegisteredDevice device)
        {
            return (device.DeviceState != DeviceState.MarkedForDeletion);
        }
    }
}
