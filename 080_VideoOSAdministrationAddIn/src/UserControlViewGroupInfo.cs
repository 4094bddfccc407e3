using System;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The name and description of the view group selected in the view groups screen. A name typed
    /// goes into the group at once (the screen's tree shows it through DataChangedEvent, and
    /// RefreshData undoes it); ValidateAndSave checks the name and updates the group on the server.
    /// </summary>
    public partial class UserControlViewGroupInfo : UserControl
    {
        private const int MaxNameLength = 256;
        private PublicViewGroup _viewGroup;
        /// <summary>
        /// True while SetViewGroup loads the editors, so txt_ValueChanged neither renames the group
        /// nor raises DataChangedEvent.
        /// </summary>
        private bool _suppressUpdateEvent = false;
        public event EventHandler DataChangedEvent;

        public UserControlViewGroupInfo()
        {
            InitializeComponent();
        }

        private void txt_ValueChanged(object sender, EventArgs e)
        {
            if (_viewGroup == null || _suppressUpdateEvent)
                return;
            if (_viewGroup.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0)
            {
                _viewGroup.Name = txtName.Text.Trim();
            }
            _viewGroup.Description = txtDescription.Text;
            if (DataChangedEvent != null)
            {
                DataChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// A null group disables and clears the editors.
        /// </summary>
        public void SetViewGroup(PublicViewGroup viewGroup)
        {
            _suppressUpdateEvent = true;
            _viewGroup = viewGroup;
            txtName.Enabled = viewGroup != null;
            txtDescription.Enabled = viewGroup != null;
            txtName.Text = viewGroup != null ? viewGroup.Name : string.Empty;
            txtDescription.Text = viewGroup != null ? viewGroup.Description : string.Empty;
            _suppressUpdateEvent = false;
        }

        /// <summary>
        /// Returns true without saving when no group is set; false, with the editor focused, for a
        /// name over 256 characters or an empty one, or with the server's error.
        /// </summary>
        internal bool ValidateAndSave()
        {
            if (_viewGroup == null)
                return true;

            if (txtName.Text.Length > MaxNameLength)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxViewGroupsNameTooLong, this);
                txtName.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(txtName.Text.Trim()))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxViewGroupEmptyName, this);
                txtName.Focus();
                return false;
            }

            try
            {
                using (new WaitCursor())
                {
                    _viewGroup.Name = txtName.Text.Trim();
                    _viewGroup.Description = txtDescription.Text;
                    _viewGroup.Update();
                }
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                return false;
            }
            return true;
        }
    }
}
