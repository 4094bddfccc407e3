/*
 * Lets one enabled recording server be set to fail over to nothing, to a primary and optional
 * secondary failover group, or to a dedicated hot standby failover server, and sets its failover
 * TCP port. Activate loads group names and selectable failover servers from the management server
 * into two name-to-Id dictionaries, then RefreshData fills the combo boxes and picks the mode from
 * the recorder's stored values. Most handlers mark the tab dirty only while the loading flag is
 * clear. Choosing the add-new entry in a group combo creates a group through a dialog and reloads
 * the lists. ValidateAndSave checks the inputs, saves the hot standby assignment first, then
 * writes group Ids and the port only where they changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Sorting;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;

namespace VideoOS.Administration.AddIn
{
    public class UserControlFailoverGroup : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Set by AcceptControls; every other method reads it without a null check, so
        /// AcceptControls must have returned true before Activate runs.
        /// </summary>
        private Recorder recorder;
        /// <summary>
        /// The failover server whose HotStandbyRecorderId equals this recorder's ID, found by
        /// UpdateFailoverServerGroups; null when there is none. SaveHotStandbyServer reassigns it
        /// as the choice is saved.
        /// </summary>
        private FailoverServer hotStandbyFailoverServer;
        /// <summary>
        /// Suppresses SetDirty while the code itself changes controls: during Activate and while
        /// the lists are rebuilt after a new group is created.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Read in RefreshData; while true, CheckToShowNotice keeps lblNotice hidden.
        /// </summary>
        private bool shutdownOnStorageOfflineConfigured;

        private const string id = "FailoverGroupInfo";

        public override string ID
        {
            get { return id; }
        }

        public UserControlFailoverGroup()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when the failover feature is licensed and the selection is exactly one
        /// recorder with no devices, hardware or groups. recorders[0] is stored even when it is
        /// disabled and false is returned.
        /// </summary>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingServerFailover") == false)
            {
                return false;
            }

            if (devices == null && hardware == null && recorders != null && deviceGroups == null && recorders.Length == 1)
            {
                recorder = recorders[0];
                if (recorder.Enabled)
                    return true;
            }
            return false;
        }

        public override void Activate()
        {
            // The dictionaries must be filled before RefreshData, because the combo lists and
            // FindNameFromGuid read them; loading keeps the radio and combo changes from marking
            // the tab dirty.
            loading = true;
            UpdateFailoverServerGroups();
            RefreshData();
            loading = false;
        }

        /// <summary>
        /// Group name to Id. It always starts with an empty name mapped to Guid.Empty, so an unset
        /// group Id resolves to "" and the secondary combo offers an empty choice.
        /// </summary>
        Dictionary<string, Guid> failoverGroups = new Dictionary<string, Guid>();
        /// <summary>
        /// Failover servers that may be picked as hot standby: those with no hot standby recorder,
        /// plus the one already assigned to this recorder. Servers dedicated to other recorders are
        /// left out.
        /// </summary>
        Dictionary<string, Guid> ungroupedFailoverServers = new Dictionary<string, Guid>();

        private void UpdateFailoverServerGroups()
        {
            try
            {
                failoverGroups.Clear();
                failoverGroups.Add("", Guid.Empty);

                ungroupedFailoverServers.Clear();
                hotStandbyFailoverServer = null;

                // Both collections are reloaded from the server before reading, so the lists show
                // current server state.
                StaticApp.App.VmoClient.ManagementServer.FailoverServers.Refresh(true);
                StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups.Refresh(true);
                foreach (FailoverServerGroup serverGroup in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
                {
                    failoverGroups.Add(serverGroup.Name, serverGroup.Id);
                }
                foreach (var el in StaticApp.App.VmoClient.ManagementServer.FailoverServers)
                {
                    if (el.HotStandbyRecorderId == Guid.Empty)
                    {
                        ungroupedFailoverServers.Add(el.Name, el.Id);
                    }
                    else if (el.HotStandbyRecorderId == recorder.ID)
                    {
                        ungroupedFailoverServers.Add(el.Name, el.Id);
                        hotStandbyFailoverServer = el;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception above shows the connection-lost message, and the dictionaries keep
                // whatever was added before the failure. Errors from showing the message are
                // swallowed.
                try
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                              Properties.Forms.MsgBoxConnectionToServerLost, this);
                }
                catch
                {
                }
            }
        }


        public override void Deactivate()
        {
        }

        /// <summary>
        /// Order: validation, then the hot standby save, then group Ids, then the port. A port
        /// conflict returns false after the group Id properties have already been assigned.
        /// </summary>
        public override bool ValidateAndSave()
        {
            if (!ValidateControls())
                return false;

            // save the new failover group settings
            if (!SaveHotStandbyServer())
            {
                // A failed hot standby save puts the controls back to the stored state. It returns
                // false, so the group and port steps are skipped and the save is reported as failed.
                RefreshData();
                return false;
            }

            // Group mode with a primary chosen. An empty secondary text maps to Guid.Empty through
            // the "" entry, so a primary without a secondary stores an empty secondary Id. Each
            // property is assigned only when it differs.
            if (rbFailoverGroup.Checked && !string.IsNullOrEmpty(cbPrimary.Text))
            {
                if (recorder.IdPrimaryFailoverGroup != failoverGroups[cbPrimary.Text])
                    recorder.IdPrimaryFailoverGroup = failoverGroups[cbPrimary.Text];
                if (recorder.IdSecondaryFailoverGroup != failoverGroups[cbSecondary.Text])
                    recorder.IdSecondaryFailoverGroup = failoverGroups[cbSecondary.Text];
            }
            else
            {
                // Hot standby or none mode, or group mode with no primary, clears both group Ids.
                if (recorder.IdPrimaryFailoverGroup != Guid.Empty)
                    recorder.IdPrimaryFailoverGroup = Guid.Empty;
                if (recorder.IdSecondaryFailoverGroup != Guid.Empty)
                    recorder.IdSecondaryFailoverGroup = Guid.Empty;
            }
            // tbTCPPort is limited to 0..65535, so the conversion fits a ushort.
            ushort failoverPort = Convert.ToUInt16(tbTCPPort.Value, CultureInfo.CurrentCulture);
            if (recorder.MasterService.FailoverPort != failoverPort)
            {
                //Check whether the port number is not already taken by another recording server
                StaticApp.App.VmoClient.ManagementServer.RecordingServers.Refresh(true);
                RecordingServerCollection recordingServers = StaticApp.App.VmoClient.ManagementServer.RecordingServers;
                // Single throws if this recorder is missing from the refreshed collection. A
                // conflict counts only servers on the same HostName: two recorders on one host
                // cannot share a failover port, but recorders on different hosts can.
                RecordingServer currentRecorderInstance = recordingServers.Single(rs => rs.Id.Equals(recorder.ID));
                if (recordingServers.Any(rs => !rs.Id.Equals(currentRecorderInstance.Id) && rs.HostName.Equals(currentRecorderInstance.HostName) && rs.FailoverPort.Equals(failoverPort)))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxInvalidFailoverPortAlreadyTaken, failoverPort), this);
                    return false;
                }
                recorder.MasterService.FailoverPort = failoverPort;
            }
            return true;
        }

        /// <summary>
        /// Rejects a primary equal to the secondary when both are non-empty. Rejects a port change
        /// unless the recorder reports Online and its recording service is running.
        /// </summary>
        private bool ValidateControls()
        {
            if (!string.IsNullOrEmpty(cbPrimary.Text) &&
                !string.IsNullOrEmpty(cbSecondary.Text) &&
                cbPrimary.Text == cbSecondary.Text)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                            Properties.AddInResources.MsgBoxSameFailoverGroups, this);
                return false;
            }

            ushort failoverPort = Convert.ToUInt16(tbTCPPort.Value, CultureInfo.CurrentCulture);
            if (recorder.MasterService.FailoverPort != failoverPort)
            {
                //The port can only be changed while the recording server is online and running.
                RecorderStatusInfo statusInfo = StaticApp.App.LiveStream.GetRecorderStatus(recorder.ID);
                if (statusInfo.ConnectionStatus != RecorderConnectionStatus.Online || statusInfo.Status.HasFlag(RecorderStatuses.RecregservNotRunning))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                        Properties.AddInResources.MsgBoxInvalidFailoverPortRecorderNotOnline, this);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Four cases: same server kept, so nothing is written; a new server picked, so the old one
        /// is released and the new one assigned; a server picked where none was assigned; mode left
        /// or combo emptied, so the current one is released. Each Update writes to the server right
        /// away.
        /// </summary>
        private bool SaveHotStandbyServer()
        {
            FailoverServer previousHotStandby = hotStandbyFailoverServer;
            bool somethingUpdated = false;
            bool result = false;
            try
            {
                if (rbHotStandby.Checked &&
                    !string.IsNullOrEmpty(cbHotStandby.Text))
                {
                    // cbHotStandby is a drop-down list filled from this dictionary's keys, so its
                    // text is a key.
                    Guid newId = ungroupedFailoverServers[cbHotStandby.Text];

                    if (hotStandbyFailoverServer == null ||
                        hotStandbyFailoverServer.Id != newId)
                    {
                        if (hotStandbyFailoverServer != null)
                        {
                            // if the the current hot standby server was changed...
                            hotStandbyFailoverServer.HotStandbyRecorderId = Guid.Empty;
                            hotStandbyFailoverServer.Update();
                            somethingUpdated = true;
                        }
                        // An Id missing from the collection gives null, which leaves no hot
                        // standby server set.
                        hotStandbyFailoverServer = StaticApp.App.VmoClient.ManagementServer.FailoverServers[newId];
                        if (hotStandbyFailoverServer != null)
                        {
                            // if the the current hot standby server was changed...
                            hotStandbyFailoverServer.HotStandbyRecorderId = recorder.ID;
                            hotStandbyFailoverServer.Update();
                            somethingUpdated = true;
                        }
                    }
                }
                else if (hotStandbyFailoverServer != null)
                {
                    hotStandbyFailoverServer.HotStandbyRecorderId = Guid.Empty;
                    hotStandbyFailoverServer.Update();
                    hotStandbyFailoverServer = null;
                    somethingUpdated = true;
                }

                result = true;
            }
            catch (VmoException ex)
            {
                // ShowExceptionCheck4Rethrow decides whether the exception propagates. Otherwise
                // pending changes on the current server are undone and the field goes back to the
                // previous server reference; updates already sent are not reverted.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
                if (hotStandbyFailoverServer != null && hotStandbyFailoverServer.IsDirty)
                    hotStandbyFailoverServer.Undo();
                hotStandbyFailoverServer = previousHotStandby;
                result = false;
            }
            finally
            {
                // Runs even after a failure, so the recorder is reloaded whenever at least one
                // Update succeeded.
                if (somethingUpdated)
                {
                    recorder.Refresh();
                }
            }

            return result;
        }

        /// <summary>
        /// A GetServerConfigurationException leaves the storage-failure flag false, so the notice
        /// may show. Group Ids missing from the dictionary map to "", which selects no group.
        /// </summary>
        public override void RefreshData()
        {
            shutdownOnStorageOfflineConfigured = false;
            try
            {
                if (recorder.ServiceConfiguration != null)
                    shutdownOnStorageOfflineConfigured = recorder.ServiceConfiguration.ShutdownOnStorageFailure;
            }
            catch (GetServerConfigurationException)
            {
            }

            RefreshData(
                FindNameFromGuid(recorder.IdPrimaryFailoverGroup),
                FindNameFromGuid(recorder.IdSecondaryFailoverGroup),
                hotStandbyFailoverServer != null ? hotStandbyFailoverServer.Name : "",
                recorder.MasterService.FailoverPort);
        }

        /// <summary>
        /// Rebuilds all three combo lists on each call. Primary gets every group but the empty
        /// entry; secondary keeps it so no secondary can be chosen. The add-new entry has sort key
        /// 1, so the ascending sort puts it after all groups. Mode priority: primary name, then hot
        /// standby name, else none. Checked is set before the texts because FailoverTypeChanged
        /// clears the combo selections when a radio becomes checked.
        /// </summary>
        private void RefreshData(string primaryFailoverGroupName, string secondaryFailoverGroupName, string hotStandbyServerName, ushort tcpPort)
        {
            // Update the control's content...
            cbPrimary.Items.Clear();
            cbSecondary.Items.Clear();
            cbHotStandby.Items.Clear();

            string[] list = new string[failoverGroups.Count];
            failoverGroups.Keys.CopyTo(list, 0);
            foreach (var el in list)
            {
                if (!string.IsNullOrEmpty(el))
                {
                    cbPrimary.Items.Add(new FailoverSortItem(el, 0));
                }
                cbSecondary.Items.Add(new FailoverSortItem(el, 0));
            }
            cbPrimary.Items.Add(new ValueListItem(new FailoverSortItem(Properties.AddInResources.RecorderFailoverGroupAddNew, 1)));
            cbSecondary.Items.Add(new ValueListItem(new FailoverSortItem(Properties.AddInResources.RecorderFailoverGroupAddNew, 1)));

            list = new string[ungroupedFailoverServers.Count];
            ungroupedFailoverServers.Keys.CopyTo(list, 0);
            // cbHotStandby is unsorted, so items keep the dictionary's key order.
            foreach (var el in list)
                cbHotStandby.Items.Add(el);

            if (!string.IsNullOrEmpty(primaryFailoverGroupName))
            {
                rbFailoverGroup.Checked = true;
                cbPrimary.Text = primaryFailoverGroupName;
                cbSecondary.Text = secondaryFailoverGroupName;
            }
            else if (!string.IsNullOrEmpty(hotStandbyServerName))
            {
                rbHotStandby.Checked = true;
                cbHotStandby.Text = hotStandbyServerName;
            }
            else
            {
                rbNone.Checked = true;
            }

            tbTCPPort.Text = tcpPort.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Shows the notice when a failover target is chosen and shutdown on storage failure is not
        /// configured. For example, hot standby mode with a server selected and the flag false
        /// makes it visible; the flag true hides it in every mode.
        /// </summary>
        private void CheckToShowNotice()
        {
            bool shouldShow = false;
            if (!shutdownOnStorageOfflineConfigured)
            {
                shouldShow = (rbFailoverGroup.Checked && !string.IsNullOrEmpty(cbPrimary.Text)) ||
                             (rbHotStandby.Checked && !string.IsNullOrEmpty(cbHotStandby.Text));
            }
            lblNotice.Visible = shouldShow;
        }
        /// <summary>
        /// Linear search by Id; Guid.Empty matches the "" entry, and an unknown Id also returns "".
        /// </summary>
        private string FindNameFromGuid(Guid group)
        {
            foreach (var el in failoverGroups)
            {
                if (group.CompareTo(el.Value) == 0)
                {
                    return el.Key;
                }
            }
            return "";
        }

        #region event handlers
        private void FailoverTypeChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the radio being unchecked and for the one being checked;
            // only the checked one resets the combos. Secondary stays disabled until
            // cbPrimary_ValueChanged sees a primary, and SelectedIndex 0 picks its first item. The
            // notice check runs for both events.
            if (sender is RadioButton && ((RadioButton)sender).Checked)
            {
                if (!loading)
                {
                    SetDirty();
                }
                cbPrimary.Enabled = rbFailoverGroup.Checked;
                cbPrimary.SelectedIndex = -1;
                cbSecondary.Enabled = false;
                cbSecondary.SelectedIndex = 0;
                cbHotStandby.Enabled = rbHotStandby.Checked;
                cbHotStandby.SelectedIndex = -1;
            }
            CheckToShowNotice();
        }

        /// <summary>
        /// Last accepted combo texts, put back when group creation is cancelled or fails.
        /// </summary>
        private string prevPrimaryFailoverGroupName = string.Empty;
        private string prevSecondaryFailoverGroupName = string.Empty;

        private void cbPrimary_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }

            // Picking add-new creates a group. On success the lists are rebuilt with the new group
            // as primary, keeping the secondary, hot standby and port values; loading keeps that
            // rebuild from counting as a user edit.
            if (cbPrimary.Text == Properties.AddInResources.RecorderFailoverGroupAddNew)
            {
                loading = true;
                FailoverServerGroup newGroup = CreateFailoverGroup();
                if (newGroup != null)
                {
                    UpdateFailoverServerGroups();
                    RefreshData(newGroup.Name, cbSecondary.Text, cbHotStandby.Text, Convert.ToUInt16(tbTCPPort.Value, CultureInfo.CurrentCulture));
                }
                else
                {
                    cbPrimary.Text = prevPrimaryFailoverGroupName;
                }
                loading = false;
            }
            // An empty primary clears and disables the secondary, so no secondary can be set
            // without a primary.
            if (string.IsNullOrEmpty(cbPrimary.Text))
            {
                cbSecondary.Text = string.Empty;
                cbSecondary.Enabled = false;
            }
            else
            {
                cbSecondary.Enabled = true;
            }
            prevPrimaryFailoverGroupName = cbPrimary.Text;
            CheckToShowNotice();
        }

        /// <summary>
        /// Mirrors the primary handler, with the new group becoming the secondary. The notice is
        /// not checked, since it depends only on the primary and hot standby choices.
        /// </summary>
        private void cbSecondary_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }

            if (cbSecondary.Text == Properties.AddInResources.RecorderFailoverGroupAddNew)
            {
                loading = true;
                FailoverServerGroup newGroup = CreateFailoverGroup();
                if (newGroup != null)
                {
                    UpdateFailoverServerGroups();
                    RefreshData(cbPrimary.Text, newGroup.Name, cbHotStandby.Text, Convert.ToUInt16(tbTCPPort.Value, CultureInfo.CurrentCulture));
                }
                else
                {
                    cbSecondary.Text = prevSecondaryFailoverGroupName;
                }
                loading = false;
            }
            prevSecondaryFailoverGroupName = cbSecondary.Text;
        }

        private void cbHotStandby_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }
            CheckToShowNotice();
        }

        private void tbTCPPort_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }
        }

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            // Settings are applied to the recorder only on OK, and the tab is then marked dirty
            // even while loading is set.
            using (RecorderAddIn.DialogAdvancedFailoverSettings settingsPage = new RecorderAddIn.DialogAdvancedFailoverSettings(MasterImageList, recorder))
            {
                if (DialogResult.OK == settingsPage.ShowDialog(this))
                {
                    settingsPage.ApplySettings();
                    SetDirty();
                }
            }
        }

        #endregion event handlers

        public override string HelpTopic => "Recorder_Failover";

        #region Failover group methods
        /// <summary>
        /// Opens the add-group dialog with a free default name. On OK it creates the group on the
        /// server and moves each selected failover server into it. A server now covering a failing
        /// recorder needs confirmation, and Cancel skips only that server. Returns the group, or
        /// null when the dialog is cancelled or a VmoException is shown.
        /// </summary>
        private FailoverServerGroup CreateFailoverGroup()
        {
            String name = GetNewGroupName();
            using (RecorderAddIn.DialogAddEditFailoverGroup addGroupPage = new RecorderAddIn.DialogAddEditFailoverGroup(MasterImageList, name))
            {
                if (DialogResult.OK == addGroupPage.ShowDialog(this))
                {
                    // Repaints the control after the dialog closes, before the wait cursor is
                    // shown.
                    Refresh();
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        FailoverServerGroup group = new FailoverServerGroup(StaticApp.App.VmoClient.ManagementServer);
                        group.Name = addGroupPage.FailoverGroupName;
                        group.Description = addGroupPage.FailoverGroupDescription;
                        group.Create();

                        // iterate the selected items...
                        foreach (FailoverServer failoverServer in addGroupPage.SelectedFailoverServers)
                        {
                            // Check if failing over and warn
                            Guid failingServer = StaticApp.App.FailoverStatusWatcher.GetFailingRecorderId(failoverServer.Id);
                            if (failingServer != Guid.Empty)
                            {
                                RecordingServer failerRecorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[failingServer];
                                string failerName = failerRecorder != null ? failerRecorder.Name : "";

                                string message = string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxActiveFailoverMove, failoverServer.Name, failerName);
                                if (DialogResult.OK != Utils.ShowWarningOkCancelButton(OemResources.Instance.Manager.ApplicationName, message, this))
                                {
                                    continue;
                                }
                            }
                            failoverServer.MoveFailoverServer(group, -1);
                        }
                        // Reloads the group's and the management server's failover server lists so
                        // later reads see the moves.
                        group.FailoverServers.Refresh(false);
                        StaticApp.App.VmoClient.ManagementServer.FailoverServers.Refresh(false);

                        return group;
                    }
                    catch (VmoException ex)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the localized format string with numbers 1 to 9999 and returns the first result
        /// not used by an existing group. If the names for 1 and 2 are taken, the one for 3 is
        /// returned; if every number is taken, the 9999 name is returned. When loading the groups
        /// fails, only the names read before the failure are checked.
        /// </summary>
        private string GetNewGroupName()
        {
            string groupName = Localization.MapFailoverToString(Localization.StringNodeType.FailoverServerGroup);
            string name = "";
            List<string> existingGroups = new List<string>();
            try
            {
                foreach (FailoverServerGroup failoverGroup in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
                {
                    existingGroups.Add(failoverGroup.Name);
                }
            }
            catch (VmoException)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                         Properties.Forms.MsgBoxConnectionToServerLost, this);
            }
            for (int nr = 1; nr < 10000; nr++)
            {
                name = string.Format(CultureInfo.CurrentCulture, groupName, nr);
                if (!existingGroups.Contains(name))
                    break;
            }
            return name;
        }
        #endregion failover group methods

        #region layout code and variables
        private Infragistics.Win.Misc.UltraGroupBox groupBox1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbPrimary;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbSecondary;
        private Infragistics.Win.Misc.UltraLabel lblSecondary;
        private Infragistics.Win.Misc.UltraGroupBox groupBox2;
        private Infragistics.Win.Misc.UltraLabel label2;
        /// <summary>
        /// Range 0..65535 is set in InitializeComponent, which keeps the Convert.ToUInt16 calls
        /// from overflowing.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor tbTCPPort;
        private Infragistics.Win.Misc.UltraLabel label1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbHotStandby;
        private RadioButton rbHotStandby;
        private RadioButton rbFailoverGroup;
        private RadioButton rbNone;
        private Button btnAdvanced;
        private Label lblNotice;

        private IContainer components = null;

        /// <summary>
        /// Combo item ordered by SortKey first, then alphanumerically by Text. Key 0 is used for
        /// group names and key 1 for the add-new entry. Comparing with any other type returns 1.
        /// </summary>
        private class FailoverSortItem : IComparable
        {
            public string Text { get; private set; }
            public int SortKey { get; private set; }

            public FailoverSortItem(string name, int sortKey)
            {
                Text = name;
                SortKey = sortKey;
            }

            public int CompareTo(Object obj)
            {
                FailoverSortItem compare = obj as FailoverSortItem;

                if (compare != null)
                {
                    int result = SortKey.CompareTo(compare.SortKey);

                    if (result != 0)
                        return result;

                    return AlphanumericComparatorFast.CompareStrings(Text, compare.Text);
                }
                else
                    return 1;
            }

            /// <summary>
            /// The combos show this text, and their Text property is compared with the dictionary
            /// keys and the add-new string.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Releases the designer's component container when it was created, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlFailoverGroup));
            groupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            btnAdvanced = new Button();
            cbPrimary = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            cbHotStandby = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            cbSecondary = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            rbHotStandby = new RadioButton();
            rbFailoverGroup = new RadioButton();
            rbNone = new RadioButton();
            lblSecondary = new Infragistics.Win.Misc.UltraLabel();
            groupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            label2 = new Infragistics.Win.Misc.UltraLabel();
            tbTCPPort = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            label1 = new Infragistics.Win.Misc.UltraLabel();
            lblNotice = new Label();
            ((System.ComponentModel.ISupportInitialize)(groupBox1)).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cbPrimary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbHotStandby)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbSecondary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupBox2)).BeginInit();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tbTCPPort)).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(btnAdvanced);
            groupBox1.Controls.Add(cbPrimary);
            groupBox1.Controls.Add(cbHotStandby);
            groupBox1.Controls.Add(cbSecondary);
            groupBox1.Controls.Add(rbHotStandby);
            groupBox1.Controls.Add(rbFailoverGroup);
            groupBox1.Controls.Add(rbNone);
            groupBox1.Controls.Add(lblSecondary);
            groupBox1.Name = "groupBox1";
            // 
            // btnAdvanced
            // 
            resources.ApplyResources(btnAdvanced, "btnAdvanced");
            btnAdvanced.Name = "btnAdvanced";
            btnAdvanced.UseVisualStyleBackColor = true;
            btnAdvanced.Click += btnAdvanced_Click;
            // 
            // cbPrimary
            // 
            cbPrimary.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(cbPrimary, "cbPrimary");
            cbPrimary.Name = "cbPrimary";
            cbPrimary.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            cbPrimary.ValueChanged += cbPrimary_ValueChanged;
            // 
            // cbHotStandby
            // 
            cbHotStandby.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(cbHotStandby, "cbHotStandby");
            cbHotStandby.Name = "cbHotStandby";
            cbHotStandby.SortStyle = Infragistics.Win.ValueListSortStyle.None;
            cbHotStandby.ValueChanged += cbHotStandby_ValueChanged;
            // 
            // cbSecondary
            // 
            cbSecondary.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(cbSecondary, "cbSecondary");
            cbSecondary.Name = "cbSecondary";
            cbSecondary.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            cbSecondary.ValueChanged += cbSecondary_ValueChanged;
            // 
            // rbHotStandby
            // 
            resources.ApplyResources(rbHotStandby, "rbHotStandby");
            rbHotStandby.Name = "rbHotStandby";
            rbHotStandby.TabStop = true;
            rbHotStandby.UseVisualStyleBackColor = true;
            rbHotStandby.CheckedChanged += FailoverTypeChanged;
            // 
            // rbFailoverGroup
            // 
            resources.ApplyResources(rbFailoverGroup, "rbFailoverGroup");
            rbFailoverGroup.Name = "rbFailoverGroup";
            rbFailoverGroup.TabStop = true;
            rbFailoverGroup.UseVisualStyleBackColor = true;
            rbFailoverGroup.CheckedChanged += FailoverTypeChanged;
            // 
            // rbNone
            // 
            resources.ApplyResources(rbNone, "rbNone");
            rbNone.Name = "rbNone";
            rbNone.TabStop = true;
            rbNone.UseVisualStyleBackColor = true;
            rbNone.CheckedChanged += FailoverTypeChanged;
            // 
            // lblSecondary
            // 
            resources.ApplyResources(lblSecondary, "lblSecondary");
            lblSecondary.Name = "lblSecondary";
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(tbTCPPort);
            groupBox2.Controls.Add(label1);
            groupBox2.Name = "groupBox2";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // tbTCPPort
            // 
            resources.ApplyResources(tbTCPPort, "tbTCPPort");
            tbTCPPort.MaxValue = 65535;
            tbTCPPort.MinValue = 0;
            tbTCPPort.Name = "tbTCPPort";
            tbTCPPort.PromptChar = ' ';
            tbTCPPort.ValueChanged += tbTCPPort_ValueChanged;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // lblNotice
            //
            resources.ApplyResources(lblNotice, "lblNotice");
            lblNotice.ForeColor = Color.Red;
            lblNotice.Name = "lblNotice";

            // 
            // UserControlFailoverGroup
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblNotice);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Name = "UserControlFailoverGroup";
            ((System.ComponentModel.ISupportInitialize)(groupBox1)).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(cbPrimary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbHotStandby)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbSecondary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupBox2)).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(tbTCPPort)).EndInit();
            ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
