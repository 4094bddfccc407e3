using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    /// <summary>
    /// The user control to enter general information for the given failover group
    /// </summary>
    public partial class UserControlFailoverGroupInfo : TabPluginUserControlFailover
    {
        /// <summary>
        /// Set during Activate so that filling the text boxes from the group does not mark the tab
        /// dirty or record a name change.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// Set only by a user edit of the name; it gates the duplicate and length checks in
        /// ValidateAndSave and is reset by ClearDirty.
        /// </summary>
        private bool nameChanged = false;

        /// <summary>
        /// Construct the name control and add an event handler
        /// </summary>
        public UserControlFailoverGroupInfo()
        {
            InitializeComponent();
            txtDescription.ValueChanged += new EventHandler(txtDescription_ValueChanged);
        }

        /// <summary>
        /// Defines if the tab control we need is configured to be applicable to the given control
        /// </summary>
        /// <param name="failoverRecorder"></param>
        /// <param name="failoverRecorderGroup"></param>
        /// <returns></returns>
        public override bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup)
        {
            // This tab applies only to a group on its own; when a server is also given, the server
            // tabs handle it instead.
            if (failoverRecorder == null && failoverRecorderGroup != null)
            {
                FailoverServerGroup = failoverRecorderGroup;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tells the user control that the tab has been activated
        /// </summary>
        public override void Activate()
        {
            // The flag must be raised before RefreshData, because assigning the text fires the
            // ValueChanged handlers.
            _loading = true;
            RefreshData();
            // Holding Ctrl while the tab opens also shows the group ID in a read-only box, which
            // Deactivate hides again.
            if (ModifierKeys == Keys.Control)
            {
                ShowHiddenSupportControls();
            }
            _loading = false;
        }
        private void ShowHiddenSupportControls()
        {
            failoverGroupIdTxt.Visible = true;
            failoverGroupIdTxt.Text = @"Failover Group ID = " + FailoverServerGroup.Id;
        }

        /// <summary>
        /// Tells the user control that the tab has been deactivated
        /// </summary>
        public override void Deactivate()
        {
            failoverGroupIdTxt.Visible = false;
        }

        /// <summary>
        /// Validates and saves to the status of the dirty flag is cleared after
        /// </summary>
        /// <returns>returns if the info was valid</returns>
        public override bool ValidateAndSave()
        {
            if (nameChanged)
            {
                string newName = txtName.Text.Trim();

                // The comparison ignores case and skips the group being edited, so renaming a
                // group to a different casing of its own name is allowed.
                foreach (FailoverServerGroup failoverServerGroup in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
                {
                    if (string.Equals(failoverServerGroup.Name, newName, StringComparison.OrdinalIgnoreCase) && failoverServerGroup.Id != FailoverServerGroup.Id)
                    {
                        string msg = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxInvalidFailoverGroupNameEqual, newName);
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                        txtName.Focus();
                        txtName.SelectAll();
                        return false;
                    }
                }

                // Trimmed text of 256 characters is accepted; this repeats the 256 limit set as
                // MaxLength on the text box.
                if (newName.Length > 256)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxInvalidFailoverGroupNameToLong, this);
                    txtName.Focus();
                    txtName.SelectAll();
                    return false;
                }
                // A name of only spaces trims to length zero and is rejected here.
                if (newName.Length == 0)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxInvalidFailoverGroupNameToShort, this);
                    txtName.Focus();
                    return false;
                }

                FailoverServerGroup.Name = newName;
            }
            // The description is saved trimmed and without any checks, whether or not the name
            // changed.
            if (FailoverServerGroup.Description != txtDescription.Text.Trim())
            {
                FailoverServerGroup.Description = txtDescription.Text.Trim();
            }
            return true;
        }

        /// <summary>
        /// Refreshes the data
        /// </summary>
        public override void RefreshData()
        {
            // The NameChanged event is raised before the box is reloaded so that listeners see the
            // name the user typed.
            if (nameChanged)
            {
                OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, FailoverServerGroup));
            }

            txtName.Text = FailoverServerGroup.Name;
            txtDescription.Text = FailoverServerGroup.Description;
        }

        /// <summary>
        /// Clears the data dirty flag
        /// </summary>
        public override void ClearDirty()
        {
            base.ClearDirty();
            nameChanged = false;
        }

        private void txtName_ValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
                nameChanged = true;
                // The group name is updated on each keystroke, untrimmed; ValidateAndSave later
                // writes the trimmed form.
                FailoverServerGroup.Name = txtName.Text;
            }
            // Raised even while loading, so listeners are told of the name set by RefreshData too.
            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, FailoverServerGroup));
        }

        /// <summary>
        /// Track if the user has changed something to put the control in a dirty state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDescription_ValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// The HelpTopic for this tab
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "FailoverRecorder_GroupInfo";
            }
        }
    }
}
